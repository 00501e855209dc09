/*
 * Builds the game's two scenes in code and advances them in frames for the console program and the
 * tests. Start hands Build to the SceneManager as its scene builder, requests the Home scene and
 * runs one frame; inside that frame the load runs Build and the new scripts get their Start. Build
 * fills every script's fields and every button's listeners before any of those scripts starts, as
 * an Inspector would. Wait and Click then step the game at 1/60 second a frame, and shownObjects
 * lists the current scene's toggled objects for printing and checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plays the engine's part: builds the game's two scenes as the editor's Inspector wires them,
/// runs frames at 60 a second and hands on a player's clicks.
/// </summary>
public static class Host
{
    // Panels, popups, arrows and signs that the scripts show and hide.
    public static readonly List<GameObject> shownObjects = new List<GameObject>();

    /// <summary>
    /// The order matters: the builder must be set before the frame that loads, and LoadScene only
    /// records the request, so nothing exists until Wait(0) runs that frame. The quit flag and held
    /// keys are static, so they are reset here for a fresh run.
    /// </summary>
    public static void Start()
    {
        SceneManager.sceneBuilder = Build;
        Application.quitRequested = false;
        Input.held.Clear();
        SceneManager.LoadScene("Home");
        Wait(0);
    }

    /// <summary>Runs frames for that many seconds, and at least one.</summary>
    public static void Wait(float seconds)
    {
        Time.deltaTime = 1f / 60;
        // Seconds become whole frames, rounded, and never fewer than one: 2.9 gives 174 frames,
        // 0.15 gives 9, and 0 or any negative value gives 1.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60)); frame++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>Clicks the shown button of that name and runs the frame it falls in.</summary>
    public static bool Click(string name)
    {
        // Only active objects of the loaded scene are searched, in the order they were made, so
        // the first of two buttons with one name wins. A missing name returns false and runs no
        // frame.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null) return false;
        // The listeners run at once, outside any frame; a scene change they request happens in the
        // frame Wait(0) runs next.
        button.onClick.Invoke();
        Wait(0);
        return true;
    }

    /// <summary>
    /// The old scene's objects are already gone when this runs, so the list is emptied to match. A
    /// name other than these two builds nothing.
    /// </summary>
    static void Build(string scene)
    {
        shownObjects.Clear();
        if (scene == "Home") BuildHome();
        if (scene == "SampleScene") BuildSampleScene();
    }

    static void BuildHome()
    {
        var home = new GameObject("HomeScreenManager").AddComponent<HomeScreenManager>();
        home.helpButton = Make<Button>("Help");
        home.closeHelpButton = Make<Button>("CloseHelp");
        home.startButton = Make<Button>("Start");
        home.exitButton = Make<Button>("Exit");
        home.helpPanel = HelpPanel("HelpPanel");
    }

    /// <summary>
    /// Everything here is made inside the loading frame, so these scripts start in that same frame,
    /// after all their fields are set.
    /// </summary>
    static void BuildSampleScene()
    {
        var car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        var controller = car.AddComponent<CarController>();
        controller.motorPower = 1500;
        controller.brakePower = 3000;
        // Speed maps to steering angle: 30 at 0, 10 at 50 and above, and 20 at 25 by straight-line
        // interpolation.
        controller.steeringCurve = new AnimationCurve(new Keyframe(0, 30), new Keyframe(50, 10));
        // Without a parent transform in the stand-in, the wheels ride on the car's own object.
        controller.colliders = new WheelColliders
        {
            FRWheel = car.AddComponent<WheelCollider>(),
            FLWheel = car.AddComponent<WheelCollider>(),
            RRWheel = car.AddComponent<WheelCollider>(),
            RLWheel = car.AddComponent<WheelCollider>(),
        };
        // All four colliders share the car's transform, so GetWorldPose on any of them gives the
        // car's own position and rotation.
        controller.wheelMeshes = new WheelMeshes
        {
            FRWheel = Make<MeshRenderer>("FRWheelMesh"),
            FLWheel = Make<MeshRenderer>("FLWheelMesh"),
            RRWheel = Make<MeshRenderer>("RRWheelMesh"),
            RLWheel = Make<MeshRenderer>("RLWheelMesh"),
        };

        var camera = Make<Camera>("Main Camera");
        var follow = camera.gameObject.AddComponent<CameraController>();
        follow.player = car.transform;
        follow.driverCamera = camera;
        follow.offset = new Vector3(0, 3, -6);
        camera.transform.position = new Vector3(0, 3, -11);

        var hud = new GameObject("HUD").AddComponent<HUDWeatherDisplay>();
        hud.temperatureText = Make<TextMeshProUGUI>("Temperature");
        hud.humidityText = Make<TextMeshProUGUI>("Humidity");
        hud.windSpeedText = Make<TextMeshProUGUI>("WindSpeed");
        hud.timeText = Make<TextMeshProUGUI>("Time");
        hud.speedText = Make<TextMeshProUGUI>("Speed");
        hud.temperatureIcon = Make<Image>("TemperatureIcon");
        hud.humidityIcon = Make<Image>("HumidityIcon");
        hud.windSpeedIcon = Make<Image>("WindSpeedIcon");
        hud.temperatureSprite = new Sprite { name = "temperature" };
        hud.humiditySprite = new Sprite { name = "humidity" };
        hud.windSpeedSprite = new Sprite { name = "wind" };

        // A road north from the car: a zone every 20 units, the last one the destination.
        var navigation = new GameObject("NavigationManager").AddComponent<NavigationManager>();
        var mapController = new GameObject("MapController").AddComponent<MapController>();
        var mapUI = new GameObject("MapUIController").AddComponent<MapUIController>();
        var speed = new GameObject("SpeedChecker").AddComponent<SpeedChecker>();
        var popups = new GameObject("PopupManager").AddComponent<PopupManager>();
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        var zoneTypes = new[] { WaypointZone.ZoneType.Straight, WaypointZone.ZoneType.Left, WaypointZone.ZoneType.Right, WaypointZone.ZoneType.isDestination };
        // Ends as the last point made, the isDestination zone at (0, 0, 80), which becomes
        // destination 0 and A; the other zones sit at z 20, 40 and 60.
        Transform destination = null;
        for (int i = 0; i < zoneTypes.Length; i++)
        {
            destination = Point("Zone" + zoneTypes[i], 0, 20 * (i + 1));
            destination.gameObject.AddComponent<WaypointZone>().zoneType = zoneTypes[i];
        }
        Transform pointB = Point("DestinationB", 60, 80), pointC = Point("DestinationC", -60, 40);

        navigation.carTransform = car.transform;
        navigation.destinationPoints = new[] { destination, pointB, pointC };
        navigation.mapPanel = Shown("MapPanel");
        navigation.destinationPopup = Shown("DestinationPopup");
        navigation.straightArrow = Shown("StraightArrow");
        navigation.leftArrow = Shown("LeftArrow");
        navigation.straightLeftArrow = Shown("StraightLeftArrow");
        navigation.rightArrow = Shown("RightArrow");
        navigation.straightRightArrow = Shown("StraightRightArrow");
        navigation.destinationArrow = Shown("DestinationArrow");
        navigation.backArrow = Shown("BackArrow");
        mapController.mapPanel = navigation.mapPanel;
        navigation.pathDrawer = new GameObject("Route").AddComponent<PathDrawer>();
        navigation.pathDrawer.gameObject.AddComponent<LineRenderer>();

        mapUI.destinationA = destination;
        mapUI.destinationB = pointB;
        mapUI.destinationC = pointC;
        mapUI.navigationArrow = Make<NavigationArrow3D>("Arrow3D");
        mapUI.navigationArrow.vehicle = car.transform;

        speed.carTransform = car.transform;
        // Zones at z 10, 30 and 50 pair by index with the limits in the next list, so both lists
        // must keep the same order and length.
        speed.speedZones = new List<Transform> { Point("Zone40", 0, 10), Point("Zone60", 0, 30), Point("Zone120", 0, 50) };
        speed.speedLimits = new List<int> { 40, 60, 120 };
        speed.speed40HUD = Shown("Speed40Sign");
        speed.speed60HUD = Shown("Speed60Sign");
        speed.speed120HUD = Shown("Speed120Sign");

        popups.popups = new[] { Shown("WelcomePopup"), Shown("ControlsPopup"), Shown("MapPopup") };

        ui.aboutPanel = Shown("AboutPanel");
        ui.helpPanel = HelpPanel("GameHelpPanel");

        OnClick("MapToggle", mapController.ToggleMap);
        OnClick("MapClose", mapController.CloseMap);
        OnClick("OpenMap", navigation.OpenMap);
        OnClick("CloseMap", navigation.CloseMap);
        for (int i = 0; i < navigation.destinationPoints.Length; i++)
        {
            // A copy for each pass: the lambda captures a variable, and the loop's shared i would
            // read 3 by the time any button is clicked.
            int index = i;
            OnClick("Destination" + i, () => navigation.OnDestinationSelected(index));
        }
        OnClick("DestinationA", mapUI.SetDestinationA);
        OnClick("DestinationB", mapUI.SetDestinationB);
        OnClick("DestinationC", mapUI.SetDestinationC);
        OnClick("Next", popups.OnNextButtonPressed);
        OnClick("Home", ui.OnHomeButtonPressed);
        OnClick("About", ui.OnAboutButtonPressed);
        OnClick("Help", ui.OnHelpButtonPressed);
        OnClick("CloseAbout", ui.OnCloseAboutPressed);
        OnClick("CloseHelp", ui.OnCloseHelpPressed);
    }

    /// <summary>
    /// AddComponent gives the component its object's name, which is how Click, the printout and the
    /// tests find it.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static Transform Point(string name, float x, float z)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }

    static GameObject Shown(string name)
    {
        var shown = new GameObject(name);
        shownObjects.Add(shown);
        return shown;
    }

    /// <summary>
    /// The Text and ScrollRect sit on the panel's own object, where the printout looks for the
    /// ScrollRect beside each Text.
    /// </summary>
    static GameObject HelpPanel(string name)
    {
        var panel = Shown(name).AddComponent<HelpPanel>();
        panel.helpPanel = panel.gameObject;
        panel.helpText = panel.gameObject.AddComponent<Text>();
        panel.scrollRect = panel.gameObject.AddComponent<ScrollRect>();
        return panel.gameObject;
    }

    static void OnClick(string name, Action call) => Make<Button>(name).onClick.AddListener(call);
}
