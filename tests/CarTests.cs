/*
 * Drives the car scripts frame by frame: each test builds a CarScene or a single car, sets inputs,
 * wheel rpm, velocities and trigger or collision messages by hand, advances time with Step and
 * Run, and checks the state that results. Ground contact is never simulated, so tests mark it by
 * sending OnTriggerEnter or OnTriggerExit to the car's GroundCheck object. Velocities change only
 * through the scripts' own writes and the stub Rigidbody.AddForce, so a value set by a test stays
 * until a script moves it, which several expected numbers rely on.
 */
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

// Entering and leaving the car, driving, car control, damage, death and respawn.
public class CarTests : Scene
{
    /// <summary>
    /// The car is turned 90 degrees first so the final check can show that the player leaves facing
    /// the car's heading rather than the world axis.
    /// </summary>
    [Fact]
    public void EnterWalksInAndHandsOverThenStoppedOnTheGroundExitsByTheDoor()
    {
        var scene = new CarScene();
        scene.Car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        scene.Enter();
        Assert.True(scene.Manager.Driving);
        Assert.Same(scene.Manager.SitPosition, scene.Player.transform.parent);
        Assert.True(Playing(scene.Player, "SitCar"));
        Assert.False(scene.Player.Controller.enabled);
        Assert.True(scene.Camera.enabled);
        Assert.True(scene.Controller.enabled);

        // Ground contact is entered before Exit is pressed; with the car at rest and grounded the
        // test expects a walk-out by the door, not the ragdoll dive.
        scene.Controller.GroundCheck.gameObject.SendMessage("OnTriggerEnter", null);
        scene.Press("Exit");
        Run(2.5f);
        Assert.False(scene.Manager.Driving);
        Assert.Null(scene.Player.transform.parent);
        Assert.True((scene.Manager.NearDoor.position - scene.Player.transform.position).magnitude <= 0.125f);
        Assert.True(scene.Player.Controller.enabled);
        Assert.False(scene.Controller.enabled);
        Assert.False(scene.Player.GetComponent<vRagdoll>().inRagdoll);
        Assert.Equal(90f, scene.Player.transform.eulerAngles.y, 3);
        // Nothing is asserted after this: the test passes as long as an RTriggerCheck receiving
        // OnTriggerExit with a bare Collider raises nothing.
        Add<RTriggerCheck>().gameObject.SendMessage("OnTriggerExit", Add<Collider>());
    }

    /// <summary>
    /// Two ways into the dive: grounded with a rear wheel turning at rpm 100, or with ground
    /// contact entered and then left.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ExitWhileMovingOrInTheAirIsARagdollDive(bool grounded)
    {
        var scene = new CarScene();
        scene.Enter();
        scene.Controller.GroundCheck.gameObject.SendMessage("OnTriggerEnter", null);
        if (grounded)
        {
            scene.Controller.wheelRR.rpm = 100f;
            Step();
        }
        else
        {
            scene.Controller.GroundCheck.gameObject.SendMessage("OnTriggerExit", null);
        }
        scene.Press("Exit");
        Run(0.4f);
        Assert.Equal(scene.Manager.RagdollExitPlace.position, scene.Player.transform.position);
        // The player is moved away and must still be at zero 0.4 s later, showing the exit place
        // is applied once and not held each frame.
        scene.Player.transform.position = Vector3.zero;
        Run(0.4f);
        Assert.True(scene.Player.GetComponent<vRagdoll>().inRagdoll);
        Assert.True(Playing(scene.Player, "CarDive"));
        Assert.Equal(Vector3.zero, scene.Player.transform.position);
        Assert.False(scene.Manager.Driving);
        Assert.True(scene.Player.Controller.enabled);
    }

    /// <summary>
    /// Nothing is entered by hand here: with CullingStuntMode set the player must reach the car and
    /// be driving within 7.9 s, and GoNear is still false at 0.9 s.
    /// </summary>
    [Fact]
    public void StuntModeWalksToTheCarByItself()
    {
        var scene = new CarScene();
        scene.Manager.CullingStuntMode = true;
        Run(0.9f);
        Assert.False(scene.Manager.GoNear);
        Run(7f);
        Assert.True(scene.Manager.Driving);
    }

