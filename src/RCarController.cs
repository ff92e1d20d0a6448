/*
 * Drives a four-wheel car from CnControls input each physics step. It toggles the headlights, runs
 * burnout smoke and sound, shows the boost object and speed text, shapes engine torque around
 * idealRPM and maxRPM, steers the front colliders, applies anti-roll forces and handles braking.
 * Start must run first because it saves torque and maxRPM, and braking or reversing later restores
 * those saved values. carDotProduct, the body's velocity along its forward axis, is shared by the
 * boost, sound and speed-display code.
 */
using System;
using UnityEngine;
using CnControls;
using UnityEngine.UI;

public class RCarController : MonoBehaviour {

    public enum DriveMode {
        Front,
        Rear,
        All
    }
    public Transform centerOfGravity;
    public float idealRPM = 500f;
    public float maxRPM = 1000f;
    public float turnRadius = 6f;
    public float torque = 25f;
    public float brakeTorque = 100f;
    public float AntiRoll = 20000f;

    public DriveMode driveMode = DriveMode.Rear;
    public WheelCollider wheelFR;
    public WheelCollider wheelFL;
    public WheelCollider wheelRR;
    public WheelCollider wheelRL;
    /// <summary>
    /// Copies of torque and maxRPM taken in Start and written back on brake or reverse input.
    /// </summary>
    private float norTorque;
    private float norMaxRPM;
    public bool UseSound;
    public bool CarBreak;


    public float NitroTorque;
    public CameraFilterPack_Blur_Focus Focus;
    [Header("Break & Gas")]
    public ParticleSystem[] Smoke;
    public AudioSource BrakeAndGasSound;
    private float SmokeVolume;
    [Range(0.01f, 100)]
    public float speedBoostChange = 0.1f;
    [Header("Nitro")]
    public TriggerCheck GroundCheck;

    public GameObject Boost;
    [Header("Speed Status")]
    public float SpeedoFloat;
    public Text speedText;
    public float speed;
    public float SpeedSmooth;
    public float rpm;
    public float carDotProduct;
    [Header("Light Setup")]
    public GameObject BreakeLights;
    public GameObject BreakeLights2;
    public GameObject HeadLights;
    public bool HLights;
    /// <summary>
    /// Seconds since the last headlight toggle, used to debounce the T button.
    /// </summary>
    private float tm;
    [Header("Sound Setup")]
    private float EngineLL;
    public AudioSource EngineIdle;
    public AudioSource engineLoop;
    public AudioSource BoostClip;
    public float EngineSoundSmooth =2;
    private float EngineFloat;
    void Start ()
    {
       
        norTorque = torque;
        norMaxRPM = maxRPM;
        GetComponent<Rigidbody>().centerOfMass = centerOfGravity.localPosition;
        EngineIdle.enabled = true;
        engineLoop.enabled = true;
        HLights = false;
        UseSound = true;
    }
    /// <summary>
    /// Derived from the rear-right wheel, e.g. radius 0.5 and 100 rpm give 0.5 * 3.1416 * 100 * 60
    /// / 1000 ≈ 9.42.
    /// </summary>
    public float Speed()
    {
        return wheelRR.radius * Mathf.PI * wheelRR.rpm * 60 / 1000;
    }
    public float Rpm()
    {
        return wheelRL.rpm;
    }
    void FixedUpdate()
    {

        tm += Time.deltaTime;
        // Holding T toggles at most once per 0.5 s, since tm restarts at 0 on each toggle.
        if (CnInputManager.GetButton("T") && tm >= 0.5f)
        {
            tm = 0;
            if (HLights)
            {

                HeadLights.SetActive(false);
                HLights = false;
            }
            else
            {
                HeadLights.SetActive(true);
                HLights = true;
            }
        }
        if (CnInputManager.GetAxis("Vertical")>=0.4f && CnInputManager.GetButton("Fire1"))
        {
            for (int i = 0; i < Smoke.Length; i++)
            {
                Smoke[i].Play();
                // This runs once per particle system, so the volume rises by 0.5 per second for
                // each entry in Smoke, and falls by 1 per second per entry below.
                SmokeVolume += 0.5f * Time.deltaTime;
            }
        }
        else
        {
            for (int i = 0; i < Smoke.Length; i++)
            {
                Smoke[i].Stop();
                SmokeVolume -= 1f * Time.deltaTime;
            }
        }
        SmokeVolume = Mathf.Clamp(SmokeVolume,0,1);
        BrakeAndGasSound.volume = SmokeVolume;
        // Reads carDotProduct before it is recomputed further down, so this uses the previous
        // step's forward speed.
        if (carDotProduct >= speedBoostChange)
        {
            Boost.SetActive(true);
        }
        else
        {
            Boost.SetActive(false);
        }
        if (CnInputManager.GetButton("Boost"))
        {
            SpeedUp();

        }
        carDotProduct = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward);
        if(Focus != null)
        {
            if (torque == NitroTorque)
            {
                Focus.enabled = true;
            }
            else
            {
                Focus.enabled = false;
            }
        }
        EngineFloat = Speed();
        EngineFloat = Mathf.Clamp(EngineFloat, -1, 5 * Time.deltaTime);

