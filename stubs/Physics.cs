// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by their velocity, colliders
// are axis-aligned boxes, and a solid contact reflects a moving body off a collider with no body.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A body that moves its object by its velocity each fixed step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position { get => transform.position; set => transform.position = value; }

        public float rotation { get => transform.Angle; set => transform.Angle = value; }

        public void MovePosition(Vector2 target) => position = target;
    }

    /// <summary>
    /// An axis-aligned box around its object's position, solid or a trigger.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// What a solid contact tells each side: the other object.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    /// <summary>
    /// A ray's hit; no script reads one.
    /// </summary>
    public struct RaycastHit2D
    {
    }

    /// <summary>
    /// Moves bodies and reports colliders that start to touch.
    /// </summary>
    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;

        internal static void Step(float step)
        {
            foreach (var body in Engine.Live<Rigidbody2D>())
            {
                body.position += body.velocity * step;
                body.rotation += body.angularVelocity * step;
            }
            var colliders = Engine.Live<Collider2D>();
            var bodies = colliders.Select(c => c.Body).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (bodies[i] != bodies[j] && Overlap(colliders[i], colliders[j]).x > 0)
                    {
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Bounce(a, b);
                    Bounce(b, a);
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }

        /// <summary>
        /// How deep the boxes overlap on each axis; x is 0 where they don't overlap at all.
        /// </summary>
        private static Vector2 Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            float x = (a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x);
            float y = (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y);
            return x > 0 && y > 0 ? new Vector2(x, y) : Vector2.zero;
        }

        /// <summary>
        /// Reflects the body of a off b, a collider with no body, along the axis of least overlap, if
        /// it moves towards b.
        /// </summary>
        private static void Bounce(Collider2D a, Collider2D b)
        {
            var body = a.Body;
            if (body == null || b.Body != null)
            {
                return;
            }
            Vector2 depth = Overlap(a, b), away = a.transform.position - b.transform.position, v = body.velocity;
            if (depth.x < depth.y && v.x * away.x < 0)
            {
                v.x = -v.x;
            }
            else if (depth.x >= depth.y && v.y * away.y < 0)
            {
                v.y = -v.y;
            }
            body.velocity = v;
        }
    }
}