    /// <summary>
    /// Wheel rpm is written directly because nothing simulates the wheels; the expected torques,
    /// steer angles and speed text follow from these rpm values and the axis inputs.
    /// </summary>
    [Fact]
    public void ThrottleSteeringBrakesAndLightsReachTheCar()
    {
        RCarController car = Car(new GameObject("Car"));
        car.wheelRL.rpm = 250f;
        car.wheelRR.rpm = 100f;
        Input.SetAxis("Vertical", 1f);
        Input.SetAxis("Horizontal", -0.5f);
        Input.SetButton("T", true);
        Run(0.6f);
        Assert.Equal((0f, 0f, 13.75f, 13.75f), (car.wheelFR.motorTorque, car.wheelFL.motorTorque, car.wheelRR.motorTorque, car.wheelRL.motorTorque));
        Assert.Equal((-3f, -3f), (car.wheelFR.steerAngle, car.wheelFL.steerAngle));
        Assert.Equal(0f, car.wheelRL.brakeTorque);
        Assert.True(car.HeadLights.activeSelf);
        Assert.Equal("Speed: 9 /Km", car.speedText.text);

        // Fire1 replaces the throttle button for one step; braking shows on the rear-left brake
        // torque, the second brake light, tyre smoke and the brake sound.
        Input.SetButton("T", false);
        Input.SetButton("Fire1", true);
        Step();
        Assert.Equal(100f, car.wheelRL.brakeTorque);
        Assert.True(car.BreakeLights2.activeSelf);
        Assert.True(car.Smoke[0].isPlaying);
        Assert.True(car.BrakeAndGasSound.volume > 0f);

        // Reversing with Vertical at -1 after braking swaps to the first brake light, stops the
        // smoke and gives the same torque as full throttle with its sign turned.
        Input.SetButton("Fire1", false);
        Input.SetAxis("Vertical", -1f);
        Step();
        Assert.True(car.BreakeLights.activeSelf);
        Assert.False(car.BreakeLights2.activeSelf);
        Assert.False(car.Smoke[0].isPlaying);
        Assert.Equal(-13.75f, car.wheelRR.motorTorque);
    }

    [Fact]
    public void DriveModeChoosesTheDrivenWheelsAndTorqueFallsAboveTheIdealRpm()
    {
        RCarController car = Car(new GameObject("Car"));
        car.driveMode = RCarController.DriveMode.Front;
        Input.SetAxis("Vertical", 1f);
        Step();
        Assert.Equal((2.5f, 0f), (car.wheelFL.motorTorque, car.wheelRL.motorTorque));
        car.driveMode = RCarController.DriveMode.All;
        car.wheelRL.rpm = 750f;
        Step();
        Assert.Equal((12.5f, 12.5f), (car.wheelFL.motorTorque, car.wheelRL.motorTorque));
    }

    /// <summary>
    /// The pad is entered twice with the car at 5 m/s: before ground contact the speed stays at 5,
    /// after it the boost raises it to 25.
    /// </summary>
    [Fact]
    public void BoostActsOnlyOnTheGroundWithinTheSpeedWindow()
    {
        RCarController car = Car(new GameObject("Car") { tag = "Car" });
        Rigidbody body = car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0f, 0f, 5f);
        Step();
        var pad = Add<RCarPickups>();
        pad.UseSpeedUp = true;
        pad.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(5f, body.velocity.z);

        car.GroundCheck.gameObject.SendMessage("OnTriggerEnter", null);
        pad.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(25f, body.velocity.z);
        Assert.True(car.BoostClip.isPlaying);

