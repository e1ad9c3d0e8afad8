// Stand-in for Unity's Transform and RectTransform: a hierarchy of local position, rotation (quaternion), scale.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _lp, _ls = new Vector3(1, 1, 1);
        Quaternion _lr = Q(0, 0, 0, 1);

        public Vector3 localPosition { get => _lp; set => _lp = value; }
        public Quaternion localRotation { get => _lr; set => _lr = Norm(value); }
        public Vector3 localScale { get => _ls; set => _ls = value; }
        public Vector3 position
        {
            get => _parent is null ? _lp : _parent.TransformPoint(_lp);
            set => _lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? _lr : Mul(_parent.rotation, _lr);
            set => _lr = _parent is null ? Norm(value) : Mul(Inv(_parent.rotation), Norm(value));
        }
        /// <summary>
        /// Multiplies scales component by component and ignores rotation. With a rotated parent of
        /// non-uniform scale, this can differ from Unity's lossyScale, which is taken from the
        /// world matrix.
        /// </summary>
        public Vector3 lossyScale => _parent is null ? _ls : Mul(_parent.lossyScale, _ls);
        public Vector3 eulerAngles { get => ToEuler(rotation); set => rotation = Euler(value); }
        public Vector3 localEulerAngles { get => ToEuler(_lr); set => _lr = Euler(value); }
        public Vector3 up { get => Rot(rotation, new Vector3(0, 1, 0)); set => rotation = FromTo(new Vector3(0, 1, 0), value); }
        public Vector3 right { get => Rot(rotation, new Vector3(1, 0, 0)); set => rotation = FromTo(new Vector3(1, 0, 0), value); }
        /// <summary>
        /// Read-only in this stub. Unity's forward also has a setter, which rotates the transform
        /// to face the given direction.
        /// </summary>
        public Vector3 forward => Rot(rotation, new Vector3(0, 0, 1));

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = Add(Rot(_lr, Mul(_ls, p)), _lp);
            return _parent is null ? q : _parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent is not null) p = _parent.InverseTransformPoint(p);
            var v = Rot(Inv(_lr), Sub(p, _lp));
            return new Vector3(D(v.x, _ls.x), D(v.y, _ls.y), D(v.z, _ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => Rot(rotation, d);
        public void Translate(Vector3 t, Space relativeTo = Space.Self) => position = Add(position, relativeTo == Space.Self ? TransformDirection(t) : t);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Apply(Euler(eulers), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Apply(AxisAngle(axis, angle), relativeTo);
        void Apply(Quaternion q, Space s) { if (s == Space.Self) _lr = Mul(_lr, q); else rotation = Mul(q, rotation); }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (var a = p; a is not null; a = a._parent) if (ReferenceEquals(a, this)) { Debug.LogError("Cannot parent a transform to its own child"); return; }
            var g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            var oldScene = root.gameObject._scene;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (p is null) g._scene = oldScene;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = p is null ? new Vector3(1, 1, 1) : p.lossyScale;
                _ls = new Vector3(D(ws.x, s.x), D(ws.y, s.y), D(ws.z, s.z));
            }
            if (g._asset || g._destroyed) return;
            if (!was && g.activeInHierarchy) EngineLoop.ActivateTree(g);
            else if (was && !g.activeInHierarchy) EngineLoop.DeactivateTree(g);
        }

        public Transform root { get { var t = this; while (t._parent is not null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t is not null; t = t._parent) if (ReferenceEquals(t, p)) return true; return false; }
        public void DetachChildren() { foreach (var c in _children.ToArray()) c.SetParent(null, true); }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t._children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }
        /// <summary>
        /// A root always gives 0 here. In Unity, a root's sibling index is its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => _parent is null ? 0 : _parent._children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // Does nothing for a root. Unity reorders a root among the scene's root objects.
            if (_parent is null) return;
            var l = _parent._children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        internal string Path() => _parent is null ? gameObject.name : _parent.Path() + "/" + gameObject.name;

        internal virtual void CopyTo(Transform t) { t._lp = _lp; t._lr = _lr; t._ls = _ls; }

        // ---- plain math on the value types' fields ----
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Quaternion Q(float x, float y, float z, float w) => new Quaternion { x = x, y = y, z = z, w = w };
        static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        static Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        static Quaternion Norm(Quaternion q)
        {
            var m = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Q(0, 0, 0, 1) : Q(q.x / m, q.y / m, q.z / m, q.w / m);
        }
        static Quaternion Inv(Quaternion q) => Q(-q.x, -q.y, -q.z, q.w);
        internal static Quaternion Mul(Quaternion a, Quaternion b) => Q(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        internal static Vector3 Rot(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v); t = new Vector3(2 * t.x, 2 * t.y, 2 * t.z);
            var c = Cross(u, t);
            return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
        }
        internal static Quaternion AxisAngle(Vector3 axis, float deg)
        {
            var m = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (m < 1e-6f) return Q(0, 0, 0, 1);
            float h = deg * MathF.PI / 360f, s = MathF.Sin(h) / m;
            return Q(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
        }
        static Quaternion FromTo(Vector3 a, Vector3 b)
        {
            var m = MathF.Sqrt((a.x * a.x + a.y * a.y + a.z * a.z) * (b.x * b.x + b.y * b.y + b.z * b.z));
            if (m < 1e-12f) return Q(0, 0, 0, 1);
            var d = (a.x * b.x + a.y * b.y + a.z * b.z) / m;
            if (d < -0.999999f) { var ax = Cross(new Vector3(1, 0, 0), a); if (ax.x * ax.x + ax.y * ax.y + ax.z * ax.z < 1e-6f) ax = Cross(new Vector3(0, 1, 0), a); return AxisAngle(ax, 180); }
            var c = Cross(a, b);
            return Norm(Q(c.x / m, c.y / m, c.z / m, 1 + d));
        }
        /// <summary>Unity's order: z, then x, then y.</summary>
        internal static Quaternion Euler(Vector3 e) =>
            Mul(Mul(AxisAngle(new Vector3(0, 1, 0), e.y), AxisAngle(new Vector3(1, 0, 0), e.x)), AxisAngle(new Vector3(0, 0, 1), e.z));
        internal static Vector3 ToEuler(Quaternion q)
        {
            float sx = Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1f, 1f);
            float x = MathF.Asin(sx), y = MathF.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y)),
                z = MathF.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
            float W(float r) { var d = r * 180f / MathF.PI; d %= 360f; return d < 0 ? d + 360f : d; }
            return new Vector3(W(x), W(y), W(z));
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Reads and writes localPosition x and y directly, ignoring anchors and pivot. In Unity,
        /// anchoredPosition is the pivot's offset from the anchor reference point, so the two agree
        /// only in some layouts.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The size is sizeDelta alone. Unity adds the parent's size scaled by anchorMax minus
        /// anchorMin, so the two differ whenever the anchors are apart; for example, with anchors
        /// (0,0) and (1,1) under a 200-wide parent and a sizeDelta.x of 0, Unity's width is 200,
        /// and here it is 0.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) { r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; r.sizeDelta = sizeDelta; }
        }
    }
}
