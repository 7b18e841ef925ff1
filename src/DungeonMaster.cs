/*
 * Singleton holding the score earned in the current level. The UI total is shown as the saved
 * score plus this value.
 */
using UnityEngine;

public class DungeonMaster : MonoBehaviour
{
    public static DungeonMaster instance;
    public int score;

    public void Awake()
    {
        // A second instance removes only its own component and leaves its GameObject in place.
        if(instance == null)
            instance = this;
        else Destroy(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        UiManager.instance.SetTotalScore(Progress.GetScore());

        // Each level starts in debt: with nextSceneIndex 3 the level score begins 4 lower and
        // scoreToNextLvl is 6.
        score -= (LevelManager.instance.nextSceneIndex - 1)*2;
        UiManager.instance.SetTotalScore(Progress.GetScore()+score);
        UiManager.instance.startScore = Progress.GetScore() + score;
        UiManager.instance.scoreToNextLvl = LevelManager.instance.nextSceneIndex*2;
    }

    public void AddScore(int value)
    {
        // Zero counts as positive for the choice of sound.
        if(value < 0)
            AudioManager.instance.PlayNegative();
        else AudioManager.instance.PlayPositive();
        score += value;
        UiManager.instance.SetTotalScore(Progress.GetScore()+score);
        UiManager.instance.gainedScore += value;
    }

}
