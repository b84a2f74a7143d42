// A plain stand-in for the Unity engine, which is not rebuilt here: 2D boxes, bodies moved by
// their velocity, contact messages and ray casts. No gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }
    }

    /// <summary>
    /// Its box is centred at position + rotation * offset; the size itself is not turned.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        Vector2 Center => transform.position + transform.rotation * offset;

        /// <summary>
        /// Touching edges do not count.
        /// </summary>
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 gap = Center - other.Center;
            return Mathf.Abs(gap.x) < (size.x + other.size.x) / 2 && Mathf.Abs(gap.y) < (size.y + other.size.y) / 2;
        }

        /// <summary>
        /// Whether the segment crosses the box, and how far along it enters.
        /// </summary>
        internal bool Crosses(Vector2 origin, Vector2 direction, float distance, out float enter)
        {
            float leave = distance;
            enter = 0f;
            Vector2 low = Center - size / 2;
            Vector2 high = Center + size / 2;
            return Slab(origin.x, direction.x, low.x, high.x, ref enter, ref leave)
                && Slab(origin.y, direction.y, low.y, high.y, ref enter, ref leave);
        }

        static bool Slab(float start, float step, float low, float high, ref float enter, ref float leave)
        {
            if (step == 0f)
            {
                return start > low && start < high;
            }
            float first = (low - start) / step;
            float second = (high - start) / step;
            enter = Math.Max(enter, Math.Min(first, second));
            leave = Math.Min(leave, Math.Max(first, second));
            return enter <= leave;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public Transform transform => collider.transform;

        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics2D
    {
        internal static Dictionary<(BoxCollider2D, BoxCollider2D), bool> contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();

        /// <summary>
        /// The nearest enabled collider on a layer in the mask whose box the segment crosses,
        /// triggers included.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            Vector2 step = direction.normalized;
            foreach (BoxCollider2D box in Host.Live<BoxCollider2D>().Where(b => b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                if (box.Crosses(origin, step, distance, out float enter) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        /// <summary>
        /// Moves each body by its velocity, then sends the enter messages of pairs that began to
        /// overlap and the exit messages of trigger pairs that stopped.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            BoxCollider2D[] boxes = Host.Live<BoxCollider2D>().Where(b => b.enabled).ToArray();
            var before = contacts;
            contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        var pair = (boxes[i], boxes[j]);
                        contacts[pair] = before.TryGetValue(pair, out bool trigger) ? trigger : boxes[i].isTrigger || boxes[j].isTrigger;
                    }
                }
            }
            foreach (var pair in contacts.Where(p => !before.ContainsKey(p.Key)).ToArray())
            {
                Touch(pair.Key.Item1, pair.Key.Item2, pair.Value, "Enter");
            }
            foreach (var pair in before.Where(p => p.Value && !contacts.ContainsKey(p.Key)))
            {
                Touch(pair.Key.Item1, pair.Key.Item2, true, "Exit");
            }
        }

        static void Touch(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        static void Send(Collider2D to, Collider2D other, bool trigger, string phase)
        {
            if (to == null)
            {
                return;
            }
            if (trigger)
            {
                Host.Send(to.gameObject, "OnTrigger" + phase + "2D", other);
            }
            else
            {
                Host.Send(to.gameObject, "OnCollision" + phase + "2D", new Collision2D(other));
            }
        }
    }
}
