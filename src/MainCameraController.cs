/*
 * Singleton that moves the camera between a chosen room position and its starting position, one
 * switch per call, only while the level is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainCameraController : MonoBehaviour
{
    public static MainCameraController instance;
    public List<Transform> positions;
    Vector3 originalPosition;
    private bool zoomedOut;
    // Start is called before the first frame update
    void Start()
    {
        zoomedOut = true;
        originalPosition = transform.position;
    }

    public void Awake()
    {
        if(instance == null)
            instance = this;
        else Destroy(this);
    }

    /// <summary>
    /// The index is read only when zooming in; a call while zoomed in returns to the start whatever
    /// index is passed.
    /// </summary>
    public void ChangeCamera(int index)
    {
        if(LevelManager.instance.GameRunning)
        {
            if(zoomedOut)
            {
                transform.position = positions[index].position;
                zoomedOut = false;
            }
            else
            {
                transform.position = originalPosition;
                zoomedOut = true;
            }
        }
    }
}
