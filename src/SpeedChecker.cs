using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a speed-limit sign for 3 seconds when the car comes within 5 units of a zone.
/// </summary>
public class SpeedChecker : MonoBehaviour
{
    public Transform carTransform; // Reference to the car
    public List<Transform> speedZones; // List of speed limit zones (trigger areas)
    /// <summary>
    /// Matched to speedZones by index, so it needs at least as many entries.
    /// </summary>
    public List<int> speedLimits; // Corresponding speed limits (e.g., 40, 60, 120)
    public GameObject speed40HUD; // HUD for 40 km/h
    public GameObject speed60HUD; // HUD for 60 km/h
    public GameObject speed120HUD; // HUD for 120 km/h

    private bool showingSpeedHUD = false;
    private float hudDisplayTimer = 0f;
    private const float hudDisplayDuration = 3f; // Duration to display HUD (3 seconds)

    void Start()
    {
        HideAllSpeedHUD(); // Ensure all HUDs are hidden at the start
    }

    void Update()
    {
        if (carTransform == null || speedZones == null || speedZones.Count == 0) return;

        // Check if the car enters any of the speed zones
        CheckProximityToSpeedZones();

        // Handle the timer for showing the HUD
        if (showingSpeedHUD)
        {
            hudDisplayTimer += Time.deltaTime;
            if (hudDisplayTimer >= hudDisplayDuration)
            {
                HideAllSpeedHUD(); // Hide all HUDs after 3 seconds
                showingSpeedHUD = false;
                hudDisplayTimer = 0f; // Reset timer
            }
        }
    }

    // Check if the car is within a speed zone
    void CheckProximityToSpeedZones()
    {
        // The first zone in range wins; later overlapping zones are ignored.
        for (int i = 0; i < speedZones.Count; i++)
        {
            if (Vector3.Distance(carTransform.position, speedZones[i].position) < 5f) // Adjust distance threshold as needed
            {
                int speedLimit = speedLimits[i];
                // Called every frame in range, so the timer restarts and the sign stays until 3
                // seconds after leaving.
                DisplaySpeedHUD(speedLimit); // Show the appropriate speed limit HUD
                return;
            }
        }
    }

    // Display the appropriate speed HUD based on the speed limit
    void DisplaySpeedHUD(int speedLimit)
    {
        HideAllSpeedHUD(); // Ensure no other speed limit HUD is active

        switch (speedLimit)
        {
            case 40:
                if (speed40HUD != null) speed40HUD.SetActive(true);
                break;
            case 60:
                if (speed60HUD != null) speed60HUD.SetActive(true);
                break;
            case 120:
                if (speed120HUD != null) speed120HUD.SetActive(true);
                break;
            // Only 40, 60 and 120 have signs; other values show none but still start the timer.
            default:
                Debug.LogWarning("Unknown speed limit detected.");
                break;
        }

        showingSpeedHUD = true; // Start tracking HUD display time
        hudDisplayTimer = 0f; // Reset timer
    }

    // Hide all speed HUD elements
    void HideAllSpeedHUD()
    {
        if (speed40HUD != null) speed40HUD.SetActive(false);
        if (speed60HUD != null) speed60HUD.SetActive(false);
        if (speed120HUD != null) speed120HUD.SetActive(false);
    }
}
