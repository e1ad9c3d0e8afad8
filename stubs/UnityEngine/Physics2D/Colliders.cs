// Stand-in for Unity's 2D colliders and the contact/hit records of its 2D physics (simulated by Physics2D.cs).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Collider2D() { Physics2D.Touch(); }
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds { get { var s = Physics2D.ShapeOf(this); return s.circle ? new Bounds(new Vector3(s.x, s.y), new Vector3(2 * s.r, 2 * s.r)) : new Bounds(new Vector3(s.x, s.y), new Vector3(2 * s.hx, 2 * s.hy)); } }
    }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = new Vector2(1, 1); }
    /// <summary>
    /// Queries and contacts treat it as the axis-aligned box around its points, unlike Unity, which
    /// uses the exact polygon.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Transform transform => collider == null ? null : collider.transform;
        /// <summary>
        /// The simulation fills this with a single contact point per pair, where Unity may report
        /// two.
        /// </summary>
        public ContactPoint2D[] contacts { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
