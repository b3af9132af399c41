// Plain stand-in for the Unity engine's physics: every collider is a sphere round its position.
// EnginePlayer steps it once a frame; only the members the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    // Moves where it is told and stands on the ground at y = 0.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 from = transform.position, to = from + motion;
            isGrounded = to.y <= 0f && motion.y <= 0f;
            if (to.y < 0f) to.y = 0f;
            transform.position = to;
            velocity = (to - from) * (1f / Time.deltaTime);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => ignored.Contains((collider1, collider2));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            EnginePlayer.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && Vector3.Distance(position, c.transform.position) <= radius + c.radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;
    }
}
