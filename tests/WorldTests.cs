/*
 * Stand-alone component tests, each building its own objects with Scene's helpers and asserting
 * after stepping time. They cover the stunt-mode intro and countdown, the day cycle, two chase
 * cameras, the bicycle crash ragdoll and random sound choice.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Stunt-mode start, day cycle, chase cameras, bicycle crash, random sound.
public class WorldTests : Scene
{
    [Fact]
    public void StuntStartShowsIntroThenCountsDownThenTimesTheLap()
    {
        var stunt = Add<RCullingStuntManager>();
        stunt.C3 = Canvas();
        stunt.C2 = Canvas();
        stunt.C1 = Canvas();
        stunt.GO = Canvas();
        stunt.Brightness = Add<CameraFilterPack_Colors_Brightness>();
        stunt.SmoothIn = 1f;
        stunt.SmoothOut = 1f;
        stunt.UseMyStart = true;
        stunt.FullCanvas = Canvas();
        stunt.CarIntroCamera = new GameObject("Intro Camera");
        stunt.PlayerCamera = new GameObject("Player Camera");
        stunt.CarDPad = Add<DpadInputHelper>();
        stunt.TimeShow = Add<Text>();
        stunt.TitleText = Add<Text>();
        stunt.IntroAnim = Add<Animator>();
        // After the first Step, the title is set and the DPad and brightness filter are off.
        Step();
        Assert.Equal("CULLING STUNT", stunt.TitleText.text);
        Assert.False(stunt.CarDPad.enabled);
        Assert.False(stunt.Brightness.enabled);

        // At 1.1 s the intro animation plays through the intro camera with brightness on.
        Run(1.1f);
        Assert.True(Playing(stunt.IntroAnim, "Show"));
        Assert.True(stunt.CarIntroCamera.activeSelf);
        Assert.False(stunt.PlayerCamera.activeSelf);
        Assert.True(stunt.Brightness.enabled);
        // By 8.1 s control returns to the player camera and the 3 panel is shown, but the DPad is
        // still off.
        Run(7f);
        Assert.True(stunt.PlayerCamera.activeSelf);
        Assert.False(stunt.C3.Fade);
        Assert.False(stunt.CarDPad.enabled);
        Assert.False(stunt.Brightness.enabled);
        // At 11.1 s GO is shown and the DPad enabled, with no time text yet. One second later the
        // text begins "Time 0:12.", matching the 12.1 s run so far.
        Run(3f);
        Assert.Equal(string.Empty, stunt.TimeShow.text);
        Assert.True(stunt.CarDPad.enabled);
        Assert.False(stunt.FullCanvas.Fade);
        Assert.False(stunt.GO.Fade);
        Run(1f);
        Assert.StartsWith("Time 0:12.", stunt.TimeShow.text);
    }

    [Fact]
    public void DayCycleStepsThroughItsFramesAtTheFrameTime()
    {
        var day = Add<RDayCycle>();
        day.DayCycle = true;
        // Frames last 1 s. At 1.1 s frame 1 is shown (intensity 0.6, grey sky, texture 1), and one
        // second later frame 2 (intensity 1).
        day.TimePerFrame = 1f;
        day.DirectionalLight = Add<Light>();
        day.SkyMaterial = new Material();
        day.SkyBoxFrames = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        day.SunInsanityFrames = new[] { 0.2f, 0.6f, 1f };
        day.SkyColourPerFrame = new[] { new Color(0f, 0f, 0f), new Color(0.5f, 0.5f, 0.5f), new Color(1f, 1f, 1f) };
        Step();
        Run(1.1f);
        Assert.Equal((0.6f, new Color(0.5f, 0.5f, 0.5f)), (day.DirectionalLight.intensity, RenderSettings.ambientSkyColor));
        Assert.Same(day.SkyBoxFrames[1], day.SkyMaterial.mainTexture);
        Run(1f);
        Assert.Equal(1f, day.DirectionalLight.intensity);
        // After switching to 3 s, intensity is 0.6 one second later. It holds through the next 2 s
        // and reaches 1 after a further 1 s.
        day.ChangeFrameTime(3f);
        Run(1f);
        Assert.Equal(0.6f, day.DirectionalLight.intensity);
        Run(2f);
        Assert.Equal(0.6f, day.DirectionalLight.intensity);
        Run(1f);
        Assert.Equal(1f, day.DirectionalLight.intensity);
    }

    [Fact]
    public void FollowCameraSettlesBehindTheCarAndLooksAtIt()
    {
        var car = new GameObject("Car").transform;
        car.position = new Vector3(10f, 0f, 0f);
        car.rotation = Quaternion.Euler(0f, 90f, 0f);
        var follow = Add<CameraFollowController>();
        follow.objectToFollow = car;
        // With the car yawed 90°, the offset (0, 2, -5) turns to (-5, 2, 0). Added to the car at
        // (10, 0, 0), this gives the expected (5, 2, 0).
        follow.offset = new Vector3(0f, 2f, -5f);
        Run(3f);
        // Unity's Vector3 == compares approximately, so a settled position close to the target
        // passes.
        Assert.True(new Vector3(5f, 2f, 0f) == follow.transform.position);
        Assert.True(Vector3.Dot(follow.transform.forward, (car.position - follow.transform.position).normalized) > 0.9999f);
    }

    [Fact]
    public void BikeCameraTrailsWithSpeedFieldOfViewAndOrbitsOnInput()
    {
        var bike = new GameObject("Bike");
        Rigidbody body = bike.AddComponent<Rigidbody>();
        // At 40 units per second along z, the test expects field of view 80, layer 2 weight 0.16,
        // and the camera at about z -6.4, y 1.4 after 3 s.
        body.velocity = new Vector3(0f, 0f, 40f);
        var view = new GameObject("Camera");
        Camera camera = view.AddComponent<Camera>();
        var chase = view.AddComponent<BikeCamera>();
        chase.bike = bike.transform;
        chase.bikeRigid = body;
        chase.camerai = view;
        chase.camAnim = view.AddComponent<Animator>();
        Run(3f);
        Assert.Equal(80f, camera.fieldOfView);
        Assert.Equal(0.16f, chase.camAnim.GetLayerWeight(2), 4);
        Assert.Equal(-6.4f, view.transform.position.z, 3);
        Assert.Equal(1.4f, view.transform.position.y, 2);

        body.velocity = Vector3.zero;
        // With the bike stopped, input on axis XX sets layer 2 to 0, raises targetHeight and turns
        // the camera's yaw into the range 0.1 to 180.
        Input.SetAxis("XX", 1f);
        Run(0.2f);
        Assert.Equal(0f, chase.camAnim.GetLayerWeight(2));
        Assert.True(chase.targetHeight > 0f);
        Assert.InRange(view.transform.eulerAngles.y, 0.1f, 180f);
    }

    [Fact]
    public void CrashDragSwapsTheRiderForTheRagdollAtTheRidersPose()
    {
        var crash = Add<BicycleRagdoll>();
        crash.Bicycle = Add<Rigidbody>();
        crash.Player = new GameObject("Rider");
        crash.PlayerRagdoll = new GameObject("Ragdoll");
        crash.Player.transform.position = new Vector3(3f, 1f, 2f);
        crash.Player.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
        Step();
        Assert.Equal((true, false), (crash.Player.activeSelf, crash.PlayerRagdoll.activeSelf));

        // A drag of 0.1 swaps the rider for the ragdoll within two Steps, placed at the rider's
        // position and 45° yaw.
        crash.Bicycle.drag = 0.1f;
        Step();
        Step();
        Assert.Equal((false, true), (crash.Player.activeSelf, crash.PlayerRagdoll.activeSelf));
        Assert.Equal(new Vector3(3f, 1f, 2f), crash.PlayerRagdoll.transform.position);
        Assert.Equal(45f, crash.PlayerRagdoll.transform.eulerAngles.y, 3);
        // The ragdoll is placed only at the swap; moving it afterwards sticks on the next Step.
        crash.PlayerRagdoll.transform.position = Vector3.zero;
        Step();
        Assert.Equal(Vector3.zero, crash.PlayerRagdoll.transform.position);

        // Setting drag back to 0 restores the rider and hides the ragdoll.
        crash.Bicycle.drag = 0f;
        Step();
        Assert.Equal((true, false), (crash.Player.activeSelf, crash.PlayerRagdoll.activeSelf));
    }

    [Fact]
    public void RandomSoundPlaysAClipFromTheList()
    {
        var sound = Add<RRandomSound>();
        AudioSource source = sound.gameObject.AddComponent<AudioSource>();
        sound.Sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        // With seed 2, the test expects the third clip to be chosen and playing.
        Random.InitState(2);
        Step();
        sound.RandomMusic();
        Assert.Same(sound.Sounds[2], source.clip);
        Assert.True(source.isPlaying);
    }
}
