// Stand-in for Unity's Physics2D: settings, queries and a minimal simulation run on each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        // Unity keeps the layer collision matrix in the project settings, which are not in this source: the stand-in
        // starts with every layer colliding with every layer; IgnoreLayerCollision edits it.
        static readonly int[] matrix = NewMatrix();
        static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        static Dictionary<Pair, Contact> touching = new Dictionary<Pair, Contact>();
        static readonly HashSet<Rigidbody2D> moving = new HashSet<Rigidbody2D>();
        const float Skin = 0.01f, Slop = 1e-4f, MaxMove = 0.1f;

        static Physics2D() { EngineLoop.PhysicsStep += Step; }
        internal static void Touch() { }
        static int[] NewMatrix() { var m = new int[32]; Array.Fill(m, -1); return m; }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { if (ignore) ignored.Add(new Pair(a, b)); else ignored.Remove(new Pair(a, b)); }
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { matrix[a] &= ~(1 << b); matrix[b] &= ~(1 << a); } else { matrix[a] |= 1 << b; matrix[b] |= 1 << a; }
        }

        // ---- shapes: circles and axis-aligned boxes in world space (polygons are boxes of their bounds; a box turned about z
        // is the axis-aligned box around it: exact at right angles)
        internal struct Shape
        {
            public bool circle; public float x, y, r, hx, hy;
            public float MinX => circle ? x - r : x - hx;
            public float MaxX => circle ? x + r : x + hx;
            public float MinY => circle ? y - r : y - hy;
            public float MaxY => circle ? y + r : y + hy;
        }

        internal static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        internal static Shape ShapeOf(Collider2D c)
        {
            var t = c.transform; Vector3 p = t.position, sc = t.lossyScale; Vector2 o = c.offset;
            float ax = Math.Abs(sc.x), ay = Math.Abs(sc.y), a = t.eulerAngles.z * MathF.PI / 180, cos = MathF.Cos(a), sin = MathF.Sin(a);
            float ox = o.x * sc.x, oy = o.y * sc.y;
            var s = new Shape { x = p.x + cos * ox - sin * oy, y = p.y + sin * ox + cos * oy };
            switch (c)
            {
                case CircleCollider2D cc: s.circle = true; s.r = cc.radius * Math.Max(ax, ay); break;
                case BoxCollider2D b: s.hx = b.size.x * ax / 2; s.hy = b.size.y * ay / 2; break;
                case PolygonCollider2D pc:
                    float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                    foreach (var q in pc.points) { x0 = Math.Min(x0, q.x); y0 = Math.Min(y0, q.y); x1 = Math.Max(x1, q.x); y1 = Math.Max(y1, q.y); }
                    if (x0 > x1) x0 = x1 = y0 = y1 = 0;
                    s.x += (x0 + x1) / 2 * sc.x; s.y += (y0 + y1) / 2 * sc.y; s.hx = (x1 - x0) * ax / 2; s.hy = (y1 - y0) * ay / 2; break;
            }
            if (!s.circle && sin != 0) { float hx = s.hx; s.hx = Math.Abs(cos) * hx + Math.Abs(sin) * s.hy; s.hy = Math.Abs(sin) * hx + Math.Abs(cos) * s.hy; }
            return s;
        }

        // Overlap of a and b: depth > 0 when they overlap; n is the unit normal pointing from a to b.
        static float Depth(in Shape a, in Shape b, out Vector2 n)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            if (a.circle && b.circle)
            {
                var d = MathF.Sqrt(dx * dx + dy * dy);
                n = d > 1e-6f ? new Vector2(dx / d, dy / d) : new Vector2(0, 1);
                return a.r + b.r - d;
            }
            if (!a.circle && !b.circle)
            {
                float ox = a.hx + b.hx - Math.Abs(dx), oy = a.hy + b.hy - Math.Abs(dy);
                if (ox < oy) { n = new Vector2(dx < 0 ? -1 : 1, 0); return Math.Min(ox, oy); }
                n = new Vector2(0, dy < 0 ? -1 : 1); return Math.Min(ox, oy);
            }
            if (!a.circle) { var d = Depth(b, a, out n); n = new Vector2(-n.x, -n.y); return d; }
            // a circle, b box; (dx, dy) from box centre to circle centre, negated
            float cx = -dx, cy = -dy, vx = cx - Math.Clamp(cx, -b.hx, b.hx), vy = cy - Math.Clamp(cy, -b.hy, b.hy), l = MathF.Sqrt(vx * vx + vy * vy);
            if (l > 1e-6f) { n = new Vector2(-vx / l, -vy / l); return a.r - l; }
            float px = b.hx - Math.Abs(cx), py = b.hy - Math.Abs(cy);
            n = px < py ? new Vector2(cx < 0 ? 1 : -1, 0) : new Vector2(0, cy < 0 ? 1 : -1);
            return Math.Min(px, py) + a.r;
        }

        // ---- queries
        static bool Queryable(Collider2D c, int mask) => Live(c) && (mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger) && !Disabled(c);
        static bool Disabled(Collider2D c) { var rb = c.attachedRigidbody; return rb != null && !rb.simulated; }

        static Collider2D[] Overlap(Shape q, int mask)
        {
            var res = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (Queryable(c, mask) && Depth(q, ShapeOf(c), out _) > 0) res.Add(c);
            return res.ToArray();
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Overlap(new Shape { circle = true, x = point.x, y = point.y, r = radius }, layerMask);
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) =>
            Overlap(new Shape { x = (a.x + b.x) / 2, y = (a.y + b.y) / 2, hx = Math.Abs(a.x - b.x) / 2, hy = Math.Abs(a.y - b.y) / 2 }, layerMask);

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = CircleCastAll(origin, radius, direction, distance, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized; var hits = new List<RaycastHit2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Queryable(c, layerMask)) continue;
                var s = ShapeOf(c);
                float t; Vector2 n;
                if (Depth(new Shape { circle = true, x = origin.x, y = origin.y, r = radius }, s, out n) > 0) { t = 0; n = -d; }
                else if (!Sweep(origin, d, radius, s, out t, out n) || t > distance) continue;
                var cen = origin + d * t;
                hits.Add(new RaycastHit2D { collider = c, rigidbody = c.attachedRigidbody, centroid = cen, point = cen - n * radius, normal = n, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / distance });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // First t >= 0 at which a circle of radius r moving from o along unit d touches s; n = outward normal of s there.
        static bool Sweep(Vector2 o, Vector2 d, float r, in Shape s, out float t, out Vector2 n)
        {
            t = float.MaxValue; n = default;
            if (s.circle) return Ray(o, d, new Vector2(s.x, s.y), s.r + r, ref t, ref n);
            Slab(o, d, s.x, s.y, s.hx + r, s.hy, ref t, ref n);
            Slab(o, d, s.x, s.y, s.hx, s.hy + r, ref t, ref n);
            for (int i = 0; i < 4; i++) Ray(o, d, new Vector2(s.x + (i % 2 == 0 ? -s.hx : s.hx), s.y + (i < 2 ? -s.hy : s.hy)), r, ref t, ref n);
            return t < float.MaxValue;
        }
        static bool Ray(Vector2 o, Vector2 d, Vector2 c, float r, ref float t, ref Vector2 n)
        {
            var m = o - c; float b = Vector2.Dot(m, d), q = m.sqrMagnitude - r * r;
            if (q > 0 && b > 0) return false;
            float disc = b * b - q; if (disc < 0) return false;
            float h = Math.Max(0, -b - MathF.Sqrt(disc));
            if (h >= t) return true;
            t = h; n = (o + d * h - c).normalized; return true;
        }
        static void Slab(Vector2 o, Vector2 d, float cx, float cy, float hx, float hy, ref float t, ref Vector2 n)
        {
            float t0 = 0, t1 = float.MaxValue; Vector2 nn = default;
            for (int k = 0; k < 2; k++)
            {
                float p = k == 0 ? o.x - cx : o.y - cy, v = k == 0 ? d.x : d.y, h = k == 0 ? hx : hy;
                if (Math.Abs(v) < 1e-9f) { if (Math.Abs(p) > h) return; continue; }
                float a = (-h - p) / v, b = (h - p) / v, s = -1;
                if (a > b) { (a, b) = (b, a); s = 1; }
                if (a > t0) { t0 = a; nn = k == 0 ? new Vector2(s, 0) : new Vector2(0, s); }
                t1 = Math.Min(t1, b);
                if (t0 > t1) return;
            }
            if (t0 < t) { t = t0; n = nn; }
        }

        // ---- simulation
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
        class Contact { public bool trigger; public Vector2 point, normal, va, vb; public Rigidbody2D ra, rb; }

        class Item { public Collider2D c; public Rigidbody2D rb; public int layer; public bool trigger, mobile, dyn; public Shape s; }

        static bool Mobile(Rigidbody2D rb)
        {
            // Kinematic bodies never move by their velocity here, unlike Unity, which moves them
            // by it. A sleeping body stays put until setting velocity, a force, a torque or WakeUp
            // wakes it: contacts never wake it, and resting bodies never fall asleep on their own
            // as they do in Unity.
            if (rb is null || !rb.simulated || rb.bodyType != RigidbodyType2D.Dynamic || rb.asleep || !rb.gameObject.activeInHierarchy) return false;
            foreach (var j in rb.GetComponents<Joint2D>()) if (j.enabled) return false;
            return true;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            ignored.RemoveWhere(p => p.a == null || p.b == null);
            var movers = new List<Rigidbody2D>(); moving.Clear();
            float fastest = 0;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb.moveTo is Vector2 to) { rb.position = to; rb.moveTo = null; }
                if (!Mobile(rb)) { rb.force = default; continue; }
                var v = rb.velocity + (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                v *= 1 / (1 + rb.drag * dt);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                rb.velocity = v; rb.force = default;
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) rb.angularVelocity = 0;
                else if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
                movers.Add(rb); moving.Add(rb); fastest = Math.Max(fastest, v.magnitude * dt);
            }
            var items = new List<Item>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                var rb = c.attachedRigidbody;
                if (rb is null || rb.simulated) items.Add(new Item { c = c, rb = rb, layer = c.gameObject.layer, trigger = c.isTrigger, mobile = rb is not null && moving.Contains(rb), dyn = rb is not null && rb.bodyType == RigidbodyType2D.Dynamic, s = ShapeOf(c) });
            }
            // With at most 32 sub-steps of MaxMove each, a body moving more than 32 × 0.1 = 3.2
            // units in one step can pass through thin colliders. Unity's Continuous mode prevents
            // that, but collisionDetectionMode plays no part here.
            int steps = Math.Clamp((int)MathF.Ceiling(fastest / MaxMove), 1, 32);
            var current = new Dictionary<Pair, Contact>();
            var stopped = new HashSet<Rigidbody2D>();
            var order = new int[items.Count];
            for (int k = 0; k < steps; k++)
            {
                foreach (var rb in movers) if (!stopped.Contains(rb)) rb.transform.position += (Vector3)(rb.velocity * (dt / steps));
                for (int i = 0; i < order.Length; i++) { order[i] = i; if (items[i].mobile) items[i].s = ShapeOf(items[i].c); }
                Array.Sort(order, (p, q) => p == q ? 0 : items[p].s.MinX != items[q].s.MinX ? items[p].s.MinX.CompareTo(items[q].s.MinX) : p.CompareTo(q));
                for (int i = 0; i < order.Length; i++)
                {
                    var a = items[order[i]];
                    for (int j = i + 1; j < order.Length; j++)
                    {
                        var b = items[order[j]];
                        if (b.s.MinX > a.s.MaxX + Skin) break;
                        if ((k == 0 || a.mobile || b.mobile) && b.s.MinY <= a.s.MaxY + Skin && a.s.MinY <= b.s.MaxY + Skin && (a.rb is not null || b.rb is not null) && !ReferenceEquals(a.rb, b.rb)
                            && (a.trigger || b.trigger || a.dyn || b.dyn) && (matrix[a.layer] & (1 << b.layer)) != 0) Test(a, b, current, stopped);
                    }
                }
            }
            var previous = touching; touching = current;
            foreach (var e in current) Notify(e.Key, e.Value, previous.ContainsKey(e.Key) ? "Stay2D" : "Enter2D");
            foreach (var e in previous) if (!current.ContainsKey(e.Key)) Notify(e.Key, e.Value, "Exit2D");
        }

        static void Test(Item a, Item b, Dictionary<Pair, Contact> current, HashSet<Rigidbody2D> stopped)
        {
            var key = new Pair(a.c, b.c);
            if (ignored.Count > 0 && ignored.Contains(key)) return;
            bool trigger = a.trigger || b.trigger;
            var d = Depth(a.s, b.s, out var n);
            if (d <= -Skin) return;
            bool known = current.ContainsKey(key);
            if (d <= Slop && (trigger || !known && !touching.ContainsKey(key))) return;
            if (!known) current[key] = new Contact { trigger = trigger, normal = n, point = Surface(a.s, n), ra = a.rb, rb = b.rb, va = V(a.rb), vb = V(b.rb) };
            if (trigger || d <= 0 || !a.mobile && !b.mobile) return;
            // Two mobile bodies share the push-out equally whatever their masses, where Unity
            // weighs by mass.
            float sa = a.mobile && b.mobile ? 0.5f : a.mobile ? 1 : 0;
            // Each mobile body is pushed out and its velocity into the other body is reflected in
            // full, as if bounciness were 1 with no friction; Unity's default material has no
            // bounce and does apply friction.
            if (a.mobile) { a.rb.transform.position -= (Vector3)(n * (d * sa)); Bounce(a.rb, n); }
            if (b.mobile) { b.rb.transform.position += (Vector3)(n * (d * (1 - sa))); Bounce(b.rb, -n); }
            if (!touching.ContainsKey(key)) { if (a.mobile) stopped.Add(a.rb); if (b.mobile) stopped.Add(b.rb); }
        }
        static bool Dyn(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        static Vector2 V(Rigidbody2D rb) => rb == null ? Vector2.zero : rb.velocity;
        static Vector2 Surface(in Shape a, Vector2 n) => a.circle ? new Vector2(a.x, a.y) + n * a.r : new Vector2(a.x + Math.Clamp(n.x * a.hx * 2, -a.hx, a.hx), a.y + Math.Clamp(n.y * a.hy * 2, -a.hy, a.hy));
        // Reflects a velocity heading along n (into the other body), as off a wall.
        static void Bounce(Rigidbody2D rb, Vector2 n) { var v = rb.velocity; float dot = Vector2.Dot(v, n); if (dot > 0) rb.velocity = v - n * (2 * dot); }

        static void Notify(Pair p, Contact c, string what)
        {
            if (c.trigger) { Send(p.a, c.ra, "OnTrigger" + what, p.b); Send(p.b, c.rb, "OnTrigger" + what, p.a); return; }
            Send(p.a, c.ra, "OnCollision" + what, Collision(p.b, p.a, c.rb, c.ra, c.point, -c.normal, c.vb - c.va));
            Send(p.b, c.rb, "OnCollision" + what, Collision(p.a, p.b, c.ra, c.rb, c.point, c.normal, c.va - c.vb));
        }
        static Collision2D Collision(Collider2D other, Collider2D self, Rigidbody2D orb, Rigidbody2D srb, Vector2 point, Vector2 normal, Vector2 rel) => new Collision2D
        {
            collider = other, otherCollider = self, rigidbody = orb, otherRigidbody = srb, relativeVelocity = rel,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } }
        };
        // Unity sends contact messages to the collider's GameObject and to its Rigidbody2D's GameObject when that is another one.
        static void Send(Collider2D self, Rigidbody2D rb, string message, object arg)
        {
            if (self == null) return;
            Send(self.gameObject, message, arg);
            if (rb != null && rb.gameObject != self.gameObject) Send(rb.gameObject, message, arg);
        }
        static void Send(GameObject g, string message, object arg)
        {
            if (g != null && g.activeInHierarchy) g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
