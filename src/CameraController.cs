using UnityEngine;

/// <summary>
/// Follows the player from behind and always faces it; runs in LateUpdate so it reads the car's
/// pose after this frame's movement.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform player;       // Assign the player in the Inspector
    public Camera driverCamera;    // Assign the driver camera in the Inspector
    public Vector3 offset;         // Offset position relative to the player
    public float speed = 5f;       // Camera movement speed

    void Start()
    {
        // Ensure the driver view is always active
        if (driverCamera != null)
        {
            driverCamera.gameObject.SetActive(true);
        }
    }

    void LateUpdate()
    {
        FollowPlayer();
    }

    private void FollowPlayer()
    {
        // Also requires a Rigidbody on the player, since its velocity is read below.
        if (player == null || driverCamera == null)
            return;

        // Calculate the target position based on the player's position, rotation, and offset
        Vector3 targetPosition = player.position + player.TransformVector(offset);

        // Smoothly update the camera position
        Vector3 direction = (player.GetComponent<Rigidbody>().velocity + player.forward).normalized;
        // The target is pulled 5 units back along the travel direction; at speed 5 and 60 fps the
        // camera closes about 8% of the gap per frame.
        transform.position = Vector3.Lerp(transform.position, targetPosition + direction * -5, speed * Time.deltaTime);

        // Ensure the camera always looks at the car
        transform.LookAt(player);
    }
}
