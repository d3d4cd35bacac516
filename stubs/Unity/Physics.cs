// Stand-in for Unity's physics and cameras (UnityEngine): rigidbodies integrated each fixed step,
// box colliders, a character controller, rays and lines against box bounds, contact and trigger
// messages, and the camera's projection. Written for these scripts, not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 inertiaTensor = Vector3.one;
        internal Vector3 force;
        internal Vector3 torque;

        public void AddForce(Vector3 f) { force += f; }
        public void AddRelativeForce(Vector3 f) { force += transform.TransformDirection(f); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 dir = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            force += dir.normalized * explosionForce * falloff;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 localCenter { get { return Vector3.zero; } }
        internal virtual Vector3 localSize { get { return Vector3.one; } }

        public virtual Bounds bounds
        {
            get
            {
                Vector3 h = localSize * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 localSize { get { return size; } }
    }

    public class RaycastCollider : Collider { }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        Vector3 fall;
        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 localSize { get { return new Vector3(radius * 2, height, radius * 2); } }

        // An upright capsule: turning the object about its y axis leaves its box as it is.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2 * s.x, height * s.y, radius * 2 * s.z));
            }
        }

        /// <summary>
        /// The move is checked one axis at a time against axis-aligned boxes, and an axis that
        /// would collide is cancelled outright. Unity's controller instead moves up to the contact
        /// and slides along it, with step offset and slope limit. Here the result is true only when
        /// the vertical part of the move was blocked.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            fall += Physics.gravity * Time.deltaTime;
            Vector3 move = (new Vector3(speed.x, 0, speed.z) + fall) * Time.deltaTime;
            bool grounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 part = Physics.Mul(move, Physics.Axis(axis, 1));
                if (Physics.MoveAxis(this, axis, part.x + part.y + part.z) != null && axis == 1) { fall = Vector3.zero; grounded = true; }
            }
            return grounded;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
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

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), Vector3> blocked = new Dictionary<(Collider, Collider), Vector3>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
            blocked.Clear();
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetHashCode() <= b.GetHashCode() ? (a, b) : (b, a);
        }

        public static void IgnoreCollision(Collider a, Collider b)
        {
            if (a != null && b != null) ignored.Add(Key(a, b));
        }

        static List<Collider> Colliders()
        {
            return Engine.SceneComponents().OfType<Collider>().Where(c => c.enabled).ToList();
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
        }

        static Vector3 ContactBetween(Bounds a, Bounds b)
        {
            Vector3 lo = new Vector3(Mathf.Max(a.min.x, b.min.x), Mathf.Max(a.min.y, b.min.y), Mathf.Max(a.min.z, b.min.z));
            Vector3 hi = new Vector3(Mathf.Min(a.max.x, b.max.x), Mathf.Min(a.max.y, b.max.y), Mathf.Min(a.max.z, b.max.z));
            return (lo + hi) * 0.5f;
        }

        static bool SameBody(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            return a == b || (ra != null && ra == rb);
        }

        // Moves the collider's object along one axis, undoing the move if it would push the solid
        // collider into another solid one, or deeper into one it already overlaps; returns the
        // collider in the way, if any.
        internal static Collider MoveAxis(Collider c, int axis, float amount)
        {
            if (amount == 0) return null;
            Transform t = c.transform;
            Vector3 before = t.position;
            Bounds was = c.bounds;
            t.position = before + Axis(axis, amount);
            if (c.isTrigger) return null;
            Bounds mine = c.bounds;
            foreach (Collider other in Colliders())
            {
                if (other.isTrigger || SameBody(c, other) || ignored.Contains(Key(c, other))) continue;
                if (!Overlap(mine, other.bounds)) continue;
                if (Overlap(was, other.bounds) && Depth(mine, other.bounds, axis) <= Depth(was, other.bounds, axis) + 0.0001f) continue;
                blocked[Key(c, other)] = ContactBetween(mine, other.bounds);
                t.position = before;
                return other;
            }
            return null;
        }

        // How far two boxes overlap along one axis.
        static float Depth(Bounds a, Bounds b, int axis)
        {
            Vector3 n = Axis(axis, 1);
            return Mathf.Min(Vector3.Dot(a.max, n), Vector3.Dot(b.max, n)) - Mathf.Max(Vector3.Dot(a.min, n), Vector3.Dot(b.min, n));
        }

        internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        internal static Vector3 Axis(int axis, float amount)
        {
            return axis == 0 ? new Vector3(amount, 0, 0) : axis == 1 ? new Vector3(0, amount, 0) : new Vector3(0, 0, amount);
        }

        internal static void Step(float dt)
        {
            blocked.Clear();
            foreach (Rigidbody rb in Engine.SceneComponents().OfType<Rigidbody>().ToList())
            {
                if (rb.destroyed) continue;
                if (rb.isKinematic) { rb.force = rb.torque = Vector3.zero; continue; }
                rb.velocity += (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt;
                rb.velocity *= Mathf.Max(0, 1 - rb.drag * dt);
                Vector3 inertia = rb.inertiaTensor;
                rb.angularVelocity += new Vector3(rb.torque.x / inertia.x, rb.torque.y / inertia.y, rb.torque.z / inertia.z) / rb.mass * dt;
                rb.angularVelocity *= Mathf.Max(0, 1 - rb.angularDrag * dt);
                rb.force = rb.torque = Vector3.zero;
                // Only a collider on the body's own object is moved and checked against others.
                // Unity also treats colliders on child objects as parts of one compound body, but
                // here a body with no enabled collider of its own passes through everything.
                Collider own = rb.gameObject.collider;
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 step = Physics.Mul(rb.velocity, Axis(axis, dt));
                    if (own == null || !own.enabled) rb.transform.position += step;
                    else if (MoveAxis(own, axis, step.x + step.y + step.z) != null)
                        rb.velocity -= Physics.Mul(rb.velocity, Axis(axis, 1));
                }
                if (rb.angularVelocity != Vector3.zero)
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * Mathf.Rad2Deg * dt, rb.angularVelocity) * rb.transform.rotation;
            }
            SendContacts();
        }

        static void SendContacts()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.attachedRigidbody == null && b.attachedRigidbody == null) || SameBody(a, b)) continue;
                    (Collider, Collider) key = Key(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ignored.Contains(key)) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    bool overlap = Overlap(ba, bb);
                    Vector3 point = ContactBetween(ba, bb);
                    if (!trigger && blocked.TryGetValue(key, out Vector3 p)) { overlap = true; point = p; }
                    if (overlap) now.Add(key);
                    bool before = touching.Contains(key);
                    // Only enter events and trigger exits are sent. Unity also sends
                    // OnCollisionStay, OnTriggerStay and OnCollisionExit, which never arrive here,
                    // so a script waiting for them gets nothing.
                    if (overlap && !before)
                    {
                        if (trigger) messages.Add(() => { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); });
                        else messages.Add(() => { Tell(a, "OnCollisionEnter", Hit(b, point)); Tell(b, "OnCollisionEnter", Hit(a, point)); });
                    }
                    else if (!overlap && before && trigger)
                        messages.Add(() => { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); });
                }
            }
            touching = now;
            foreach (Action m in messages) m();
        }

        static Collision Hit(Collider other, Vector3 point)
        {
            return new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point } } };
        }

        static void Tell(Collider c, string message, object arg)
        {
            if (c.destroyed) return;
            Engine.Send(c.gameObject.components, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.Send(rb.gameObject.components, message, arg);
        }

        internal static void SendMouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            if (!Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, DefaultRaycastLayers)) return;
            foreach (MonoBehaviour b in hit.collider.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                Engine.Call(b, "OnMouseDown");
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Ray ray = new Ray(origin, direction);
            if (direction == Vector3.zero) return hits.ToArray();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The ray is tested against each collider's world axis-aligned bounds, so a
                // rotated box is hit wherever its larger enclosing box is. Unity tests the
                // collider's actual oriented shape.
                Bounds b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > distance) continue;
                hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
            }
            // Hits come back sorted nearest first, and Raycast relies on this to pick the closest.
            // Unity's RaycastAll does not promise any order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray.origin, ray.direction, distance, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(start, end - start, out hit, Vector3.Distance(start, end), layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Linecast(start, end, out RaycastHit hit, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, out RaycastHit hit, DefaultRaycastLayers); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public float depth;
        bool customProjection;
        Matrix4x4 projection;

        public static Camera main
        {
            get
            {
                return Engine.SceneComponents().OfType<Camera>().Where(c => c.enabled && c.tag == "MainCamera")
                    .OrderByDescending(c => c.depth).FirstOrDefault();
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane); }
            set { projection = value; customProjection = true; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 ndc = projectionMatrix.MultiplyPoint(new Vector3(local.x, local.y, -local.z));
            return new Vector3((ndc.x + 1) * 0.5f * Screen.width, (ndc.y + 1) * 0.5f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 ndc = new Vector3(position.x / Screen.width * 2 - 1, position.y / Screen.height * 2 - 1, -1);
            Vector3 view = projectionMatrix.inverse.MultiplyPoint(ndc);
            Vector3 dir = transform.TransformDirection(new Vector3(view.x, view.y, -view.z));
            // The ray starts at the camera's own position. Unity's ray starts on the near clip
            // plane, so hits closer than nearClipPlane can occur here but not in Unity.
            return new Ray(transform.position, dir);
        }
    }
}
