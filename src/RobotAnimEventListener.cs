/*
 * Lets animation events switch the arm collider: intParameter 1 enables it and any other value
 * disables it.
 */
using UnityEngine;

public class RobotAnimEventListener : MonoBehaviour
{
    public Collider armCollider;

    public void Toggle(AnimationEvent animationEvent){
        armCollider.enabled = animationEvent.intParameter == 1;
    }
}
