/*
 * Relays trigger contact as UnityEvents, checking the tag only when requireTag is set. On entry it
 * also stores the entering object's RoomsScoreCounter, which may be null, for listeners to credit.
 */
using UnityEngine;
using UnityEngine.Events;

public class Collide : MonoBehaviour
{
    public UnityEvent OnCollide;
    public UnityEvent OnCollideStay;
    public RoomsScoreCounter roomScoreCounter;
    public bool requireTag;
    public string colliderTag;

    private void OnTriggerEnter(Collider other) {
        if(!requireTag || other.tag == colliderTag)
        {
            roomScoreCounter = other.gameObject.GetComponent<RoomsScoreCounter>();
            OnCollide.Invoke();
        }
    }
    private void OnTriggerStay(Collider other) {
        if(!requireTag || other.tag == colliderTag)
        {
            // Fires on every physics step while the object stays inside.
            OnCollideStay.Invoke();
        }
    }
}
