/*
 * Lets a robot's attach collider pick this item up once. If the robot's hand is already full, the
 * item stays uncollected and can be taken on a later contact.
 */
using UnityEngine;

public class Colectable : MonoBehaviour
{
    public ItemType type;
    public int scoreValue;
    bool isCollected = false;
    public attachableType meshType;

    private void OnTriggerEnter(Collider other) {
        if(isCollected || other.gameObject.layer != (int) Layers.RobotAttach) return;

        Debug.Log(other.gameObject.name);
        // Searches the entering collider's object and its parents for the robot.
        RobotController robot = other.GetComponentInParent<RobotController>();
        isCollected = robot.TryToPickUp(this);
        if(isCollected)
        {
            transform.localPosition = Vector3.zero;
        }
    }
}
