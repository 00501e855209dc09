using UnityEngine;

/// <summary>
/// Serializable so the four wheels can be assigned in the Inspector.
/// </summary>
[System.Serializable]
public class WheelColliders
{
    public WheelCollider FRWheel;
    public WheelCollider FLWheel;
    public WheelCollider RRWheel;
    public WheelCollider RLWheel;
}

[System.Serializable]
public class WheelMeshes
{
    public MeshRenderer FRWheel;
    public MeshRenderer FLWheel;
    public MeshRenderer RRWheel;
    public MeshRenderer RLWheel;
}

/// <summary>
/// Keyboard-driven rear-wheel-drive car; every frame reads input, then sets torque, steering and
/// brakes on the wheel colliders.
/// </summary>
public class CarController : MonoBehaviour
{
    private Rigidbody playerRB;
    public WheelColliders colliders;
    public WheelMeshes wheelMeshes;

    public float gasInput;      // Input from accelerator
    public float brakeInput;    // Input from brake
    public float steeringInput; // Input from steering

    public float motorPower;    // Power delivered to the motor
    public float brakePower;    // Maximum braking force
    public float slipAngle;     // Tracks the drift angle
    private float speed;        // Current speed of the car

    public AnimationCurve steeringCurve; // Steering curve for smooth handling

    void Start()
    {
        playerRB = gameObject.GetComponent<Rigidbody>();
        AdjustWheelFriction();
    }

    void Update()
    {
        // Speed here is in m/s; only GetSpeed converts to km/h.
        speed = playerRB.velocity.magnitude;

        CheckInput();
        ApplyMotor();
        ApplySteering();
        ApplyBrake();
        ApplyWheelPositions();
        // Must run after ApplyMotor, because it halves the torque that ApplyMotor just set.
        ApplyTractionControl();
    }

    void CheckInput()
    {
        // Reset inputs
        gasInput = 0;
        steeringInput = 0;

        // Handle acceleration and reverse
        if (Input.GetKey(KeyCode.W))
        {
            gasInput = 1; // Forward
        }
        else if (Input.GetKey(KeyCode.S))
        {
            gasInput = -1; // Reverse
        }

        // Handle steering direction
        if (Input.GetKey(KeyCode.A))
        {
            steeringInput = -1; // Steer left
        }
        else if (Input.GetKey(KeyCode.D))
        {
            steeringInput = 1; // Steer right
        }

        // Handle braking
        if (Input.GetKey(KeyCode.Space))
        {
            brakeInput = 1; // Brake
        }
        else
        {
            brakeInput = 0;
        }

        // Calculate slip angle
        slipAngle = Vector3.Angle(transform.forward, playerRB.velocity - transform.forward);

        // Check if the car is stopping and then reversing
        float movingDirection = Vector3.Dot(transform.forward, playerRB.velocity);
        // Above 0.5 along forward in either direction, pressing the opposite key brakes first
        // instead of driving against the motion.
        if (movingDirection < -0.5f && gasInput > 0) // Moving backward but input is forward
        {
            brakeInput = Mathf.Abs(gasInput); // Apply braking
        }
        else if (movingDirection > 0.5f && gasInput < 0) // Moving forward but input is reverse
        {
            brakeInput = Mathf.Abs(gasInput); // Apply braking
        }
    }

    void ApplyBrake()
    {
        // Apply brake force to all wheels
        colliders.FRWheel.brakeTorque = brakeInput * brakePower * 0.7f;
        colliders.FLWheel.brakeTorque = brakeInput * brakePower * 0.7f;
        colliders.RRWheel.brakeTorque = brakeInput * brakePower * 0.3f;
        colliders.RLWheel.brakeTorque = brakeInput * brakePower * 0.3f;

        // Rear handbrake when Space is held
        if (Input.GetKey(KeyCode.Space))
        {
            // Space adds 1.5 times brakePower on top of the rear share, so rear wheels get 0.3 +
            // 1.5 = 1.8 times brakePower.
            float handbrakeForce = brakePower * 1.5f;
            colliders.RRWheel.brakeTorque += handbrakeForce;
            colliders.RLWheel.brakeTorque += handbrakeForce;
        }
    }

    void ApplyMotor()
    {
        // Apply motor torque to the rear wheels
        colliders.RRWheel.motorTorque = motorPower * gasInput;
        colliders.RLWheel.motorTorque = motorPower * gasInput;
    }

    void ApplySteering()
    {
        // Factor in both low and high-speed steering
        float speedFactor = Mathf.Clamp01(speed / 50f);
        // The curve is sampled with speed in m/s.
        float adjustedSteerAngle = steeringCurve.Evaluate(speed) * (1f - speedFactor);
        float targetSteerAngle = steeringInput * adjustedSteerAngle;

        colliders.FRWheel.steerAngle = targetSteerAngle;
        colliders.FLWheel.steerAngle = targetSteerAngle;
    }

    void ApplyWheelPositions()
    {
        // Update each wheel's position and rotation
        UpdateWheel(colliders.FRWheel, wheelMeshes.FRWheel);
        UpdateWheel(colliders.FLWheel, wheelMeshes.FLWheel);
        UpdateWheel(colliders.RRWheel, wheelMeshes.RRWheel);
        UpdateWheel(colliders.RLWheel, wheelMeshes.RLWheel);
    }

    void UpdateWheel(WheelCollider coll, MeshRenderer wheelMesh)
    {
        coll.GetWorldPose(out Vector3 pos, out Quaternion rot);
        wheelMesh.transform.position = pos;
        wheelMesh.transform.rotation = rot;
    }

    /// <summary>
    /// Returns km/h: 10 m/s gives 36.
    /// </summary>
    public float GetSpeed()
    {
        return playerRB.velocity.magnitude * 3.6f; // Convert m/s to km/h
    }

    private void AdjustWheelFriction()
    {
        // Set custom forward and sideways friction for all wheels
        WheelFrictionCurve frontFriction = new WheelFrictionCurve
        {
            extremumSlip = 0.4f,
            extremumValue = 1.0f,
            asymptoteSlip = 0.8f,
            asymptoteValue = 0.5f,
            stiffness = 2.0f
        };

        WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve
        {
            extremumSlip = 0.3f,
            extremumValue = 1.0f,
            asymptoteSlip = 0.5f,
            asymptoteValue = 0.75f,
            stiffness = 2.0f
        };

        colliders.FRWheel.forwardFriction = frontFriction;
        colliders.FRWheel.sidewaysFriction = sidewaysFriction;

        colliders.FLWheel.forwardFriction = frontFriction;
        colliders.FLWheel.sidewaysFriction = sidewaysFriction;

        colliders.RRWheel.forwardFriction = frontFriction;
        colliders.RRWheel.sidewaysFriction = sidewaysFriction;

        colliders.RLWheel.forwardFriction = frontFriction;
        colliders.RLWheel.sidewaysFriction = sidewaysFriction;
    }

    private void ApplyTractionControl()
    {
        // Apply traction control if needed, based on wheel slip
        float slipThreshold = 0.2f; // Adjust this value to your desired sensitivity
        WheelHit hit;

        // A wheel off the ground has no hit and keeps full torque.
        if (colliders.RRWheel.GetGroundHit(out hit) && Mathf.Abs(hit.forwardSlip) > slipThreshold)
        {
            colliders.RRWheel.motorTorque *= 0.5f; // Reduce torque if slipping
        }

        if (colliders.RLWheel.GetGroundHit(out hit) && Mathf.Abs(hit.forwardSlip) > slipThreshold)
        {
            colliders.RLWheel.motorTorque *= 0.5f; // Reduce torque if slipping
        }
    }
}
