using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Picks a destination, then shows a turn arrow whenever the car comes within 5 units of a waypoint
/// zone.
/// </summary>
public class NavigationManager : MonoBehaviour
{
    public Transform carTransform;          // Reference to car's transform
    public Transform[] destinationPoints;   // Array of destination points
    public GameObject mapPanel;             // Reference to the map panel that opens from the sidebar
    public GameObject destinationPopup;     // Popup that appears when the destination is reached
    public GameObject straightArrow;        // Arrow UI element for straight path
    public GameObject leftArrow;            // Arrow UI element for left turn
    public GameObject straightLeftArrow;    // Arrow UI element for straight + left turn
    public GameObject rightArrow;           // Arrow UI element for right turn
    public GameObject straightRightArrow;   // Arrow UI element for straight + right turn
    public GameObject destinationArrow;     // Arrow UI element for destination marker
    public GameObject backArrow;            // Arrow UI element for U-turn
    public PathDrawer pathDrawer;           // Draws the route to the selected destination
    private Transform selectedDestination;   // Selected destination from the map

    private WaypointZone currentWaypointZone;
    private bool reachedDestination = false; // Track if destination was reached
    private float destinationTimer = 0f;     // Timer to delay destination popup
    private const float destinationWaitTime = 3f;  // Delay time in seconds before showing final popup

    // Start is called before the first frame update
    void Start()
    {
        // Hide the map UI by default
        if (mapPanel != null)
        {
            mapPanel.SetActive(false);
        }

        // Hide the destination popup by default
        if (destinationPopup != null)
        {
            destinationPopup.SetActive(false);
        }

        // Hide all arrow UI elements at the start of the scene
        HideAllArrows();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until a destination is chosen.
        if (carTransform == null || selectedDestination == null) return;

        // Check if the car reached the destination
        if (reachedDestination)
        {
            // Start or continue the timer to wait before displaying the popup
            destinationTimer += Time.deltaTime;
            // The popup appears 3 seconds after the destination zone is reached.
            if (destinationTimer >= destinationWaitTime)
            {
                HideAllArrows();
                reachedDestination = false;  // Reset so this only happens once per destination
                selectedDestination = null;  // Navigation stops until a destination is chosen again
                destinationTimer = 0f;       // Reset the timer
                if (destinationPopup != null)
                {
                    destinationPopup.SetActive(true); // Show the popup after waiting
                }
            }
        }
        else
        {
            // Check proximity to waypoints (if destination not yet reached)
            CheckProximityToWaypoints();
        }
    }

    public void OnDestinationSelected(int index)
    {
        if (destinationPoints == null || destinationPoints.Length == 0)
        {
            Debug.LogError("Destination points are not set or empty.");
            return;
        }

        // Bad indices are logged and leave the current selection unchanged.
        if (index >= 0 && index < destinationPoints.Length)
        {
            selectedDestination = destinationPoints[index]; // Set selected destination

            if (selectedDestination == null)
            {
                Debug.LogError("Selected destination is null. Please check the destinationPoints array.");
                return;
            }

            NavigateToDestination();
            if (mapPanel != null)
            {
                mapPanel.SetActive(false); // Close map after selection
            }
            ShowArrow(straightArrow);  // Show initial straight arrow after destination is selected
        }
        else
        {
            Debug.LogError("Invalid index for destination selection.");
        }
    }

    // Find path to the destination by traversing waypoints
    List<Transform> FindPathToDestination(Transform startWaypoint, Transform destination)
    {
        List<Transform> path = new List<Transform>();

        // Traverse waypoints until the destination is reached
        foreach (WaypointZone waypoint in FindObjectsOfType<WaypointZone>())
        {
            path.Add(waypoint.transform);
            if (waypoint.transform == destination) break;
        }

        return path;
    }

