/*
 * Base for the test classes. Its constructor resets EngineLoop, and its static builders create
 * GameObjects carrying the components and field values the scene's inspector would set. Step
 * advances one fixed step and Run a span of seconds, so tests alternate calls into components with
 * these to let updates and timers run. CarScene combines Player and Car with a camera, RCar,
 * RCarDamage and RPlayerDead into the driving setup.
 */
using Invector.vCamera;
using Invector.vCharacterController;
using Invector.vCharacterController.vActions;
using Invector.vMelee;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

// The engine stand-in keeps static state: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Does the engine's part for the tests: builds the objects a scene holds, wired as the scene
// wires them, and steps the frame loop.
public abstract class Scene
{
    protected Scene()
    {
        EngineLoop.Reset();
    }

    public static void Step() => EngineLoop.Step(EngineLoop.FixedStep);

    public static void Run(float seconds) => EngineLoop.Run(seconds);

    /// <summary>
    /// Reads layer 0 of the animator on the given component's own object.
    /// </summary>
    public static bool Playing(Component component, string state) =>
        component.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>
    /// Every call makes a new GameObject, so each component returned sits alone on its object.
    /// </summary>
    public static T Add<T>(string name = "Object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static Transform Child(GameObject parent, Vector3 localPosition)
    {
        var child = new GameObject("Child").transform;
        child.SetParent(parent.transform);
        child.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// Each fading panel gets a CanvasGroup on the same object as its RFadeCanvas, and tests read
    /// the panel's state through Fade.
    /// </summary>
    public static RFadeCanvas Canvas()
    {
        var panel = new GameObject("Panel");
        panel.AddComponent<CanvasGroup>();
        return panel.AddComponent<RFadeCanvas>();
    }

    public static RNotification Notification()
    {
        var notification = Add<RNotification>();
        notification.FadeCanvas = Canvas();
        notification.Notification = Add<Text>();
        return notification;
    }

    // The player: Invector's components, ragdoll hips, and RPlayer with its weapon wheel, blur
    // camera, helmet and camera states.
    public static RPlayer Player()
    {
        // The Player tag matches the tag CarScene sets on the car's door trigger.
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<vThirdPersonInput>();
        player.AddComponent<vMeleeCombatInput>();
        player.AddComponent<vGenericAction>();
        player.AddComponent<vRagdoll>();
        player.AddComponent<vMeleeManager>();
        // This child Rigidbody, one unit up, serves as the ragdoll hips. CarScene finds it as the
        // second Rigidbody from GetComponentsInChildren, after the root's.
        Child(player, Vector3.up).gameObject.AddComponent<Rigidbody>();
        var extras = player.AddComponent<RPlayer>();
        extras.Controller = player.AddComponent<vThirdPersonController>();
        var blurCamera = new GameObject("Blur Camera");
        blurCamera.AddComponent<CameraFilterPack_Blur_Focus>();
        extras.BlurSmooth = blurCamera.AddComponent<RBlurSmooth>();
        extras.WeaponWheelUI = Canvas();
        extras.WTimeScale = 0.25f;
        extras.WOnButton = new GameObject("W On");
        extras.WOffButton = new GameObject("W Off");
        // Entry 0 is empty; PlayerTests expects cycling to go Aim, Far, Aim and never return to
        // it.
        extras.CamStatus = new[] { "", "Aim", "Far" };
        extras.Helmet = new GameObject("Helmet");
        // The helmet is placed at this point, 1.7 units above the player.
        extras.HeadPos = Child(player, new Vector3(0f, 1.7f, 0f)).gameObject;
        return extras;
    }

    public static WheelCollider Wheel(GameObject car, float x, float z)
    {
        Transform wheel = Child(car, new Vector3(x, 0f, z));
        // Each wheel gets a ParticleSystem on its own object.
        wheel.gameObject.AddComponent<ParticleSystem>();
        return wheel.gameObject.AddComponent<WheelCollider>();
    }

    // A car with RCarController and everything its inspector holds.
    public static RCarController Car(GameObject car)
    {
        car.AddComponent<Rigidbody>().mass = 1000f;
        car.AddComponent<Collider>();
        var controller = car.AddComponent<RCarController>();
        controller.centerOfGravity = Child(car, new Vector3(0f, -0.3f, 0f));
        // Front wheels sit at z 1.2, rear wheels at z -1.2, and right and left at x 0.8 and -0.8.
        controller.wheelFR = Wheel(car, 0.8f, 1.2f);
        controller.wheelFL = Wheel(car, -0.8f, 1.2f);
        controller.wheelRR = Wheel(car, 0.8f, -1.2f);
        controller.wheelRL = Wheel(car, -0.8f, -1.2f);
        controller.Smoke = new[] { Add<ParticleSystem>() };
        controller.BrakeAndGasSound = Add<AudioSource>();
        controller.EngineIdle = Add<AudioSource>();
        controller.engineLoop = Add<AudioSource>();
        controller.BoostClip = Add<AudioSource>();
        controller.GroundCheck = Add<TriggerCheck>();
        controller.speedBoostChange = 20f;
        controller.SpeedSmooth = 50f;
        controller.speedText = Add<Text>();
        controller.Boost = new GameObject("Boost");
        controller.BreakeLights = new GameObject("Brake Lights");
        controller.BreakeLights2 = new GameObject("Brake Lights 2");
        controller.HeadLights = new GameObject("Head Lights");
        // The headlights start switched off.
        controller.HeadLights.SetActive(false);
        return controller;
    }
}

// The driving scene: the player, its camera with the bike camera, a car with RCar,
// RCarController and RCarDamage, and RPlayerDead with the car selection and a checkpoint.
public class CarScene
{
    /// <summary>
    /// Field initialisers run before the constructor body, so the player already exists when the
    /// car is built.
    /// </summary>
    public readonly RPlayer Player = Scene.Player();
    public readonly GameObject Car = new GameObject("Car") { tag = "Car" };
    public readonly RCarController Controller;
    public readonly RCar Manager;
    public readonly BikeCamera Camera;
    public readonly RCarDamage Damage;
    public readonly RPlayerDead Dead;

    public CarScene()
    {
        Controller = Scene.Car(Car);
        // The car controller and the bike camera start disabled.
        Controller.enabled = false;
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        Camera = camera.AddComponent<BikeCamera>();
        Camera.enabled = false;
        Camera.camerai = camera;
        Camera.camAnim = camera.AddComponent<Animator>();

        Manager = Car.AddComponent<RCar>();
        Manager.player = Player.gameObject;
        // Index 1 skips the root Rigidbody and picks the hips child made in Player.
        Manager.playerHips = Player.gameObject.GetComponentsInChildren<Rigidbody>()[1].gameObject;
        Manager.playerCamera = camera.AddComponent<vThirdPersonCamera>();
        Manager.Trigger = Child(Car, Vector3.zero).gameObject.AddComponent<RTriggerCheck>();
        // The door trigger reacts to the Player tag and waits for a button press while the player
        // is inside.
        Manager.Trigger.Tag = "Player";
        Manager.Trigger.UseButton = true;
        Manager.Trigger.Button = Canvas();
        Manager.GroundCheck = Controller.GroundCheck;
        Manager.RadioWheel = Car.AddComponent<AudioSource>();
        Manager.NearDoor = Child(Car, new Vector3(-1.5f, 0f, 0f));
        Manager.Door = Add<Animator>("Door");
        Manager.SitPosition = Child(Car, new Vector3(-0.4f, 0.5f, 0f));
        Manager.RagdollExitPlace = Child(Car, new Vector3(-3f, 1f, 0f));
        Manager.PlayerCanvas = new[] { Canvas() };
        Manager.CarCanavs = Canvas();
        // The player starts at x -3, beside the near-door point at x -1.5.
        Player.transform.position = new Vector3(-3f, 0f, 0f);
        // The player carries an RPhone, left disabled.
        Player.gameObject.AddComponent<RPhone>().enabled = false;

        Dead = Add<RPlayerDead>("Dead");
        Dead.OtherUI = new[] { Canvas() };
        Dead.player = Player.gameObject;
        Dead.Hips = Manager.playerHips;
        Dead.CameraLookAt = new GameObject("Look At");
        Dead.WastedCanvas = Canvas();
        Dead.WhiteWasted = Canvas();
        Dead.Vint2 = Canvas();
        Dead.PlayerCamera = camera;
        Dead.WastedCamera = new GameObject("Wasted Camera");
        Dead.Brightness = Add<CameraFilterPack_Colors_Brightness>();
        Dead.MaxBrightness = 2f;
        Dead.SmoothBrightness = 1f;
        Dead.RespawnObject = new GameObject("Respawn");
        Dead.RespawnSlider = Add<Slider>();
        Dead.RespawnLoadSmooth = 50f;
        Dead.Scene = Add<FadeToScene>();
        Dead.toScene = "Culling";
        Dead.RestartFromCheckpoint = true;
        Dead.VehicalCanvas = Canvas();
        Dead.CurrentCheckPoint = new GameObject("Start").transform;
        Dead.CarSelection = Add<RCarSelection>();
        // The car selection holds only this car.
        Dead.CarSelection.Cars = new[] { Car };
        Dead.CarSelection.Names = new[] { "Car" };
        Dead.CarSelection.NameText = Add<Text>();

        Damage = Car.AddComponent<RCarDamage>();
        Damage.Car = Controller;
        Damage.CarManager = Manager;
        Damage.Spark = new GameObject("Spark");
        Damage.Smoke = new GameObject("Smoke");
        Damage.CarDamage = true;
        Damage.FrontSmoke = new GameObject("Front Smoke");
        Damage.FrontFire = new GameObject("Front Fire");
        Damage.Blast = new GameObject("Blast");
        // The wreck body starts inactive.
        Damage.DummyCarBody = new[] { new GameObject("Wreck") };
        Damage.DummyCarBody[0].SetActive(false);
        Damage.CarBody = Child(Car, Vector3.zero).gameObject;
        Damage.PlayerDead = Dead;
    }

    public void Press(string button)
    {
        // The button is held for 0.2 s of frames, then released.
        Input.SetButton(button, true);
        Run(0.2f);
        Input.SetButton(button, false);
    }

    // The player stands in the door trigger and presses Enter, then the car takes over.
    public void Enter()
    {
        // The trigger is sent the player's collider directly, then Enter is pressed, and 6 s are
        // run for the car to take over.
        Manager.Trigger.gameObject.SendMessage("OnTriggerEnter", Player.GetComponent<CapsuleCollider>());
        Press("Enter");
        Run(6f);
    }
}
