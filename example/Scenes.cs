/*
 * Builds a scene's objects by name for Engine.Load. Splash gets one newScene behaviour, a name of
 * digits gets Level's layout, and any other name gets nothing. Level wires a GameplayManager to
 * its panels, the player, the player's car with its enter and exit parts, six targets made by
 * Target, a guard, two smash targets and a marker, all on the x-z plane. Every object comes from
 * Make.
 */
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build list, wired as the editor's Inspector would: Splash holds newScene, every
/// level (a name of digits) is the same level scene, and any other scene, like MainMenu, is empty.
/// </summary>
static class Scenes
{
    public static void Build(string name)
    {
        if (name == "Splash")
        {
            new GameObject("Splash").AddComponent<newScene>();
        }
        else if (name.All(char.IsDigit))
        {
            // All holds for an empty string too, so besides names such as 10, an empty name also
            // builds the level.
            Level();
        }
    }

    static void Level()
    {
        var manager = Make("GameplayManager").AddComponent<GameplayManager>();
        manager.TPS_UI = Make("TPS_UI");
        manager.RCC_UI = Make("RCC_UI");
        manager.loadingPanel = Make("LoadingPanel");
        // Objects made with false are skipped when Load wakes the scene, so their behaviours get
        // Awake and OnEnable only when something turns them on.
        manager.levelFailedPanel = Make("LevelFailedPanel", false);
        manager.levelCompletePanel = Make("LevelCompletePanel", false);
        manager.dialoguePanel = Make("DialoguePanel");
        manager.pausePanel = Make("PausePanel", false);
        manager.instructionText = Make("InstructionText", false);
        manager.infoPanel = Make("InfoPanel", false);
        manager.levelTimer = 120;
        manager.levelTimerText = Make("LevelTimerText").AddComponent<Text>();
        // This 500 is the cash the tests see added to TotalCash on completion, where 100 becomes
        // 600.
        manager.currentLevelCash = 500;
        manager.enterBtn = Make("EnterBtn", false);
        manager.exitBtn = Make("ExitBtn", false);
        manager.warningBtn = Make("WarningBtn", false);
        manager.challanBtn = Make("ChallanBtn", false);
        manager.Environment = Make("Environment", false);
        manager.cutSceneCam = Make("CutSceneCam", false);
        manager.cutSceneCam.AddComponent<OnEnableDisable>().cars = Make("TrafficCars");
        manager.imgfalser = new[] { Make("MiniMap") };
        manager.imgfalser[0].AddComponent<Image>();

        // With radii 0.5 and 2, the player touches the car (centred at x 10) within 2.5 units, as
        // at x 9 but not at x 0.
        var player = Make("Player", radius: 0.5f, tag: "Player");
        player.AddComponent<vThirdPersonController>();
        Make("TPSCamera").AddComponent<vThirdPersonCamera>();
        Make("RCCCamera").AddComponent<RCC_Camera>();

        var car = Make("PlayerCar", x: 10, radius: 2, tag: "PlayerCar");
        manager.activeCar = car;
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>().enabled = false;
        // The seated character and the EE camera start off as children of the car, so they move
        // whenever the car's position is set.
        var seated = Make("SeatedCharacter", false, car, 10);
        var enterExit = car.AddComponent<VehicleEnterExit>();
        enterExit.EnteringCharacter = seated;
        enterExit.EE_Camera = Make("EECamera", false, car, 10);
        enterExit.characterActivationTimer = 2;
        var door = car.AddComponent<CharacterDoorOpening>();
        door.CarAnimController = seated.AddComponent<Animator>();
        door.animDelayTimer = 1;

        // Targets sit on z 30 at x 0, 30, 60 and 90, and on z -30 at x 0 and 30, each with radius
        // 2. A player within 2.5 of a target's centre touches it.
        var warning = Target("WarningVehicle", 0, 30);
        warning.isWarningVehicle = true;
        manager.targetVehicle = warning.gameObject;
        Target("ChallanVehicle", 30, 30).isChallanVehicle = true;
        var rccDriven = Target("RCCWarningVehicle", 60, 30);
        rccDriven.isWarningVehicle = true;
        rccDriven.gameObject.AddComponent<RCC_CarControllerV3>();
        rccDriven.gameObject.AddComponent<RCC_AICarController>();
        var running = Target("RunningVehicle", 90, 30);
        running.isRunning = true;
        running.driver.AddComponent<RunningCharacter>();
        running.driver.AddComponent<v_AIController>().patrolSpeed = 3;
        Target("TargetPoint", 0, -30).isTargetPoint = true;
        Target("Target", 30, -30);

        var guard = Make("Guard", x: -30, radius: 1.5f);
        guard.AddComponent<Animator>();
        guard.AddComponent<StandBy_Char>();
        for (int i = 1; i <= 2; i++)
        {
            // i = 1 and 2 place the smash targets at x -40 and -50. With no radius they get no
            // collider, so they are reached only through OnCollisionEnter messages such as the hit
            // command sends.
            var smash = Make("SmashTarget" + i, x: -30 - 10 * i, z: -30);
            smash.AddComponent<Rigidbody>();
            var health = smash.AddComponent<TargetHealth>();
            health.totalTarget = 3;
            health.healthBar = Make("HealthBar" + i, parent: smash).AddComponent<Image>();
        }
        var marker = Make("Marker", z: 15).AddComponent<Rotator>();
        marker.isUp = true;
        marker.target = player;
    }

    /// <summary>
    /// A vehicle with its driver (off) five ahead and its police point three to the side.
    /// </summary>
    static TargetController Target(string name, float x, float z)
    {
        // Each driver is made off at (x, z + 5) with radius 0.5. Each police point is made on at
        // (x + 3, z) with no collider. Both are children of the vehicle.
        var vehicle = Make(name, x: x, z: z, radius: 2);
        vehicle.AddComponent<SWS.splineMove>();
        var target = vehicle.AddComponent<TargetController>();
        target.currentWaypoint = 2;
        target.driver = Make(name + "Driver", false, vehicle, x, z + 5, 0.5f);
        target.policePoint = Make(name + "PolicePoint", true, vehicle, x + 3, z);
        return target;
    }

    static GameObject Make(string name, bool active = true, GameObject parent = null, float x = 0, float z = 0, float radius = 0, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent?.transform);
        // y is always 0, so every contact distance is measured in the x-z plane.
        made.transform.position = new Vector3(x, 0, z);
        // Radius 0, the default, adds no collider, so the object takes no part in trigger
        // contacts.
        if (radius > 0)
        {
            made.AddComponent<Collider>().radius = radius;
        }
        // This runs while Engine is building, so SetActive only records the flag; Load afterwards
        // wakes the objects that are active in the hierarchy.
        made.SetActive(active);
        return made;
    }
}
