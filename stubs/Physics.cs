// Stand-in for Unity's physics (UnityEngine), which can't run here: each collider is a sphere around
// its position plus center, for rays and for trigger checks. Not the engine's physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal HashSet<Collider> touching = new HashSet<Collider>();

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual float Radius { get { return 0; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.position + center; } }
        /// <summary>
        /// Treats the capsule as a sphere whose radius is the larger of radius and half the height,
        /// so the default 2-high, 0.5-radius capsule reaches 1 in every direction; Unity tests the
        /// real capsule shape.
        /// </summary>
        internal override float Radius { get { return Math.Max(radius, height / 2); } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        static List<Collider> Colliders()
        {
            return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        // The nearest collider the ray meets within maxDistance, skipping one that holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction.normalized;
            foreach (Collider collider in Colliders())
            {
                Vector3 toCenter = collider.Center - origin;
                float along = Vector3.Dot(toCenter, ray);
                float offSquared = toCenter.magnitude * toCenter.magnitude - along * along;
                float radius = collider.Radius;
                if (toCenter.magnitude <= radius || along < 0 || offSquared > radius * radius)
                {
                    continue;
                }
                float distance = along - (float)Math.Sqrt(radius * radius - offSquared);
                if (distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = origin + ray * distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        // Calls OnTriggerEnter and OnTriggerExit on the scripts of a trigger when another collider
        // starts or stops overlapping it.
        internal static void CheckTriggers()
        {
            List<Collider> colliders = Colliders();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                HashSet<Collider> now = colliders.Where(other => other.gameObject != trigger.gameObject && (other.Center - trigger.Center).magnitude < other.Radius + trigger.Radius).ToHashSet();
                foreach (Collider other in now.Except(trigger.touching))
                {
                    // Unlike Unity, no Rigidbody is needed here, and only the trigger's own
                    // GameObject gets the messages, not the other collider's GameObject.
                    trigger.gameObject.SendMessage("OnTriggerEnter", other);
                }
                foreach (Collider other in trigger.touching.Except(now))
                {
                    trigger.gameObject.SendMessage("OnTriggerExit", other);
                }
                trigger.touching = now;
            }
        }
    }
}
