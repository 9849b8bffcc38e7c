// A stand-in for the Unity engine: 2D bodies, box colliders and rays. Nothing moves by physics:
// a body keeps its velocity, gravity and forces as values. Contacts are found by the host (Engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;
        public bool freezeRotation;

        /// <summary>A force on a body of mass 1 over one step of 0.02 s changes its velocity.</summary>
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
    }

    /// <summary>A box on its object: size and offset, scaled by the object's world scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>The box's corners in the world, from one reading of the position and scale.</summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.WorldScale;
            Vector3 at = transform.position;
            float x = at.x + offset.x * scale.x;
            float y = at.y + offset.y * scale.y;
            float halfX = System.Math.Abs(size.x * scale.x) / 2;
            float halfY = System.Math.Abs(size.y * scale.y) / 2;
            min = new Vector2(x - halfX, y - halfY);
            max = new Vector2(x + halfX, y + halfY);
        }

        internal bool Overlaps(Collider2D other)
        {
            Box(out Vector2 min, out Vector2 max);
            other.Box(out Vector2 otherMin, out Vector2 otherMax);
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y;
        }

        /// <summary>The body a collider belongs to: the nearest object up from it with a Rigidbody2D, or its own.</summary>
        internal GameObject Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject.GetComponent<Rigidbody2D>() != null)
                    {
                        return t.gameObject;
                    }
                }
                return gameObject;
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) => transform = collider.transform;

        public Transform transform { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        internal float distance;
    }

    public static class Physics2D
    {
        /// <summary>Every enabled collider that the ray crosses, nearest first, with the point where it enters.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            if (length == 0)
            {
                return hits.ToArray();
            }
            Vector2 d = new Vector2(direction.x / length, direction.y / length);
            foreach (Collider2D c in Engine.Colliders())
            {
                float enter = 0;
                float exit = float.MaxValue;
                c.Box(out Vector2 min, out Vector2 max);
                if (Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + new Vector2(d.x * enter, d.y * enter), distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float start, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / d;
            float t2 = (max - start) / d;
            enter = System.Math.Max(enter, System.Math.Min(t1, t2));
            exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
