// Stand-in for the Unity engine, not the engine: bodies, wheels, curves, renderers and UI as plain
// components that keep what the scripts and the host give them.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The frame loop moves the transform by velocity; no forces act on it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public struct WheelHit
    {
        public float forwardSlip;
    }

    public class WheelCollider : Component
    {
        public float motorTorque, brakeTorque, steerAngle;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
        public bool isGrounded = true; // ground contact and slip are set by the host
        public float groundForwardSlip;

        /// <summary>
        /// This stub gives the collider's own transform; Unity gives the wheel's simulated pose,
        /// with suspension travel and spin.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { forwardSlip = isGrounded ? groundForwardSlip : 0 };
            return isGrounded;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Straight lines between keys, held flat beyond the first and last.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys.OrderBy(k => k.time).ToArray();

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Unity eases between keys along their tangents; this stub draws straight
                    // lines, so keys (0, 30) and (50, 10) give 20 at 25.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[^1].value;
        }
    }

    public class Camera : Behaviour { }

    public class MeshRenderer : Component { }

    public class Sprite : Object { }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
