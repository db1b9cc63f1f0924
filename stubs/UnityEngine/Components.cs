// Stand-in for Unity's plain 2-D physics, Canvas, AudioSource, AudioClip and Animator. Contacts
// are declared by the host; nothing here has shape geometry.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>
        /// Adds the force straight to velocity, ignoring mass and time step, unlike Unity, which
        /// divides a force by mass and applies it over the fixed time step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity = velocity + force; }

        internal void Simulate(float dt)
        {
            velocity = velocity + Vector2.down * (9.81f * gravityScale * dt);
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public class Collider2D : Behaviour
    {
        internal static List<(Collider2D a, Collider2D b, int until)> contacts = new List<(Collider2D, Collider2D, int)>();

        /// <summary>Sends OnTriggerEnter2D to both objects when each has an enabled collider.</summary>
        public static bool Touch(GameObject a, GameObject b)
        {
            Collider2D ca = a.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled);
            Collider2D cb = b.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled);
            if (ca == null || cb == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
            contacts.Add((ca, cb, Engine.frameCount + 1));
            foreach (MonoBehaviour m in a.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, "OnTriggerEnter2D", cb);
            foreach (MonoBehaviour m in b.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, "OnTriggerEnter2D", ca);
            return true;
        }

        public int Cast(Vector2 direction, RaycastHit2D[] results)
        {
            int n = 0;
            foreach (var c in contacts)
            {
                Collider2D other = c.a == this ? c.b : c.b == this ? c.a : null;
                if (other == null || n >= results.Length) continue;
                results[n++] = new RaycastHit2D { collider = other, point = other.transform.position };
            }
            return n;
        }
    }

    public class CircleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class Canvas : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float level = 1f;

        public float volume { get { return level; } set { level = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty body: the weight is not stored or used, unlike Unity's Animator, which blends the
        /// layer by it.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }
    }
}
