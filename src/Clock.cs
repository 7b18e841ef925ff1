/*
 * Clicking this collider fires OnPress only while LevelManager reports the game running.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Clock : MonoBehaviour{
    public UnityEvent OnPress;

    void OnMouseDown() {
        if (LevelManager.instance.GameRunning){
            OnPress.Invoke();
        }
    }
}
