// Stand-in for Unity's 3D physics (engine stand-in): colliders with world bounds computed from the transform,
// Raycast/ClosestPoint per collider, Physics queries (Raycast, RaycastAll, OverlapSphere, gravity) run for
// real against the live colliders (boxes, capsules and meshes by their world bounds, spheres exactly);
// Rigidbody: forces change the velocity (none while kinematic), and each fixed step moves a non-kinematic body by it
// (no gravity or drag) until it comes into a solid collider or one comes onto it; Collision, ContactPoint, RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic,
        ContinuousSpeculative
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Collider : Component
    {
        static readonly List<Collider> s_All = new List<Collider>();

        public bool enabled = true;
        public bool isTrigger;

        public Collider()
        {
            lock (s_All)
                s_All.Add(this);
        }

        internal static List<Collider> Live()
        {
            var list = new List<Collider>();
            lock (s_All)
            {
                s_All.RemoveAll(c => c == null);
                foreach (var c in s_All)
                    if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy)
                        list.Add(c);
            }
            return list;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            return Physics.RayBox(ray, bounds, out distance, out normal);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || !Intersect(ray, out float d, out Vector3 n) || d > maxDistance)
                return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
            return true;
        }

        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            var b = bounds;
            return Vector3.Min(Vector3.Max(position, b.min), b.max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Rays test this box against its world axis-aligned bounds, so a rotated box is hit over a
        /// larger region than in Unity, which tests the oriented box. ClosestPoint below does use
        /// the oriented box.
        /// </summary>
        public override Bounds bounds => Renderer.TransformBounds(transform, new Bounds(center, size));

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            var h = size * 0.5f;
            local = Vector3.Min(Vector3.Max(local, center - h), center + h);
            return transform.TransformPoint(local);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius));

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            var c = transform.TransformPoint(center);
            float r = WorldRadius;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - r * r;
            float disc = b * b - k;
            distance = 0f;
            normal = Vector3.zero;
            if (k <= 0f || disc < 0f)
                return false;
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f)
                return false;
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var c = transform.TransformPoint(center);
            var d = position - c;
            float r = WorldRadius;
            return d.magnitude <= r ? position : c + d.normalized * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                float d = 2f * radius;
                var size = new Vector3(d, d, d);
                size[direction] = Math.Max(height, d);
                return Renderer.TransformBounds(transform, new Bounds(center, size));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        /// <summary>
        /// convex is never read, and rays hit the mesh's world bounds, while Unity tests a mesh
        /// collider's own shape.
        /// </summary>
        public override Bounds bounds => sharedMesh != null ? Renderer.TransformBounds(transform, sharedMesh.bounds) : base.bounds;
    }

    public class Rigidbody : Component
    {
        static readonly List<Rigidbody> s_All = new List<Rigidbody>();

        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The transform moves at once here, while Unity moves the body to the target during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        /// <summary>
        /// Velocity changes at once here. In Unity, Force and Acceleration take effect at the next
        /// simulation step, so velocity read right after the call is still the old value. With the
        /// default fixedDeltaTime of 0.02, mass 2 and a force of 10 along x, velocity here gains
        /// 0.1 at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
                return;
            float dt = Time.fixedDeltaTime, m = Math.Max(mass, 1e-7f);
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / m); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var center = transform.position - Vector3.up * upwardsModifier;
            var d = center - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
                return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            var dir = dist > 1e-6f ? d / dist : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
        }

        public Rigidbody()
        {
            lock (s_All)
                s_All.Add(this);
        }

        readonly List<Collider> m_Met = new List<Collider>();
        List<Collider> m_In;

        // One fixed step of the simulation: a kinematic body has no velocity (the engine returns it to zero at each step,
        // so a body made kinematic starts again from rest); each other body moves by its velocity on its free axes. A body
        // that comes into a solid (non-trigger) collider, or that one comes onto, stops there (its velocity is lost) and
        // moves no further into it (m_Met holds these); it passes out only of the ones it was in when it was set moving
        // (m_In, taken at its first step from rest, less m_Met).
        internal static void Move(float dt)
        {
            List<Rigidbody> bodies;
            lock (s_All)
            {
                s_All.RemoveAll(b => b == null);
                bodies = new List<Rigidbody>(s_All);
            }
            List<Collider> live = Collider.Live();
            foreach (var b in bodies)
            {
                if (b.isKinematic)
                    b.velocity = Vector3.zero;
                if (b.gameObject == null || !b.gameObject.activeInHierarchy || b.velocity == Vector3.zero)
                {
                    b.m_In = null;
                    continue;
                }
                Vector3 step = b.velocity * dt;
                for (int i = 0; i < 3; i++)
                    if (((int)b.constraints & (2 << i)) != 0)
                        step[i] = 0f;
                var own = live.FindAll(c => !c.isTrigger && c.attachedRigidbody == b);
                var before = own.ConvertAll(c => c.bounds);
                b.m_In ??= live.FindAll(c => !b.m_Met.Contains(c));
                Predicate<Collider> left = m => m == null || !before.Exists(o => PhysicsMessages.Overlap(o, m.bounds));
                b.m_Met.RemoveAll(left);
                b.m_In.RemoveAll(left);
                b.transform.position += step;
                foreach (var other in live)
                {
                    if (other.isTrigger || other.attachedRigidbody == b)
                        continue;
                    Bounds ob = other.bounds;
                    for (int i = 0; i < own.Count; i++)
                    {
                        if (!PhysicsMessages.Overlap(own[i].bounds, ob))
                            continue;
                        bool was = PhysicsMessages.Overlap(before[i], ob);
                        if (was && b.m_In.Contains(other))
                            continue;
                        if (was && Vector3.Dot(step, ob.center - before[i].center) > 0f)
                            b.transform.position -= step;
                        if (!b.m_Met.Contains(other))
                            b.m_Met.Add(other);
                        b.velocity = Vector3.zero;
                        goto next;
                    }
                }
                next:;
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        internal static bool RayBox(Ray ray, Bounds b, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i])
                        return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f)
                return false;
            distance = tmin;
            var n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            normal = n;
            return true;
        }

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
                return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))
                return false;
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Collider.Live())
                if (Accepts(c, layerMask, queryTriggerInteraction) && c.Raycast(ray, out RaycastHit h, maxDistance))
                    hits.Add(h);
            // Hits come back sorted nearest first here, while Unity gives RaycastAll hits in no
            // set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray, out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var list = new List<Collider>();
            foreach (var c in Collider.Live())
                if (Accepts(c, layerMask, queryTriggerInteraction) && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    list.Add(c);
            return list.ToArray();
        }
    }
}