        // Holding Boost must show the boost effect without adding more speed: the expected 25
        // holds because nothing in the stub physics slows the body.
        Step();
        Input.SetButton("Boost", true);
        Step();
        Assert.Equal(25f, body.velocity.z);
        Assert.True(car.Boost.activeSelf);
    }

    [Fact]
    public void EngineSoundFollowsTheSpeedAndAntiRollPushesAGroundedWheel()
    {
        RCarController car = Car(new GameObject("Car"));
        Rigidbody body = car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0f, 0f, 2f);
        Run(2f);
        Assert.Equal(2.4f, car.engineLoop.pitch, 4);
        Assert.Equal(0.9f, car.engineLoop.volume, 4);

        // Stub Rigidbody.AddForce divides a Force by the mass and multiplies by Time.deltaTime, so
        // the expected 8000 / 1000 * 0.02 = 0.16 upward velocity is one 0.02 s step of such a push
        // at that ratio of force to mass.
        body.velocity = Vector3.zero;
        car.wheelFR.isGrounded = true;
        car.wheelFR.groundHit.point = car.wheelFR.transform.position - Vector3.up * 0.68f;
        Step();
        Assert.Equal(8000f / 1000f * 0.02f, body.velocity.y, 4);
        Assert.True(car.engineLoop.pitch < 2.4f);
    }

    [Fact]
    public void WheelMeshesTurnAndSitOnTheGroundAndSkidTrailsShowWhileRolling()
    {
        RCarController car = Car(new GameObject("Car"));
        // The tire sits at local height 0 under the car; its rim, skid-trail prefab and wheel
        // collider are wired by hand because no prefab supplies them.
        var tire = Child(car.gameObject, new Vector3(0.8f, 0f, 1.2f)).gameObject.AddComponent<TireToWheel>();
        tire.wheelCollider = car.wheelFR;
        tire.carControll = car;
        tire.Wheel = new GameObject("Rim");
        tire.SkidTrailPrefab = new GameObject("Skid Trail").transform;
        tire.SkidTrailPrefab.gameObject.SetActive(false);
        car.wheelFR.isGrounded = true;
        car.wheelFR.groundHit.point = car.wheelFR.transform.position - Vector3.up * 0.6f;
        car.wheelFR.rpm = 120f;
        car.wheelRR.rpm = 100f;
        Step();
        Assert.Equal(500f, car.wheelFR.GetComponent<ParticleSystem>().emissionRate);
        // rpm 120 is 2 turns a second, 720 degrees, so one 0.02 s step turns the rim by the
        // expected 14.4 degrees.
        Assert.Equal(14.4f, tire.Wheel.transform.eulerAngles.x, 3);
        // The hit point lies 0.6 below the collider; less the stub's default wheel radius of 0.5
        // that leaves the expected tire height of -0.1.
        Assert.Equal(-0.1f, tire.transform.localPosition.y, 4);
        Assert.True(tire.Skid);
        // Two transforms are the tire itself plus one skid trail created under it while the car
        // rolls.
        Assert.Equal(2, tire.gameObject.GetComponentsInChildren<Transform>().Length);

        car.wheelRR.rpm = 0f;
        car.wheelFR.isGrounded = false;
        Step();
        Assert.Single(tire.gameObject.GetComponentsInChildren<Transform>());
        // Off the ground the expected height moves 5% of the way from -0.1 toward -0.3, the stub's
        // default suspensionDistance: -0.1 + (-0.2 * 0.05) = -0.11.
        Assert.Equal(-0.1f + (-0.3f + 0.1f) * 0.05f, tire.transform.localPosition.y, 4);
    }

    [Fact]
    public void UserControlDrivesTheCarOnlyWhileControllable()
    {
        var go = new GameObject("Car");
        go.AddComponent<Rigidbody>();
        var car = go.AddComponent<CarController>();
        var audio = go.AddComponent<CarAudio>();
        var control = go.AddComponent<RCarUserControl>();
        control.Controlable = true;
        Input.SetAxis("Vertical", 1f);
        Run(1f);
        // The stub CarController gains 10 m/s each second at full throttle, so the body reaches 10
        // m/s after 1 s; the expected speed, 9.8 m/s times 3.6 for km/h, trails it by one step's
        // gain of 0.2 m/s.
        Assert.Equal(9.8f * 3.6f, control.CarCurrentSpeed, 3);
        Assert.Equal(35f, control.CarCurrentRPM);
        Assert.Equal(10f, go.GetComponent<Rigidbody>().velocity.z, 3);

        // Once uncontrollable, both car components are switched off and Move stops running, so the
        // velocity stays at 10 with nothing in the stub to slow it.
        control.Controlable = false;
        Step();
        Assert.False(car.enabled);
        Assert.False(audio.enabled);
        Assert.Equal(10f, go.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void HardHitsSmokeThenBurnThenBlowTheCarUpAndKillThePlayer()
    {
        var scene = new CarScene();
        scene.Damage.CarHealth = 151f;
        scene.Enter();
        var hit = new Collision { contacts = new[] { new ContactPoint { point = new Vector3(0f, 0f, 2f) } } };
        scene.Car.SendMessage("OnCollisionEnter", hit);
        // A hit while the car is at rest costs no health; the speed is set and stepped once so the
        // next hits count as hard ones.
        Assert.Equal(151f, scene.Damage.CarHealth);

        scene.Car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 8f);
        Step();
        scene.Car.SendMessage("OnCollisionEnter", hit);
        Assert.True(scene.Damage.FrontSmoke.activeSelf);
        Assert.False(scene.Damage.FrontFire.activeSelf);
        // 75 hits take the car from smoking to burning but not yet to blowing up; the next 75 must
        // blow it up and swap in the wreck bodies.
        for (int i = 0; i < 75; i++)
        {
            scene.Car.SendMessage("OnCollisionEnter", hit);
        }
        Assert.True(scene.Damage.FrontFire.activeSelf);
        Assert.False(scene.Damage.Blast.activeSelf);
        for (int i = 0; i < 75; i++)
        {
            scene.Car.SendMessage("OnCollisionEnter", hit);
        }
        Assert.True(scene.Damage.Blast.activeSelf);
        Assert.True(scene.Damage.DummyCarBody[0].activeSelf);
        Assert.False(scene.Damage.CarBody.activeSelf);

        // One second after the blast the player must be thrown out as a ragdoll, detached from the
        // seat, with the wasted camera on.
        Run(1f);
        Assert.True(scene.Player.GetComponent<vRagdoll>().inRagdoll);
        Assert.Null(scene.Player.transform.parent);
        Assert.True(scene.Dead.WastedCamera.activeSelf);
    }

    [Fact]
    public void FallingOnFootRunsTheWastedSequenceAndReloadsTheScene()
    {
        var scene = new CarScene();
        Step();
        // Dropping to y -150 on foot starts the death sequence on the next step.
        scene.Player.transform.position = new Vector3(0f, -150f, 0f);
        Step();
        Assert.True(scene.Dead.WastedCamera.activeSelf);
        Assert.False(scene.Dead.WastedCanvas.Fade);
        Run(1.1f);
        Assert.False(scene.Dead.WhiteWasted.Fade);
        // 8.1 s after the fall no scene is active yet; the reload of Culling only shows after
        // another half second.
        Run(7f);
        Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
        Run(0.5f);
        Assert.Equal("Culling", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FallingInTheCarResetsItAtTheLastCheckpoint()
    {
        var scene = new CarScene();
        scene.Enter();
        Transform checkpoint = new GameObject("Checkpoint").transform;
        checkpoint.position = new Vector3(10f, 0f, 5f);
        scene.Dead.CheckPointObject(checkpoint);
        var distance = Add<RDistanceText>();
        distance.CheckPoint = checkpoint;
        distance.PlayerPoint = scene.Player.transform;
        // Distance must equal the straight line from the player to the checkpoint, taken on one
        // step.
        Step();
        Assert.Equal((checkpoint.position - scene.Player.transform.position).magnitude, distance.Distance);

        // A fall in the car turns gravity off while the reset runs, then after 9 s puts the car on
        // the checkpoint and the player back in the seat, without a scene reload.
        scene.Car.transform.position = new Vector3(0f, -150f, 0f);
        Step();
        Assert.False(scene.Car.GetComponent<Rigidbody>().useGravity);
        Run(9f);
        Assert.Equal(checkpoint.position, scene.Car.transform.position);
        Assert.Equal(scene.Manager.SitPosition.position, scene.Player.transform.position);
        Assert.True(scene.Dead.Pos);
        Assert.True(scene.Car.GetComponent<Rigidbody>().useGravity);
        Assert.False(scene.Dead.WastedCamera.activeSelf);
        Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
        // Pos, set by the reset, clears again within 2.1 s.
        Run(2.1f);
        Assert.False(scene.Dead.Pos);
    }
}
