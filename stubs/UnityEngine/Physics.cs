// Part of the stand-in for the game engine: plain physics. Colliders are axis-aligned boxes; each fixed
// step reports trigger and collision contacts; overlap and ray queries search the active colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        /// <summary>
        /// Touching boxes do not count here, because the tests are strict; Unity's
        /// Bounds.Intersects uses &lt;= and &gt;=, so boxes whose faces meet do intersect.
        /// </summary>
        public bool Intersects(Bounds b) =>
            min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 WorldSize => Vector3.zero;
        /// <summary>
        /// The box keeps its unrotated size, so a rotated collider is tested as if it were
        /// axis-aligned; Unity's bounds is the world box that encloses the rotated shape.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, LocalCenter), WorldSize);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 WorldSize { get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionY = 4
    }

    public sealed class Rigidbody : Component
    {
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        // No simulated motion: forces do nothing.
        public void AddForce(Vector3 force) { }
    }

    public class Collision
    {
        public Collider collider { get; }
        internal Collision(Collider other) { collider = other; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const int DefaultLayers = -5;
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();

        static bool Alive(Collider c) => !c._destroyed && c.enabled && c.gameObject.activeInHierarchy;

        static List<Collider> Active()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.Live())
                foreach (Component c in go._components) if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; t is not null; t = t._parent) if (t.gameObject.GetComponent<Rigidbody>() is not null) return true;
            return false;
        }

        internal static void Clear() => contacts.Clear();

        // Trigger pairs get Enter, Stay and Exit; other pairs with a rigidbody get one OnCollisionEnter per new contact.
        internal static void Step()
        {
            List<Collider> cols = Active();
            var boxes = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].bounds;
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            var events = new List<(string msg, Collider a, Collider b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !boxes[i].Intersects(boxes[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs report even when neither side has a rigidbody, unlike Unity,
                    // which needs a rigidbody on at least one of the two.
                    if (!trigger && !HasBody(a) && !HasBody(b)) continue;
                    var key = (Math.Min(a._id, b._id), Math.Max(a._id, b._id));
                    now[key] = (a, b, trigger);
                    if (!contacts.ContainsKey(key)) events.Add((trigger ? "OnTriggerEnter" : "OnCollisionEnter", a, b));
                    else if (trigger) events.Add(("OnTriggerStay", a, b));
                }
            foreach (KeyValuePair<(int, int), (Collider a, Collider b, bool trigger)> old in contacts)
                if (old.Value.trigger && !now.ContainsKey(old.Key)) events.Add(("OnTriggerExit", old.Value.a, old.Value.b));
            contacts = now;
            foreach ((string msg, Collider a, Collider b) in events)
            {
                if (!Alive(a) || !Alive(b)) continue;
                bool collision = msg == "OnCollisionEnter";
                Tell(a, msg, collision ? new Collision(b) : b);
                if (Alive(a) && Alive(b)) Tell(b, msg, collision ? new Collision(a) : a);
            }
        }

        static void Tell(Collider self, string msg, object arg)
        {
            foreach (Component c in self.gameObject._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) Engine.Send(mb, msg, arg);
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Active())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                Vector3 p = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
                // The sphere is tested against the unrotated box from bounds, where Unity tests
                // the collider's actual rotated shape.
                if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        // Nearest hit; as in the engine, a collider the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool hit = false;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (Collider c in Active())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(dir[k]) < 1e-8f) { miss = o[k] < lo[k] || o[k] > hi[k]; continue; }
                    float t1 = (lo[k] - o[k]) / dir[k], t2 = (hi[k] - o[k]) / dir[k];
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                if (miss || tmax < tmin || tmin < 0 || tmin > best) continue;
                best = tmin;
                hit = true;
                // Only collider and distance are filled; Unity's RaycastHit also gives the hit
                // point, the normal and more.
                hitInfo = new RaycastHit { collider = c, distance = tmin };
            }
            return hit;
        }
    }
}
