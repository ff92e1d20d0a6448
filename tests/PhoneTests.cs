/*
 * Tests RPhone and RCheats on a player built by Build, which wires the phone and its cheats to
 * each other and to the controller. Each test drives the phone and dial pad through their public
 * methods. It then advances the frame loop with Step or Run before asserting on component state.
 * Call is the shared helper: it types a code digit by digit, places the call and by default runs
 * long enough for the call to finish. PlayerPrefs values written on one build, such as
 * phonecolour, are read by the next build.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The phone and its cheats.
public class PhoneTests : Scene
{
    readonly RPlayer player;
    readonly RPhone phone;
    readonly RCheats cheats;

    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own player, phone and
    /// cheats on a loop the base constructor has just reset.
    /// </summary>
    public PhoneTests()
    {
        // The seed is fixed before Build so that any random choice made while the phone starts up
        // repeats from run to run.
        Random.InitState(1);
        (player, phone, cheats) = Build();
    }

    // The player with the phone and its cheats, as the scene wires them.
    static (RPlayer, RPhone, RCheats) Build()
    {
        RPlayer player = Player();
        var phone = player.gameObject.AddComponent<RPhone>();
        phone.OuterFrameImage = Add<Image>();
        phone.HeaderImage = Add<Image>();
        // Three colours, indexes 0 to 2; the first test stores index 2 and expects a later build
        // to paint the frame with the third entry.
        phone.MainColour = new[] { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f) };
        phone.ModelColor = new Material();
        phone.PhoneAnimations = Add<Animator>();
        phone.PhoneObject = new GameObject("Phone Model");
        phone.OnButon = new GameObject("On");
        phone.OffButton = new GameObject("Off");
        phone.PhoneAnimOrder = 1;

        // The link goes both ways: the phone holds its cheats, and the cheats hold the phone and
        // the player's controller.
        var cheats = phone.cheats = Add<RCheats>();
        cheats.Phone = phone;
        cheats.ControllerPlayer = player.Controller;
        cheats.InstantDie = new GameObject("Instant Die");
        cheats.SPCharacterCanvas = Canvas();
        cheats.GroundCheck = Add<TriggerCheck>();
        cheats.Notify = Notification();
        cheats.HomePage = Canvas();
        cheats.Contact = Canvas();
        cheats.Dailpad = Canvas();
        cheats.CallerScreen = Canvas();
        cheats.headerDial = Add<Text>();
        cheats.headerCall = Add<Text>();
        cheats.callNames = Add<Text>();
        cheats.BackButton = new GameObject("Back");
        cheats.BackspaceButton = new GameObject("Backspace");
        // With SkyFallHeight 500, the sky-fall test expects the player at y 500, and with
        // RunSpeedIncrease 4 it expects running speed to rise by 4.
        cheats.SkyFallHeight = 500f;
        cheats.RunSpeedIncrease = 4f;
        // Every configured code has three digits, and a two-digit entry places no call.
        cheats.AltaTecNumber = "111";
        cheats.MaxHealthNumber = "222";
        cheats.SkyFallNumber = "333";
        cheats.SucideNumber = "444";
        cheats.MoonGravityNumber = "555";
        cheats.FastRunNumber = "666";
        cheats.SPCharacterNumber = "777";
        // One Step runs the components' start-up, which sets the frame colour and the First
        // preference that the first test reads.
        Step();
        return (player, phone, cheats);
    }

    // Dials the code on the pad and calls; waits until the call has ended unless told not to.
    void Call(string code, float wait = 3.6f)
    {
        foreach (char digit in code)
        {
            cheats.DialPad(digit.ToString());
        }
        cheats.Call();
        // A wait of 0 returns straight after Call, so the in-call state can be inspected; a wait
        // of 1 leaves the call running so ForceEndCall can interrupt it.
        Run(wait);
    }

    [Fact]
    public void PhoneKeepsItsColourRisesOnTheLayerAndShowsTheModel()
    {
        // The frame colour comes from MainColour, and its index is stored under phonecolour.
        Color frame = phone.OuterFrameImage.color;
        Assert.Contains(frame, phone.MainColour);
        Assert.Equal(2f, PlayerPrefs.GetFloat("First"));
        Assert.Equal(frame, phone.MainColour[PlayerPrefs.GetInt("phonecolour")]);

        // The model appears after a delay: it is still hidden at 0.2 s and visible by 0.4 s.
        phone.TakePhone(true);
        Run(0.2f);
        Assert.False(phone.PhoneObject.activeSelf);
        Run(0.2f);
        Assert.True(phone.PhoneObject.activeSelf);
        Run(1f);
        // By 1.4 s the player animator's layer 1 weight has reached 0.8, and the phone's In state
        // plays with the model tinted in the frame colour.
        Assert.Equal(0.8f, player.GetComponent<Animator>().GetLayerWeight(1), 4);
        Assert.True(Playing(phone.PhoneAnimations, "In"));
        Assert.Equal(frame, phone.ModelColor.color);
        phone.ClickAnimation();
        Assert.True(player.GetComponent<Animator>().GetBool("Click"));

        // An RMainColour swatch shows the phone's frame colour while pressed and goes back to its
        // own grey on release.
        var swatch = Add<Image>();
        swatch.color = new Color(0.5f, 0.5f, 0.5f);
        swatch.gameObject.AddComponent<RMainColour>().phone = phone;
        Step();
        swatch.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(frame, swatch.color);
        swatch.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), swatch.color);

        // Putting the phone away sets layer 1 to 0 and hides the model within one second.
        phone.TakePhone(false);
        Run(1f);
        Assert.Equal(0f, player.GetComponent<Animator>().GetLayerWeight(1));
        Assert.False(phone.PhoneObject.activeSelf);
        PlayerPrefs.SetInt("phonecolour", 2);
        // A second Build reads stored index 2 and paints its frame with MainColour[2].
        Assert.Equal(phone.MainColour[2], Build().Item2.OuterFrameImage.color);
    }

    [Fact]
    public void MaxHealthCheatHealsAfterTheCallAndTheCallEndsUnlessForceEnded()
    {
        player.Controller.currentHealth = 30f;
        phone.TakePhone(true);
        Step();
        // Only 1 s of the call runs before it is forced to end.
        Call("222", 1f);
        cheats.ForceEndCall();
        Assert.False(phone._anim.GetBool("Call"));
        Run(3f);
        // Three more seconds pass without any healing, and the caller line still shows the
        // processing text, so a forced end cancels the pending cheat.
        Assert.Equal((30f, "Cheat Processing.."), (player.Controller.currentHealth, cheats.callNames.text));
        // With no wait, the state during the call shows: the code moves from the dial header to
        // the call header.
        Call("222", 0f);
        Assert.Equal("222", cheats.headerCall.text);
        Assert.Equal("Cheat Processing..", cheats.callNames.text);
        Assert.Equal(string.Empty, cheats.headerDial.text);
        Assert.True(phone._anim.GetBool("Call"));
        // After 3 s the cheat takes effect and the call reads as ended. The phone stays out for
        // another 0.6 s before both Call and Phone turn false.
        Run(3f);
        Assert.Equal(100f, player.Controller.currentHealth);
        Assert.Equal("Cheat Activated:                    Max Health.", cheats.Notify.Notification.text);
        Assert.Equal("Call Ended.", cheats.callNames.text);
        Assert.True(phone.Phone);
        Run(0.6f);
        Assert.False(phone._anim.GetBool("Call"));
        Assert.False(phone.Phone);
    }

    [Fact]
    public void DialPadIgnoresShortCodesAndBackspacesOnlyWhatWasDialled()
    {
        phone.TakePhone(true);
        // Backspace on an empty pad leaves dialIndex at 0.
        cheats.BackSpace();
        Assert.Equal(0, cheats.dialIndex);
        cheats.DialPad("4");
        cheats.DialPad("4");
        Step();
        Assert.False(cheats.BackButton.activeSelf);
        Assert.True(cheats.BackspaceButton.activeSelf);
        // Two digits are too few to place a call, so headerCall stays empty.
        cheats.Call();
        Assert.Equal(string.Empty, cheats.headerCall.text);
        // Backspace removes only the last of the two digits.
        cheats.BackSpace();
        Assert.Equal(("4", "4"), (cheats.dialString, cheats.headerDial.text));
        cheats.DialPad("4");
        cheats.DialPad("4");
        // A forced end also clears the dialled digits and brings the Back button back.
        cheats.ForceEndCall();
        Step();
        Assert.Equal(string.Empty, cheats.headerDial.text);
        Assert.True(cheats.BackButton.activeSelf);
        Assert.True(cheats.CallerScreen.Fade);
        Assert.False(cheats.Contact.Fade);
        // ExitAll fades the contacts page and shows the home page.
        cheats.ExitAll();
        Assert.True(cheats.Contact.Fade);
        Assert.False(cheats.HomePage.Fade);
    }

    [Fact]
    public void ToggleCheatsSwitchOnThenOffAndFastRunGivesBackItsSpeed()
    {
        float running = player.Controller.freeSpeed.runningSpeed;
        // Each toggle cheat runs through a full call. Calling the same code again undoes it.
        Call("666");
        Call("555");
        Call("777");
        // Fast run adds 4 to runningSpeed and moon gravity sets extraGravity to 7. The second
        // round returns the speed to its start and leaves gravity at -10.
        Assert.Equal(running + 4f, player.Controller.freeSpeed.runningSpeed);
        Assert.Equal(7f, player.Controller.extraGravity);
        Assert.False(cheats.SPCharacterCanvas.Fade);
        Call("666");
        Call("555");
        Call("777");
        Assert.Equal(running, player.Controller.freeSpeed.runningSpeed);
        Assert.Equal(-10f, player.Controller.extraGravity);
        Assert.True(cheats.SPCharacterCanvas.Fade);
        Assert.Equal("Cheat Deactivated:                     Special Character Menu.", cheats.Notify.Notification.text);
    }

    [Fact]
    public void OneShotCheatsActAfterTheCall()
    {
        Call("111");
        Assert.StartsWith("This Game was created by", cheats.Notify.Notification.text);
        // This code is not one of the configured codes. The test still expects health and max
        // stamina of 99999 + 100, with current stamina filled to the new maximum.
        Call("19992");
        Assert.Equal((99999f + 100f, 99999f + 100f), (player.Controller.currentHealth, player.Controller.maxStamina));
        Assert.Equal(player.Controller.maxStamina, player.Controller.currentStamina);
        player.transform.position = new Vector3(5f, 0f, 0f);
        // The 444 code activates InstantDie at the player's position, here (5, 0, 0).
        Call("444");
        Assert.True(cheats.InstantDie.activeSelf);
        Assert.Equal(new Vector3(5f, 0f, 0f), cheats.InstantDie.transform.position);
    }

    [Fact]
    public void SkyFallLiftsThePlayerAndLandingIsInstantDeath()
    {
        // The 333 code lifts the player to SkyFallHeight and plays the SkyFall state, with no
        // death yet.
        Call("333");
        Assert.Equal(500f, player.transform.position.y);
        Assert.True(Playing(player, "SkyFall"));
        Assert.False(cheats.InstantDie.activeSelf);
        player.transform.position = new Vector3(2f, 0f, 3f);
        // Landing comes in through GroundCheck's OnTriggerEnter with the player's collider. After
        // one Step, InstantDie appears where the player stands.
        cheats.GroundCheck.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
        Step();
        Assert.True(cheats.InstantDie.activeSelf);
        Assert.Equal(new Vector3(2f, 0f, 3f), cheats.InstantDie.transform.position);
        // Once switched off, InstantDie stays off on the next Step, so a landing acts once.
        cheats.InstantDie.SetActive(false);
        Step();
        Assert.False(cheats.InstantDie.activeSelf);
    }
}
