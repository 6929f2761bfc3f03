// Plain stand-in of the Unity engine, so that src/ runs headless; it is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Every collider here is an axis-aligned box of this size centred on its object's
        /// position, with rotation and scale ignored, unlike Unity, whose colliders turn and scale
        /// with their transform.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody)
                        return t.rigidbody;
                return null;
            }
        }

        internal Vector3 velocity => attachedRigidbody ? attachedRigidbody.velocity : new Vector3();
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask.value & (1 << c.gameObject.layer)) == 0)
                    continue;
                float enter = float.MinValue, exit = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    if (Math.Abs(d[k]) < 1e-6f)
                    {
                        if (origin[k] < c.min[k] || origin[k] > c.max[k])
                            exit = -1;
                        continue;
                    }
                    float t1 = (c.min[k] - origin[k]) / d[k], t2 = (c.max[k] - origin[k]) / d[k];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A ray that starts inside a box does not hit it.
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.point = origin + d * enter;
                    hit = true;
                }
            }
            return hit;
        }

        static List<Collider> Colliders()
        {
            return Engine.objects.SelectMany(g => g.components.OfType<Collider>()).ToList();
        }

        /// <summary>
        /// Bodies here move under drag alone, with no gravity and no collision response, unlike
        /// Unity's Rigidbody, which falls by default and is pushed out of what it hits. Only enter
        /// messages are sent, never stay or exit, and two overlapping colliders get them even with
        /// no Rigidbody on either, which Unity requires.
        /// </summary>
        internal static void Step()
        {
            foreach (GameObject g in Engine.objects.ToArray())
            {
                Rigidbody body = g.rigidbody;
                if (body == null)
                    continue;
                body.velocity = body.velocity * Mathf.Clamp01(1 - body.drag * Time.deltaTime);
                g.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.transform.root == b.transform.root || !Overlap(a, b, out _, out _))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            touching = now;
        }

        // The contact is the middle of the overlap; its normal points toward a, along the axis of least overlap.
        static bool Overlap(Collider a, Collider b, out Vector3 point, out Vector3 normal)
        {
            Vector3 low = new Vector3(), high = new Vector3();
            normal = new Vector3();
            int axis = 0;
            for (int k = 0; k < 3; k++)
            {
                low[k] = Math.Max(a.min[k], b.min[k]);
                high[k] = Math.Min(a.max[k], b.max[k]);
                if (high[k] - low[k] < high[axis] - low[axis])
                    axis = k;
            }
            point = (low + high) * 0.5f;
            normal[axis] = a.transform.position[axis] >= b.transform.position[axis] ? 1 : -1;
            return high.x > low.x && high.y > low.y && high.z > low.z;
        }

        static void Enter(Collider self, Collider other)
        {
            object info = other;
            string message = "OnTriggerEnter";
            if (!self.isTrigger && !other.isTrigger)
            {
                Overlap(self, other, out Vector3 point, out Vector3 normal);
                info = new Collision { collider = other, relativeVelocity = self.velocity - other.velocity, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
                message = "OnCollisionEnter";
            }
            self.gameObject.Send(message, info);
            Rigidbody body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject)
                body.gameObject.Send(message, info);
        }
    }
}
