/*
 * Clicking this collider tells MainCameraController to switch to camera index.
 */
using UnityEngine;

public class ClickListener : MonoBehaviour{

    public int index;

    void OnMouseDown(){
        MainCameraController.instance.ChangeCamera(index);
    }
}
