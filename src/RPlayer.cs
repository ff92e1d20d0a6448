/*
 * Holds player-side helpers for a third-person controller. It keeps a helmet on the head point,
 * opens and closes a weapon wheel that slows time, turns quick double taps into a jump or roll,
 * and cycles camera states. Each double-tap counter is cleared by its own 0.3 s coroutine, started
 * on every press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector.vCharacterController;

public class RPlayer : MonoBehaviour {

    public vThirdPersonController Controller;
    float jclk;
    float rclk;
    [Header("Weapon Wheel")]
    public RBlurSmooth BlurSmooth;
    public RFadeCanvas WeaponWheelUI;
    public float WTimeScale;
    public GameObject WOnButton;
    public GameObject WOffButton;
    vThirdPersonInput tpInput;
    [Header("Camera Status")]
    public string CurrentStatus;
    public string[] CamStatus;
    int camstat;
    string customCameraPoint;
    [Header("Helmet")]
    public bool PutHelmet;
    public GameObject Helmet;
    public GameObject HeadPos;

    // Use this for initialization
    void Start () {
        tpInput = GetComponent<vThirdPersonInput>();
    }
	
	// Update is called once per frame
	void Update () {
        if (PutHelmet)
        {
            Helmet.SetActive(true);
            // Copying position and rotation each frame makes the helmet follow HeadPos without
            // being its child.
            Helmet.transform.position = HeadPos.transform.position;
            Helmet.transform.rotation = HeadPos.transform.rotation;
        }
        else
        {
            Helmet.SetActive(false);
        }
	}

    public void WeaponWheelOn()
    {
        BlurSmooth.On = true;
        WeaponWheelUI.Fade = false;
        WOnButton.SetActive(false);
        WOffButton.SetActive(true);
        // Slows the whole game until WeaponWheelOff restores 1.
        Time.timeScale = WTimeScale;
    }

    public void WeaponWheelOff()
    {
        BlurSmooth.On = false;
        WeaponWheelUI.Fade = true;
        WOnButton.SetActive(true);
        WOffButton.SetActive(false);
        Time.timeScale = 1f;
    }

    public void DoubleClickJump()
    {
        jclk++;
        // A second tap within 0.3 s reaches 2 and jumps, and a third fast tap jumps again.
        // WaitForSeconds uses scaled time, so under the wheel's slower time scale the window is
        // longer.
        if (jclk >= 2)
        {
            Controller.Jump(false);
        }
        StartCoroutine(jump());
    }
    IEnumerator jump()
    {
        yield return new WaitForSeconds(0.3f);
        jclk = 0;
    }

    public void DoubleClickRoll()
    {
        rclk++;
        if (rclk >= 2)
        {
            Controller.Roll();
        }
        StartCoroutine(roll());
    }
    IEnumerator roll()
    {
        yield return new WaitForSeconds(0.3f);
        rclk = 0;
    }

    public void CameraToggle()
    {
        camstat += 1;

        // Index 0 is skipped after the first press: with three states the sequence is 1, 2, 1, 2.
        if (camstat <= 0)
        {
            camstat = 1;
        }else if (camstat >= CamStatus.Length)
        {
            camstat = 1;
        }

        CurrentStatus = CamStatus[camstat];

        tpInput.smoothCameraState = true;
        tpInput.customCameraState = CurrentStatus;
        tpInput.customlookAtPoint = customCameraPoint;
        // An empty state string leaves the camera state unchanged.
        tpInput.changeCameraState = !string.IsNullOrEmpty(CurrentStatus);
        tpInput.keepDirection = true;
    }
}
