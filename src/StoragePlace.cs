/*
 * Drop-off zone for one ItemType. A robot driving in hands over its held item, which scores its
 * value when the type matches and twice its value as a loss otherwise. Either way the room tally
 * is updated, a point particle spawns and the item is destroyed.
 */
using UnityEngine;

public class StoragePlace : MonoBehaviour
{
    public ItemType colectableType;

    private void OnTriggerEnter(Collider other) {
        // The robot and its RoomsScoreCounter are looked up on the entering collider's own object,
        // not on its parents.
        RobotController robot = other.GetComponent<RobotController>();
        if(robot == null) return;

        Colectable disposedItem = robot.TryDisposeItemInHand();
        if(disposedItem == null) return;

        RoomsScoreCounter roomsScoreCounter = other.GetComponent<RoomsScoreCounter>();
        if(disposedItem.type == colectableType)
        {
            DungeonMaster.instance.AddScore(disposedItem.scoreValue);
            // The bonus line follows this place's type, which in this branch equals the item's
            // type.
            if(colectableType == ItemType.clothes)
            {
                roomsScoreCounter.AddPoints(plusPointType.clothes, disposedItem.scoreValue);
            }
            else
            {
                roomsScoreCounter.AddPoints(plusPointType.trash, disposedItem.scoreValue);
            }
            
            UiManager.instance.SpawnPointParticle(disposedItem.scoreValue, transform.position);
        }
        else
        {
            // Example: an item worth 3 in the wrong place gives -6.
            int penalty = -disposedItem.scoreValue*2;
            DungeonMaster.instance.AddScore(penalty);
            if(disposedItem.type == ItemType.clothes)
            {
                // The room tally records the doubled value, as the level score takes it.
                roomsScoreCounter.SubstractPoints(minusPointType.clothesInTrash, penalty);
            }
            else
            {
                roomsScoreCounter.SubstractPoints(minusPointType.trashInDrawers, penalty);
            }
            UiManager.instance.SpawnPointParticle(penalty, transform.position);
        }
        Destroy(disposedItem.gameObject);
    }
}
