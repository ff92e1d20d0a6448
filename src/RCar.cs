/*
 * Moves the player character into a car seat and back out, using flags that Update checks every
 * frame. Pressing Enter inside the trigger sets GoNear, which eases the player to NearDoor.
 * Arriving there starts Step2, which holds OpenDoor for OpeningTime and then sets Sit; Sit eases
 * the player into SitPosition and starts Step4, which parents the player to the seat, switches to
 * the bike camera and enables the car controller. Pressing Exit either sets ExitCar for a walk-out
 * that ends in ExitC, or starts ExitRagdoll when the car is running, fast or off the ground. Both
 * exit coroutines turn back on the player components, drag values and camera that entry switched
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RCar : MonoBehaviour
{
    public GameObject player;
    public GameObject playerHips;
    public Invector.vCamera.vThirdPersonCamera playerCamera;
    /// <summary>
    /// Filled in Start with every Rigidbody under playerHips. Their objects are deactivated during
    /// entry and reactivated by both exit coroutines.
    /// </summary>
    public Rigidbody[] Hips;

    public RTriggerCheck Trigger;
    public TriggerCheck GroundCheck;

    private Quaternion PlayerRotxz;

    BikeCamera bikeCamera;
    Animator _anim;
    CapsuleCollider playerCollider;
    Rigidbody playerRigidbody;
    Invector.vCharacterController.vThirdPersonController playerController;
    Invector.vCharacterController.vMeleeCombatInput playerInput;
    Invector.vCharacterController.vActions.vGenericAction playerActions;
    Invector.vCharacterController.vRagdoll playerRagdoll;
    Invector.vMelee.vMeleeManager playerMelee;
    RCarController carControll;
    public AudioSource RadioWheel;

    [Space]
    public bool CullingStuntMode; //For Stunt Mode Culling

    [Header("Step1 - Go Near to the Door")]
    public Transform NearDoor; /* From This Transform Player gets the Position and Rotation -
    make sure it's right position while player is wening near the Door*/
    Vector3 GetNearDoor;
    /// <summary>
    /// Set by the Enter input or by StuntModeApproach. While it is true, every frame moves the
    /// player toward NearDoor and keeps the player's components off.
    /// </summary>
    public bool GoNear;
    /// <summary>
    /// When the remaining distance drops to this value, GoNear clears and Step2 starts.
    /// </summary>
    public float nearDistance = 0.125f; // Distance of player goes Near to door
    /// <summary>
    /// Used as the lerp factor dump * Time.deltaTime. With 2 at 60 fps, each frame covers about
    /// 3.3% of the remaining gap, so the player eases in and slows near the end.
    /// </summary>
    public float dump = 2; // Dump of player goes near door
    public float DeleyToStep2; // Deley of Calling Step2

    [Header("Step2 - Open Door")]
    public bool OpenDoor; // This Varible is for call it to open door - object animation
    public Animator Door; // Dooor that Open to Get in
    public float OpeningTime = 0.5f; //How Much Time it takes to fully open up DOOR

    [Header("Step3 - Sit in Car")]
    public bool Sit;
    public Transform SitPosition; // Player Get it Position an Rotation to sit in side the car
    public float SitDump = 1; // Player get in seat Dump
    public float NearSitDistance = 0.125f; // The Distance which player is near the seat

    [Header("Step4 - Drive")]
    public bool Driving; //After Player is seat and Car Camera enabled

    [Header("Exit")]
    public bool ExitCar;
    /// <summary>
    /// Recomputed every frame from carControll.rpm: rpm above 1 counts as running.
    /// </summary>
    public bool CarIsRunning;
    /// <summary>
    /// The point ExitRagdoll puts the player on before it activates the ragdoll.
    /// </summary>
    public Transform RagdollExitPlace;

    [Space]
    Vector3 nearDoorLocalPosition;
    Quaternion nearDoorLocalRotation;

    /// <summary>
    /// The player rigidbody's own values. Entry raises both to 5, and both exit coroutines put
    /// these back.
    /// </summary>
    float drag;
    float angulardrag;

    [Header("UI")]
    public RFadeCanvas[] PlayerCanvas;
    public RFadeCanvas CarCanavs;

    // Start is called before the first frame update
    void Start()
    {
        // Every reference below comes from player, playerHips, playerCamera or this object, so
        // those must be assigned before Start.
        Hips = playerHips.GetComponentsInChildren<Rigidbody>();

        _anim = player.GetComponent<Animator>();
        playerCollider = player.GetComponent<CapsuleCollider>();
        playerRigidbody = player.GetComponent<Rigidbody>();
        playerController = player.GetComponent<Invector.vCharacterController.vThirdPersonController>();
        playerInput = player.GetComponent<Invector.vCharacterController.vMeleeCombatInput>();
        playerActions = player.GetComponent<Invector.vCharacterController.vActions.vGenericAction>();
        playerRagdoll = player.GetComponent<Invector.vCharacterController.vRagdoll>();
        playerMelee = player.GetComponent<Invector.vMelee.vMeleeManager>();
        bikeCamera = playerCamera.GetComponent<BikeCamera>();

        carControll = GetComponent<RCarController>();

        // Taken before any Update runs, so that Update has the starting pose to restore.
        nearDoorLocalRotation = NearDoor.transform.localRotation;
        nearDoorLocalPosition = NearDoor.transform.localPosition;

        angulardrag = playerRigidbody.angularDrag;
        drag = playerRigidbody.drag;

        // In stunt mode the approach starts by itself one second after Start, with no input.
        if (CullingStuntMode)
        {
            StartCoroutine(StuntModeApproach());
        }
        else
        {
            GoNear = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps only the player's heading; it is applied on exit to stand the player upright
        // instead of keeping the seat's tilt.
        PlayerRotxz = Quaternion.Euler(0, player.transform.eulerAngles.y, 0);
        // Example: rpm 0.8 counts as stopped, so Exit gives a walk-out if carDotProduct is also
        // below 10.
        if (carControll.rpm <= 1)
        {
            CarIsRunning = false;
        }
        else
        {
            CarIsRunning = true;
        }
        // Entry starts only when the trigger reports the player, no approach is under way and the
        // player is not already driving.
        if (CnControls.CnInputManager.GetButton("Enter") && Trigger.Triggered == true && GoNear == false && Driving == false)
        {
            GoNear = true;
        }
        if (CnControls.CnInputManager.GetButton("Exit") && Driving == true)
        {
            // Off the ground the player is always thrown out as a ragdoll. On the ground, the
            // player is also thrown out when the car is running or carDotProduct is 10 or more;
            // otherwise the player walks out.
            if (GroundCheck.Detected)
            {
                if (CarIsRunning || carControll.carDotProduct >= 10)
                {
                    StartCoroutine(ExitRagdoll());
                }
                else
                {
                    ExitCar = true;
                }
            }
            else
            {
                StartCoroutine(ExitRagdoll());
            }
            // The exit is requested once: holding Exit does not start it again every frame.
            Driving = false;
        }
        GetNearDoor = new Vector3(NearDoor.position.x, player.transform.position.y, NearDoor.position.z);
        if (GoNear == true)
        {
            // Approach phase: drag goes up and gravity, the collider, controller, input, actions,
            // ragdoll and melee are turned off, so only the lerp below moves the player. This
            // repeats every frame while GoNear holds.
            playerRigidbody.angularDrag = 5;
            playerRigidbody.drag = 5;

            for (int i = 0; i < Hips.Length; i++)
            {
                Hips[i].gameObject.SetActive(false);
            }
            playerCollider.enabled = false;
            playerRigidbody.useGravity = false;
            playerController.enabled = false;
            playerInput.enabled = false;
            playerActions.enabled = false;
            playerRagdoll.enabled = false;
            playerMelee.enabled = false;
            for (int i = 0; i < PlayerCanvas.Length; i++)
            {
                PlayerCanvas[i].Fade = true;
            }

            // Each frame closes a fraction of the gap. The distance test below is what ends the
            // phase.
            player.transform.position = Vector3.Lerp(player.transform.position, NearDoor.transform.position, dump * Time.deltaTime);
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation, NearDoor.rotation, dump * Time.deltaTime);

            var Distance = (NearDoor.transform.position - player.transform.position).magnitude;
            if (Distance <= nearDistance)
            {
                // GoNear is cleared in the same frame, so Step2 is started only once.
                GoNear = false;
                StartCoroutine(Step2());
            }
        }
        // OpenDoor stays true for OpeningTime seconds, so both animations are played again on
        // every frame of that window.
        if (OpenDoor)
        {
            _anim.Play("OpenCarDoor");
            Door.Play("Open");
        }
        if (Sit)
        {
            // Seat phase: the bike camera is given the car's rigidbody. The player rigidbody has
            // every position and rotation axis frozen, so physics does not fight the lerp into
            // SitPosition.
            bikeCamera.bikeRigid = gameObject.GetComponent<Rigidbody>();

            for (int i = 0; i < Hips.Length; i++)
            {
                Hips[i].gameObject.SetActive(false);
            }
            // The radio plays at full volume while the player is seated; both exit coroutines set
            // it to 0.
            RadioWheel.volume = 1;
            playerCollider.enabled = false;
            playerRigidbody.useGravity = false;
            playerController.enabled = false;
            playerInput.enabled = false;
            playerActions.enabled = false;
            playerRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ;
            playerRagdoll.enabled = false;
            playerMelee.enabled = false;
            _anim.Play("SitCar");

            player.transform.position = Vector3.Lerp(player.transform.position, SitPosition.position, SitDump * Time.deltaTime);
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation, SitPosition.rotation, SitDump * Time.deltaTime);

            var Distance2 = (SitPosition.transform.position - player.transform.position).magnitude;
            // Sit is cleared right after Step4 starts, so Step4 runs once and the door closes
            // once.
            if (Distance2 <= NearSitDistance)
            {
                StartCoroutine(Step4());
                Sit = false;
                Door.Play("Close");
            }
        }
        // While driving, the trigger flag is kept false. At all other times the brake flag is set
        // every frame, so the car holds still while the player walks up, sits down or is outside.
        if (Driving)
        {
            Trigger.Triggered = false;
        }
        else
        {
            Break();
        }
        
        // Walk-out: brake, open the door and ease back to NearDoor with the same dump factor. The
        // end test uses a fixed 0.125, not nearDistance.
        if (ExitCar == true)
        {
            CarCanavs.Fade = true;
            Break();
            Door.Play("Open");
            player.transform.position = Vector3.Lerp(player.transform.position, NearDoor.transform.position, dump * Time.deltaTime);
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation, NearDoor.rotation, dump * Time.deltaTime);

            var Distance = (NearDoor.transform.position - player.transform.position).magnitude;
            if (Distance <= 0.125f)
            {
                // Cleared before ExitC starts, so ExitC is started only once.
                ExitCar = false;
                StartCoroutine(ExitC());
            }
        }

        // Puts NearDoor back to its saved local pose at the end of every frame, after every use
        // above.
        NearDoor.localPosition = nearDoorLocalPosition;
        NearDoor.localRotation = nearDoorLocalRotation;
    }

    /// <summary>
    /// Only sets the car controller's brake flag. Update calls it every frame while not driving,
    /// and every exit path calls it too.
    /// </summary>
    void Break()
    {
        carControll.CarBreak = true;
    }

    IEnumerator StuntModeApproach()
    {
        yield return new WaitForSeconds(1);
        GoNear = true;
    }
    /// <summary>
    /// Example: with DeleyToStep2 0.3 and OpeningTime 0.5, the door animations start 0.3 s after
    /// arrival and the seat lerp starts 0.8 s after arrival.
    /// </summary>
    IEnumerator Step2()
    {
        yield return new WaitForSeconds(DeleyToStep2);
        OpenDoor = true;
        yield return new WaitForSeconds(OpeningTime);
        OpenDoor = false;
        Sit = true;
    }
    /// <summary>
    /// Parenting with a zero local offset snaps the player to the seat, so the player then moves
    /// with the car. Driving turns on and the camera switches after 0.5 s; car control and the
    /// engine loop are enabled 0.5 s after that.
    /// </summary>
    IEnumerator Step4()
    {
        player.transform.SetParent(SitPosition);
        player.transform.localPosition = Vector3.zero;
        player.transform.localRotation = Quaternion.identity;
        yield return new WaitForSeconds(0.5f);
        Driving = true;
        playerCamera.enabled = false;
        bikeCamera.enabled = true;
        bikeCamera.bike = transform;
        yield return new WaitForSeconds(0.5f);
        carControll.enabled = true;
        CarCanavs.Fade = false;
        carControll.engineLoop.enabled = true;
        for (int i = 0; i < PlayerCanvas.Length; i++)
        {
            PlayerCanvas[i].Fade = true;
        }
    }
    /// <summary>
    /// Walk-out end: unparent the player, close the door and stand the player upright with the
    /// heading stored by the last Update. After 0.5 s, turn back on every player component and drag
    /// value that entry changed.
    /// </summary>
    IEnumerator ExitC()
    {
        playerCamera.enabled = true;
        bikeCamera.enabled = false;
        Trigger.Triggered = false;
        carControll.engineLoop.enabled = false;
        Trigger.Button.Fade = true;
        player.transform.SetParent(null);
        Door.Play("Close");
        _anim.Play("CloseCarDoor");
        Break();
        player.transform.rotation = PlayerRotxz;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Hips.Length; i++)
        {
            Hips[i].gameObject.SetActive(true);
        }
        playerCollider.enabled = true;
        playerRigidbody.useGravity = true;
        playerController.enabled = true;
        playerInput.enabled = true;
        // Clearing every constraint and then setting freezeRotation leaves position free and
        // rotation locked.
        playerRigidbody.constraints = RigidbodyConstraints.None;
        playerRigidbody.freezeRotation = true;
        playerActions.enabled = true;
        playerRagdoll.enabled = true;
        playerRigidbody.angularDrag = angulardrag;
        playerRigidbody.drag = drag;
        playerMelee.enabled = true;

        carControll.enabled = false;
        playerCamera.enabled = true;
        bikeCamera.enabled = false;

        Driving = false;
        for (int i = 0; i < PlayerCanvas.Length; i++)
        {
            PlayerCanvas[i].Fade = false;
        }
        RadioWheel.volume = 0;
    }
    /// <summary>
    /// Thrown-out exit. It also runs when RCarDamage starts it by name. Like ExitC it restores the
    /// player, and it also turns off the engine loop, moves the player to RagdollExitPlace,
    /// activates the ragdoll and plays CarDive twice, 0.2 s apart.
    /// </summary>
    IEnumerator ExitRagdoll()
    {
        playerCamera.enabled = true;
        bikeCamera.enabled = false;
        Trigger.Triggered = false;
        Trigger.Button.Fade = true;
        player.transform.SetParent(null);
        // ExitCar is cleared here and again after each wait, so a walk-out cannot run alongside
        // this exit.
        ExitCar = false;
        CarCanavs.Fade = true;
        _anim.Play("CloseCarDoor");
        Door.Play("Open");
        Break();
        player.transform.rotation = PlayerRotxz;
        yield return new WaitForSeconds(0.5f);
        ExitCar = false;
        for (int i = 0; i < Hips.Length; i++)
        {
            Hips[i].gameObject.SetActive(true);
        }
        RadioWheel.volume = 0;
        playerCollider.enabled = true;
        playerRigidbody.useGravity = true;
        playerController.enabled = true;
        playerInput.enabled = true;
        playerRigidbody.constraints = RigidbodyConstraints.None;
        playerRigidbody.freezeRotation = true;
        playerActions.enabled = true;
        playerRagdoll.enabled = true;
        playerRigidbody.angularDrag = angulardrag;
        playerRigidbody.drag = drag;
        playerMelee.enabled = true;

        carControll.enabled = false;
        
        carControll.engineLoop.enabled = false;

        playerCamera.enabled = true;
        bikeCamera.enabled = false;
        for (int i = 0; i < PlayerCanvas.Length; i++)
        {
            PlayerCanvas[i].Fade = false;
        }
        Driving = false;
        player.transform.position = RagdollExitPlace.transform.position;
        player.transform.rotation = Quaternion.identity;
        playerRagdoll.ActivateRagdoll();
        _anim.Play("CarDive");
        ExitCar = false;
        yield return new WaitForSeconds(0.2f);
        _anim.Play("CarDive");
        ExitCar = false;

    }
}
