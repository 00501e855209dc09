/*
 * Plays the whole game through Host and checks what a player would see. Each test starts from the
 * Home scene and usually clicks Start into SampleScene. It then sets keys, velocities and
 * positions, clicks buttons and runs frames before asserting on shown objects, texts, wheel values
 * and transforms. Engine, input, scene and Host state are static and shared, so parallel runs are
 * switched off, and every test begins with Host.Start, whose loading frame replaces the last
 * test's objects. The component helpers look objects up on every use, so they only work once
 * SampleScene is loaded.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the example host builds and runs it; the engine's state is shared, so tests run one at a time.</summary>
public class GameTests
{
    static CarController Car => Object.FindObjectOfType<CarController>();
    static NavigationManager Navigation => Object.FindObjectOfType<NavigationManager>();
    static SpeedChecker Speed => Object.FindObjectOfType<SpeedChecker>();
    static Transform Camera => Object.FindObjectOfType<CameraController>().transform;
    static Transform Arrow3D => Object.FindObjectOfType<NavigationArrow3D>().transform;

    /// <summary>
    /// Single throws when the name is absent or doubled; shownObjects holds only the current
    /// scene's objects, since each build empties it.
    /// </summary>
    static bool Shown(string name) => Host.shownObjects.Single(o => o.name == name).activeSelf;
    static string[] ShownArrows() => Host.shownObjects.Where(o => o.activeSelf && o.name.EndsWith("Arrow")).Select(o => o.name).ToArray();
    static string Text(string name) => Object.FindObjectsOfType<TextMeshProUGUI>().Single(t => t.name == name).text;

    /// <summary>
    /// Host.Start runs the frame that builds Home; clicking Start loads SampleScene in the click's
    /// frame, and its scripts also start in that frame.
    /// </summary>
    static void Game()
    {
        Host.Start();
        Host.Click("Start");
    }

    /// <summary>
    /// One frame runs after the keys change, so the scripts read them exactly once.
    /// </summary>
    static void Hold(params KeyCode[] keys)
    {
        Input.held.Clear();
        Input.held.UnionWith(keys);
        Host.Wait(0);
    }

    /// <summary>
    /// Sets velocity only; the frame loop then moves the car by a sixtieth of it each frame, so (0,
    /// 10) over Wait(1) covers 10 units.
    /// </summary>
    static void Drive(float x, float z) => Car.GetComponent<Rigidbody>().velocity = new Vector3(x, 0, z);

    static void Park(float z)
    {
        Drive(0, 0);
        Car.transform.position = new Vector3(0, 0, z);
    }

    static string Logged(Action action)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        action();
        Console.SetOut(console);
        return log.ToString();
    }

    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");

    [Fact]
    public void CarDrivesSteersAndBrakesTheWheels()
    {
        Game();
        WheelColliders wheels = Car.colliders;
        var all = new[] { wheels.FRWheel, wheels.FLWheel, wheels.RRWheel, wheels.RLWheel };
        Assert.Equal(2f, wheels.RLWheel.forwardFriction.stiffness);
        Assert.Equal(0.3f, wheels.FRWheel.sidewaysFriction.extremumSlip);
        Hold(KeyCode.W, KeyCode.A);
        // Only the rear wheels drive, with the host's motorPower of 1500; the still car gets the
        // curve's full 30 degrees, negative for A.
        Assert.Equal(new[] { 0f, 0f, 1500f, 1500f }, all.Select(w => w.motorTorque));
        Assert.Equal(-30f, wheels.FLWheel.steerAngle);
        Hold(KeyCode.S, KeyCode.D);
        Assert.Equal(-1500f, wheels.RLWheel.motorTorque);
        Assert.Equal(30f, wheels.FRWheel.steerAngle);
        Hold(KeyCode.Space);
        // 2100 and 5400 are 0.7 and 1.8 times the host's brakePower of 3000.
        Assert.Equal(new[] { 2100f, 2100f, 5400f, 5400f }, all.Select(w => w.brakeTorque));
        Drive(0, 10);
        Host.Wait(1);
        // 10 units a second shown in km/h: 10 × 3.6 = 36.
        Assert.Equal(36f, Car.GetSpeed(), 3);
        Near(Car.transform.position, Object.FindObjectsOfType<MeshRenderer>().Single(m => m.name == "RLWheelMesh").transform.position);
    }

    [Fact]
    public void CameraEasesBehindTheCarAlongItsTravelAndLooksAtIt()
    {
        Game();
        Assert.True(Object.FindObjectOfType<CameraController>().driverCamera.gameObject.activeSelf);
        Drive(10, 0);
        Host.Wait(3);
        // The offset (0, 3, -6) from the car, then 5 units back along its travel; easing trails it by about 1.8 at this speed.
        Near(Car.transform.position + new Vector3(-5, 3, -6.5f), Camera.position, 2f);
        Near((Car.transform.position - Camera.position).normalized, Camera.forward);
    }

    [Fact]
    public void HudShowsWeatherClockAndSpeed()
    {
        Game();
        Drive(0, 10);
        Host.Wait(1);
        // The expected clock fits 60 game seconds for each second of frames: the loading frame
        // plus the 60 from Wait(1) make 61 frames, which reads 00:01:01.
        Assert.Equal(new[] { "25.0°C", "50.0%", "10.0 km/h", "00:01:01", "36.0 km/h" },
            new[] { "Temperature", "Humidity", "WindSpeed", "Time", "Speed" }.Select(Text));
        Assert.Equal(new[] { "temperature", "humidity", "wind" }, Object.FindObjectsOfType<Image>().Select(i => i.sprite.name));
    }

    [Fact]
    public void HomeMenuShowsHelpStartsAndExits()
    {
        Host.Start();
        Assert.False(Shown("HelpPanel"));
        Host.Click("Help");
        Assert.True(Shown("HelpPanel"));
        Host.Click("CloseHelp");
        Assert.False(Shown("HelpPanel"));
        // Exit only sets the quit flag, so the Home scene keeps running and Start still works
        // afterwards.
        Host.Click("Exit");
        Assert.True(Application.quitRequested);
        Host.Click("Start");
        Assert.Equal("SampleScene", SceneManager.loadedScene);
    }

    [Fact]
    public void HelpTextFillsWhenThePanelFirstOpens()
    {
        Host.Start();
        var help = Host.shownObjects.Single(o => o.name == "HelpPanel");
        // Moved off 1 first, so the later assert shows that opening the panel put it back at the
        // top.
        help.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
        Assert.Null(help.GetComponent<Text>().text);
        Host.Click("Help");
        Assert.Contains("1. Use WASD to control the car.", help.GetComponent<Text>().text);
        Assert.Equal(1f, help.GetComponent<ScrollRect>().verticalNormalizedPosition);
    }

    [Fact]
    public void MapButtonTogglesThePanelAndCloseHidesIt()
    {
        Game();
        Assert.False(Shown("MapPanel"));
        Host.Click("MapToggle");
        Assert.True(Shown("MapPanel"));
        Host.Click("MapToggle");
        Assert.False(Shown("MapPanel"));
        Host.Click("MapToggle");
        Host.Click("MapClose");
        Assert.False(Shown("MapPanel"));
    }

    [Fact]
    public void ArrowTurnsTowardDestinationsAToC()
    {
        Game();
        foreach (var (button, toward) in new[] { ("DestinationB", new Vector3(60, 0, 80)), ("DestinationC", new Vector3(-60, 0, 40)), ("DestinationA", new Vector3(0, 0, 80)) })
        {
            Host.Click(button);
            // The arrow and the car stay at the origin, so each expected heading is the
            // destination's own direction; 3 seconds give the arrow time to turn.
            Host.Wait(3);
            Near(toward.normalized, Arrow3D.forward);
        }
    }

    [Fact]
    public void ChoosingADestinationClosesTheMapShowsTheArrowAndDrawsTheRoute()
    {
        Game();
        Assert.Empty(ShownArrows());
        Assert.False(Shown("DestinationPopup"));
        Host.Click("OpenMap");
        Assert.True(Shown("MapPanel"));
        Host.Click("Destination0");
        Assert.False(Shown("MapPanel"));
        Assert.Equal(new[] { "StraightArrow" }, ShownArrows());
        var route = Object.FindObjectOfType<LineRenderer>();
        Assert.Equal(new float[] { 0, 20, 20, 40, 60, 80, 80 }, Enumerable.Range(0, route.positionCount).Select(i => route.GetPosition(i).z));
        Host.Click("OpenMap");
        Host.Click("CloseMap");
        Assert.False(Shown("MapPanel"));
    }

    [Fact]
    public void SpeedSignShowsNearItsZone()
    {
        Game();
        Assert.False(Shown("Speed60Sign"));
        // z 32 is 2 units from the 60 zone at 30, and 22 and 18 units from the other two.
        Park(32);
        Host.Wait(0);
        Assert.Equal(new[] { false, true, false }, new[] { "Speed40Sign", "Speed60Sign", "Speed120Sign" }.Select(Shown));
    }

    [Fact]
    public void NextShowsThePopupsInTurn()
    {
        Game();
        Assert.Equal(new[] { true, false, false }, new[] { "WelcomePopup", "ControlsPopup", "MapPopup" }.Select(Shown));
        Host.Click("Next");
        Assert.Equal(new[] { false, true, false }, new[] { "WelcomePopup", "ControlsPopup", "MapPopup" }.Select(Shown));
    }

    [Fact]
    public void AboutAndHelpPanelsOpenAndCloseAndHomeReturns()
    {
        Game();
        Assert.False(Shown("AboutPanel") || Shown("GameHelpPanel"));
        Host.Click("About");
        Assert.True(Shown("AboutPanel"));
        Host.Click("CloseAbout");
        Assert.False(Shown("AboutPanel"));
        Host.Click("Help");
        Assert.True(Shown("GameHelpPanel"));
        Host.Click("CloseHelp");
        Assert.False(Shown("GameHelpPanel"));
        Host.Click("Home");
        Assert.Equal("Home", SceneManager.loadedScene);
    }

    [Fact]
    public void PressingAgainstTheMotionBrakesFirstInBothDirections()
    {
        Game();
        WheelCollider front = Car.colliders.FRWheel, rear = Car.colliders.RRWheel;
        Drive(0, -5);
        Hold(KeyCode.W);
        // Moving backward at 5 while W is held brakes instead of driving: 2100 front and 900 rear,
        // 0.7 and 0.3 of 3000.
        Assert.Equal(2100f, front.brakeTorque, 2);
        Assert.Equal(900f, rear.brakeTorque, 2);
        Drive(0, 5);
        Hold(KeyCode.S);
        Assert.Equal(2100f, front.brakeTorque, 2);
        // At 0.4 units a second, which is 1.44 km/h, pressing S gives no braking.
        Drive(0, 0.4f);
        Hold(KeyCode.S);
        Assert.Equal(0f, front.brakeTorque);
    }

    [Fact]
    public void TractionControlHalvesOnlyASlippingRearWheelOnTheGround()
    {
        Game();
        WheelCollider left = Car.colliders.RLWheel, right = Car.colliders.RRWheel;
        right.groundForwardSlip = 0.5f;
        left.groundForwardSlip = 0.1f;
        Hold(KeyCode.W);
        // The rear right slips 0.5 and gets half of 1500, while the left's slip of 0.1 keeps full
        // torque.
        Assert.Equal((750f, 1500f), (right.motorTorque, left.motorTorque));
        // Off the ground, GetGroundHit returns false, and the full torque comes back.
        right.isGrounded = false;
        Hold(KeyCode.W);
        Assert.Equal(1500f, right.motorTorque);
    }

    [Fact]
    public void SteeringShrinksWithSpeed()
    {
        Game();
        Drive(0, 10);
        Hold(KeyCode.D);
        Assert.Equal(20.8f, Car.colliders.FLWheel.steerAngle, 3);
        Drive(0, 60);
        Hold(KeyCode.D);
        Assert.Equal(0f, Car.colliders.FLWheel.steerAngle);
    }

    [Fact]
    public void ClockWrapsAt24Hours()
    {
        Game();
        // One frame of 1500 seconds after the loading frame; the expected 01:00:01 fits the same
        // 60-to-1 clock, which gives 25 hours and a second wrapped past 24.
        Time.deltaTime = 1500;
        Engine.RunFrame();
        Assert.Equal("01:00:01", Text("Time"));
    }

    [Fact]
    public void EachWaypointTypeShowsItsArrowAloneAndTheDestinationPopupOnce3SecondsAfterArriving()
    {
        Game();
        Host.Click("Destination0");
        WaypointZone zone = Object.FindObjectsOfType<WaypointZone>()[0];
        // Indexed by each ZoneType's number, so this order must follow the enum's declaration
        // order.
        var arrows = new[] { "StraightArrow", "StraightLeftArrow", "StraightRightArrow", "LeftArrow", "RightArrow", "DestinationArrow", "BackArrow" };
        foreach (var type in Enum.GetValues<WaypointZone.ZoneType>().Where(t => t != WaypointZone.ZoneType.isDestination))
        {
            zone.zoneType = type;
            Park(zone.transform.position.z + 4);
            Host.Wait(0);
            Assert.Equal(new[] { arrows[(int)type] }, ShownArrows());
        }
        Park(80);
        // 2.9 s is 174 frames and the extra 0.15 s adds 9 more, so the popup must appear after
        // more than 2.9 s and by 3.05 s at the destination.
        Host.Wait(2.9f);
        Assert.Equal(new[] { "DestinationArrow" }, ShownArrows());
        Assert.False(Shown("DestinationPopup"));
        Host.Wait(0.15f);
        Assert.True(Shown("DestinationPopup"));
        Host.shownObjects.Single(o => o.name == "DestinationPopup").SetActive(false);
        // Once hidden, the popup stays hidden and the arrows clear; choosing the destination again
        // arms the popup anew.
        Host.Wait(5);
        Assert.False(Shown("DestinationPopup"));
        Assert.Empty(ShownArrows());
        Host.Click("Destination0");
        Host.Wait(3.1f);
        Assert.True(Shown("DestinationPopup"));
    }

    [Fact]
    public void BadDestinationsAreLoggedAndABadIndexKeepsTheSelection()
    {
        Game();
        Host.Click("Destination0");
        // 3 is past the three points, so the earlier choice of 0 stands, and reaching z 80 still
        // brings the popup.
        Assert.Contains("Invalid index", Logged(() => Navigation.OnDestinationSelected(3)));
        Park(80);
        Host.Wait(3.1f);
        Assert.True(Shown("DestinationPopup"));
        Navigation.destinationPoints[1] = null;
        Assert.Contains("Selected destination is null", Logged(() => Host.Click("Destination1")));
        Navigation.destinationPoints = new Transform[0];
        Assert.Contains("not set or empty", Logged(() => Host.Click("Destination0")));
    }

    [Fact]
    public void SpeedSignHides3SecondsAfterLeavingAndAnUnknownLimitShowsNone()
    {
        Game();
        Park(10);
        Host.Wait(1);
        Park(20);
        // 2.9 s after leaving the zone the sign still shows; 9 more frames carry the wait past 3
        // seconds.
        Host.Wait(2.9f);
        Assert.True(Shown("Speed40Sign"));
        Host.Wait(0.15f);
        Assert.False(Shown("Speed40Sign"));
        // No sign belongs to 50, so entering that zone logs a message and shows no sign.
        Speed.speedLimits[0] = 50;
        Park(10);
        Assert.Contains("Unknown speed limit", Logged(() => Host.Wait(0)));
        Assert.DoesNotContain(Host.shownObjects, o => o.activeSelf && o.name.StartsWith("Speed"));
    }

    [Fact]
    public void NextPastTheLastPopupShowsNone()
    {
        Game();
        for (int i = 0; i < 4; i++) Host.Click("Next");
        Assert.DoesNotContain(Host.shownObjects, o => o.activeSelf && o.name.EndsWith("Popup"));
    }
}
