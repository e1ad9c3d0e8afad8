// Stand-in for Unity's 2D physics components: Rigidbody2D, joints and their enums (simulated by Physics2D.cs).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
    [System.Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        Vector2 _velocity;
        internal Vector2 force;
        internal bool asleep;
        internal Vector2? moveTo;
        public Rigidbody2D() { Physics2D.Touch(); }
        public Vector2 velocity { get => _velocity; set { _velocity = value; asleep = false; } }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 position { get => transform.position; set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
        public float rotation { get => transform.eulerAngles.z; set { var e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; } }
        public void MovePosition(Vector2 p) { moveTo = p; }
        /// <summary>
        /// Sets the rotation at once; Unity applies MoveRotation during the next physics step.
        /// </summary>
        public void MoveRotation(float angle) { rotation = angle; }
        public void Sleep() { asleep = true; }
        public void WakeUp() { asleep = false; }
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            asleep = false;
            if (mode == ForceMode2D.Impulse) { _velocity.x += f.x / mass; _velocity.y += f.y / mass; } else { force.x += f.x; force.y += f.y; }
        }
        /// <summary>
        /// Ignores position, so no torque results; Unity adds torque when the force acts off the
        /// centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(f, mode);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            asleep = false;
            // Divides by mass where Unity uses rotational inertia, and a Force-mode torque changes
            // angularVelocity at once, times one fixed step.
            angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public struct JointAngleLimits2D { public float min; public float max; }

    // Joints are data; an enabled joint only holds its own body still (see Physics2D.Step).
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
    }
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }
    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1;
        public bool maxDistanceOnly { get; set; }
    }
    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useLimits { get; set; }
        public JointAngleLimits2D limits { get; set; }
        public float jointSpeed { get; set; }
    }
}