        // Brakes are released only when vertical input is nonzero and Fire1 is up, so after
        // letting go of Fire1 with no throttle the brake torque from CarBreak stays applied.
        if (CnInputManager.GetAxis("Vertical") == 0)
        {

        }
        else
        {
            if(!CnInputManager.GetButton("Fire1"))
            {
                CarBreak = false;
                wheelFR.brakeTorque = 0;
                wheelFL.brakeTorque = 0;
                wheelRR.brakeTorque = 0;
                wheelRL.brakeTorque = 0;
            }

        }
        EngineSound();

        // Reversing puts torque and maxRPM back to the values saved in Start.
        if (CnInputManager.GetAxis("Vertical") <= -0.1f)
        {
            BreakeLights.SetActive(true);
            torque = norTorque;
            maxRPM = norMaxRPM;
        }
        else
        {
            BreakeLights.SetActive(false);
        }
        // speed limiter part here
        rpm= Mathf.PI * wheelRR.radius * wheelRR.rpm * 60 / 1000;
        rpm = Mathf.Round(rpm);
        SpeedoFloat = Speed();
        // speed scales rounded wheel speed by SpeedSmooth and the step time, then is kept within 0
        // to maxRPM; the displayed value adds carDotProduct and clamps again.
        speed = rpm * SpeedSmooth*Time.deltaTime;
        speed = Mathf.Clamp(speed, 0, maxRPM);
        float nitros = speed + carDotProduct ;
        nitros = Mathf.Clamp(nitros, 0, maxRPM);
        nitros = Mathf.Round(nitros);
        if (speedText != null)
        {
           speedText.text  = "Speed: " +nitros.ToString("f0") + " /"+"Km";
        }


        float calTorque = CnInputManager.GetAxis("Vertical") * torque;


        // if we are going slower than ideal RPM, let's accelerate quickly
        if (wheelRL.rpm < idealRPM)
        {
            // With input 1, torque 25, idealRPM 500 and 250 rpm, this gives Lerp(2.5, 25, 0.5) =
            // 13.75. Negative rpm clamps the factor to 0, giving a tenth of the torque.
            calTorque = Mathf.Lerp(calTorque / 10, calTorque, wheelRL.rpm / idealRPM);
        }
        // if we are going faster than ideal RPM, let's reduce the torque
        else
        {
            // Factor grows from 0 at idealRPM to 1 at maxRPM, e.g. 750 rpm gives 0.5 and halves
            // the torque; at or above maxRPM Lerp clamps and torque is 0.
            calTorque = Mathf.Lerp(calTorque, 0, (wheelRL.rpm - idealRPM) / (maxRPM - idealRPM));

        }


        DoRollBar(wheelFR, wheelFL);
        DoRollBar(wheelRR, wheelRL);
        wheelFR.steerAngle = CnInputManager.GetAxis("Horizontal") * turnRadius;
        wheelFL.steerAngle = CnInputManager.GetAxis("Horizontal") * turnRadius;

