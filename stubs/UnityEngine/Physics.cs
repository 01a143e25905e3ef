// Stand-in for the Unity engine's physics, which is not rebuilt here: colliders as world boxes, trigger
// enter/exit messages, a character controller on a flat floor at y = 0, and rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Bounds
    {
        public Vector3 min, max;

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }

        /// <summary>The world box around a local box turned with its transform.</summary>
        internal static Bounds Around(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(center.x + size.x * ((i & 1) - 0.5f), center.y + size.y * (((i >> 1) & 1) - 0.5f), center.z + size.z * (((i >> 2) & 1) - 0.5f));
                Vector3 p = t.TransformPoint(corner);
                b.min = new Vector3(Mathf.Min(b.min.x, p.x), Mathf.Min(b.min.y, p.y), Mathf.Min(b.min.z, p.z));
                b.max = new Vector3(Mathf.Max(b.max.x, p.x), Mathf.Max(b.max.y, p.y), Mathf.Max(b.max.z, p.z));
            }
            return b;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Bounds.Around(transform, center, size); } }
    }

    /// <summary>Moves freely but never below the floor at y = 0, where it is grounded.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public override Bounds bounds { get { return Bounds.Around(transform, new Vector3(0, height / 2, 0), new Vector3(radius * 2, height, radius * 2)); } }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 before = transform.position;
            Vector3 after = before + motion;
            CollisionFlags flags = CollisionFlags.None;
            // Only the floor at y = 0 stops this stub's controller, and it reports only Below;
            // Unity's CharacterController.Move also collides with and slides along other
            // colliders, reporting Sides and Above.
            if (after.y <= 0)
            {
                after.y = 0;
                flags = CollisionFlags.Below;
            }
            transform.position = after;
            isGrounded = flags == CollisionFlags.Below;
            velocity = Time.deltaTime > 0 ? (after - before) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub moves a body by its velocity or by gravity, while Unity's
        /// simulation integrates both each physics step.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // This stub ignores position and never changes angularVelocity, while Unity's
            // AddForceAtPosition also applies the torque the force makes about the center of mass.
            if (isKinematic) return;
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
            velocity += force * dt / (mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1);
        }
    }

    public class Collision { }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// Pairs whose boxes begin or stop overlapping send OnTriggerEnter / OnTriggerExit to both objects,
        /// where one is a trigger and one of the two moves (a Rigidbody or a CharacterController).
        /// </summary>
        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.ActiveObjects())
                foreach (Component c in go.components)
                    if (c is Collider && ((Collider)c).enabled) colliders.Add((Collider)c);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(Moves(a) || Moves(b))) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var pair in now)
                if (!overlaps.Contains(pair)) Tell(pair, "OnTriggerEnter");
            foreach (var pair in overlaps)
                if (!now.Contains(pair) && colliders.Contains(pair.Key) && colliders.Contains(pair.Value)) Tell(pair, "OnTriggerExit");
            overlaps = now;
        }

        static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

        static void Tell(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (Component c in pair.Key.gameObject.components.ToArray())
                if (c is MonoBehaviour) Engine.Send(c, message, pair.Value);
            foreach (Component c in pair.Value.gameObject.components.ToArray())
                if (c is MonoBehaviour) Engine.Send(c, message, pair.Key);
        }
    }
}
