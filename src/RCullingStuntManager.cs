/*
 * Runs a race's opening: an optional intro with a title plate and intro camera, a 3-2-1-GO
 * countdown built from fading canvases, then a running lap clock, with a brightness flash on top.
 * Start launches the intro when UseMyStart is set, and the intro ends by calling StartCountDown.
 * The countdown's last step sets GOStart, so Update begins writing the clock. UseBrightness is
 * shared state: the intro plate, the GO step and BrightnessEffect raise it, and Update ramps the
 * filter up to MaxBrightness, then lets it decay back to 1 and disables the filter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RCullingStuntManager : MonoBehaviour
{
    [Header("Count Down")]
    public RFadeCanvas C3;
    public RFadeCanvas C2;
    public RFadeCanvas C1;
    public RFadeCanvas GO;
    public bool GOStart;

    [Header("Brightness Effect")]
    public CameraFilterPack_Colors_Brightness Brightness;
    public bool UseBrightness;
    public float SmoothIn;
    public float SmoothOut;

    [Header("Total Start")]
    public bool UseMyStart;
    public RFadeCanvas FullCanvas;
    public GameObject CarIntroCamera;
    public GameObject PlayerCamera;
    public CnControls.DpadInputHelper CarDPad;

    [Header("Time Control")]
    public Text TimeShow;
    /// <summary>
    /// Set in Start, so the shown time also counts the intro and countdown seconds before GO.
    /// </summary>
    float startTime;


    [Header("Intro Plate")]
    public float IntroStartDeleyTime = 1f;
    public float IntroExitTime = 5f;
    public float MaxBrightness = 1.25f;
    public Text TitleText;
    public Animator IntroAnim;

    void Start()
    {
        startTime = Time.time;
        GOStart = false;
        if (UseMyStart)
        {
            StartCoroutine(MyStartC());
            // The D-pad stays off until the countdown reaches GO and turns it back on.
            CarDPad.enabled = false;
        }
    }

    void Update()
    {
        if (GOStart)
        {
            float t = Time.time - startTime;
            // Example: t = 65.3 gives min "1" and sec "5.30", shown as "Time 1:5.30"; seconds are
            // not zero-padded.
            string min = ((int)t / 60).ToString();
            string sec = (t % 60).ToString("f2");
            if (TimeShow != null)
            {
                TimeShow.text = "Time " + min + ":" + sec;
            }
        }


        if (UseBrightness)
        {
            Brightness._Brightness += SmoothIn * Time.deltaTime;
            if (Brightness._Brightness >= MaxBrightness)
            {
                UseBrightness = false;
            }
        }
        else
        {
            Brightness._Brightness -= SmoothOut * Time.deltaTime;
        }
        Brightness._Brightness = Mathf.Clamp(Brightness._Brightness, 1f, MaxBrightness);
        // The clamp makes the decay land exactly on 1, so this equality reliably switches the
        // filter off when idle.
        if (Brightness._Brightness == 1)
        {
            Brightness.enabled = false;
        }
        else
        {
            Brightness.enabled = true;
        }
    }

    public void SendIntroPlate(string Title)
    {
        TitleText.text = Title;
        StartCoroutine(IntroSend());
    }
    IEnumerator IntroSend()
    {
        yield return new WaitForSeconds(IntroStartDeleyTime);
        UseBrightness = true;
        IntroAnim.Play("Show");
        yield return new WaitForSeconds(IntroExitTime);
        IntroAnim.Play("Down");
    }

    public void StartCountDown()
    {
        StartCoroutine(StartC());
    }
    IEnumerator StartC()
    {
        C3.Fade = false;
        yield return new WaitForSeconds(1f);
        C3.Fade = true;
        C2.Fade = false;
        yield return new WaitForSeconds(1f);
        C2.Fade = true;
        C1.Fade = false;
        yield return new WaitForSeconds(1f);

        // The full HUD and D-pad were turned off only in intro mode, so only then are they
        // restored here as GO appears.
        if (UseMyStart)
        {
            FullCanvas.Fade = false;
            CarDPad.enabled = true;
        }

        UseBrightness = true;
        C1.Fade = true;
        GO.Fade = false;
        yield return new WaitForSeconds(1f);
        GO.Fade = true;
        GOStart = true;
    }

    public void BrightnessEffect()
    {
        UseBrightness = true;
    }

    IEnumerator MyStartC()
    {
        FullCanvas.Fade = true;
        SendIntroPlate("CULLING STUNT");
        yield return new WaitForSeconds(IntroStartDeleyTime);
        PlayerCamera.SetActive(false);
        CarIntroCamera.SetActive(true);
        // With the defaults of 1 and 5 this waits 7 s, covering the plate's delay and display time
        // plus one second before the cameras swap back.
        yield return new WaitForSeconds(IntroStartDeleyTime + IntroExitTime+1f);
        PlayerCamera.SetActive(true);
        CarIntroCamera.SetActive(false);
        StartCountDown();
    }
}