        // Rear mode drives only the rear colliders, Front only the front ones, and All drives all
        // four with the same torque.
        wheelFR.motorTorque = driveMode == DriveMode.Rear ? 0 : calTorque;
        wheelFL.motorTorque = driveMode == DriveMode.Rear ? 0 : calTorque;
        wheelRR.motorTorque = driveMode == DriveMode.Front ? 0 : calTorque;
        wheelRL.motorTorque = driveMode == DriveMode.Front ? 0 : calTorque;
      
        if (CnInputManager.GetButton("Fire1"))
        {
            CarBreak = true;
            BreakeLights2.SetActive(true);
            torque = norTorque;
            maxRPM = norMaxRPM;
        }
        else
        {
            BreakeLights2.SetActive(false);
        }

        // Brake torque goes on every step while CarBreak is set, after motor torque has already
        // been assigned.
        if (CarBreak)
        {
            wheelFR.brakeTorque = brakeTorque;
            wheelFL.brakeTorque = brakeTorque;
            wheelRR.brakeTorque = brakeTorque;
            wheelRL.brakeTorque = brakeTorque;
        }

    }
    /// <summary>
    /// Pitch moves toward |forward speed| + 0.4 and volume toward (|forward speed| + 0.7) / 3, each
    /// at up to 1 unit per second. A body at exactly zero velocity, or UseSound being false, fades
    /// the sources down instead.
    /// </summary>
    void EngineSound()
    {



       
        if (UseSound)
        {
            if (GetComponent<Rigidbody>().velocity == Vector3.zero)
            {
                engineLoop.pitch -= 1 * Time.deltaTime;
                engineLoop.volume -= 1 * Time.deltaTime;
            }
            else
            {
                // Pitch is multiplied by Time.timeScale after the step, so slow motion lowers it
                // as well.
                engineLoop.pitch = Mathf.MoveTowards(engineLoop.pitch, Mathf.Abs(carDotProduct) + 0.4f, 1 * Time.deltaTime) * Time.timeScale;
                engineLoop.volume = Mathf.MoveTowards(engineLoop.volume, ((Mathf.Abs(carDotProduct) + 0.7f) / 3), 1 * Time.deltaTime);
            }

        }
        else
        {
            engineLoop.pitch -= 1 * Time.deltaTime;
            engineLoop.volume -= 1 * Time.deltaTime;
            EngineIdle.pitch -= 1 * Time.deltaTime;
            EngineIdle.volume -= 1 * Time.deltaTime;

        }
    }

    /// <summary>
    /// Travel is the suspension extension as a fraction of suspensionDistance, and 1 when the wheel
    /// has no ground hit. The difference times AntiRoll pushes the two wheels in opposite
    /// directions, e.g. 0.3 and 0.5 with 20000 give -4000, so the first wheel is pushed 4000 along
    /// its up axis and the second 4000 against it.
    /// </summary>
    private void DoRollBar(WheelCollider WheelL, WheelCollider WheelR)
    {
        WheelHit hit;
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL)
            travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;

        bool groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR)
            travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;

        float antiRollForce = (travelL - travelR) * AntiRoll;

        // Force is applied only at grounded wheels, so an airborne wheel gets none.
        if (groundedL)
            GetComponent<Rigidbody>().AddForceAtPosition(WheelL.transform.up * -antiRollForce,
                   WheelL.transform.position);
        if (groundedR)
            GetComponent<Rigidbody>().AddForceAtPosition(WheelR.transform.up * antiRollForce,
                   WheelR.transform.position);
    }

    public void SpeedUp()
    {
        // The push is applied only while the forward speed is at least 1 and at most
        // speedBoostChange and GroundCheck reports contact; it then adds speedBoostChange of
        // forward velocity, ignoring mass.
        if (carDotProduct <= speedBoostChange && GroundCheck.Detected && carDotProduct >= 1)
        {
            BoostClip.Play();
            GetComponent<Rigidbody>().AddForce(transform.forward * speedBoostChange, ForceMode.VelocityChange);
        }
    }









}
