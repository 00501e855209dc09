using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapUIController : MonoBehaviour
{
    public NavigationArrow3D navigationArrow;  // Reference to the NavigationArrow3D script
    public Transform destinationA; // Example destination A
    public Transform destinationB; // Example destination B
    public Transform destinationC; // Example destination C

    /// <summary>
    /// Only A is wired; fields B and C are set in the Inspector but unused here.
    /// </summary>
    public void SetDestinationA()
    {
        if (navigationArrow != null && destinationA != null)
        {
            navigationArrow.destination = destinationA.position;  // Set the destination to destinationA
        }
    }
}
