/*
 * Tests RPlayer's extras on a fresh player from Scene.Player: helmet placement, the weapon wheel's
 * slow motion and blur, double-tap jump and roll, and camera-state cycling. Each test advances
 * time with Step or Run and reads the Invector controller and input components.
 */
using Invector.vCharacterController;
using UnityEngine;
using Xunit;

// The player's extras.
public class PlayerTests : Scene
{
    readonly RPlayer player;

    public PlayerTests()
    {
        player = Player();
    }

    [Fact]
    public void HelmetWeaponWheelDoubleTapsAndCameraStates()
    {
        // With PutHelmet set, one Step moves the helmet onto HeadPos and matches the player's 90°
        // yaw.
        player.PutHelmet = true;
        player.transform.position = new Vector3(4f, 0f, 0f);
        player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Step();
        Assert.True(player.Helmet.activeSelf);
        Assert.Equal(player.HeadPos.transform.position, player.Helmet.transform.position);
        Assert.Equal(90f, player.Helmet.transform.eulerAngles.y, 3);

        var blur = player.BlurSmooth.GetComponent<CameraFilterPack_Blur_Focus>();
        // Opening the wheel sets timeScale to WTimeScale (0.25) at once, while the blur grows to
        // size 1 over 2 s.
        player.WeaponWheelOn();
        Assert.Equal(0.25f, Time.timeScale);
        Run(2f);
        Assert.Equal((1f, true), (blur._Size, blur.enabled));
        Assert.False(player.WeaponWheelUI.Fade);
        Assert.True(player.WOffButton.activeSelf);
        // Closing the wheel restores timeScale 1 at once, but the blur stays enabled until it has
        // faded to 0, within 0.4 s.
        player.WeaponWheelOff();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(blur.enabled);
        Run(0.4f);
        Assert.Equal((0f, false), (blur._Size, blur.enabled));
        Assert.True(player.WOnButton.activeSelf);

        // Two taps in the same frame count as a double tap.
        player.DoubleClickJump();
        player.DoubleClickJump();
        player.DoubleClickRoll();
        player.DoubleClickRoll();
        Assert.True(player.Controller.isJumping);
        Assert.True(player.Controller.isRolling);

        player.CameraToggle();
        var input = player.GetComponent<vThirdPersonInput>();
        Assert.Equal(("Aim", true, true, true), (input.customCameraState, input.changeCameraState, input.smoothCameraState, input.keepDirection));
    }

    [Fact]
    public void TapsFurtherApartThanTheResetDoNotJumpAndCameraCyclingSkipsEntryZero()
    {
        // Taps 0.32 s apart are too far apart to jump.
        player.DoubleClickJump();
        Run(0.32f);
        player.DoubleClickJump();
        Assert.False(player.Controller.isJumping);

        // Three toggles give Aim, Far, then Aim: cycling wraps past empty entry 0.
        player.CameraToggle();
        player.CameraToggle();
        Assert.Equal("Far", player.CurrentStatus);
        player.CameraToggle();
        Assert.Equal("Aim", player.CurrentStatus);
    }
}
