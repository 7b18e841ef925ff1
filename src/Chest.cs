/*
 * Works as a toggle: attached work opens the chest by raising progress to maxStatus, and the next
 * attachment closes it by running progress back down to zero. Each finish scores scoreValue and
 * then negates it, so with scoreValue 3 opening gives +3 and closing gives -3. The robot's room
 * tally cancels the drawer entry on the negative value. Unlike the base class, the chest never
 * locks and can be grabbed again.
 */
using UnityEngine;
using UnityEngine.Events;

public class Chest : Attachable
{
    private bool isOpened = true;
    public BoxCollider triggerCollider;
    public BoxCollider otherCollider;


    public override void Update(){
        if(isAttached)
        {
            if(isOpened)
            {
                currStatus += speed * Time.deltaTime;
                _renderer.SetBlendShapeWeight(0, 100 - currStatus);
                if(currStatus >= maxStatus)
                {
                    // OnFinish listeners run before AddScore flips isOpened, so they see the state
                    // from before this finish.
                    OnFinish.Invoke();
                    Detach();
                    AddScore();
                }
            }
            else
            {
                currStatus -= speed * Time.deltaTime;
                _renderer.SetBlendShapeWeight(0, 100 - currStatus);
                if(currStatus <= 0)
                {
                    OnFinish.Invoke();
                    Detach();
                    AddScore();
                }
            }
        }
    }

    public override void AddScore(){
        robot.gameObject.GetComponent<RoomsScoreCounter>().AddPoints(plusPointType.drawer, scoreValue);
        DungeonMaster.instance.AddScore(scoreValue);
        UiManager.instance.SpawnPointParticle(scoreValue,transform.position);
        scoreValue = -scoreValue;
        isOpened = !isOpened;
    }

    /// <summary>
    /// Both colliders are enabled only while the chest is closed.
    /// </summary>
    public void EnableColliders(){
        triggerCollider.enabled = !isOpened;
        otherCollider.enabled = !isOpened;
    }
}
