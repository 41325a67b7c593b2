// Sostituisce Unity (stand-in semplice del motore): fisica 2D con scatole allineate agli assi
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;
        public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private const float Skin = 0.01f; //Sotto questa distanza due collider si toccano
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Gravita', movimento, uscita dai collider fermi, poi i contatti nuovi
        internal static void Step(float dt)
        {
            var colliders = Engine.Active<Collider2D>();
            var bodies = Engine.Active<Rigidbody2D>();
            // Bodies are pushed out only of colliders without a Rigidbody2D, so two bodies pass
            // through each other, unlike Unity.
            var solid = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList(); //I collider fermi
            foreach (var body in bodies)
            {
                body.velocity += new Vector2(0f, -9.81f * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                var own = body.GetComponent<Collider2D>();
                if (own == null)
                {
                    continue;
                }
                foreach (var other in solid)
                {
                    var (dx, dy) = Overlap(own.bounds, other.bounds);
                    if (dx <= 0 || dy <= 0)
                    {
                        continue;
                    }
                    var away = own.transform.position - other.transform.position;
                    if (dx < dy)
                    {
                        body.transform.position += new Vector3(away.x < 0 ? -dx : dx, 0f);
                        body.velocity.x = 0f;
                    }
                    else
                    {
                        body.transform.position += new Vector3(0f, away.y < 0 ? -dy : dy);
                        body.velocity.y = 0f;
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var own in bodies.Select(b => b.GetComponent<Collider2D>()).Where(c => c != null))
            {
                foreach (var other in colliders)
                {
                    var (dx, dy) = Overlap(own.bounds, other.bounds);
                    if (other == own || now.Contains((other, own)) || dx < -Skin || dy < -Skin)
                    {
                        continue;
                    }
                    now.Add((own, other));
                    if (!touching.Contains((own, other)) && !touching.Contains((other, own)))
                    {
                        Enter(own, other);
                    }
                }
            }
            touching = now;
        }

        private static (float, float) Overlap(Bounds a, Bounds b)
        {
            return (a.extents.x + b.extents.x - Math.Abs(a.center.x - b.center.x),
                a.extents.y + b.extents.y - Math.Abs(a.center.y - b.center.y));
        }

        /// <summary>
        /// Only enter events exist in this stub. Unity also sends Stay and Exit messages, which
        /// never come here.
        /// </summary>
        private static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Linecast(origin, origin + direction * distance, layerMask);
        }

        // Il collider attivo piu' vicino lungo il segmento; dentro una scatola colpisce subito
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            var nearest = float.MaxValue;
            foreach (var c in Engine.Active<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float enter = 0f, exit = 1f;
                var b = c.bounds;
                if (Slab(start.x, end.x - start.x, b.center.x, b.extents.x, ref enter, ref exit)
                    && Slab(start.y, end.y - start.y, b.center.y, b.extents.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit = new RaycastHit2D { collider = c, point = start + (end - start) * enter };
                }
            }
            return hit;
        }

        private static bool Slab(float start, float delta, float center, float extent, ref float enter, ref float exit)
        {
            if (delta == 0f)
            {
                return Math.Abs(start - center) <= extent;
            }
            float a = (center - extent - start) / delta, b = (center + extent - start) / delta;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
