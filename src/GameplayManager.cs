/*
 * Runs one level's flow and its on-screen controls. Start begins Loading, which after 2.5 s hides
 * the loading panel, unpauses audio and starts LevelTimer; the timer fails the level when it runs
 * out, unless a completion has already set isLevelComplete. Other scripts end the level through
 * levelFail_CompleteStatusEvent, OtherClassCalling or CutScene, and each of these runs
 * LevelStatus. The static instance and the public button and panel fields are shared with the
 * vehicle and target scripts, which toggle them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
public class GameplayManager : MonoBehaviour
{

    [Header("Controllers")]
    public GameObject TPS_UI;
    public GameObject RCC_UI;
    [Header("Panels")]
    public GameObject loadingPanel;
    public GameObject levelFailedPanel;
    public GameObject levelCompletePanel;
    public GameObject dialoguePanel;
    public GameObject pausePanel;
    public GameObject instructionText;
    [Header("Timer Settings")]
    public float levelTimer;
    public Text levelTimerText;
    [Header("Cash")]
    public float currentLevelCash;
    float totalCash;
    [Header("Player")]
    public GameObject player;
    public GameObject activeCar;
    [Header("Enter/Exit Buttons")]
    public GameObject enterBtn;
    public GameObject exitBtn;
    [Header("Warning/Challan Buttons")]
    public GameObject warningBtn;
    public GameObject challanBtn;
    float rewardedTimer;
    public GameObject cutSceneCam;
    public GameObject Environment;
    bool isRewardedPanel;
    bool isInfo;
    public GameObject infoPanel;
    public GameObject targetVehicle;
    bool adBool = true;
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start or later.
    /// </summary>
    public static GameplayManager instance;
    /// <summary>
    /// Objects whose child Images VehicleEnterExit hides while the car is driven and shows again on
    /// exit.
    /// </summary>
    public GameObject[] imgfalser;
    bool isLevelComplete;
    void Awake()
    {
        instance = this;
        Environment.SetActive(true);
    }
    void Start()
    {
        StartCoroutine(Loading());
        // PlayerPrefs returns 0 when TotalCash was never saved, so the first completed level
        // starts the sum from zero.
        totalCash = PlayerPrefs.GetFloat("TotalCash");
        player = FindObjectOfType<vThirdPersonController>().gameObject;
        // An activeCar set in the Inspector is kept; otherwise the first object tagged PlayerCar
        // is used, and the enter, exit and cut-scene code expects it to carry VehicleEnterExit.
        if (!activeCar)
        {
            activeCar = GameObject.FindGameObjectWithTag("PlayerCar");
        }
        TPS_UI.SetActive(true);
        RCC_UI.SetActive(false);
    }


    void Update()
    {
        

    }

    /// <summary>
    /// Ends the level: status true completes it, false fails it. Raising the car's drag to 5 slows
    /// it during the 4 s before audio pauses and the result panel shows.
    /// </summary>
    IEnumerator LevelStatus(bool status)
    {
        // Completing stops the level timer, so it can no longer fail the level.
        isLevelComplete |= status;
        activeCar.GetComponent<Rigidbody>().drag = 5;
        yield return new WaitForSeconds(4f);
        AudioListener.pause = true;
        if (status)
        {
            // Adds this level's reward to the total read in Start, so a second success in the same
            // scene writes the same sum again rather than stacking.
            PlayerPrefs.SetFloat("TotalCash", totalCash + currentLevelCash);
            levelCompletePanel.SetActive(true);
            // Only scenes named 01 to 09 record an unlock flag, keyed L plus the scene name; any
            // other scene saves cash but no flag.
            if (Application.loadedLevelName == "01")
            {
                PlayerPrefs.SetInt("L01", 1);
            }
            if (Application.loadedLevelName == "02")
            {
                PlayerPrefs.SetInt("L02", 1);
            }
            if (Application.loadedLevelName == "03")
            {
                PlayerPrefs.SetInt("L03", 1);
            }
            if (Application.loadedLevelName == "04")
            {
                PlayerPrefs.SetInt("L04", 1);
            }
            if (Application.loadedLevelName == "05")
            {
                PlayerPrefs.SetInt("L05", 1);
            }
            if (Application.loadedLevelName == "06")
            {
                PlayerPrefs.SetInt("L06", 1);
            }
            if (Application.loadedLevelName == "07")
            {
                PlayerPrefs.SetInt("L07", 1);
            }
            if (Application.loadedLevelName == "08")
            {
                PlayerPrefs.SetInt("L08", 1);
            }
            if (Application.loadedLevelName == "09")
            {
                PlayerPrefs.SetInt("L09", 1);
            }
            yield return null;
        }
        if (!status)
        {
            levelFailedPanel.SetActive(true);
            yield return new WaitForSeconds(6f);
            if (adBool)
            {
               
            }
            yield return null;
        }
    }

    /// <summary>
    /// Counts down by scaled frame time, so a pause at timeScale 0.01 slows it to a hundredth of
    /// its rate. The text shows whole minutes and two-digit seconds: 125.7 is cut to 125 and shown
    /// as 2:05.
    /// </summary>
    IEnumerator LevelTimer()
    {
        yield return new WaitForSeconds(0.5f);
        while (levelTimer >= 0 && !isLevelComplete)
        {
            levelTimer -= Time.deltaTime;
            levelTimerText.text = string.Format("{0}:{1:00}", (int)levelTimer / 60, (int)levelTimer % 60);
            if (levelTimer <= 0)
            {
                StartCoroutine(LevelStatus(false));
            }
            yield return null;

        }

    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(2.5f);
        loadingPanel.SetActive(false);
        AudioListener.pause = false;
        StartCoroutine(LevelTimer());
        yield return null;
    }

    public void CarEnterBtn()
    {
        activeCar.GetComponent<VehicleEnterExit>().EnterCar();
    }

    public void CarExitBtn()
    {
        activeCar.GetComponent<VehicleEnterExit>().ExitingVehicle();
    }
    public void _RewardedAdVideo()
    {
        adBool = false;
    }
    public void _RestartBtn()
    {
        // Time.timeScale is global and not reset by loading a scene, so it is restored here
        // because the pause sets it to 0.01.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void _HomeBtn()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    public void _NextBtn()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void _PauseBtn()
    {
        pausePanel.SetActive(true);
        // 0.01 rather than 0 keeps time barely moving, so the countdown and WaitForSeconds delays
        // crawl instead of stopping.
        Time.timeScale = 0.01f;
    }

    public void _ResumeBtn()
    {  
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void _OkayBtn()
    {
        dialoguePanel.SetActive(false);
    }

    public void _InfoButton()
    {
        isInfo = !isInfo;
        if(isInfo)
        {
            infoPanel.SetActive(true);
        }
        if(!isInfo)
        {
            infoPanel.SetActive(false);
        }
    }
    public void levelFail_CompleteStatusEvent(bool status)
    {
        StartCoroutine(LevelStatus(status));
    }
    public void OtherClassCalling()
    {
        StartCoroutine(LevelStatus(true));
        Debug.Log("Working");
    }

    public void _ChalanBtn()
    {
        CutScene();
    }

    public void _WarningBtn()
    {
        CutScene();
    }
    /// <summary>
    /// Used by the challan and warning buttons. It hands the view to cutSceneCam, hides both
    /// control UIs, shows targetVehicle's driver and places the player at its policePoint, then
    /// completes the level. targetVehicle must hold a TargetController; TargetController sets it
    /// when a running vehicle is reached.
    /// </summary>
    public void CutScene()
    {
        cutSceneCam.SetActive(true);
        TPS_UI.SetActive(false);
        RCC_UI.SetActive(false);
        targetVehicle.GetComponent<TargetController>().driver.SetActive(true);
        player.transform.position = targetVehicle.GetComponent<TargetController>().policePoint.transform.position;
        player.transform.rotation = targetVehicle.GetComponent<TargetController>().policePoint.transform.rotation;
        if(!player.activeSelf)
        {
            player.SetActive(true);
        }
        activeCar.GetComponent<VehicleEnterExit>().TPS_Camera.SetActive(false);
        activeCar.GetComponent<VehicleEnterExit>().RCC_Camera.SetActive(false);
        StartCoroutine(LevelStatus(true));
    }
    /// <summary>
    /// Called when a running vehicle is reached: shows its driver and the instruction text, which
    /// TextDisable hides 2 s later.
    /// </summary>
    public void RunningDriver()
    {
        targetVehicle.GetComponent<TargetController>().driver.SetActive(true);
        instructionText.SetActive(true);
        StartCoroutine(TextDisable());
    }
    IEnumerator TextDisable()
    {
        yield return new WaitForSeconds(2);
        instructionText.SetActive(false);
        yield return null;
    }
}
