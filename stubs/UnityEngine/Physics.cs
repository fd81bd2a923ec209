// Stand-in for the Unity engine's physics, plain: box and sphere colliders as axis-aligned shapes, raycasts,
// trigger stay messages and falling rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders answer ray and overlap tests from world boxes built from their transforms. Raycast
    /// keeps the nearest hit among the host's live components.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // The box ignores the object's rotation and stays axis-aligned, while a Unity box
            // collider turns with its object.
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; normal = Vector3.zero; normal[i] = d > 0 ? -1f : 1f; }
                far = Mathf.Min(far, t2);
            }
            // An origin inside the box gives a hit at distance 0, and spheres do the same, while
            // Unity's raycasts don't detect a collider that contains their origin.
            distance = Mathf.Max(near, 0f);
            return near <= far && far >= 0f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius)); } }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = 0; normal = Vector3.zero;
            if (disc < 0) return false;
            float sq = Mathf.Sqrt(disc), t = -b - sq;
            if (t < 0) t = -b + sq;
            if (t < 0) return false;
            distance = oc.sqrMagnitude <= r * r ? 0f : t;
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>
        /// Bodies have no collision, mass or drag, so they fall through every collider, unlike
        /// Unity rigidbodies.
        /// </summary>
        protected internal override void EngineUpdate()
        {
            velocity += Physics.gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled collider of an active object that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Component c in EngineHost.LiveComponents())
            {
                if (!(c is Collider col) || !col.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (col.Cast(ray, out float d, out Vector3 n) && d <= maxDistance && (!any || d < hitInfo.distance))
                {
                    any = true;
                    hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = n };
                }
            }
            return any;
        }

        /// <summary>OnTriggerStay(other) to the scripts of each trigger's object, for every enabled collider overlapping it.</summary>
        internal static void Simulate(List<Component> live)
        {
            // No rigidbody is required, and only the trigger's scripts get the message, while
            // Unity needs a rigidbody on one side and messages both objects.
            List<Collider> colliders = live.FindAll(c => c is Collider col && col.enabled).ConvertAll(c => (Collider)c);
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger) continue;
                foreach (Collider other in colliders)
                    if (other != trigger && !trigger.m_Destroyed && other.gameObject.activeInHierarchy && trigger.bounds.Intersects(other.bounds))
                        foreach (MonoBehaviour mb in trigger.GetComponents<MonoBehaviour>())
                            if (mb.m_EnableCalled) EngineHost.Call(mb, "OnTriggerStay", other);
            }
        }
    }
}
