/*
 * Static access to the saved level and score in PlayerPrefs, under the keys held in score and lvl.
 * The getters first create a missing key with its default, level 1 or score 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Progress : MonoBehaviour
{
    public static string score = "SCORE";
    public static string lvl = "LVL";
    
    public static void Reset()
    {
        PlayerPrefs.SetInt(score, 0);
        PlayerPrefs.SetInt(lvl, 1);
    }    

    public static int GetLevel()
    {
        if(!PlayerPrefs.HasKey(lvl))
        {
            PlayerPrefs.SetInt(lvl, 1);
        }
        
        return PlayerPrefs.GetInt(lvl);
    }

    public static void SetLevel(int level)
    {
        // Levels outside 1 to 13 are ignored and the saved level is kept.
        if(level > 13 || level < 1) return;
        PlayerPrefs.SetInt(lvl, level);
    }

    public static void AddScore(int value)
    {
        if(!PlayerPrefs.HasKey(score))
        {
            PlayerPrefs.SetInt(score, 0);
        }
        int current = PlayerPrefs.GetInt(score);
        PlayerPrefs.SetInt(score, current + value);
    }

    public static int GetScore()
    {
        if(!PlayerPrefs.HasKey(score))
        {
            PlayerPrefs.SetInt(score, 0);
            return 0;
        }
        return PlayerPrefs.GetInt(score);
    }
}
