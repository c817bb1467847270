// Stand-in for Unity's physics (Collider, BoxCollider, SphereCollider, Rigidbody, Physics queries,
// trigger and collision messages): a plain axis-aligned model written from the calls in src/ and the
// host, not from Unity's or PhysX's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal bool Live { get { return enabled && !destroyed && !gameObject.isPrefab && gameObject.activeInHierarchy; } }
        internal abstract Vector3 Center { get; }
        internal abstract Vector3 ClosestPoint(Vector3 p);
        internal abstract bool Contains(Vector3 p);
        /// <summary>Distance along the ray to the surface, or -1.</summary>
        internal abstract float RayHit(Vector3 origin, Vector3 dir);
        /// <summary>Smallest move that takes this shape out of the other, or zero when they are apart.</summary>
        internal abstract Vector3 PushOut(Collider other);

        internal bool Overlaps(Collider other, float margin)
        {
            if (other is SphereCollider s)
                return (ClosestPoint(s.Center) - s.Center).magnitude <= s.radius + margin;
            BoxCollider b = (BoxCollider)other;
            if (this is SphereCollider) return other.Overlaps(this, margin);
            BoxCollider a = (BoxCollider)this;
            Vector3 d = a.Center - b.Center, e = (a.size + b.size) / 2;
            return Math.Abs(d.x) <= e.x + margin && Math.Abs(d.y) <= e.y + margin && Math.Abs(d.z) <= e.z + margin;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box stays axis-aligned and unscaled: neither center nor size follows the transform's
        /// rotation or scale. Unity's BoxCollider turns and scales with its transform.
        /// </summary>
        internal override Vector3 Center { get { return transform.position + center; } }
        Vector3 Min { get { return Center - size / 2; } }
        Vector3 Max { get { return Center + size / 2; } }

        internal override Vector3 ClosestPoint(Vector3 p) { return Vector3.Min(Vector3.Max(p, Min), Max); }

        internal override bool Contains(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        internal override float RayHit(Vector3 o, Vector3 d)
        {
            float near = 0, far = float.MaxValue;
            Vector3 min = Min, max = Max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }

        internal override Vector3 PushOut(Collider other)
        {
            if (other is SphereCollider s) return -s.PushOut(this);
            BoxCollider b = (BoxCollider)other;
            Vector3 d = Center - b.Center, e = (size + b.size) / 2;
            Vector3 best = Vector3.zero;
            float bestDepth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float depth = e[i] - Math.Abs(d[i]);
                if (depth <= 0) return Vector3.zero;
                if (depth < bestDepth)
                {
                    bestDepth = depth;
                    best = Vector3.zero;
                    best[i] = d[i] >= 0 ? depth : -depth;
                }
            }
            return best;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// The radius is not scaled by the transform, unlike Unity, which scales it by the largest
        /// axis of the lossy scale.
        /// </summary>
        internal override Vector3 Center { get { return transform.position + center; } }
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 d = p - Center;
            return d.magnitude <= radius ? p : Center + d.normalized * radius;
        }
        internal override bool Contains(Vector3 p) { return (p - Center).magnitude < radius; }

        internal override float RayHit(Vector3 o, Vector3 d)
        {
            Vector3 m = o - Center;
            float b = Vector3.Dot(m, d), c = m.sqrMagnitude - radius * radius;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            if (disc < 0) return -1;
            return Math.Max(0, -b - (float)Math.Sqrt(disc));
        }

        internal override Vector3 PushOut(Collider other)
        {
            Vector3 c = Center, p = other.ClosestPoint(c), d = c - p;
            float dist = d.magnitude;
            if (other.Contains(c))
            {
                BoxCollider b = other as BoxCollider;
                Vector3 away = b != null ? -b.PushOut(new PointBox(c)) : (c - other.Center).normalized;
                return away.normalized * (away.magnitude + radius);
            }
            if (dist >= radius) return Vector3.zero;
            return d.normalized * (radius - dist);
        }

        /// <summary>A zero-size box at a point, to reuse the box rule for a centre inside a box.</summary>
        class PointBox : BoxCollider
        {
            readonly Vector3 at;
            internal PointBox(Vector3 p) { at = p; size = Vector3.zero; }
            internal override Vector3 Center { get { return at; } }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public float drag;
        [NonSerialized] internal Vector3 pendingAcceleration;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float ContactMargin = 0.01f;

        static bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touchingPairs = new HashSet<(Collider, Collider)>();
        static Collider lastMouseTarget;

        static Physics()
        {
            Engine.AfterFixedStep += Step;
            Engine.BeforeUpdate += MouseOver;
            Engine.ResetSceneHooks += ClearContacts;
            Engine.ResetHooks += () => { ClearContacts(); ignored = new bool[32, 32]; };
        }

        /// <summary>Host-only: makes sure the physics step is hooked into the loop.</summary>
        public static void Init() { }

        static void ClearContacts()
        {
            triggerPairs.Clear();
            touchingPairs.Clear();
            lastMouseTarget = null;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static bool CanMeet(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra == null && rb == null) return false;
            if (ra != null && ra == rb) return false;
            return !ignored[a.gameObject.layer, b.gameObject.layer];
        }

        static void Step()
        {
            float dt = Engine.FixedStep;
            List<Collider> colliders = LiveColliders();
            foreach (Rigidbody rb in colliders.Select(c => c.attachedRigidbody).Where(r => r != null).Distinct().ToList())
            {
                rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.pendingAcceleration) * dt;
                rb.pendingAcceleration = Vector3.zero;
                rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                // Bodies here only move and never turn. A contact removes only the velocity into
                // the surface, with no friction or bounce, where Unity's solver can also spin a
                // body and applies friction.
                rb.transform.position += rb.velocity * dt;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                {
                    foreach (Collider other in colliders)
                    {
                        if (other.isTrigger || !CanMeet(own, other)) continue;
                        Vector3 push = own.PushOut(other);
                        if (push == Vector3.zero) continue;
                        rb.transform.position += push;
                        Vector3 n = push.normalized;
                        float into = Vector3.Dot(rb.velocity, n);
                        if (into < 0) rb.velocity -= n * into;
                    }
                }
            }
            SendContacts(colliders);
        }

        static void SendContacts(List<Collider> colliders)
        {
            var triggers = new HashSet<(Collider, Collider)>();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!CanMeet(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!a.Overlaps(b, trigger ? 0 : ContactMargin)) continue;
                    if (trigger) triggers.Add((a, b)); else touching.Add((a, b));
                }
            foreach (var (a, b) in triggers)
            {
                string message = triggerPairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendPair(a, b, message, b);
                SendPair(b, a, message, a);
            }
            foreach (var (a, b) in triggerPairs.Where(p => !triggers.Contains(p)).ToList())
            {
                if (a.Live && b.Live) { SendPair(a, b, "OnTriggerExit", b); SendPair(b, a, "OnTriggerExit", a); }
            }
            // Only OnCollisionEnter is sent here. Unlike Unity, no OnCollisionStay or
            // OnCollisionExit ever follows.
            foreach (var (a, b) in touching.Where(p => !touchingPairs.Contains(p)))
            {
                SendPair(a, b, "OnCollisionEnter", MakeCollision(a, b));
                SendPair(b, a, "OnCollisionEnter", MakeCollision(b, a));
            }
            triggerPairs = triggers;
            touchingPairs = touching;
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Rigidbody body = other.attachedRigidbody;
            return new Collision
            {
                gameObject = body != null ? body.gameObject : other.gameObject,
                collider = other,
                rigidbody = body,
                contacts = new[] { new ContactPoint { point = other.ClosestPoint(self.Center) } }
            };
        }

        /// <summary>The collider's object gets the message, and its body's object when that is another one.</summary>
        static void SendPair(Collider self, Collider other, string message, object arg)
        {
            Engine.Send(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, message, arg);
        }

        static void MouseOver()
        {
            Camera cam = Camera.main;
            Collider target = null;
            // The ray runs straight along the camera's forward, not through the mouse pointer as
            // in Unity, and no OnMouseEnter is sent before OnMouseOver.
            if (cam != null && Raycast(cam.transform.position, cam.transform.forward, out RaycastHit hit)) target = hit.collider;
            if (lastMouseTarget != null && lastMouseTarget != target) Engine.Send(lastMouseTarget.gameObject, "OnMouseExit");
            lastMouseTarget = target;
            if (target != null) Engine.Send(target.gameObject, "OnMouseOver");
        }

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                // Triggers are always skipped here, unlike Unity, whose queries hit triggers by
                // default.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                float t = c.RayHit(origin, dir);
                if (t < 0 || t > maxDistance) continue;
                yield return new RaycastHit { point = origin + dir * t, distance = t, collider = c };
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(origin, direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>In the order the colliders were made, not by distance: Unity sets no order either.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            // Trigger colliders are left out here, unlike Unity, where OverlapSphere returns them
            // by default.
            return LiveColliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }
    }
}
