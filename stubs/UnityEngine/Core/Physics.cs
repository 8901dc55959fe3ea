// Stand-in for Unity's engine (Physics, colliders, Rigidbody, mouse messages): written from the project's callers, not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public partial class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>The local box the collider covers (center, size) before the transform.</summary>
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        /// <summary>Distance along a normalized world ray to the collider's oriented box, or -1.</summary>
        internal virtual float Intersect(Ray ray)
        {
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            var local = new Ray(toLocal.MultiplyPoint3x4(ray.origin), toLocal.MultiplyVector(ray.direction));
            if (!LocalBox.IntersectRay(local, out float localDistance)) return -1f;
            Vector3 hit = transform.localToWorldMatrix.MultiplyPoint3x4(local.GetPoint(localDistance));
            return Vector3.Distance(ray.origin, hit);
        }

        /// <summary>The world-space box that encloses the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z));
                    min = Vector3.Min(min, corner);
                    max = Vector3.Max(max, corner);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }

        internal override float Intersect(Ray ray)
        {
            Vector3 scale = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (Vector3.Dot(oc, oc) - r * r);
            if (disc < 0f) return -1f;
            float s = Mathf.Sqrt(disc);
            // When the ray starts inside the sphere, this returns the far side as a hit. In Unity,
            // a ray that starts inside a collider does not hit it.
            float t = -b - s >= 0f ? -b - s : -b + s;
            return t >= 0f ? t : -1f;
        }
    }

    /// <summary>Hits the bounds of its mesh (or of the MeshFilter's mesh), as a box.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds LocalBox
        {
            get
            {
                Mesh mesh = sharedMesh != null ? sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
                return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            }
        }
    }

    /// <summary>A body; its only part in this stand-in is to make trigger contacts count.</summary>
    public class Rigidbody : Component
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> LiveColliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
        }

        static bool Cast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            ray = new Ray(ray.origin, ray.direction.normalized);
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Intersect(ray);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Cast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Cast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Cast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        /// <summary>Trigger contacts: overlapping colliders, one a trigger and one with a Rigidbody, get OnTriggerEnter once.</summary>
        internal static void Step()
        {
            List<Collider> all = LiveColliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs with no trigger are skipped, so no OnCollisionEnter is ever sent,
                    // unlike Unity, which reports collisions between non-trigger bodies.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    // Overlap is tested on the world-aligned boxes from bounds and not on the real
                    // shapes. Only OnTriggerEnter is sent, unlike Unity, which also sends
                    // OnTriggerStay and OnTriggerExit.
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    EngineLoop.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    EngineLoop.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    /// <summary>The messages Unity sends to the collider under the mouse (OnMouseEnter/Over/Exit/Down/Drag/Up).</summary>
    internal static class MouseEvents
    {
        static GameObject hovered;
        static GameObject pressed;

        internal static void Step()
        {
            Camera cam = Camera.main;
            GameObject under = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, cam.farClipPlane))
                under = hit.collider.gameObject;
            if (under != hovered)
            {
                if (hovered != null) EngineLoop.SendToObject(hovered, "OnMouseExit");
                hovered = under;
                if (hovered != null) EngineLoop.SendToObject(hovered, "OnMouseEnter");
            }
            if (hovered != null) EngineLoop.SendToObject(hovered, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && hovered != null)
            {
                pressed = hovered;
                EngineLoop.SendToObject(pressed, "OnMouseDown");
            }
            if (pressed != null && Input.GetMouseButton(0)) EngineLoop.SendToObject(pressed, "OnMouseDrag");
            if (pressed != null && Input.GetMouseButtonUp(0))
            {
                GameObject released = pressed;
                pressed = null;
                EngineLoop.SendToObject(released, "OnMouseUp");
                if (released == hovered) EngineLoop.SendToObject(released, "OnMouseUpAsButton");
            }
        }
    }

    public partial class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This returns the shared mesh itself, unlike Unity, which gives the filter its own copy
        /// of the mesh on first access.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
