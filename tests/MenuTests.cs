/*
 * Exercises the menu-side scripts: launch routing, character creation, the main menu settings, the
 * garage car choice and the two notification kinds. Helpers build each screen from bare objects
 * and step once so start-up code runs before the test acts. Choices are saved through PlayerPrefs,
 * so a second object built in the same test reads back what the first one wrote, which is how
 * saving and restoring are checked. Time is advanced with Step and Run, and assertions read the
 * stub UI, texture and scene state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Launch routing, character creation, main menu, garage, notifications.
public class MenuTests : Scene
{
    /// <summary>
    /// Builds a launch object with its fade, lets it run one step, loads, and returns the name of
    /// the scene it moved to.
    /// </summary>
    static string Launch()
    {
        var launch = new GameObject("Launch");
        var check = launch.AddComponent<RCheck>();
        check.SceneChange = launch.AddComponent<FadeToScene>();
        Step();
        check.Load();
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Four skins and three faces, with one step so the selector applies the saved choice before
    /// the test reads it.
    /// </summary>
    static RSkinSelector Selector()
    {
        var selector = Add<RSkinSelector>();
        selector.Skins = new[] { new GameObject("S0"), new GameObject("S1"), new GameObject("S2"), new GameObject("S3") };
        selector.Face = new Material();
        selector.Faces = new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) };
        Step();
        return selector;
    }

    [Fact]
    public void FreshSaveGoesToCharacterCreationLaterLaunchesToMenu()
    {
        // A fresh save routes to character creation; one skin change is enough for the next launch
        // to route to the menu.
        Assert.Equal("Character Creation", Launch());
        Selector().ChangeNextSkin();
        Assert.Equal("Menu", Launch());
    }

    [Fact]
    public void SkinAndFaceChoicesAreSavedAndRestoredOnStart()
    {
        RSkinSelector first = Selector();
        Assert.True(first.Skins[0].activeSelf);
        first.ChangeNextSkin();
        first.ChangeNextSkin();
        first.ChangeNextFace();

        // A second selector must restore skin 2, from two Next steps, and face 1, from one.
        RSkinSelector again = Selector();
        Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(again.Skins, skin => skin.activeSelf));
        Assert.Same(again.Faces[1], again.Face.mainTexture);
    }

    /// <summary>
    /// Traced: skins go 0, 1, 2, back to 1, then Previous wraps to 3 instead of 0, and Next from 3
    /// wraps to 1, so index 0 is never reached again; faces go 1, 2, 1, then wrap to the last face,
    /// 2.
    /// </summary>
    [Fact]
    public void SteppingThroughSkinsAndFacesWrapsPastIndexOne()
    {
        RSkinSelector selector = Selector();
        selector.ChangeNextSkin();
        selector.ChangeNextSkin();
        selector.ChangePreviousSkin();
        Assert.Equal(1, selector.CurrentLength);
        selector.ChangePreviousSkin();
        Assert.Equal(3, selector.CurrentLength);
        selector.ChangeNextSkin();
        Assert.Equal(1, selector.CurrentLength);

        selector.ChangeNextFace();
        selector.ChangeNextFace();
        selector.ChangePreviousFace();
        Assert.Equal(1, selector.FaceLength);
        selector.ChangePreviousFace();
        Assert.Same(selector.Faces[2], selector.Face.mainTexture);
    }

    [Fact]
    public void TimeScaleAndDelayedSlowDownWaitInScaledTime()
    {
        RSkinSelector selector = Selector();
        // At time scale 0.5 a one-second delay takes two seconds of Run, so the scale is still 0.5
        // at 1.9 s and drops to 0.1 by 2.1 s.
        selector.TimeScale(0.5f);
        selector.DelayPause(1f);
        Run(1.9f);
        Assert.Equal(0.5f, Time.timeScale);
        Run(0.2f);
        Assert.Equal(0.1f, Time.timeScale);
    }

    [Fact]
    public void MenuShowsOneBackgroundAndMessageAndTheSavedPicture()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Only a PNG header is written: the stub LoadImage takes just the size from it, which the
        // picture checks below read back.
        File.WriteAllBytes(Path.Combine(folder, "me.png"), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 });
        Application.persistentDataPath = folder;
        Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
        var menu = Add<RMenuSettings>();
        menu.BackGrounds = new[] { Canvas(), Canvas(), Canvas() };
        menu.Messages = new[] { Canvas(), Canvas() };
        menu.Pic = Add<Image>();
        menu.ShadowStatus = Add<Text>();
        Run(0.5f);

        Assert.Single(menu.BackGrounds, panel => panel.GetComponent<CanvasGroup>().alpha == 1f);
        Assert.Single(menu.Messages, panel => panel.GetComponent<CanvasGroup>().alpha == 1f);
        Assert.Equal(64, menu.Pic.sprite.texture.width);
        Assert.Equal(32, menu.Pic.sprite.texture.height);

        menu.ShadowToggle();
        Assert.Equal((20f, "Shadows Enabled"), (QualitySettings.shadowDistance, menu.ShadowStatus.text));
        menu.ShadowToggle();
        Assert.Equal((0f, "Shadows Disabled"), (QualitySettings.shadowDistance, menu.ShadowStatus.text));
        // 50 halves the current 1920 x 1080 resolution to 960 x 540.
        menu.ToggleResolution(50);
        Assert.Equal((960, 540), (Screen.width, Screen.height));

        PlayerPrefs.SetInt("Cars", 2);
        menu.DeleteAllSave();
        Assert.Equal(0, PlayerPrefs.GetInt("Cars"));
        bool quit = false;
        Application.quitting += () => quit = true;
        menu.Quit();
        Assert.True(quit);
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// Each car is marked grounded so the later SpeedUp is allowed to act.
    /// </summary>
    static RCarSelection Selection()
    {
        var selection = Add<RCarSelection>();
        selection.Cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            RCarController car = Car(new GameObject("Car " + i));
            car.GroundCheck.gameObject.SendMessage("OnTriggerEnter", null);
            selection.Cars[i] = car.gameObject;
        }
        selection.Names = new[] { "Coupe", "Pickup", "Van" };
        selection.NameText = Add<Text>();
        Step();
        return selection;
    }

    [Fact]
    public void GarageGreetsTeachesAndKeepsTheCarChoice()
    {
        var garage = Add<RGarage>();
        garage.Notify = Notification();
        garage.Message1 = "Welcome";
        garage.Tutorial = new GameObject("Tutorial");
        RCarSelection selection = Selection();
        Assert.True(garage.Tutorial.activeSelf);
        Assert.Equal(string.Empty, garage.Notify.Notification.text);
        Run(1f);
        Assert.Equal("Welcome", garage.Notify.Notification.text);

        // Previous from the first car wraps to the last, Van; two Next steps then go Coupe and
        // Pickup, leaving only Pickup active.
        selection.Previous();
        Step();
        Assert.Equal("Van", selection.NameText.text);
        selection.Next();
        selection.Next();
        Step();
        Assert.Equal("Pickup", selection.NameText.text);
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(selection.Cars, car => car.activeSelf));

        Rigidbody body = selection.Cars[1].GetComponent<Rigidbody>();
        body.velocity = new Vector3(0f, 0f, 5f);
        Step();
        selection.SpeedUp();
        Assert.Equal(25f, body.velocity.z);

        // With First saved, a new garage hides the tutorial and a new selection restores Pickup.
        PlayerPrefs.SetFloat("First", 2f);
        garage = Add<RGarage>();
        garage.Tutorial = new GameObject("Tutorial");
        Assert.Equal("Pickup", Selection().NameText.text);
        Assert.False(garage.Tutorial.activeSelf);
    }

    [Fact]
    public void NotificationLineShowsAMessageAndClearsAfterNotifyTime()
    {
        RNotification notification = Notification();
        Step();
        // The line fades in within 1 s, the text clears by 2 s, and the fade is out by 2.5 s.
        notification.SendNotification("Saved");
        Run(1f);
        Assert.Equal(1f, notification.FadeCanvas.GetComponent<CanvasGroup>().alpha);
        Run(1f);
        Assert.Equal(string.Empty, notification.Notification.text);
        Run(0.5f);
        Assert.Equal(0f, notification.FadeCanvas.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void OneShotNoteFadesInFadesOutAndDestroysItself()
    {
        var note = new GameObject("Note");
        note.AddComponent<CanvasGroup>().alpha = 0f;
        note.AddComponent<RFadeCanvas>();
        var notify = note.AddComponent<RNotify>();
        notify.text = Add<Text>();
        // With one second to live, the note is faded in by 0.5 s, still present at 1.1 s, and
        // destroyed by 1.6 s, after its fade-out.
        notify.TimeToDestroy = 1f;
        notify.SendNotification("Checkpoint");
        Run(0.5f);
        Assert.Equal(1f, note.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("Checkpoint", notify.text.text);
        Run(0.6f);
        Assert.True(note != null);
        Run(0.5f);
        Assert.True(note == null);
    }
}
