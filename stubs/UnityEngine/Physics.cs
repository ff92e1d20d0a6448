// Stand-in for the Unity engine's physics types, not the engine itself: plain data with no
// simulation. The host sets what a physics engine would (velocities, wheel rpm, ground contact)
// and delivers the collision and trigger messages with GameObject.SendMessage.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Changes the velocity: Force and Acceleration act over this step, Force and Impulse are
        /// divided by the mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                force /= mass;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                force *= Time.deltaTime;
            }
            velocity += force;
        }

        // With no inertia simulated, a force at a point changes only the velocity.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
        }

        public bool IsSleeping() => velocity == Vector3.zero && angularVelocity == Vector3.zero;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider
    {
    }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float rpm;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public bool isGrounded;
        public WheelHit groundHit;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit;
            return isGrounded;
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }
}
