// Stand-in for the Unity engine: Rigidbody (velocity moves the body each fixed step), Collider and
// BoxCollider (trigger overlaps of world boxes send OnTriggerEnter/Stay/Exit), Physics.Raycast,
// Ray, RaycastHit and Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [NonSerialized] private Vector3 v = Vector3.zero;
        [NonSerialized] private Vector3 av = Vector3.zero;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 inertiaTensor = Vector3.one;

        [NonSerialized] private bool sleeping;

        public Vector3 velocity
        {
            get { return v; }
            set
            {
                v = value;
                sleeping = false;
            }
        }

        /// Puts the body to sleep: it stays put until a force or a velocity wakes it.
        public void Sleep()
        {
            sleeping = true;
            v = Vector3.zero;
            av = Vector3.zero;
        }

        /// <summary>
        /// Angular velocity is only stored: Move never turns the transform, whereas Unity rotates
        /// the body by it every physics step.
        /// </summary>
        public Vector3 angularVelocity
        {
            get { return av; }
            set { av = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            sleeping = false;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    v += force / m * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    v += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    v += force / m;
                    break;
                default:
                    v += force;
                    break;
            }
        }

        /// <summary>
        /// Unlike Unity, a step only applies gravity, drag and velocity to the position. No
        /// collision is resolved, so bodies pass through other colliders. A body never falls asleep
        /// by itself, only through Sleep.
        /// </summary>
        internal void Move(float dt)
        {
            if (isKinematic || sleeping)
            {
                return;
            }
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            if (drag > 0f)
            {
                v *= Mathf.Max(0f, 1f - drag * dt);
            }
            transform.position = transform.position + v * dt;
        }
    }

    public class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (!ReferenceEquals(rb, null))
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal virtual bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = transform.position;
            max = min;
            return false;
        }

        internal bool Usable
        {
            get { return enabledFlag && !destroyed && gameObject.IsLive && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The box's world bounds: its centre through the transform, its size times the world scale.
        internal override bool WorldBox(out Vector3 min, out Vector3 max)
        {
            // The box stays axis-aligned in world space: the rotation moves the centre but does
            // not turn the box, unlike Unity's oriented box collider. A unit box with unit scale,
            // rotated 45 degrees about y, still spans 1 along x and along z here.
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public class Collision
    {
    }

    public struct Ray
    {
        private Vector3 o;
        private Vector3 d;

        public Ray(Vector3 origin, Vector3 direction)
        {
            o = origin;
            d = direction.normalized;
        }

        public Vector3 origin
        {
            get { return o; }
        }

        public Vector3 direction
        {
            get { return d; }
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in; Unity's hit also reports the point, the normal and the
        /// distance.
        /// </summary>
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static Dictionary<long, Collider[]> overlaps = new Dictionary<long, Collider[]>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// The nearest box of an enabled collider on an active object along the ray.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            float best = maxDistance;
            bool hit = false;
            foreach (Component c in Engine.Components())
            {
                Collider col = c as Collider;
                Vector3 min;
                Vector3 max;
                if (col == null || !col.Usable || !col.WorldBox(out min, out max))
                {
                    continue;
                }
                float t;
                if (RayBox(origin, dir, min, max, out t) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo.collider = col;
                }
            }
            return hit;
        }

        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = 0f;
            float tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z };
            float[] dd = { d.x, d.y, d.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float a = (lo[i] - oo[i]) / dd[i];
                float b = (hi[i] - oo[i]) / dd[i];
                if (a > b)
                {
                    float s = a;
                    a = b;
                    b = s;
                }
                tmin = Math.Max(tmin, a);
                tmax = Math.Min(tmax, b);
                if (tmin > tmax)
                {
                    t = 0f;
                    return false;
                }
            }
            // An origin inside a box gives t = 0 and counts as a hit, whereas Unity's raycast does
            // not detect colliders that contain its origin.
            t = tmin;
            return true;
        }

        // One physics step: bodies move by their velocity, then trigger contacts are updated.
        internal static void Simulate(float dt)
        {
            List<Collider> cols = new List<Collider>();
            foreach (Component c in Engine.Components())
            {
                Rigidbody rb = c as Rigidbody;
                if (rb != null && !rb.destroyed && rb.gameObject.IsLive && rb.gameObject.activeInHierarchy)
                {
                    rb.Move(dt);
                }
                Collider col = c as Collider;
                if (col != null)
                {
                    cols.Add(col);
                }
            }

            List<Collider> usable = new List<Collider>();
            List<Vector3> mins = new List<Vector3>();
            List<Vector3> maxs = new List<Vector3>();
            List<bool> bodies = new List<bool>();
            foreach (Collider col in cols)
            {
                Vector3 min;
                Vector3 max;
                if (col.Usable && col.WorldBox(out min, out max))
                {
                    usable.Add(col);
                    mins.Add(min);
                    maxs.Add(max);
                    bodies.Add(!ReferenceEquals(col.attachedRigidbody, null));
                }
            }

            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < usable.Count; i++)
            {
                for (int j = i + 1; j < usable.Count; j++)
                {
                    Collider a = usable[i];
                    Collider b = usable[j];
                    // Only pairs with a trigger are tracked. Two solid colliders that touch get no
                    // OnCollisionEnter, OnCollisionStay or OnCollisionExit here, as they would in
                    // Unity.
                    if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]))
                    {
                        continue;
                    }
                    if (ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody) && bodies[i])
                    {
                        continue;
                    }
                    if (Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        now[Key(a, b)] = new Collider[] { a, b };
                    }
                }
            }

            Dictionary<long, Collider[]> before = overlaps;
            overlaps = now;
            foreach (KeyValuePair<long, Collider[]> pair in now)
            {
                string message = before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(pair.Value[0], pair.Value[1], message);
            }
            foreach (KeyValuePair<long, Collider[]> pair in before)
            {
                if (!now.ContainsKey(pair.Key) && pair.Value[0].Usable && pair.Value[1].Usable)
                {
                    Tell(pair.Value[0], pair.Value[1], "OnTriggerExit");
                }
            }
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            if (a.Usable && b.Usable)
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            }
            if (a.Usable && b.Usable)
            {
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && amax.x >= bmin.x
                && amin.y <= bmax.y && amax.y >= bmin.y
                && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        internal static void Clear()
        {
            overlaps.Clear();
        }
    }
}
