// Stand-in for UnityEngine's Rigidbody: velocity and forces; Physics.Step moves it (gravity,
// velocity, stop on boxes). Rotation is not simulated.
namespace UnityEngine
{
    /// <summary>
    /// AddForce and AddRelativeTorque add the velocity change from Change at once, whereas Unity
    /// accumulates forces and applies them during the next physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += Change(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

        // The force is applied at the centre: the torque it would give is not simulated.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic || freezeRotation) return;
            angularVelocity += Change(transform.rotation * torque, mode);
        }

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / mass;
                default: return force;
            }
        }
    }
}
