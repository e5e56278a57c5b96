/*
 * Race tests on level scenes, where the physics engine's collision and trigger messages are
 * replaced by direct calls. RaceTest holds helpers shared with the result tests: StartLevel moves
 * the player past the first play, launches to the Start scene and loads Game0 with the chosen car
 * and speed level; Send calls a named message method by reflection; Crash runs the goal sequence
 * from the zone entry to a resting manikin. RaceTests then checks driving and the HUD, the
 * tutorial slow-down, the three super powers, the camera follower, respawn and the manikin throw.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A race on a level: the scene the host builds, the physics messages sent by the test (standing
/// in for the physics engine only) and the buttons tapped as the start taps them.
/// </summary>
public abstract class RaceTest : GameTest
{
    /// <summary>A later launch (not the first play, intro seen) to the menu, then the level loaded as the level list does.</summary>
    protected void StartLevel(int speedLevel = 0, int car = 0)
    {
        // PastFirstPlay comes before Launch so the launch ends at the Start menu, which the next
        // line checks.
        PastFirstPlay();
        Launch();
        Assert.Equal("Start", Scene);
        // Another car is made active and bought in one step; car 0 is owned from the start and is
        // not bought.
        if (car != 0) PlayerData.BuyCar(PlayerData.IdActiveCar = car);
        // The upgrade is set only once the car is owned, since GetBoughtCar returns null for a car
        // not bought.
        PlayerData.GetBoughtCar(car).nowSpeedLevel = speedLevel;
        // The level is loaded directly, and one second lets it start before the test acts.
        SceneManager.LoadScene("Game0");
        Engine.Run(1);
    }

    /// <summary>A physics message (private ones too) as the engine would send it.</summary>
    protected static void Send(Component target, string message, object arg)
    {
        // The lookup uses the runtime type with public and non-public flags, so private handlers
        // are found too. An unknown name gives null from GetMethod, and Invoke then throws.
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, new[] { arg });
    }

    /// <summary>
    /// The true argument takes in inactive children, so texts of hidden windows are read as well.
    /// </summary>
    protected static string[] Texts(Component root) => root.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();

    protected static Collider CarBody => Find<CarController>().GetComponent<Collider>();

    protected static Rigidbody ManikinBody => Find<ManikinScript>().ragdollManicken.Body;

    protected static void EnterGoalZone() => Send(Find<BlockScript>(), "OnTriggerEnter", CarBody);

    /// <summary>
    /// A Collision with only its collider set stands for the car striking the goal block.
    /// </summary>
    protected static void HitGoalBlock() => Send(Find<ChildBlockScript>(), "OnCollisionEnter", new Collision { collider = CarBody });

    /// <summary>One body part hits the ground with that impulse.</summary>
    protected static void Hit(ManikinHitDetecter part, float impulse)
    {
        // Each hit makes its own ground object and sends an upward impulse of the given size at
        // the part's position.
        var ground = new GameObject("Ground").AddComponent<Collider>();
        Send(part, "OnCollisionEnter", new Collision(ground, Vector3.up * impulse, part.transform.position));
    }

    /// <summary>Into the goal zone, into the block, one second of flight (at the given place), then every part lands and the manikin rests.</summary>
    protected static void Crash(float impulse, float height = 0, float pastBlock = 0)
    {
        EnterGoalZone();
        Engine.Run(1);
        HitGoalBlock();
        ManikinBody.transform.position = new Vector3(0, height, 300 + pastBlock);
        Engine.Run(1);
        // Every body part gets the same impulse, so the damage depends only on the impulse
        // argument.
        foreach (ManikinHitDetecter part in Find<ManikinScript>().GetComponentsInChildren<ManikinHitDetecter>())
        {
            Hit(part, impulse);
        }
        // Zeroing both velocities lets the manikin count as resting, which starts the payout wait
        // in the result tests.
        ManikinBody.velocity = ManikinBody.angularVelocity = Vector3.zero;
    }
}

public class RaceTests : RaceTest
{
    [Fact]
    public void RaceDrivesTheActiveCarWithItsUpgradesAndTheHudFollows()
    {
        StartLevel(speedLevel: 2);
        var car = Find<CarController>();
        var wheels = car.GetComponentsInChildren<WheelCollider>();
        Assert.Equal(80 * 500f, wheels.Max(w => w.motorTorque)); // speed level 2 (80), gas on every physics step
        // The navigation window's texts show the distance and speed readouts.
        Assert.Contains("50 m", Texts(GameUIController.current.navigationWindow));
        Assert.Contains("13 km/h", Texts(GameUIController.current.navigationWindow));
        // Rotate 1 must turn the wheels more than 10 degrees.
        Tap("NavigationWindow.Rotate 1");
        Assert.True(wheels.Max(w => w.steerAngle) > 10);
        Tap("NavigationWindow.ChangeCamera");
        // ChangeCamera moves the drive camera to a local position of (0, 3, -8).
        Assert.Equal(new Vector3(0, 3, -8), CameraController.current.cameraDriveMode.GetCamera.transform.localPosition);
        Send(Find<BonusScript>(), "OnTriggerEnter", CarBody);
        // Half a second lets the bonus popup show +10.
        Engine.Run(0.5f);
        Assert.Contains("+10", Texts(GameUIController.current.bonusWindow));
        // Respawning from (3, 0, 120) brings the car back to z = 0.
        car.transform.position = new Vector3(3, 0, 120);
        Tap("NavigationWindow.PressRespawnButton");
        Assert.Equal(0f, car.transform.position.z);
        AssertNoExceptions();
    }

    [Fact]
    public void TutorialSlowsTimeForTheNitroHintAndResumingFromPauseKeepsThatPace()
    {
        Launch();
        // A first-play launch starts the tutorial level Game-1.
        Assert.Equal("Game-1", Scene);
        Find<CarController>().transform.position = new Vector3(0, 0, 160); // past half the way
        Engine.Run(1);
        // A time scale of 0.2 marks the nitro hint slow-down; precision 3 allows for float
        // rounding.
        Assert.Equal(0.2f, Time.timeScale, 3);
        Tap("GameUIController.OpenPause");
        // Pause stops time at 0, and going back restores the hint's 0.2, not 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameUIController.current.pauseWindow.gameObject.activeSelf);
        Tap("GameUIController.BackPress");
        Assert.Equal(0.2f, Time.timeScale, 3);
        // Pressing nitro ends the hint, restores full speed and logs tutorial step 2.
        Tap("TutorialController.PressNitro");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Logged("Amplitude: TutorialStep {Index=2}"));
        AssertNoExceptions();
    }

    [Fact]
    public void NitroDrainsItsTimerWhileOnKeepsTheRestWhenOffAndStopsForGoodAtZero()
    {
        StartLevel(); // car 0 at power level 0: 2 s of nitro
        var nitro = Find<NitroSuperPowerLogic>();
        var fill = Find<NitroSuperPowerButton>().GetComponentInChildren<Image>();
        var body = Find<CarController>().GetComponent<Rigidbody>();
        float speed = body.velocity.magnitude;
        var states = new System.Collections.Generic.List<bool>();
        nitro.SuperPowerActivatedEvent += states.Add;
        Tap("NavigationWindow.PressSuperButton true");
        Assert.True(nitro.IsActivated);
        // A fill near half shows the timer drained while nitro was on, and the car is more than
        // 10% faster.
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        Assert.True(body.velocity.magnitude > speed * 1.1f);
        Tap("NavigationWindow.PressSuperButton true"); // the same button stops it
        Assert.False(nitro.IsActivated);
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        // 1.5 s more with nitro on uses up what is left: it turns itself off and the fill reaches
        // 0.
        Tap("NavigationWindow.PressSuperButton true", 1.5f);
        Assert.False(nitro.IsActivated);
        Assert.Equal(0f, fill.fillAmount);
        // At zero a further press does not start it again.
        Tap("NavigationWindow.PressSuperButton true");
        Assert.False(nitro.IsActivated);
        // The event reports each start and each stop once: on, off, on, off.
        Assert.Equal(new[] { true, false, true, false }, states);
        AssertNoExceptions();
    }

    [Fact]
    public void RocketPowerReportsItsStartAndStop()
    {
        // Car 1 carries the rocket power.
        StartLevel(car: 1);
        var states = new System.Collections.Generic.List<bool>();
        Find<RocketSuperPowerLogic>().SuperPowerActivatedEvent += states.Add;
        Tap("NavigationWindow.PressSuperButton true");
        Tap("NavigationWindow.PressSuperButton true");
        Assert.Equal(new[] { true, false }, states.Distinct()); // throwing off the last rocket reports the stop again
        AssertNoExceptions();
    }

    [Fact]
    public void FlyCarBanksToAFixedAngleAndItsWheelsTiltFromWhereTheyAreAndSpinWithTheHiddenWheel()
    {
        StartLevel(car: 2);
        var fly = Find<FlySuperPowerLogic>();
        var car = fly.transform;
        // The car faces y = 90, so the yaw check shows that steering leaves its heading unchanged.
        car.rotation = Quaternion.Euler(0, 90, 0);
        // One hidden wheel is turned 200 degrees about x, and the visible wheel on that side must
        // copy its spin.
        Field<Transform[]>(fly, "HiddenWheelsNegativeAngle")[1].localRotation = Quaternion.AngleAxis(200, Vector3.right);
        Tap("NavigationWindow.Rotate 1", 4); // steering held
        Assert.Equal(90f, car.eulerAngles.y, 0);
        Assert.InRange(car.eulerAngles.z, 319, 321); // banked 40 degrees against the steering
        var wheel = Field<Transform[]>(fly, "WheelsPositiveAngle")[1];
        // The visible wheel must be within 1 degree of the hidden wheel's 200-degree turn.
        Assert.True(Quaternion.Angle(Quaternion.AngleAxis(200, Vector3.right), wheel.localRotation) < 1);
        bool? state = null;
        fly.SuperPowerActivatedEvent += value => state = value;
        Tap("NavigationWindow.PressSuperButton true", 0.5f);
        Assert.True(state);
        Assert.InRange(Field<float>(fly, "nowZRotateAngle"), 60, 75); // half of its 1 s way up from 0 to 90 (eased)
        AssertNoExceptions();
    }

    [Fact]
    public void SphericalFollowerSitsBehindATargetUnderATurnedScaledParent()
    {
        var target = new GameObject("Target").transform;
        target.SetParent(new GameObject("Parent").transform);
        target.parent.rotation = Quaternion.Euler(0, 90, 0);
        target.parent.localScale = Vector3.one * 2;
        target.localPosition = new Vector3(0, 0, 5); // at (10, 0, 0), facing +x
        var follower = new GameObject("Follower").AddComponent<FollowTransformPositionSphericallyScript>();
        follower.TargetTransform = target;
        Engine.Run(0.1f);
        // The follower must sit 3 units behind the target along its facing, at (7, 0, 0).
        Assert.True(Vector3.Distance(new Vector3(7, 0, 0), follower.transform.position) < 0.01f);
    }

    [Fact]
    public void RespawnZoneWaitsTwoSecondsAndNoRespawnAfterTheGoalZone()
    {
        StartLevel();
        var car = Find<CarController>();
        // The car is placed away from the start so that the respawn can be seen.
        car.transform.position = new Vector3(5, 0, 100);
        Send(Find<RespawnZoneScript>(), "OnTriggerEnter", CarBody);
        // At 1.5 s in the zone the car has not moved yet; by 2.5 s it is back at the origin with
        // no velocity.
        Engine.Run(1.5f);
        Assert.Equal(100f, car.transform.position.z);
        Engine.Run(1);
        Assert.Equal(Vector3.zero, car.transform.position);
        Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
        // After the goal zone neither the respawn button nor the respawn zone moves the car from z
        // = 250.
        EnterGoalZone();
        car.transform.position = new Vector3(0, 0, 250);
        Tap("NavigationWindow.PressRespawnButton");
        Send(Find<RespawnZoneScript>(), "OnTriggerEnter", CarBody);
        Engine.Run(2.5f);
        Assert.Equal(250f, car.transform.position.z);
        AssertNoExceptions();
    }

    [Fact]
    public void CrashThrowsTheManikinSpendsOneAndTheFlightHudShowsRecords()
    {
        StartLevel();
        var ui = GameUIController.current;
        EnterGoalZone();
        Engine.Run(1);
        // One second after the zone the fly camera and fly window replace the drive camera and the
        // navigation window.
        Assert.True(CameraController.current.cameraFlyMode.gameObject.activeSelf);
        Assert.False(CameraController.current.cameraDriveMode.gameObject.activeSelf);
        Assert.True(ui.manikinFlyWindow.gameObject.activeSelf);
        Assert.False(ui.navigationWindow.gameObject.activeSelf);
        HitGoalBlock();
        Engine.Run(1.2f);
        // Hitting the block spends one manikin (10 to 9), shows -1 and throws the manikin upward.
        Assert.Equal(9, PlayerData.GetNowManikin());
        Assert.Contains("-1", Texts(ui.bonusWindow));
        Assert.True(ManikinBody.velocity.y > 0);
        ManikinBody.transform.position = new Vector3(0, 30, 360); // 5 m up, 10 m past the block
        Hit(Find<ManikinScript>().GetComponentsInChildren<ManikinHitDetecter>().First(p => p.bodyPart == "Head"), 40);
        Engine.Run(0.6f);
        string[] hud = Texts(ui.manikinFlyWindow);
        Assert.Contains("5.00", hud);
        Assert.Contains("10.00", hud);
        Assert.Contains("300", hud); // a full-force head hit
        foreach (string badge in new[] { "damageNewRecord", "heightNewRecord", "distanceNewRecord", "flyTimeNewRecord" })
        {
            // On this first throw on the level every record is new, so each badge is fully shown.
            Assert.Equal(1f, Field<CanvasGroup>(ui.manikinFlyWindow, badge).alpha);
        }
        // The super button in the fly window starts the jet backpack.
        Tap("ManikinFlyWindow.PressSuperButton true");
        Assert.True(Find<JetBackpackLogic>().IsActivated);
        AssertNoExceptions();
    }

    [Fact]
    public void LeavingTheLevelWhileCrashSoundsPlayKeepsTheSoundSourcesForLaterPlays()
    {
        StartLevel();
        Crash(100);
        // The pause and replay come while the crash sounds still play.
        Tap("GameUIController.OpenPause", 0);
        Tap("GameUIController.Replay", 2);
        Sound3dItem[] sources = Find<Sounder>().GetComponentsInChildren<Sound3dItem>();
        // After the reload the Sounder still holds five sources, none of them playing.
        Assert.Equal(5, sources.Length);
        Assert.All(sources, s => Assert.False(s.isPlaying));
        AssertNoExceptions();
    }

    [Fact]
    public void CrashComesSixSecondsAfterTheZoneWithoutAHitAndOnlyOnce()
    {
        StartLevel();
        EnterGoalZone();
        // Without a block hit, the manikin is still held by the car at 5 s and has been thrown by
        // 7.5 s, spending one.
        Engine.Run(5);
        Assert.NotNull(Find<ManikinScript>().transform.parent);
        Engine.Run(2.5f);
        Assert.Null(Find<ManikinScript>().transform.parent);
        Assert.Equal(9, PlayerData.GetNowManikin());
        // A block hit after that throw spends no second manikin.
        HitGoalBlock();
        Engine.Run(1.5f);
        Assert.Equal(9, PlayerData.GetNowManikin());
        AssertNoExceptions();
    }
}
