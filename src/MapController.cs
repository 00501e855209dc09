using UnityEngine;

/// <summary>
/// Keeps the map panel hidden until toggled.
/// </summary>
public class MapController : MonoBehaviour
{
    public GameObject mapPanel;  // Assign the Map Panel here

    void Start()
    {
        // Ensure the panel is hidden by default
        if (mapPanel != null)
        {
            mapPanel.SetActive(false);
        }
    }

    // Toggle the map panel on and off
    public void ToggleMap()
    {
        if (mapPanel != null)
        {
            bool isActive = mapPanel.activeSelf; // Store current state
            mapPanel.SetActive(!isActive);  // Toggle between true and false
        }
    }

    // Close the map panel by hiding it
    public void CloseMap()
    {
        if (mapPanel != null)
        {
            mapPanel.SetActive(false); // Hide the map panel
        }
    }
}
