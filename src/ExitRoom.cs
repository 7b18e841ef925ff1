/*
 * Ends a robot's run in a room. It removes the robot, swaps the inventory for the door and the
 * score canvas, reports to LevelManager, fills in the room results and then removes this
 * component.
 */
using UnityEngine;

public class ExitRoom : MonoBehaviour
{
    public GameObject roomsRobot;
    public GameObject door;
    public GameObject scoreCanvas;
    public GameObject inventar;
    public RoomsScoreCounter roomScore;

    public void Exit(){
        Destroy(roomsRobot);
        inventar.SetActive(false);
        door.SetActive(true);
        LevelManager.instance.RobotOut();
        scoreCanvas.SetActive(true);
        roomScore.UpdateResults();
        Destroy(this);
    }
}
