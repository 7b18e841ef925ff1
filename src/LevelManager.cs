/*
 * Singleton that runs a level. It starts the timer, counts robots as they leave and ends play when
 * none remain. After a two-second wait it either saves progress and loads the next scene or
 * records a loss. The level label and ReplayScene both use nextSceneIndex minus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public int activeRobotsCount;
    public int nextSceneIndex;
    public bool firstRobotOut;
    public int seconds;
    int waitToNextSceneSeconds = 2;
    public bool GameRunning;

    private void Awake()
    {
        if(instance == null)
            instance = this;
        else Destroy(this);
    }

    private void Start()
    {
        GameRunning = true;
        UiManager.instance.SetLevelText(nextSceneIndex - 1);
        UiManager.instance.StartTimer(seconds);
    }

    public void RobotOut()
    {
        // The timer length uses the count before the decrement: with 3 robots active it restarts
        // at 25 seconds, then the count drops to 2.
        UiManager.instance.StartTimer(10 + (activeRobotsCount * 5));
        if(!firstRobotOut)
            firstRobotOut = true;
        activeRobotsCount--;
        // Once GameRunning goes false, MainCameraController also stops moving the camera.
        if(activeRobotsCount <= 0)
        {
            GameRunning = false;
            UiManager.instance.end.SetActive(true);
            UiManager.instance.RefreshScoreInfo();
        }
    }

    public void ReplayScene()
    {
        SceneManager.LoadScene(nextSceneIndex - 1);
    }

    public void NextScene()
    {
        StartCoroutine("NextSceneCoroutine");
    }

    public IEnumerator NextSceneCoroutine()
    {
        yield return new WaitForSeconds(waitToNextSceneSeconds);
        // Progress is saved and the win flag set only when the stored score plus this level's
        // score is not negative; otherwise the win flag is cleared before the fixed scene loads.
        if(Progress.GetScore() + DungeonMaster.instance.score >= 0)
        {
            Progress.SetLevel(nextSceneIndex);
            Progress.AddScore(DungeonMaster.instance.score);
            PlayerPrefs.SetInt("win", 1);
            SceneManager.LoadScene(nextSceneIndex);

        }    
        else
        { 
            PlayerPrefs.SetInt("win", 0);
            SceneManager.LoadScene(11);
        }
    }
}
