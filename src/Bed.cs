/*
 * Credits scoreValue to the robot's room tally and to the level score, then zeroes it so that a
 * repeat call adds nothing.
 */
using UnityEngine;

public class Bed : Attachable
{
    public override void AddScore(){
        robot.gameObject.GetComponent<RoomsScoreCounter>().AddPoints(plusPointType.bed, scoreValue);
        DungeonMaster.instance.AddScore(scoreValue);
        UiManager.instance.SpawnPointParticle(scoreValue, transform.position);
        scoreValue = 0;
    }
}
