// Stand-in for Unity's Camera (orthographic projection only).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> _all = new List<Camera>();
        public Camera() { _all.Add(this); }

        static IEnumerable<Camera> Live { get { _all.RemoveAll(c => c == null); return _all.Where(c => c.isActiveAndEnabled).ToList(); } }
        /// <summary>
        /// Falls back to any live camera when none is tagged MainCamera, unlike Unity, which then
        /// gives null.
        /// </summary>
        public static Camera main => Live.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Live.FirstOrDefault();
        public static Camera[] allCameras => Live.OrderBy(c => c.depth).ToArray();

        /// <summary>
        /// Starts true here, unlike a new Unity camera, which is perspective; the point conversions
        /// below use orthographic math whatever this holds.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        /// <summary>Viewport rectangle (0..1 of the screen).</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get => _aspect ?? (pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight); set => _aspect = value; }
        float? _aspect;

        // Viewport (0..1, z = distance along the camera's forward) <-> world, orthographic.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var t = transform; var h = orthographicSize; var w = h * aspect;
            return t.position + t.rotation * new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var t = transform; var h = orthographicSize; var w = h * aspect;
            var l = Quaternion.Inverse(t.rotation) * (p - t.position);
            return new Vector3((l.x / w + 1) / 2, (l.y / h + 1) / 2, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
    }
}
