/*
 * Runs the game from standard input, one command a line. hold replaces the held keys, wait runs
 * frames, click presses a shown button, velocity sets the car's x and z speed, and slip sets every
 * wheel's forward slip. The state is printed after each accepted command, and the loop ends at end
 * of input or once the game asks to quit. Numbers are read and written in the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

// Reads a player's commands, one a line, and prints what the player sees after each.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Host.Start();
Print();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    string argument = words.Length > 1 ? words[1] : "";
    // hold is taken only when every later word names a KeyCode, in any case; then the whole set is
    // replaced, so hold on its own releases all keys.
    if (words[0] == "hold" && words.Skip(1).All(w => Enum.TryParse(w, true, out KeyCode _)))
    {
        Input.held.Clear();
        foreach (string key in words.Skip(1)) Input.held.Add(Enum.Parse<KeyCode>(key, true));
    }
    else if (words[0] == "wait" && float.TryParse(argument, out float seconds)) Host.Wait(seconds);
    else if (words[0] == "click" && Host.Click(argument))
    {
        // The click ran in a frame of its own.
    }
    else if (words[0] == "velocity" && Object.FindObjectOfType<Rigidbody>() is Rigidbody body && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float z))
        body.velocity = new Vector3(x, 0, z);
    else if (words[0] == "slip" && float.TryParse(argument, out float slip))
        foreach (var wheel in Object.FindObjectsOfType<WheelCollider>()) wheel.groundForwardSlip = slip;
    else
    {
        // A click on a missing button also lands here, as does a known command with bad or missing
        // numbers; nothing is printed after it.
        Console.WriteLine($"Unknown command or button: {line.Trim()}");
        continue;
    }
    // hold, velocity and slip run no frame, so this printout shows them before any script has
    // reacted.
    Print();
}
if (Application.quitRequested) Console.WriteLine("The game quit.");

static void Print()
{
    Console.WriteLine($"== {SceneManager.loadedScene}; keys held: {string.Join(" ", Input.held)}");
    Console.WriteLine("shown: " + string.Join(", ", Host.shownObjects.Where(o => o.activeSelf).Select(o => o.name)));
    foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>()) Console.WriteLine($"{text.name}: {text.text}");
    foreach (var image in Object.FindObjectsOfType<Image>()) Console.WriteLine($"{image.name}: {image.sprite?.name}");
    foreach (var text in Object.FindObjectsOfType<Text>())
        Console.WriteLine($"{text.name} text, scrolled to {text.GetComponent<ScrollRect>().verticalNormalizedPosition}: {text.text?.Replace("\n", " / ")}");
    var car = Object.FindObjectOfType<CarController>();
    // The Home scene has no car, so its printout stops here.
    if (car == null) return;
    Console.WriteLine($"car at {car.transform.position}, {car.GetSpeed():F1} km/h");
    foreach (var wheel in new[] { ("FR", car.colliders.FRWheel), ("FL", car.colliders.FLWheel), ("RR", car.colliders.RRWheel), ("RL", car.colliders.RLWheel) })
        Console.WriteLine($"  {wheel.Item1} wheel: motor {wheel.Item2.motorTorque:F0}, brake {wheel.Item2.brakeTorque:F0}, steer {wheel.Item2.steerAngle:F1}");
    var camera = Object.FindObjectOfType<CameraController>();
    Console.WriteLine($"camera at {camera.transform.position}, facing {Heading(camera.transform)}°");
    var line = Object.FindObjectOfType<LineRenderer>();
    if (line != null) Console.WriteLine("route: " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition)));
    var arrow = Object.FindObjectOfType<NavigationArrow3D>();
    // Heading prints 0 for a forward of (0, 0, 1) and 90 for (1, 0, 0).
    Console.WriteLine($"3D arrow heading {Heading(arrow.transform)}°");
}

// Degrees clockwise from z (north) on the ground plane.
static string Heading(Transform transform) =>
    (Math.Atan2(transform.forward.x, transform.forward.z) * 180 / Math.PI).ToString("F0");
