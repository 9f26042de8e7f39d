// Stand-in for the Unity engine (not Unity's code): plain 2D physics. Bodies move by their velocity,
// joints carry bodies along, overlaps raise contact messages; no gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public RigidbodyType2D bodyType;
        /// <summary>
        /// Never read in this stub: the transform jumps by a whole step, where Unity smooths it
        /// between steps when interpolation is set.
        /// </summary>
        public RigidbodyInterpolation2D interpolation;
        public bool freezeRotation;

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.eulerAngles = new Vector3(0, 0, value); }
        }

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Turns at once; Unity applies MoveRotation during the next physics step.
        /// </summary>
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        /// <summary>
        /// Never read in this stub, so joints never break; in Unity a joint breaks once its
        /// reaction force exceeds this.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
        internal Rigidbody2D boundTo;
        internal bool bound;
        internal Vector3 offset;
        internal float angle;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }

    public class FixedJoint2D : AnchoredJoint2D { }
    public class HingeJoint2D : AnchoredJoint2D { }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance = 1;
        public bool maxDistanceOnly;
    }

    /// <summary>
    /// Effectors have no effect on bodies in this stub; Unity's push bodies, as a SurfaceEffector2D
    /// moves them along its surface at speed.
    /// </summary>
    public class Effector2D : Behaviour { }

    public class SurfaceEffector2D : Effector2D
    {
        public float speed;
    }

    public class BuoyancyEffector2D : Effector2D
    {
        public float flowMagnitude;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb && rb) return rb;
                return null;
            }
        }

        internal virtual Vector2 LocalSize => Vector2.one;

        internal Vector2 Center => transform.TransformPoint(offset);

        /// <summary>Half extents of the world box.</summary>
        internal Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Unity tests a turned box as its oriented shape; here it becomes its axis-aligned
                // bounds, so a 1 by 1 box turned 45 degrees has half extents of about 0.707 on
                // each axis instead of 0.5.
                return Bounds(new Vector2(Math.Abs(LocalSize.x * s.x) / 2, Math.Abs(LocalSize.y * s.y) / 2), transform.eulerAngles.z);
            }
        }

        /// <summary>Half extents of the axis-aligned bounds of a box with half extents h turned by degrees.</summary>
        internal static Vector2 Bounds(Vector2 h, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad;
            float c = Math.Abs(Mathf.Cos(a)), n = Math.Abs(Mathf.Sin(a));
            return new Vector2(c * h.x + n * h.y, n * h.x + c * h.y);
        }

        internal virtual float Radius => -1;

        internal bool Contains(Vector2 p)
        {
            Vector2 d = p - Center;
            if (Radius >= 0) return d.sqrMagnitude <= Radius * Radius;
            Vector2 e = Extents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y;
        }

        /// <summary>Distance from p to the nearest point of the shape (0 inside).</summary>
        internal float DistanceTo(Vector2 p)
        {
            Vector2 d = p - Center;
            if (Radius >= 0) return Math.Max(0, d.magnitude - Radius);
            Vector2 e = Extents;
            float dx = Math.Max(0, Math.Abs(d.x) - e.x), dy = Math.Max(0, Math.Abs(d.y) - e.y);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal bool OverlapsBox(Vector2 c, Vector2 e)
        {
            Vector2 d = Center - c;
            if (Radius >= 0)
            {
                float dx = Math.Max(0, Math.Abs(d.x) - e.x), dy = Math.Max(0, Math.Abs(d.y) - e.y);
                return dx * dx + dy * dy < Radius * Radius;
            }
            Vector2 m = Extents;
            return Math.Abs(d.x) < m.x + e.x - 1e-4f && Math.Abs(d.y) < m.y + e.y - 1e-4f;
        }

        internal bool Overlaps(Collider2D o)
        {
            if (o.Radius >= 0 && Radius >= 0) return (Center - o.Center).magnitude < Radius + o.Radius - 1e-4f;
            if (o.Radius >= 0) return o.OverlapsBox(Center, Extents);
            return OverlapsBox(o.Center, o.Extents);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    /// <summary>Taken as a unit box.</summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        // The incoming object: the one with the collider's Rigidbody2D if it has one, as in Unity.
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider == null ? null : collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform;
        public Rigidbody2D rigidbody => collider == null ? null : collider.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject g in Host.AllObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        private static IEnumerable<Collider2D> InMask(int mask)
        {
            return Colliders().Where(c => (mask & (1 << c.gameObject.layer)) != 0);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default(RaycastHit2D);
            float bestT = float.PositiveInfinity;
            bool point = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in InMask(layerMask).OrderBy(c => c.transform.position.z))
            {
                float t;
                if (c.Contains(origin)) t = 0;
                else if (point) continue;
                else
                {
                    t = March(c, origin, dir, distance);
                    if (t < 0) continue;
                }
                if (t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
                }
            }
            return best;
        }

        /// <summary>How far along the ray the shape starts, or -1.</summary>
        private static float March(Collider2D c, Vector2 o, Vector2 d, float max)
        {
            if (c.Radius >= 0)
            {
                Vector2 m = o - c.Center;
                float b = m.x * d.x + m.y * d.y, q = m.sqrMagnitude - c.Radius * c.Radius;
                float disc = b * b - q;
                if (disc < 0) return -1;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 && t <= max ? t : -1;
            }
            Vector2 ce = c.Center, e = c.Extents;
            float tmin = 0, tmax = max;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y;
                float lo = (i == 0 ? ce.x - e.x : ce.y - e.y), hi = (i == 0 ? ce.x + e.x : ce.y + e.y);
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        /// <summary>A box turned by angle degrees is taken as its axis-aligned bounds, as colliders are.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Vector2 e = Collider2D.Bounds(size / 2, angle);
            return InMask(layerMask).Where(c => c.OverlapsBox(point, e)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return InMask(layerMask).Where(c => c.DistanceTo(point) < radius).ToArray();
        }

        private static bool Carried(Rigidbody2D rb, List<Joint2D> joints)
        {
            return joints.Any(j => !(j is HingeJoint2D) && j.connectedBody == rb || (j.connectedBody == null && j.GetComponent<Rigidbody2D>() == rb)) ||
                   rb.GetComponent<HingeJoint2D>() is HingeJoint2D h && h && h.connectedBody;
        }

        /// <summary>One fixed step: free bodies move, joints carry theirs, then contacts are sent.</summary>
        internal static void Step(float dt)
        {
            var objects = Host.AllObjects().Where(g => g.activeInHierarchy).ToList();
            var bodies = objects.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList();
            var joints = objects.SelectMany(g => g.components.OfType<Joint2D>())
                .Where(j => j.enabled && !(j is DistanceJoint2D)).ToList();
            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                // A hinged body is carried along but still turns about its hinge.
                if (!Carried(rb, joints)) rb.transform.position += (Vector3)(rb.velocity * dt);
                else if (!(rb.GetComponent<HingeJoint2D>() is HingeJoint2D h && h && h.connectedBody)) continue;
                if (!rb.freezeRotation && rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
            }
            foreach (Joint2D j in joints)
            {
                Rigidbody2D own = j.GetComponent<Rigidbody2D>();
                if (own == null) continue;
                bool hinge = j is HingeJoint2D;
                // A destroyed connected body counts as none: the joint holds to a point in space.
                Rigidbody2D connected = j.connectedBody ? j.connectedBody : null;
                Rigidbody2D lead = hinge || connected == null ? connected : own;
                Rigidbody2D led = hinge ? own : connected ?? own;
                if (!j.bound || !ReferenceEquals(j.boundTo, connected))
                {
                    j.bound = true;
                    j.boundTo = connected;
                    j.offset = lead ? led.transform.position - lead.transform.position : led.transform.position;
                    // A fixed joint keeps the offset in the lead's frame and the angle between them.
                    if (lead && !hinge)
                    {
                        j.offset = Quaternion.Euler(0, 0, -lead.rotation) * j.offset;
                        j.angle = led.rotation - lead.rotation;
                    }
                }
                if (lead)
                {
                    // The led body is snapped to the stored offset and anchor and connectedAnchor
                    // are unread, so a hinged body keeps its world offset and never swings round
                    // the lead when it turns; Unity solves joints as constraints within the
                    // physics step.
                    led.transform.position = lead.transform.position + (hinge ? j.offset : Quaternion.Euler(0, 0, lead.rotation) * j.offset);
                    if (!hinge) led.rotation = lead.rotation + j.angle;
                    led.velocity = lead.velocity;
                }
                else
                {
                    led.transform.position = j.offset;
                    led.velocity = Vector2.zero;
                }
            }
            Contacts(objects);
        }

        private static void Contacts(List<GameObject> objects)
        {
            var cols = objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var bodies = cols.ToDictionary(c => c, c => c.attachedRigidbody);
            var withBody = Enumerable.Range(0, cols.Count).Where(i => bodies[cols[i]] != null).ToList();
            for (int i = 0; i < cols.Count; i++)
                foreach (int k in bodies[cols[i]] != null ? Enumerable.Range(i + 1, cols.Count - i - 1) : withBody.Where(k => k > i))
                {
                    Collider2D a = cols[i], b = cols[k];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    // Unity skips contacts between bodies joined by a joint whose enableCollision
                    // is false, and by default sends no collision messages between a kinematic
                    // body and a static or kinematic one; this stub reports every overlapping pair
                    // except two bodiless colliders or two on one body.
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList())
            {
                bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
                // Only Enter messages are sent here; Unity also sends OnCollisionStay2D and
                // OnTriggerStay2D every step while a pair touches.
                Deliver(p.Item1, p.Item2, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                Deliver(p.Item2, p.Item1, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                // Only trigger pairs get an exit message; Unity also sends OnCollisionExit2D when
                // a colliding pair separates.
                if (!p.Item1 || !p.Item2 || !(p.Item1.isTrigger || p.Item2.isTrigger)) continue;
                Deliver(p.Item1, p.Item2, "OnTriggerExit2D");
                Deliver(p.Item2, p.Item1, "OnTriggerExit2D");
            }
            touching = now;
        }

        /// <summary>Sends a contact message to the collider's object and to its body's object.</summary>
        private static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            object arg = message == "OnCollisionEnter2D" ? (object)new Collision2D { collider = other } : other;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                    if (m && g) m.Send(message, arg);
        }
    }
}
