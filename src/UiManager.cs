/*
 * Singleton that drives the in-game HUD: level label, a once-per-second countdown coroutine, score
 * texts, floating point popups, the camera mode toggle and the pause menu. The countdown and the
 * pause menu share LevelManager.instance.GameRunning, and the pause menu also sets Time.timeScale.
 * Awake must build the input actions before OnEnable enables them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    /// <summary>
    /// The first UiManager to wake claims this; later ones remove their own component.
    /// </summary>
    public static UiManager instance;

    public TMP_Text timer;
    public TMP_Text score;
    public TMP_Text lvlText;
    public GameObject end;
    public GameObject loadScreen;
    public GameObject endMenu;
    public GameObject escMenu;
    private int secLeft;
    
    public TMP_Text totalScore;
    public TMP_Text scoreInfo;
    public TMP_Text ToNextLvlScore;
    public GameObject pointParticle;
    
    bool useCctv = false;
    private Controls controls;
    public List<CameraSwitcher> cameras;
    [HideInInspector] public int startScore;
    [HideInInspector] public int gainedScore;
    [HideInInspector] public int scoreToNextLvl;
    /// <summary>
    /// Kept so that restarting the timer stops the previous countdown rather than running two at
    /// once.
    /// </summary>
    private Coroutine activeCoroutine;
    private void Awake()
    {
        controls = new Controls();
        controls.Player.SwitchCamera.performed += _ =>
        {
            SwitchCamera();
        };
        if (instance==null)
        {   
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuToggle();
        }
    }

    public void SetLevelText(int lvl)
    {
        lvlText.text = $"LVL {lvl}/10";
    }

    public void StartTimer(int seconds)
    {
        
        secLeft = seconds;
        if (activeCoroutine != null)
        {
            StopCoroutine(activeCoroutine);
        }

        // Started by method name, so renaming Timer breaks this call.
        activeCoroutine = StartCoroutine("Timer");
    }

    public void ReturnToMain()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
    public IEnumerator Timer()
    {
        while (secLeft > 0 && LevelManager.instance.GameRunning)
        {
            if (!LevelManager.instance.GameRunning)
            {
                break;
            }
            // Decrements before displaying, so StartTimer(90) first shows 01:29.
            secLeft--;
            TimeSpan t = TimeSpan.FromSeconds(secLeft);

            // The mspace tag gives digits a fixed width. Hours are dropped, so 3661 s shows 01:01.
            timer.text = "<mspace=0.75em>" + string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds)+"</mspace>";

            yield return new WaitForSeconds(1);
        }
        
        // If the loop ends because the game stopped, the last shown time stays. The end panel
        // appears in both cases.
        if (secLeft <= 0)
        {
            timer.text = "00:00";
        }
        end.SetActive(true);
    }

    public void SetTotalScore(int value)
    {
        totalScore.text = value.ToString();
    }

    public void SetScore(int value)
    {
        score.text = value.ToString();
    }
    public void RefreshScoreInfo()
    {
        // With startScore 40 and gainedScore 25, this shows 40, 25, a separator line, then 65.
        scoreInfo.text = $"{startScore} \n {gainedScore} \n----\n{startScore+gainedScore} ";
        ToNextLvlScore.text = $"-{scoreToNextLvl} to continue";
    }

    void SwitchCamera()
    {
        // Each press flips the mode and applies that same mode to every listed camera.
        useCctv = !useCctv;
        foreach (var cam in cameras)
        {
            if (useCctv)
            {
                cam.switchMode(mode.cctv);
            }
            else
            {
                cam.switchMode(mode.topdown);
            }
        }
    }

    public void SpawnPointParticle(int value, Vector3 WorldPosition)
    {
        GameObject point = Instantiate(pointParticle);
        // Popups always appear at height 1.5, keeping the x and z of the given position.
        WorldPosition.y = 1.5f;
        point.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        point.transform.position = WorldPosition;
        point.GetComponent<PointParticle>().SetScore(value);
    }

    public void NextLvl()
    {
        LevelManager.instance.NextScene();
        endMenu.SetActive(false);
        loadScreen.SetActive(true);
    }

    public void Replay()
    {
        LevelManager.instance.ReplayScene();
    }

    public void MenuToggle()
    {
        if (LevelManager.instance.GameRunning)
        {
            LevelManager.instance.GameRunning = false;
            // A timeScale of 0 also stalls the WaitForSeconds in Timer and any movement scaled by
            // Time.deltaTime until the menu is closed.
            Time.timeScale = 0f;
            escMenu.SetActive(true);
            
        }
        else
        {
            LevelManager.instance.GameRunning = true;
            Time.timeScale = 1f;
            escMenu.SetActive(false);
        }
    }

    private void OnEnable()
    {
        controls.Enable();
        // Resets the time scale here so a timeScale left at 0 by the pause menu does not carry
        // over when this object is enabled.
        Time.timeScale = 1f;
    }


    private void OnDisable()
    {
        controls.Disable();
    }
}
