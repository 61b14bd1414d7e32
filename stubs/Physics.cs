// Stand-in for the game engine's physics (namespace UnityEngine): axis-aligned bounds from each
// collider's center, size and lossy scale; raycasts that hit triggers too; bodies that fall under
// gravity and come to rest on top of a solid collider below; OnTriggerEnter when two colliders,
// one a trigger, start to overlap. Rotation does not turn the bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Falling bodies land only on top of solid colliders below them and pass through sides and
    /// ceilings, trigger entries fire for any overlapping pair that includes a trigger, and every
    /// collider is an unrotated box, unlike Unity, which resolves full contacts by each collider's
    /// shape.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 LocalSize { get { return Vector3.zero; } }
        internal bool Live { get { return enabled && this && gameObject.activeInHierarchy; } }

        /// <summary>Empty while the collider is disabled, as the engine reports it.</summary>
        public Bounds bounds
        {
            get
            {
                if (!Live) return new Bounds(transform.position, Vector3.zero);
                Vector3 size = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// A capsule is taken as an upright box of its diameter and height, unlike Unity, which
        /// uses the rounded shape along its chosen axis.
        /// </summary>
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Both modes add to velocity without dividing by mass, and Force scales by Time.deltaTime,
        /// unlike Unity, which divides by the body's mass and uses the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static readonly bool[,] ignored = new bool[32, 32];

        /// <summary>The layer collision settings: colliders on the two layers pass through each other.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        static bool Ignored(Collider a, Collider b) { return ignored[a.gameObject.layer, b.gameObject.layer]; }

        static List<Collider> Colliders()
        {
            return Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest collider on a masked layer along the ray; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float enter = float.MinValue, exit = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = Get(origin, i), d = Get(dir, i), lo = Get(b.min, i), hi = Get(b.max, i);
                    if (d == 0)
                    {
                        if (o < lo || o > hi) { exit = float.MinValue; break; }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > enter) { enter = t1; axis = i; }
                    if (t2 < exit) exit = t2;
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance || enter >= hitInfo.distance) continue;
                Vector3 normal = Vector3.zero;
                if (axis == 0) normal.x = -Mathf.Sign(dir.x);
                else if (axis == 1) normal.y = -Mathf.Sign(dir.y);
                else normal.z = -Mathf.Sign(dir.z);
                hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The colliders on masked layers whose bounds come within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            // Tests the collider's bounds box rather than its shape, as Unity does.
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 near = new Vector3(Clamp(position.x, b.min.x, b.max.x), Clamp(position.y, b.min.y, b.max.y), Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(near, position) <= radius;
            }).ToArray();
        }

        static bool Within(Transform t, Transform ancestor)
        {
            return t != null && (t == ancestor || Within(t.parent, ancestor));
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        static float Clamp(float v, float lo, float hi) { return v < lo ? lo : v > hi ? hi : v; }

        internal static void Simulate(float dt)
        {
            List<Collider> colliders = Colliders();
            foreach (Rigidbody body in Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                foreach (Collider own in body.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger))
                    foreach (Collider other in colliders)
                    {
                        if (other.isTrigger || Within(other.transform, body.transform) || Ignored(own, other)) continue;
                        Bounds a = own.bounds, b = other.bounds;
                        float fell = a.min.y - body.velocity.y * dt;
                        if (!a.Intersects(b) || a.min.y >= b.max.y || fell < b.max.y - 0.01f) continue;
                        body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
                        if (body.velocity.y < 0) body.velocity.y = 0;
                    }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || Ignored(a, b) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (overlaps.Contains((a, b))) continue;
                    // Sent even when neither object has a Rigidbody, unlike Unity, which sends
                    // trigger events only when one of the pair has one.
                    Host.SendMessage(a.gameObject, "OnTriggerEnter", b);
                    Host.SendMessage(b.gameObject, "OnTriggerEnter", a);
                }
            overlaps = now;
        }
    }
}
