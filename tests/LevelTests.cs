/*
 * Plays level and splash scenes through Game.Command lines, then checks panels, PlayerPrefs,
 * timers and component state after each step. The assembly attribute makes the tests run one at a
 * time, and the constructor resets the shared statics and loads level 01 before each test. Since a
 * wait runs round(seconds × 32) frames, times are picked to land just before and just after a
 * delay ends. Positions are picked against collider radii, because two objects touch when their
 * centres are within the sum of their radii.
 */
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of a level played through example/'s level scene with the lines a player types. The
/// engine stand-in's state is static, so every test starts from the same settings.
/// </summary>
public class LevelTests
{
    public LevelTests()
    {
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        // Audio starts paused so that a test can see the level clear the flag once loading closes.
        AudioListener.pause = true;
        Rotator.isRotating = true;
        // The shared counter is reset to 1, the value the smash test counts up from.
        TargetHealth.currentCounter = 1;
        Game.Start("01");
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Game.Command(line);
        }
    }

    /// <summary>
    /// On reads the object's own activeSelf flag, not whether its parents are active.
    /// </summary>
    static bool On(string name) => Game.Find(name).activeSelf;

    /// <summary>
    /// Find throws for an unknown name, and Get gives null when the object lacks T.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    [Fact]
    public void SplashLoadsTheMainMenuAfterOneAndAHalfSeconds()
    {
        Game.Start("Splash");
        // 1.4 s rounds to 45 frames (1.406 s), before the 1.5 s change; 0.2 more adds 6 frames and
        // reaches 1.594 s, past it.
        Play("wait 1.4");
        Assert.Equal("Splash", Application.loadedLevelName);
        Play("wait 0.2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelStartsThenClosesLoadingAndCountsDown()
    {
        Assert.True(On("Environment"));
        Get<GameplayManager>("GameplayManager").levelTimer = 126;
        // 2.4 s is 77 frames (2.406 s), and 0.2 more brings 2.594 s, so the loading panel is
        // checked on both sides of its closing.
        Play("wait 2.4");
        Assert.True(On("LoadingPanel") && On("TPS_UI") && !On("RCC_UI"));
        Play("wait 0.2");
        Assert.False(On("LoadingPanel") || AudioListener.pause);
        Play("wait 0.7");
        Assert.Equal("2:05", Get<Text>("LevelTimerText").text);
    }

    [Fact]
    public void TimeOutFailsTheLevelAndSavesNothing()
    {
        Play("wait 123.1");
        Assert.Equal(5, Get<Rigidbody>("PlayerCar").drag);
        Assert.False(On("LevelFailedPanel"));
        Play("wait 4");
        Assert.True(On("LevelFailedPanel") && AudioListener.pause);
        Assert.False(On("LevelCompletePanel") || PlayerPrefs.HasKey("TotalCash") || PlayerPrefs.HasKey("L01"));

        Game.Start("01");
        Get<GameplayManager>("GameplayManager").levelTimer = 2;
        Play("wait 3", "move Player 0 0 -29", "wait 8");
        Assert.True(On("LevelCompletePanel") && !On("LevelFailedPanel"));
    }

    [Fact]
    public void ReachingTheTargetPointCompletesAndSavesCashAcrossLevels()
    {
        PlayerPrefs.SetFloat("TotalCash", 100);
        // (0, 0, -29) is 1 unit from TargetPoint's centre, inside the 2.5 sum of radii. 3.9 s (125
        // frames) falls before the complete panel and 0.2 more (6 frames) after it.
        Play("wait 3", "move Player 0 0 -29", "wait 3.9");
        Assert.False(On("LevelCompletePanel"));
        Play("wait 0.2");
        Assert.True(On("LevelCompletePanel"));
        // The level's 500 cash on top of the preset 100 gives 600, and level 02 adds 500 more for
        // 1100.
        Assert.Equal((600f, 1), (PlayerPrefs.GetFloat("TotalCash"), PlayerPrefs.GetInt("L01")));
        Play("click GameplayManager _NextBtn", "wait 3", "move Player 0 0 -29", "wait 4.1");
        Assert.Equal((1100f, 1), (PlayerPrefs.GetFloat("TotalCash"), PlayerPrefs.GetInt("L02")));

        PlayerPrefs.DeleteAll();
        // From empty prefs, level 10 stores its 500 cash but none of the keys L01 to L10.
        Game.Start("10");
        Play("wait 3", "move Player 0 0 -29", "wait 4.1");
        Assert.Equal(500f, PlayerPrefs.GetFloat("TotalCash"));
        Assert.DoesNotContain(Enumerable.Range(1, 10), i => PlayerPrefs.HasKey($"L{i:00}"));
    }

    [Fact]
    public void ButtonsPauseResumeRestartLeaveAndToggle()
    {
        Play("click GameplayManager _PauseBtn");
        Assert.True(Time.timeScale == 0.01f && On("PausePanel"));
        Play("click GameplayManager _ResumeBtn");
        Assert.True(Time.timeScale == 1 && !On("PausePanel"));
        Play("click GameplayManager _OkayBtn", "click GameplayManager _InfoButton");
        Assert.True(!On("DialoguePanel") && On("InfoPanel"));
        Play("click GameplayManager _InfoButton");
        Assert.False(On("InfoPanel"));

        // A load requested through Application or SceneManager happens at the end of a frame, and
        // 0.1 s gives 3 frames.
        Play("click GameplayManager _PauseBtn", "click GameplayManager _RestartBtn", "wait 0.1");
        Assert.True(Application.loadedLevelName == "01" && Time.timeScale == 1 && On("DialoguePanel"));
        Play("click GameplayManager _NextBtn", "wait 0.1");
        Assert.Equal("02", Application.loadedLevelName);
        Play("click GameplayManager _PauseBtn", "click GameplayManager _HomeBtn", "wait 0.1");
        // MainMenu is a scene Scenes builds nothing for, so no objects remain.
        Assert.True(Application.loadedLevelName == "MainMenu" && Time.timeScale == 1 && Engine.Objects.Count == 0);
    }

    [Fact]
    public void PressingPInTheCarsTriggerEntersTheCar()
    {
        Play("wait 3", "key P", "wait 0.1");
        Assert.True(On("Player"));
        // x 9 is 1 unit from the car's centre at x 10, within the 2.5 contact distance. x 0 is 10
        // away, so the trigger is left.
        Play("move Player 9 0 0", "wait 0.1");
        Assert.True(On("EnterBtn"));
        Play("move Player 0 0 0", "wait 0.1");
        Assert.False(On("EnterBtn"));
        Play("move Player 9 0 0", "key P", "wait 0.1");
        Assert.True(On("SeatedCharacter") && On("EECamera") && !On("Player") && !On("EnterBtn") && !On("TPSCamera"));
        Assert.Same(Game.Find("PlayerCar").transform, Game.Find("Player").transform.parent);
        Assert.False(Get<Image>("MiniMap").enabled);
        Assert.False(Get<RCC_CarControllerV3>("PlayerCar").enabled);
        Play("wait 3");
        Assert.True(Get<RCC_CarControllerV3>("PlayerCar").enabled);
        Assert.True(On("RCC_UI") && On("ExitBtn") && On("RCCCamera") && !On("EECamera"));
    }

    [Fact]
    public void ExitingPutsThePlayerBesideTheCarWhereItWasDriven()
    {
        Play("wait 3", "key O", "wait 0.1");
        Assert.False(On("EECamera"));
        // x 8 is 2 units from the car, still within 2.5.
        Play("move Player 8 0 0", "click GameplayManager CarEnterBtn", "wait 0.5", "key O", "wait 2.6");
        Assert.True(On("RCCCamera") && !On("Player"));
        // Moving the car carries its children with it, the seated player included.
        Play("move PlayerCar 50 0 -10", "key O", "wait 0.1");
        var animator = Get<Animator>("SeatedCharacter");
        Assert.True(animator.GetBool("Exit") && !animator.GetBool("Enter"));
        Assert.True(!On("RCC_UI") && !On("ExitBtn") && On("EECamera") && !On("RCCCamera") && !On("Player"));
        Assert.True(Get<Image>("MiniMap").enabled && !Get<RCC_CarControllerV3>("PlayerCar").enabled);
        Play("move SeatedCharacter 53 0 -10", "wait 2");
        Assert.Equal(50f, Game.Find("SeatedCharacter").transform.position.x);
        var player = Game.Find("Player").transform;
        Assert.True(On("Player") && player.parent == null && On("TPS_UI") && On("TPSCamera"));
        // The player ends 2 units short of the car's x 50, at 48, and at the car's z of -10.
        Assert.Equal(48f, player.position.x);
        Assert.Equal(-10f, player.position.z);
    }

    [Fact]
    public void WarningAndChallanShowTheirButtonsAndRunTheCutScene()
    {
        // (30, 28) is 2 from ChallanVehicle at (30, 30) but 7 from its driver at (30, 35). (0, 28)
        // reaches the warning vehicle the same way.
        Play("wait 3", "move Player 30 0 28", "wait 0.1");
        Assert.True(On("ChallanBtn") && !On("WarningBtn") && On("ChallanVehicle"));
        Play("move Player 0 0 28", "wait 0.1");
        Assert.True(On("WarningBtn") && !On("ChallanBtn") && On("WarningVehicle"));
        Play("click GameplayManager _ChalanBtn", "wait 0.1");
        Assert.True(On("CutSceneCam") && !On("TPS_UI") && !On("RCC_UI") && On("WarningVehicleDriver"));
        Assert.True(On("Player") && !On("TPSCamera") && !On("RCCCamera"));
        // x 3 is the warning vehicle's police point, three to the side of its x 0.
        Assert.Equal(3f, Game.Find("Player").transform.position.x);
        Play("wait 4");
        Assert.True(On("LevelCompletePanel"));
    }

    [Fact]
    public void TouchingAnRccDrivenWarningVehicleStopsIt()
    {
        Play("wait 3", "move Player 60 0 29", "wait 0.1");
        Assert.False(Get<RCC_AICarController>("RCCWarningVehicle").enabled);
        Assert.False(Get<RCC_CarControllerV3>("RCCWarningVehicle").enabled);
        Assert.True(On("WarningBtn"));
    }

    [Fact]
    public void TheRunningDriverShowsAndIsCaught()
    {
        // (90, 29) touches the running vehicle. (90, 35) later sits on its driver, whose 0.5
        // radius meets the player's 0.5.
        Play("wait 3", "move Player 90 0 29", "wait 0.1");
        Assert.True(On("RunningVehicleDriver") && On("InstructionText"));
        Play("wait 2");
        Assert.False(On("InstructionText"));
        Play("move Player 90 0 35", "wait 0.1");
        Assert.Equal(0, Get<v_AIController>("RunningVehicleDriver").patrolSpeed);
        Play("wait 4");
        Assert.True(On("LevelCompletePanel"));
    }

    [Fact]
    public void APlainTargetDisappearsOnFirstContact()
    {
        Play("wait 3", "move Player 30 0 -29", "wait 0.1");
        Assert.False(On("Target"));
        Assert.False(On("LevelCompletePanel"));
    }

    [Fact]
    public void SmashTargetsTakeFastHitsCountOnceAndCompleteTheLevel()
    {
        Play("wait 3", "hit SmashTarget1 5", "wait 0.1");
        Assert.Equal(100, Get<TargetHealth>("SmashTarget1").enemyHealth);
        Play("hit SmashTarget1 60", "wait 0.1");
        Assert.Equal(0.4f, Get<Image>("HealthBar1").fillAmount, 3);
        Play("hit SmashTarget1 60", "hit SmashTarget1 60", "wait 0.1");
        Assert.Equal(2, TargetHealth.currentCounter);
        Assert.False(On("LevelCompletePanel"));
        Play("hit SmashTarget2 120", "wait 4.1");
        Assert.Equal(3, TargetHealth.currentCounter);
        Assert.True(On("LevelCompletePanel"));
    }

    [Fact]
    public void TheGuardSalutesThePlayerAndTheCarHittingItFails()
    {
        // (-30, 1) is 1 unit from the guard, within its 1.5 plus the player's 0.5. The car at
        // (-30, 2) is 2 away, within 1.5 + 2.
        Play("wait 3", "move Player -30 0 1", "wait 0.1");
        Assert.True(Get<Animator>("Guard").GetBool("Salute"));
        Play("move Player 0 0 0", "wait 0.1");
        Assert.False(Get<Animator>("Guard").GetBool("Salute"));
        Play("move PlayerCar -30 0 2", "wait 4.1");
        Assert.True(Get<Rigidbody>("PlayerCar").isKinematic && On("LevelFailedPanel"));
    }

    [Fact]
    public void OpeningTheDoorSetsEnterUntilTheDelayEnds()
    {
        // 0.9 s is 29 frames (0.906 s), before the 1 s animDelayTimer set in Scenes; 0.2 more
        // reaches 1.094 s.
        Play("click PlayerCar OpenDoor", "wait 0.9");
        Assert.True(Get<Animator>("SeatedCharacter").GetBool("Enter"));
        Play("wait 0.2");
        Assert.False(Get<Animator>("SeatedCharacter").GetBool("Enter"));
    }

    [Fact]
    public void TrafficHidesWhileTheCutSceneCameraIsOn()
    {
        // SetActive is called between frames here, so the OnEnable or OnDisable it sends runs at
        // once, with no wait.
        Game.Find("CutSceneCam").SetActive(true);
        Assert.False(On("TrafficCars"));
        Game.Find("CutSceneCam").SetActive(false);
        Assert.True(On("TrafficCars"));
    }

    [Fact]
    public void RotatorsTurnLookAndStopTogether()
    {
        var marker = Get<Rotator>("Marker");
        marker.isRight = true;
        // 2 s is exactly 64 frames, so 20° means 10° per second on each axis.
        Play("wait 2");
        Assert.Equal(20f, marker.transform.rotation.eulerAngles.x, 3);
        Assert.Equal(20f, marker.transform.rotation.eulerAngles.y, 3);
        Rotator.isRotating = false;
        Play("wait 1");
        Assert.Equal(20f, marker.transform.rotation.eulerAngles.y, 3);
        Rotator.isRotating = true;
        marker.lookAt = true;
        // From the marker at (0, 0, 15), the player at (15, 0, 15) lies along +x, so atan2(15, 0)
        // gives a yaw of 90°.
        Play("move Player 15 0 15", "wait 0.1");
        Assert.Equal(90f, marker.transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void TargetVehiclesStartAtTheirWaypoint()
    {
        Play("wait 0.1");
        foreach (var name in new[] { "WarningVehicle", "ChallanVehicle", "RunningVehicle", "RCCWarningVehicle" })
        {
            Assert.Equal(2, Get<SWS.splineMove>(name).startPoint);
        }
        Assert.Equal(0, Get<SWS.splineMove>("TargetPoint").startPoint);
    }
}