    // Set up navigation to destination
    void NavigateToDestination()
    {
        List<Vector3> pathPoints = new List<Vector3>();
        pathPoints.Add(carTransform.position); // Start from the car's current position

        Transform nearestWaypoint = FindNearestWaypoint(carTransform.position);

        if (nearestWaypoint == null)
        {
            Debug.LogError("Nearest waypoint is null. Please check the waypoints in the scene.");
            return;
        }

        pathPoints.Add(nearestWaypoint.position);

        List<Transform> path = FindPathToDestination(nearestWaypoint, selectedDestination);

        foreach (Transform point in path)
        {
            pathPoints.Add(point.position);
        }
        pathPoints.Add(selectedDestination.position); // End at the destination

        if (pathDrawer != null)
        {
            pathDrawer.DrawPath(pathPoints.ToArray()); // Draw the route
        }
    }

    /// <summary>
    /// Returns null when the scene has no WaypointZone.
    /// </summary>
    Transform FindNearestWaypoint(Vector3 position)
    {
        Transform nearestWaypoint = null;
        float shortestDistance = Mathf.Infinity;

        // Scans all zones on every call; ties keep the first found.
        foreach (WaypointZone waypoint in FindObjectsOfType<WaypointZone>())
        {
            Transform waypointTransform = waypoint.transform;
            float distance = Vector3.Distance(position, waypointTransform.position);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                nearestWaypoint = waypointTransform;
            }
        }
        return nearestWaypoint;
    }

    void CheckProximityToWaypoints()
    {
        // Check proximity to waypoints dynamically as the car moves
        foreach (WaypointZone waypoint in FindObjectsOfType<WaypointZone>())
        {
            // Only the first zone in range is handled, in FindObjectsOfType order.
            if (Vector3.Distance(carTransform.position, waypoint.transform.position) < 5f) // Check if within 5 units of waypoint
            {
                HandleWaypointZone(waypoint);
                break;  // Once a waypoint zone is handled, exit the loop
            }
        }
    }

    void HandleWaypointZone(WaypointZone waypointZone)
    {
        // Keeps exactly one arrow visible.
        HideAllArrows();  // Hide all arrows one more time before showing only the relevant one
        currentWaypointZone = waypointZone;
        switch (waypointZone.zoneType)
        {
            case WaypointZone.ZoneType.Straight:
                ShowArrow(straightArrow); // Show straight arrow for straight path
                break;
            case WaypointZone.ZoneType.StraightLeft:
                ShowArrow(straightLeftArrow);  // Show straight + left turn arrow
                break;
            case WaypointZone.ZoneType.StraightRight:
                ShowArrow(straightRightArrow); // Show straight + right turn arrow
                break;
            case WaypointZone.ZoneType.Left:
                ShowArrow(leftArrow);    // Show left turn arrow
                break;
            case WaypointZone.ZoneType.Right:
                ShowArrow(rightArrow);  // Show right turn arrow
                break;
            case WaypointZone.ZoneType.isDestination:
                ShowArrow(destinationArrow); // Show destination marker arrow
                reachedDestination = true;   // Flag that destination has been reached
                break;
            case WaypointZone.ZoneType.Dismissed:
                ShowArrow(backArrow);  // Show U-Turn arrow
                break;
        }
    }

    // Helper function to show an arrow
    void ShowArrow(GameObject arrow)
    {
        if (arrow != null)
        {
            arrow.SetActive(true);
        }
    }

    // Hide all arrows before showing the next arrow
    void HideAllArrows()
    {
        if (straightArrow != null) straightArrow.SetActive(false);
        if (leftArrow != null) leftArrow.SetActive(false);
        if (straightLeftArrow != null) straightLeftArrow.SetActive(false);
        if (rightArrow != null) rightArrow.SetActive(false);
        if (straightRightArrow != null) straightRightArrow.SetActive(false);
        if (destinationArrow != null) destinationArrow.SetActive(false);
        if (backArrow != null) backArrow.SetActive(false);
    }

    // Method to open the map
    public void OpenMap()
    {
        if (mapPanel != null)
        {
            mapPanel.SetActive(true);  // Show the map
        }
    }

    // Method to close the map
    public void CloseMap()
    {
        if (mapPanel != null)
        {
            mapPanel.SetActive(false); // Hide the map
        }
    }
}
