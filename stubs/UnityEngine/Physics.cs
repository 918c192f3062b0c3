// Stand-in for Unity's colliders, rigidbodies and raycasts (UnityEngine); physics is not simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;

        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var matrix = transform.localToWorldMatrix;
            var box = new Bounds(matrix.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(matrix.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
            return box;
        }

        /// <summary>
        /// The ray is tested against the collider's world-aligned bounding box, so capsules, meshes
        /// and rotated boxes are hit as that box; Unity tests the real shape.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled) return false;
            Bounds b = bounds;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                far = Mathf.Min(far, t2);
            }
            if (axis < 0 || near > far || near < 0f || near > maxDistance) return false;
            float[] normal = new float[3];
            normal[axis] = -Mathf.Sign(direction[axis]);
            hitInfo = new RaycastHit { point = ray.GetPoint(near), normal = new Vector3(normal[0], normal[1], normal[2]), distance = near, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;

        public Vector3 size = Vector3.one;

        public override Bounds bounds => WorldBox(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;

        public float radius = 0.5f;

        public float height = 2f;

        public override Bounds bounds => WorldBox(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        public override Bounds bounds => WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size);
    }

    public struct RaycastHit
    {
        public Vector3 point;

        public Vector3 normal;

        public float distance;

        public Collider collider;

        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList())
                if (c.Raycast(ray, out var hit, Mathf.Infinity)) hits.Add(hit);
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = RaycastAll(new Ray(origin, direction)).Where(h => h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    [System.Flags]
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

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public float drag;

        public bool useGravity = true;

        public RigidbodyConstraints constraints;

        /// <summary>
        /// Velocity changes at once by force times fixedDeltaTime, and nothing moves the body
        /// afterwards; Unity divides by mass (1 by default) and applies the force during the
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.fixedDeltaTime;
    }

    public class CharacterController : Component { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        public Vector3 destination;

        bool hasPath;

        /// <summary>
        /// Always returns true, and Update then moves straight toward the point at speed with no
        /// NavMesh, obstacles or acceleration; Unity plans a path over a baked NavMesh and can
        /// fail.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        void Update()
        {
            if (!hasPath) return;
            Vector3 toTarget = destination - transform.position;
            float step = speed * Time.deltaTime;
            hasPath = toTarget.magnitude > step;
            transform.position = hasPath ? transform.position + toTarget.normalized * step : destination;
        }
    }
}
