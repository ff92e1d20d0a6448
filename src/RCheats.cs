/*
 * Runs a phone dial pad that matches the dialed string against configured cheat numbers. DialPad
 * appends characters and BackSpace trims them, keeping dialIndex equal to the count. Call, with at
 * least three characters, starts CheckCheat and EndCall and then clears the dial. EndCall shows
 * the call for 3.5 s and then closes everything through ExitAll. ForceEndCall stops every running
 * coroutine, including a pending cheat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RCheats : MonoBehaviour
{
    public RPhone Phone;
    public Invector.vCharacterController.vThirdPersonController ControllerPlayer;
    public GameObject InstantDie;
    public RFadeCanvas SPCharacterCanvas;
    public TriggerCheck GroundCheck;

    [Header("Notifications")]
    public RNotification Notify;
    RNotify CheckN;

    [Header("Pages")]
    public RFadeCanvas HomePage;
    public RFadeCanvas Contact;
    public RFadeCanvas Dailpad;
    public RFadeCanvas CallerScreen;

    [Header("DailPad")]
    public Text headerDial;
    /// <summary>
    /// Number of characters dialed. It decides whether Back or Backspace shows, and where BackSpace
    /// cuts.
    /// </summary>
    public int dialIndex = 0;
    public string dialString;
    [Space]
    public Text headerCall;
    public Text callNames;
    [Space]
    public GameObject BackButton;
    public GameObject BackspaceButton;

    [Header("Cheat Status")]
    public bool MoonGravity;
    public float SkyFallHeight;
    public bool OnSkyFall;
    public bool SPCharacter;
    public bool OnFastMode;
    public float RunSpeedIncrease;

    [Header("Cheats Numbers")]
    public string AltaTecNumber;
    public string MaxHealthNumber;
    public string SkyFallNumber;
    public string SucideNumber;
    public string MoonGravityNumber;
    public string FastRunNumber;
    public string SPCharacterNumber;

    void Start()
    {
        HomePage.Fade = false;
        Contact.Fade = true;
        Dailpad.Fade = true;
        InstantDie.SetActive(false);
    }

    void Update()
    {
        // With nothing dialed the Back button shows; otherwise Backspace shows.
        if (dialIndex == 0)
        {
            BackButton.SetActive(true);
            BackspaceButton.SetActive(false);
        }
        else
        {
            BackButton.SetActive(false);
            BackspaceButton.SetActive(true);
        }
        // While SkyFall is on, the first ground contact spawns the InstantDie object at the player.
        if (OnSkyFall == true && GroundCheck.Detected)
        {
            InstantDie.SetActive(true);
            InstantDie.transform.position = ControllerPlayer.transform.position;
            OnSkyFall = false;
        }
    }
    public void Call()
    {
        if (dialString.Length >= 3)
        {
            headerCall.text = dialString;
            callNames.text = "Calling..";
            // StartCoroutine runs CheckCheat up to its first wait at once. So the comparison sees
            // the dialed string before the lines below clear it.
            StartCoroutine(CheckCheat());
            dialString = string.Empty;
            dialIndex = 0;
            headerDial.text = dialString;
            StartCoroutine(EndCall());
            CallerScreen.Fade = false;
        }
    }
    public void ExitAll()
    {
        HomePage.Fade = false;
        Contact.Fade = true;
        Dailpad.Fade = true;
        dialString = string.Empty;
        dialIndex = 0;
        headerDial.text = dialString;
        Phone.TakePhone(false);
    }
    public IEnumerator EndCall()
    {
        Phone._anim.SetBool("Call", true);
        yield return new WaitForSeconds(3);
        callNames.text = "Call Ended.";
        yield return new WaitForSeconds(0.5f);
        Phone._anim.SetBool("Call", false);
        ExitAll();
    }
    IEnumerator Fix()
    {
        yield return new WaitForSeconds(0.1f);
        CheckN.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Each branch waits 3 s before it acts. The fast run, special character and moon gravity
    /// branches flip their status flag, so dialing the same number again undoes the cheat.
    /// </summary>
    public IEnumerator CheckCheat()
    {
        if (dialString == AltaTecNumber)
        {
            callNames.text = "Brightfield Studio";
            yield return new WaitForSeconds(3);
            Notify.SendNotification("This Game was created by Brightfield Studio.");
        }
        if (dialString == MaxHealthNumber)
        {
            callNames.text = "Cheat Processing..";
            yield return new WaitForSeconds(3);
            Notify.SendNotification("Cheat Activated:                    Max Health.");
            ControllerPlayer.ChangeHealth(100);
        }
        if (dialString == SPCharacterNumber) 
        {
            if (SPCharacter == true)
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Deactivated:                     Special Character Menu.");
                SPCharacterCanvas.Fade = true;
                SPCharacter = false;
            }
            else
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Activated:                   Special Character Menu.");
                SPCharacterCanvas.Fade = false;
                SPCharacter = true;
            }
        }
        if (dialString == FastRunNumber)
        {
            if (OnFastMode == true)
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Deactivated:                    Fast Run.");
                // Turning Fast Run off takes back what turning it on added.
                ControllerPlayer.freeSpeed.runningSpeed -= RunSpeedIncrease;
                OnFastMode = false;
            }
            else
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Activated:                    Fast Run.");
                ControllerPlayer.freeSpeed.runningSpeed += RunSpeedIncrease;
                OnFastMode = true;
            }
        }
        // A fixed number, not a field: it raises max and current health and stamina to 99999, with
        // no notification.
        if (dialString == "19992")
        {
            callNames.text = "Cheat Processing..";
            yield return new WaitForSeconds(3);
            ControllerPlayer.ChangeMaxHealth(99999);
            ControllerPlayer.ChangeHealth(99999);
            ControllerPlayer.ChangeMaxStamina(99999);
            ControllerPlayer.ChangeStamina(99999);
        }
        if (dialString == SkyFallNumber)
        {
            callNames.text = "Cheat Processing..";
            yield return new WaitForSeconds(3);
            Notify.SendNotification("Cheat Activated:                    SkyFall.");
            Skyfall();
            // Lifts the player by SkyFallHeight. The SkyFall flag set just before makes Update
            // spawn InstantDie at the first ground contact.
            ControllerPlayer.transform.position = new Vector3(ControllerPlayer.transform.position.x, (ControllerPlayer.transform.position.y + SkyFallHeight), ControllerPlayer.transform.position.z);
        }
        if (dialString == SucideNumber)
        {
            callNames.text = "Cheat Processing..";
            yield return new WaitForSeconds(3);
            Notify.SendNotification("Cheat Activated:                    Suicide.");
            InstantDie.SetActive(true);
            InstantDie.transform.position = ControllerPlayer.transform.position;
        }
        if (dialString == MoonGravityNumber)
        {
            if (MoonGravity == true ) 
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Deactivated:                    Moon Gravity.");
                ControllerPlayer.extraGravity = -10;
                MoonGravity = false;
            }
            else
            {
                callNames.text = "Cheat Processing..";
                yield return new WaitForSeconds(3);
                Notify.SendNotification("Cheat Activated:                    Moon Gravity.");
                // Turning the cheat on sets extraGravity to 7; turning it off sets -10.
                ControllerPlayer.extraGravity = 7;
                MoonGravity = true;
            }
        }
        
    }
    public void Skyfall()
    {
        ControllerPlayer.gameObject.GetComponent<Animator>().CrossFade("SkyFall", 0.4f);
        OnSkyFall = true;
    }
    public void ForceEndCall()
    {
        CallerScreen.Fade = true;
        Contact.Fade = false;
        CancelInvoke("EndCall");
        CancelInvoke("CheckCheat");
        // Stopping all coroutines also drops a cheat still waiting inside CheckCheat, so it never
        // applies.
        StopAllCoroutines();
        Phone._anim.SetBool("Call", false);
        dialString = string.Empty;
        dialIndex = 0;
        headerDial.text = dialString;
    }
    public void DialPad(string alphabet)
    {
        dialIndex += 1;
        dialString += alphabet;
        headerDial.text = dialString;
    }
    public void BackSpace()
    {
        if (dialIndex != 0)
        {
            dialIndex -= 1;
            // Keeps the first dialIndex characters. Example: "1234" with index 4 becomes index 3
            // and "123".
            string newString = headerDial.text.Remove(dialIndex);
            headerDial.text = newString;
            dialString = newString;
        }
    }
}
