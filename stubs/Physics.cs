// Stand-in for the Unity engine: 2D circle colliders, the overlap query and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract float extent { get; }
        public Bounds bounds { get { return new Bounds(transform.position, new Vector3(2f * extent, 2f * extent, 0f)); } }

        internal bool Overlaps(Vector2 center, float otherRadius)
        {
            // The radius is compared as set, with no transform scale applied, unlike Unity, which
            // scales a circle collider's radius by its transform.
            return ((Vector2)transform.position - center).magnitude <= extent + otherRadius;
        }

        internal void SendTrigger(Collider2D other)
        {
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour mb) Host.Send(mb, "OnTriggerEnter2D", other);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float extent { get { return radius; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        internal static List<Collider2D> Active()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Component c in Host.components)
                if (c is Collider2D col && col.isActiveAndEnabled) list.Add(col);
            return list;
        }

        /// <summary>
        /// Only the zero direction that the game casts with: every collider overlapping the circle,
        /// nearest first.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
        {
            List<Collider2D> hits = Active().FindAll(c => c.Overlaps(origin, radius));
            hits.Sort((a, b) => ((Vector2)a.transform.position - origin).magnitude.CompareTo(((Vector2)b.transform.position - origin).magnitude));
            return hits.ConvertAll(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }
}
