using UnityEngine;

/// <summary>
/// Turns this object on the ground plane toward the destination, easing at rate 5 per second.
/// </summary>
public class NavigationArrow3D : MonoBehaviour
{
    public Transform vehicle; // The vehicle or point of reference
    public Vector3 destination; // The target destination

    void Update()
    {
        if (vehicle == null)
        {
            Debug.LogError("Vehicle transform not assigned.");
            return;
        }

        // Calculate direction to destination
        Vector3 direction = destination - vehicle.position;
        direction.y = 0; // Ignore vertical axis to only point towards the horizontal direction
        if (direction.magnitude < 0.001f) return; // Car over the destination: keep the current heading

        // Calculate the rotation needed to point the arrow towards the destination
        Quaternion targetRotation = Quaternion.LookRotation(direction);

        // Smoothly rotate the arrow towards the destination
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 5f);
    }
}
