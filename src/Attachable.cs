/*
 * Base for objects that a robot's arms work on. While attached, progress rises each frame and
 * drives blend shape 0. On reaching maxStatus the object fires OnFinish, releases the robot, locks
 * itself and calls the AddScore hook that subclasses fill in.
 */
using UnityEngine;
using UnityEngine.Events;

public class Attachable : MonoBehaviour
{
    public float maxStatus = 100;
    public float speed = 5;
    protected float currStatus = 0;
    protected bool canBeAttachedTo = true;
    public float heightOffset = 0.1f;
    public int scoreValue;

    protected bool isAttached;
    public SkinnedMeshRenderer _renderer;
    protected RobotController robot;
    public UnityEvent OnFinish;
    

    public virtual void Update(){
        if(isAttached)
        {
            print("what");
            // With speed 5 and maxStatus 100, finishing takes 20 seconds while the blend weight
            // falls from 100 to 0.
            currStatus += speed * Time.deltaTime;
            _renderer.SetBlendShapeWeight(0, 100 - currStatus);
            if(currStatus >= maxStatus)
            {
                OnFinish.Invoke();
                // canBeAttachedTo is cleared here, so any later Attach call returns false.
                Detach();
                canBeAttachedTo = false;
                AddScore();
            }
        }
    }

    public virtual void AddScore(){}

    public bool Attach(RobotController attachingRobot)
    {
        if(!canBeAttachedTo) return false;
        robot = attachingRobot;
        isAttached = true;
        return true;
    }

    /// <summary>
    /// Uses the robot stored by Attach, so it must only run after a successful Attach.
    /// </summary>
    public bool Detach()
    {
        robot.DetachArmsFinished();
        isAttached = false;
        return true;
    }
}
