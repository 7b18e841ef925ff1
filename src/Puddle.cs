using UnityEngine;

/// <summary>
/// Puddle that shrinks while mopped and gives points once when it is gone.
/// </summary>
public class Puddle : MonoBehaviour
{
    public float status = 1;
    public float speed = 1;
    public int score;
    public GameObject puddleModel;
    public Collide collide;
    public AudioSource slurpSource;

    public void CleanPuddle(){
        // Destroy waits for the end of the frame, so a finished puddle ignores further mopping.
        if(status <= 0) return;
        // With status 1 and speed 1 it takes 100 seconds of mopping; the model shrinks at a fifth
        // of that rate.
        status -= (speed / 100) * Time.deltaTime;
        puddleModel.transform.localScale -= Vector3.one * (speed / 500) * Time.deltaTime;

        if(status <= 0)
        {
            // The level score is always added; the room tally only when a robot room counter was
            // recorded.
            if(collide.roomScoreCounter != null)
                collide.roomScoreCounter.AddPoints(plusPointType.pod, score);
            DungeonMaster.instance.AddScore(score);
            UiManager.instance.SpawnPointParticle(score,transform.position);
            // Destroyed at the end of the frame, hence the check at the top.
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter(Collider other){
        // Slurp sound plays only for objects on the robot attach layer.
        if(other.gameObject.layer == (int) Layers.RobotAttach)
            slurpSource.Play();
    }
    public void OnTriggerExit(Collider other){
        if(other.gameObject.layer == (int) Layers.RobotAttach)
            slurpSource.Stop();
    }
}
