// Stand-in for UnityEngine's physics, kept plain: colliders are axis-aligned boxes, rays and swept capsules
// are tested against them, and each frame's fixed step (UnityHost) moves rigidbodies by their velocity and
// sends trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract Vector3 HalfSize { get; }
        internal Vector3 Min => Centre - HalfSize;
        internal Vector3 Max => Centre + HalfSize;
        internal abstract Vector3 Centre { get; }

        /// <summary>
        /// Casts the ray against this collider alone; a ray that starts inside it or on its surface does not hit it.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { collider = this };
            if (Physics.Inside(ray.origin, Min, Max) || !Physics.RayBox(ray.origin, ray.direction, Min, Max, out float distance) || distance > maxDistance)
            {
                return false;
            }
            hitInfo.distance = distance;
            return true;
        }

        internal bool Overlaps(Collider other) => Physics.Overlap(Min, Max, other.Min, other.Max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Centre => transform.position + center;
        internal override Vector3 HalfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Centre => transform.position + center;
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(radius, height / 2), radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Ray ray = new Ray(origin, direction);
            return UnityHost.Find<Collider>(false).Any(c => c.Raycast(ray, out RaycastHit _, maxDistance));
        }

        /// <summary>
        /// Sweeps the capsule's bounding box along direction; colliders it overlaps at the start are hit at
        /// distance 0.
        /// </summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance)
        {
            Vector3 half = (Vector3.Max(point1, point2) - Vector3.Min(point1, point2)) / 2 + new Vector3(radius, radius, radius);
            Vector3 centre = (point1 + point2) / 2;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in UnityHost.Find<Collider>(false))
            {
                Vector3 min = collider.Min - half;
                Vector3 max = collider.Max + half;
                float distance = 0;
                if (Inside(centre, min, max) || (RayBox(centre, direction.normalized, min, max, out distance) && distance <= maxDistance))
                {
                    hits.Add(new RaycastHit { collider = collider, distance = distance });
                }
            }
            return hits.ToArray();
        }

        internal static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        internal static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB) =>
            minA.x < maxB.x && maxA.x > minB.x && minA.y < maxB.y && maxA.y > minB.y && minA.z < maxB.z && maxA.z > minB.z;

        // slab test: the distance along a unit direction at which the ray enters the box
        internal static bool RayBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0;
            float far = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] <= min[i] || origin[i] >= max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i];
                float t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && direction.magnitude > 0;
        }
    }
}
