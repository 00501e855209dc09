using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapUIController : MonoBehaviour
{
    public NavigationArrow3D navigationArrow;  // Reference to the NavigationArrow3D script
    public Transform destinationA; // Example destination A
    public Transform destinationB; // Example destination B
    public Transform destinationC; // Example destination C

    public void SetDestinationA()
    {
        if (navigationArrow != null && destinationA != null)
        {
            navigationArrow.destination = destinationA.position;  // Set the destination to destinationA
        }
    }

    public void SetDestinationB()
    {
        if (navigationArrow != null && destinationB != null)
        {
            navigationArrow.destination = destinationB.position;  // Set the destination to destinationB
        }
    }

    public void SetDestinationC()
    {
        if (navigationArrow != null && destinationC != null)
        {
            navigationArrow.destination = destinationC.position;  // Set the destination to destinationC
        }
    }
}
