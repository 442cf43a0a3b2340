// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and MeshCollider (Unity is not available here).
// Only trigger overlaps are simulated, on world-space axis-aligned bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static int _nextId;
        internal readonly int _id = ++_nextId;

        [SerializeField] private bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>World-space axis-aligned bounds of the collider.</summary>
        public Bounds bounds => TryWorldBounds(out var b) ? b : new Bounds(transform.position, Vector3.zero);

        internal virtual bool TryWorldBounds(out Bounds b)
        {
            b = default;
            return false;
        }

        /// <summary>When added to an object with a mesh, a collider takes the mesh's shape, as Unity does.</summary>
        internal virtual void FitToMesh() { }

        internal Mesh MeshOfObject() => gameObject.GetComponent<MeshFilter>()?.sharedMesh;

        /// <summary>World bounds of a local box (center, size) under this collider's transform.</summary>
        internal Bounds BoxToWorld(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            Vector3 ax = r * new Vector3(s.x * size.x * 0.5f, 0f, 0f);
            Vector3 ay = r * new Vector3(0f, s.y * size.y * 0.5f, 0f);
            Vector3 az = r * new Vector3(0f, 0f, s.z * size.z * 0.5f);
            var extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.TransformPoint(center), extents * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool TryWorldBounds(out Bounds b)
        {
            b = BoxToWorld(center, size);
            return true;
        }

        internal override void FitToMesh()
        {
            Mesh mesh = MeshOfObject();
            if (mesh == null) return;
            center = mesh.bounds.center;
            size = mesh.bounds.size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool TryWorldBounds(out Bounds b)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            b = new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            return true;
        }

        internal override void FitToMesh()
        {
            Mesh mesh = MeshOfObject();
            if (mesh == null) return;
            center = mesh.bounds.center;
            Vector3 e = mesh.bounds.extents;
            radius = Mathf.Max(e.x, Mathf.Max(e.y, e.z));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>
        /// The mesh's bounding box stands in for its triangles, and this stub has no convex flag,
        /// whereas Unity lets only a convex MeshCollider act as a trigger.
        /// </summary>
        internal override bool TryWorldBounds(out Bounds b)
        {
            b = default;
            if (sharedMesh == null) return false;
            b = BoxToWorld(sharedMesh.bounds.center, sharedMesh.bounds.size);
            return true;
        }

        internal override void FitToMesh() => sharedMesh = MeshOfObject();
    }

    /// <summary>Sends OnTriggerEnter / OnTriggerExit when the bounds of two colliders start / stop overlapping.</summary>
    internal static class Triggers
    {
        private static Dictionary<long, (Collider a, Collider b)> _touching = new Dictionary<long, (Collider, Collider)>();

        private static bool Live(Collider c) => !c._destroyed && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Reset() => _touching.Clear();

        /// <summary>
        /// Unlike Unity, neither object needs a Rigidbody, and pairs are tested once per Frame call
        /// rather than in a fixed physics step. Since boxes are compared instead of exact shapes, a
        /// rotated box or a sphere can start a trigger where Unity's shapes would not yet touch.
        /// </summary>
        internal static void Step()
        {
            var live = new List<(Collider c, Bounds b)>();
            foreach (var c in Engine.Colliders)
                if (Live(c) && c.TryWorldBounds(out var b)) live.Add((c, b));
            live.Sort((p, q) => p.b.min.x.CompareTo(q.b.min.x));

            var now = new Dictionary<long, (Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                var (a, ab) = live[i];
                float maxX = ab.max.x;
                for (int j = i + 1; j < live.Count && live[j].b.min.x <= maxX; j++)
                {
                    var (c, cb) = live[j];
                    if (!(a.isTrigger || c.isTrigger) || a.gameObject == c.gameObject || !ab.Intersects(cb)) continue;
                    var pair = a._id < c._id ? (a, c) : (c, a);
                    long key = ((long)pair.Item1._id << 32) | (uint)pair.Item2._id;
                    now[key] = pair;
                    if (!_touching.ContainsKey(key)) entered.Add(pair);
                }
            }
            // Pairs that stopped touching while both colliders are still live get OnTriggerExit;
            // a collider that was switched off or destroyed leaves its pairs silently.
            var exited = _touching.Where(kv => !now.ContainsKey(kv.Key) && Live(kv.Value.a) && Live(kv.Value.b))
                                  .Select(kv => kv.Value).ToList();
            _touching = now;

            // Only OnTriggerEnter and OnTriggerExit are sent. OnTriggerStay, which Unity sends on
            // every physics step while a pair overlaps, is never sent here.
            foreach (var (a, b) in exited) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
            foreach (var (a, b) in entered) { Send(a, b, "OnTriggerEnter"); Send(b, a, "OnTriggerEnter"); }
        }

        // Like Unity, trigger messages also reach disabled scripts of the object.
        private static void Send(Collider self, Collider other, string message)
        {
            if (self._destroyed || other._destroyed) return;
            foreach (var c in self.gameObject._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) Messages.Send(mb, message, other, true);
        }
    }
}
