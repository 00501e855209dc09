using UnityEngine;

/// <summary>
/// Marker placed in the scene; its type picks the arrow NavigationManager shows.
/// </summary>
public class WaypointZone : MonoBehaviour
{
    public enum ZoneType
    {
        Straight,
        StraightLeft,
        StraightRight,
        Left,
        Right,
        /// <summary>
        /// Reaching this zone starts the destination popup timer.
        /// </summary>
        isDestination,
        Dismissed
    }

    public ZoneType zoneType; // Assign zone type (Straight, Left, Right, Destination, etc.)
}
