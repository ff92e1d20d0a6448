/*
 * Handles the player's death and respawn. Update watches height: the player's when on foot, the
 * car's when it is driven, and calls Die below MaxDistance2Die. Die swaps to the death camera,
 * fades other UI and runs GoDie, which plays the wasted screen in timed steps, starts a brightness
 * ramp and then sets GoRespawn. Update then fills the respawn slider to 100 and either loads
 * toScene or returns the car to the current checkpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class RPlayerDead : MonoBehaviour {

    [Header("After Dead")]
    public bool ChangeScene = true;
    public RFadeCanvas[] OtherUI;
    public float MaxDistance2Die = -100f;
    /// <summary>
    /// GoDie clears this and Start and RestartCheckPoint set it, so a long fall calls Die only
    /// once.
    /// </summary>
    bool AbleCheck = true;
    [Space]
    public GameObject player;
    public GameObject Hips;
    public GameObject CameraLookAt;

    [Space]
    public RFadeCanvas WastedCanvas;
    public RFadeCanvas WhiteWasted;
    public RFadeCanvas Vint2;
    public GameObject PlayerCamera;
    public GameObject WastedCamera;
    public CameraFilterPack_Colors_Brightness Brightness;
    public Text ReasonText;
    public float MaxBrightness;
    public float SmoothBrightness;
    public float Bright;
    bool StartBright;

    [Space]
    public GameObject RespawnObject;
    public Slider RespawnSlider;
    public bool GoRespawn;
    public float RespawnLoadSmooth;
    float res;
    public FadeToScene Scene;
    public string toScene;

    [Space]
    public bool RestartFromCheckpoint;
    public RFadeCanvas VehicalCanvas;
    public Transform CurrentCheckPoint;
    public GameObject CarTransform;
    public RCarSelection CarSelection;
    /// <summary>
    /// Set only in Start from RestartFromCheckpoint; it lets Update switch between the on-foot and
    /// in-car rules during play.
    /// </summary>
    bool onCullingMode;
    public bool Pos;


	// Use this for initialization
	void Start () {
        Pos = false;
        if (RestartFromCheckpoint)
        {
            onCullingMode = true;
        }

        AbleCheck = true;
        PlayerCamera.SetActive(true);
        WastedCamera.SetActive(false);
        WastedCanvas.Fade = true;
        WhiteWasted.Fade = true;
        Vint2.Fade = true;
        StartBright = false;
        WastedCanvas.gameObject.SetActive(false);

        // An unset "Cars" key reads as 0; the index must be valid for CarSelection.Cars.
        CarTransform = CarSelection.Cars[PlayerPrefs.GetInt("Cars")];
    }

    public void Die()
    {
        PlayerCamera.GetComponent<Camera>().enabled = false;
        WastedCamera.SetActive(true);
        UIDisable();
        GoRespawn = false;
        StartCoroutine(GoDie());
    }


    // Update is called once per frame
    void Update () {
        if (Pos)
        {
            // During PosVoid's two seconds the car is pinned to the checkpoint, braked and stopped
            // so it cannot roll away.
            CarTransform.transform.position = CurrentCheckPoint.transform.position;
            CarTransform.transform.rotation = CurrentCheckPoint.transform.rotation;
            CarTransform.GetComponent<RCarController>().wheelFR.brakeTorque = 1000f;
            CarTransform.GetComponent<RCarController>().wheelFL.brakeTorque = 1000f;
            CarTransform.GetComponent<RCarController>().wheelRR.brakeTorque = 1000f;
            CarTransform.GetComponent<RCarController>().wheelRL.brakeTorque = 1000f;
            CarTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            CarTransform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

        // While driving, a fall leads to a checkpoint restart; on foot, a fall leads to a scene
        // change.
        if (onCullingMode)
        {
            if (CarTransform.GetComponent<RCar>().Driving)
            {
                RestartFromCheckpoint = true;
                ChangeScene = false;
            }
            else
            {
                ChangeScene = true;
                RestartFromCheckpoint = false;
                if (player.transform.position.y <= MaxDistance2Die && AbleCheck)
                {
                    Die();
                }
            }
        }
        
        if (RestartFromCheckpoint)
        {
            if (CarTransform.transform.position.y <= MaxDistance2Die && AbleCheck)
            {
                Die();
                // Gravity and engine sound stay off until RestartCheckPoint turns them back on.
                CarTransform.GetComponent<Rigidbody>().useGravity = false;
                CarTransform.GetComponent<RCarController>().UseSound = false;
            }
        }


        CameraLookAt.transform.LookAt(Hips.transform.position);

        if (StartBright)
        {
            Bright += SmoothBrightness * Time.deltaTime;
            Brightness._Brightness = Bright;
        }
        else
        {
            Bright -= SmoothBrightness * Time.deltaTime;
            Brightness._Brightness = Bright;
        }

        Bright = Mathf.Clamp(Bright, 1, MaxBrightness);

        if (GoRespawn)
        {
            RespawnObject.SetActive(true);
            // Example: with RespawnLoadSmooth 50 the bar fills from 0 to 100 in 2 s; Clamp makes
            // res land exactly on 100 for the check below.
            res += RespawnLoadSmooth * Time.deltaTime;
            res = Mathf.Clamp(res, 0, 100);

            RespawnSlider.value = res;

            if (res == 100)
            {
                if (ChangeScene)
                {
                    Scene.ChangeToScene(toScene);
                }
                if (RestartFromCheckpoint)
                {
                    RestartCheckPoint();
                    CarTransform.GetComponent<RCarController>().CarBreak = true;
                }
            }
        }



    }

    void RestartCheckPoint()
    {
        GoRespawn = false;
        player.GetComponent<RPhone>().Phone = false;
        // Closing the weapon wheel also resets Time.timeScale to 1.
        player.GetComponent<RPlayer>().WeaponWheelOff();
        CarTransform.GetComponent<RCarController>().CarBreak = true;

        CarTransform.transform.position = CurrentCheckPoint.position;
        CarTransform.transform.rotation = CurrentCheckPoint.rotation;
        RespawnSlider.value = 1;
        // Resetting res makes the next death's bar start from empty.
        res = 0;

        StartCoroutine(PosVoid());

        AbleCheck = true;
        RespawnObject.SetActive(false);
        WastedCanvas.gameObject.SetActive(true);
        WastedCanvas.Fade = true;
        CarTransform.GetComponent<Rigidbody>().useGravity = true;
        WhiteWasted.Fade = true;
        Vint2.Fade = true;
        StartBright = false;
        PlayerCamera.GetComponent<Camera>().enabled = true;
        WastedCamera.SetActive(false);
        VehicalCanvas.Fade = false;
        // Moves the player to its parent's origin.
        player.transform.localPosition = Vector3.zero;
        CarTransform.GetComponent<RCarController>().UseSound = true;
    }

    void UIDisable()
    {
        for (int i = 0; i < OtherUI.Length; i++)
        {
            OtherUI[i].Fade = true;
        }

        // The vehicle HUD is hidden only in checkpoint mode; RestartCheckPoint shows it again.
        if (RestartFromCheckpoint)
        {
            VehicalCanvas.Fade = true;
        }
    }

    public void CheckPointObject(Transform checkpoint)
    {
        CurrentCheckPoint = checkpoint;
    }
    IEnumerator PosVoid()
    {
        Pos = true;
        // Freezing every axis keeps physics from moving the car during the hold that Update also
        // enforces through Pos.
        CarTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
            RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        yield return new WaitForSeconds(2f);
        Pos = false;
        CarTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    public IEnumerator GoDie()
    {
        AbleCheck = false;
        WastedCanvas.gameObject.SetActive(true);
        WastedCanvas.Fade = false;
        yield return new WaitForSeconds(1f);
        WhiteWasted.Fade = false;
        yield return new WaitForSeconds(1f);
        Vint2.Fade = false;
        yield return new WaitForSeconds(0.5f);
        StartBright = true;
        // Counting the earlier waits, the respawn bar appears 6.5 s after death.
        yield return new WaitForSeconds(4f);
        GoRespawn = true;
    }
}
