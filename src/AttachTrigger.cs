/*
 * Passes any object on the Attachable layer that enters this trigger to the assigned robot, which
 * decides whether to grab it.
 */
using UnityEngine;

public class AttachTrigger : MonoBehaviour
{
    public RobotController robot;
    private void OnTriggerEnter(Collider other) {
        if(other.transform.gameObject.layer == (int) Layers.Attachable)
        {
            Attachable target = other.GetComponent<Attachable>();
            if(target != null)
            {
                robot.AttachArms(target);
            }
        }
    }
}
