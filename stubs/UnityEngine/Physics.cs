// Stand-in for Unity's physics (colliders, Rigidbody, CharacterController, Physics queries): plain
// axis-aligned boxes, moved each fixed step, with trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        /// <summary>
        /// Every collider is an axis-aligned box centred on the transform's position. Rotation,
        /// scale and any center offset are ignored, unlike Unity, whose colliders follow their
        /// transform. This base size is a fixed unit cube.
        /// </summary>
        internal virtual Vector3 Half => new Vector3(0.5f, 0.5f, 0.5f);
        internal bool Live => enabled && !Dead && gameObject.activeInHierarchy;
        internal Vector3 Min => transform.position - Half;
        internal Vector3 Max => transform.position + Half;

        // The object that moves this collider: a Rigidbody or CharacterController on it or above it.
        internal Component Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var b = (Component)t.GetComponent<Rigidbody>() ?? t.GetComponent<CharacterController>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float margin)
        {
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] + margin || aMax[i] <= bMin[i] - margin) return false;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Half => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere acts as a cube whose side is twice the radius, so its corners block where
        /// Unity's sphere would not.
        /// </summary>
        internal override Vector3 Half => Vector3.one * radius;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// The controller is a box rather than Unity's capsule, and there is no step offset, slope
        /// limit or skin width here.
        /// </summary>
        internal override Vector3 Half => new Vector3(radius, height / 2, radius);

        /// <summary>
        /// Returns nothing, where Unity's Move returns CollisionFlags. The sweep moves the object
        /// and sends OnControllerColliderHit once for each block it finds.
        /// </summary>
        public void Move(Vector3 motion)
        {
            foreach (var hit in Physics.Sweep(gameObject, motion, null))
                Host.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = hit });
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        /// <summary>
        /// Stored but never read: this stub never rotates any body, while Unity turns a Rigidbody
        /// whose rotation is not frozen.
        /// </summary>
        public bool freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass : force;
        }
        public void AddRelativeForce(float x, float y, float z) => AddForce(transform.rotation * new Vector3(x, y, z));
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<Collider, (Vector3 min, Vector3 max)> last = new Dictionary<Collider, (Vector3, Vector3)>();

        internal static void Clear() { triggers.Clear(); contacts.Clear(); last.Clear(); }
        static List<Collider> Colliders() => Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>Moves an object axis by axis, stopping its solid colliders at solid ones; returns what stopped it.</summary>
        internal static List<Collider> Sweep(GameObject mover, Vector3 motion, Rigidbody body)
        {
            var hits = new List<Collider>();
            var own = mover.components.OfType<Collider>().Where(c => c.Live && !c.isTrigger).ToList();
            Component self = (Component)body ?? mover.GetComponent<CharacterController>();
            var solid = Colliders().Where(c => !c.isTrigger && !own.Contains(c) && c.Body != self).ToList();
            for (int axis = 0; axis < 3; axis++)
            {
                if (motion[axis] == 0) continue;
                var before = own.Select(c => (c.Min, c.Max)).ToList();
                var p = mover.transform.position;
                p[axis] += motion[axis];
                mover.transform.position = p;
                for (int i = 0; i < own.Count; i++)
                    foreach (var s in solid)
                        if (Collider.Overlap(own[i].Min, own[i].Max, s.Min, s.Max, -1e-4f) && !Collider.Overlap(before[i].Min, before[i].Max, s.Min, s.Max, -1e-4f))
                        {
                            p = mover.transform.position;
                            p[axis] += motion[axis] > 0 ? s.Min[axis] - own[i].Max[axis] : s.Max[axis] - own[i].Min[axis];
                            mover.transform.position = p;
                            if (body != null) { var v = body.velocity; v[axis] = 0; body.velocity = v; }
                            hits.Add(s);
                        }
            }
            return hits;
        }

        /// <summary>One fixed step: moves the bodies, then sends trigger and collision messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Host.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                Sweep(rb.gameObject, rb.velocity * dt, rb);
            }
            var all = Colliders();
            var now = all.ToDictionary(c => c, c => (min: c.Min, max: c.Max));
            var seen = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Component ab = a.Body, bb = b.Body;
                    if (a.gameObject == b.gameObject || (ab == null && bb == null) || ab == bb) continue;
                    var pair = (a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        bool overlap = Collider.Overlap(now[a].min, now[a].max, now[b].min, now[b].max, 0);
                        if (!overlap && !triggers.Contains(pair))
                        {
                            var (amin, amax) = Swept(a, now[a]);
                            var (bmin, bmax) = Swept(b, now[b]);
                            overlap = Collider.Overlap(amin, amax, bmin, bmax, 0);
                        }
                        if (overlap) seen.Add(pair);
                        // Only Enter and Exit are sent for triggers; OnTriggerStay never comes,
                        // unlike Unity.
                        if (overlap && triggers.Add(pair)) Both(a, b, "OnTriggerEnter", a, b);
                        else if (!overlap && triggers.Remove(pair)) Both(a, b, "OnTriggerExit", a, b);
                    }
                    else if (ab is Rigidbody || bb is Rigidbody)
                    {
                        bool touch = Collider.Overlap(now[a].min, now[a].max, now[b].min, now[b].max, 1e-3f);
                        if (touch) seen.Add(pair);
                        if (touch && contacts.Add(pair))
                            Both(a, b, "OnCollisionEnter", new Collision { collider = a }, new Collision { collider = b });
                        else if (!touch) contacts.Remove(pair);
                    }
                }
            triggers.RemoveWhere(p => !seen.Contains(p));
            contacts.RemoveWhere(p => !seen.Contains(p));
            last.Clear();
            foreach (var kv in now) last[kv.Key] = kv.Value;
        }

        static (Vector3, Vector3) Swept(Collider c, (Vector3 min, Vector3 max) box)
        {
            if (!last.TryGetValue(c, out var was)) return box;
            var min = box.min; var max = box.max;
            for (int i = 0; i < 3; i++) { min[i] = Math.Min(min[i], was.min[i]); max[i] = Math.Max(max[i], was.max[i]); }
            return (min, max);
        }

        static void Both(Collider a, Collider b, string message, object toB, object toA)
        {
            Host.SendAll(a.gameObject, message, toA);
            Host.SendAll(b.gameObject, message, toB);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                Vector3 min = c.Min, max = c.Max;
                if (Collider.Overlap(ray.origin, ray.origin, min, max, 0)) continue;
                double near = 0, far = double.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(ray.direction[i]) < 1e-9) { if (ray.origin[i] < min[i] || ray.origin[i] > max[i]) near = far + 1; continue; }
                    double t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near <= best)
                {
                    best = (float)near;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * best };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = c.Min, max = c.Max, d = Vector3.zero;
                for (int i = 0; i < 3; i++) d[i] = Math.Max(Math.Max(min[i] - position[i], 0), position[i] - max[i]);
                if (d.magnitude <= radius) return true;
            }
            return false;
        }
    }
}
