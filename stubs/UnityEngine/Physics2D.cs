// Stand-in for Unity's 2D physics: colliders as world bounds, point and ray tests, trigger and collision
// contacts found from overlapping bounds each frame, rigidbodies and joints that keep what is set (no simulation).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static string[] names;
        public int value { get; set; }

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // Layer names are project settings: ProjectSettings/TagManager.asset (Unity's YAML), index = position.
        static string[] Names()
        {
            if (names != null) return names;
            var list = new List<string>();
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings/TagManager.asset");
            bool inLayers = false;
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim() == "layers:") { inLayers = true; continue; }
                    if (!inLayers) continue;
                    string t = line.TrimStart();
                    if (!t.StartsWith("-")) break;
                    list.Add(t.Substring(1).Trim());
                }
            if (list.Count == 0) list.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" });
            return names = list.ToArray();
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(Names(), layerName);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        /// <summary>A zero direction is a point test; otherwise the ray (up to distance) against each collider's bounds, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<(RaycastHit2D hit, int order, float z)>();
            bool point = direction.sqrMagnitude < 1e-12f;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Each collider is tested as its axis-aligned world bounds, so a rotated box or a
                // polygon reaches wider than its shape, unlike Unity, which tests the collider's
                // actual shape.
                Bounds b = c.bounds;
                float t;
                if (point) { if (!Inside(b, origin)) continue; t = 0; }
                else if (!RayBox(origin, d, b, out t) || t > distance) continue;
                var r = c.GetComponent<Renderer>();
                var hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
                hits.Add((hit, r != null ? r.sortingOrder : 0, c.transform.position.z));
            }
            return (point
                ? hits.OrderByDescending(h => h.order).ThenBy(h => h.z)
                : hits.OrderBy(h => h.hit.distance)).Select(h => h.hit).ToArray();
        }

        internal static bool Inside(Bounds b, Vector2 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

        static bool RayBox(Vector2 o, Vector2 d, Bounds b, out float t)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            t = 0;
            for (int i = 0; i < 2; i++)
            {
                float lo = i == 0 ? b.min.x : b.min.y, hi = i == 0 ? b.max.x : b.max.y;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }

        // Colliders that take part: enabled, not destroyed, on active objects.
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        static IEnumerable<Collider2D> Live()
        {
            all.RemoveAll(c => c.destroyed);
            return all.Where(c => c.enabledFlag && c.gameObject != null && c.gameObject.activeInHierarchy).ToList();
        }

        // Contacts: (a, b) with a's id below b's, and whether it is a trigger contact.
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset() { all.Clear(); contacts.Clear(); }

        /// <summary>Called once per frame by the frame loop: sends OnTrigger*2D / OnCollision*2D for overlapping bounds.</summary>
        internal static void Step()
        {
            Animator.TickAll(Time.deltaTime);
            // Contacts are found once per rendered frame from the same bounding boxes, unlike
            // Unity, which finds them from the collider shapes in each fixed physics step.
            var live = Live().OrderBy(c => c.GetInstanceID()).ToList();
            var boxes = live.Select(c => c.bounds).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && !ra.simulated) ra = null;
                    if (rb != null && !rb.simulated) rb = null;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = (ra != null && ra.bodyType != RigidbodyType2D.Static) || (rb != null && rb.bodyType != RigidbodyType2D.Static);
                    bool dynamic = (ra != null && ra.bodyType == RigidbodyType2D.Dynamic) || (rb != null && rb.bodyType == RigidbodyType2D.Dynamic);
                    if (trigger ? !moving : !dynamic) continue;
                    now[(a, b)] = trigger;
                }
            var old = contacts;
            contacts = now;
            foreach (var p in old)
                if (!now.ContainsKey(p.Key) || now[p.Key] != p.Value) Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit");
            foreach (var p in now)
                Send(p.Key.Item1, p.Key.Item2, p.Value, old.TryGetValue(p.Key, out bool was) && was == p.Value ? "Stay" : "Enter");
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase + "2D", b);
                Deliver(b, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Deliver(a, "OnCollision" + phase + "2D", new Collision2D(b, a));
                Deliver(b, "OnCollision" + phase + "2D", new Collision2D(a, b));
            }
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Deliver(Collider2D target, string message, object arg)
        {
            if ((object)target.gameObject == null || target.gameObject.destroyed) return;
            target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Collider2D self) { collider = other; otherCollider = self; }
        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        // Still readable in the exit sent after the other object was destroyed.
        public GameObject gameObject => (object)collider != null ? collider.gameObject : null;
        public Transform transform => (object)collider != null ? collider.transform : null;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Collider2D() { Physics2D.all.Add(this); }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>World bounds: the local box (sprite bounds, UI rect or set size) through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector2 c, out Vector2 s);
                c += offset;
                Transform t = transform;
                var b = new Bounds(t.TransformPoint(new Vector3(c.x - s.x / 2, c.y - s.y / 2, 0)), Vector3.zero);
                b.Encapsulate(t.TransformPoint(new Vector3(c.x + s.x / 2, c.y - s.y / 2, 0)));
                b.Encapsulate(t.TransformPoint(new Vector3(c.x - s.x / 2, c.y + s.y / 2, 0)));
                b.Encapsulate(t.TransformPoint(new Vector3(c.x + s.x / 2, c.y + s.y / 2, 0)));
                Vector3 ctr = b.center, ext = b.extents;
                ctr.z = t.position.z; ext.z = 0;
                return new Bounds { center = ctr, extents = ext };
            }
        }


        // The automatic shape: the sprite's bounds, a UI object's rect, or a unit box.
        internal virtual void LocalBox(out Vector2 center, out Vector2 size)
        {
            var sr = GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                Bounds sb = sr.sprite.bounds;
                center = sb.center; size = sb.size;
                return;
            }
            if (transform is RectTransform rt)
            {
                Rect r = rt.rect;
                center = r.center; size = r.size;
                return;
            }
            center = Vector2.zero; size = Vector2.one;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2? setSize;
        public Vector2 size
        {
            get { LocalBox(out _, out Vector2 s); return s; }
            set => setSize = value;
        }
        internal override void LocalBox(out Vector2 center, out Vector2 size)
        {
            base.LocalBox(out center, out size);
            // Until size is set, the box follows the sprite's current bounds on every read, and
            // once it is set the box centers on offset alone and drops the sprite's center, unlike
            // Unity, which fits size and offset to the sprite once when the collider is added and
            // keeps them until they are changed.
            if (setSize.HasValue) { center = Vector2.zero; size = setSize.Value; }
        }
    }

    /// <summary>
    /// A polygon collider gets the automatic box too, the sprite's bounds or a unit box, not a
    /// polygon path as in Unity.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    /// <summary>Keeps what is set; the stand-in does not simulate bodies.</summary>
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        /// <summary>The sum of the forces added, for hosts to read.</summary>
        public Vector2 totalForce { get; set; }
        public void AddForce(Vector2 force) => totalForce += force;
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor { get; set; }
    }
}
