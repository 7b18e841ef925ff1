/*
 * Moves the child camera between two preset poses, plays a click on each switch and relabels the
 * on-screen text; Start must have cached the camera and the audio source before any switch.
 */
using TMPro;
using UnityEngine;

public class CameraSwitcher : MonoBehaviour
{
    public Transform cctvTransform;
    public Transform topdownTransform;
    public TextMeshPro cameraText;

    public mode currentMode;
    Camera cam;
    private AudioSource clickSource;

    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponentInChildren<Camera>();
        clickSource = GetComponent<AudioSource>();
    }

    public void switchMode(mode type)
    {
        clickSource.Play();
        // Every mode other than cctv goes to the top-down pose.
        if(type == mode.cctv)
        {
            cameraText.text = "CAM2";
            cam.gameObject.transform.position = cctvTransform.position;
            cam.transform.rotation = cctvTransform.rotation;
        }
        else
        {
            cameraText.text = "CAM1";
            cam.gameObject.transform.position = topdownTransform.position;
            cam.transform.rotation = topdownTransform.rotation;
        }
    }

}
