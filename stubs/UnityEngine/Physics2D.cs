// Stands in for Unity's 2D physics (UnityEngine: Physics2D, Rigidbody2D, Collider2D, BoxCollider2D, Collision2D): gravity, forces and axis-aligned boxes, no rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        internal Vector2 m_Force;
        public Vector2 velocity;
        public float gravityScale = 1f;
        /// <summary>
        /// Step never reads constraints and bodies never rotate here, so FreezeRotation changes
        /// nothing; Unity also has FreezePositionX (1), FreezePositionY (2) and FreezeAll (7),
        /// which this enum lacks.
        /// </summary>
        public RigidbodyConstraints2D constraints;

        // A force acts over the next physics step.
        public void AddForce(Vector2 force) => m_Force += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        const float Skin = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static Dictionary<(BoxCollider2D, BoxCollider2D), bool> s_Pairs = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();

        struct Box
        {
            public float minX, minY, maxX, maxY;
            public static Box Of(BoxCollider2D c)
            {
                Vector3 s = c.transform.lossyScale, p = c.transform.position;
                float hx = Math.Abs(c.size.x * s.x) / 2, hy = Math.Abs(c.size.y * s.y) / 2;
                return new Box { minX = p.x - hx, maxX = p.x + hx, minY = p.y - hy, maxY = p.y + hy };
            }
            public float OverlapX(Box o) => Math.Min(maxX, o.maxX) - Math.Max(minX, o.minX);
            public float OverlapY(Box o) => Math.Min(maxY, o.maxY) - Math.Max(minY, o.minY);
        }

        internal static void Step(float dt)
        {
            var colliders = Engine.s_Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var bodies = Engine.s_Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList();
            var owner = colliders.ToDictionary(c => c, c => bodies.Contains(c.attachedRigidbody) ? c.attachedRigidbody : null);
            var contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();

            foreach (Rigidbody2D rb in bodies)
            {
                Vector2 v = rb.velocity;
                // The force goes into velocity with no mass to divide by, where Unity divides by
                // Rigidbody2D.mass; the two agree only at Unity's default mass of 1.
                v += (gravity * rb.gravityScale + rb.m_Force) * dt;
                rb.m_Force = Vector2.zero;
                BoxCollider2D own = colliders.FirstOrDefault(c => owner[c] == rb && !c.isTrigger);
                Box prev = own != null ? Box.Of(own) : default;
                rb.transform.position += (Vector3)(v * dt);
                if (own != null)
                    foreach (BoxCollider2D other in colliders)
                    {
                        if (other.isTrigger || owner[other] == rb) continue;
                        Box b = Box.Of(own), o = Box.Of(other);
                        float ox = b.OverlapX(o), oy = b.OverlapY(o);
                        if (ox <= 1e-4f || oy <= 1e-4f) continue;
                        Vector2 push, n;
                        if (prev.minY >= o.maxY - Skin) { push = new Vector2(0, oy); n = Vector2.up; }
                        else if (prev.maxY <= o.minY + Skin) { push = new Vector2(0, -oy); n = Vector2.down; }
                        else if (prev.maxX <= o.minX + Skin) { push = new Vector2(-ox, 0); n = Vector2.left; }
                        else if (prev.minX >= o.maxX - Skin) { push = new Vector2(ox, 0); n = Vector2.right; }
                        else if (ox < oy) { n = b.minX + b.maxX < o.minX + o.maxX ? Vector2.left : Vector2.right; push = n * ox; }
                        else { n = b.minY + b.maxY < o.minY + o.maxY ? Vector2.down : Vector2.up; push = n * oy; }
                        rb.transform.position += (Vector3)push;
                        // Only the velocity part into the surface is cleared; unlike Unity, no
                        // friction slows sliding along it.
                        if (n.y != 0 && v.y * n.y < 0) v.y = 0;
                        if (n.x != 0 && v.x * n.x < 0) v.x = 0;
                    }
                rb.velocity = v;
            }

            foreach (BoxCollider2D a in colliders.Where(c => owner[c] != null))
            {
                Box ba = Box.Of(a);
                foreach (BoxCollider2D b in colliders)
                {
                    if (a == b || owner[a] == owner[b]) continue;
                    Box bb = Box.Of(b);
                    float ox = ba.OverlapX(bb), oy = ba.OverlapY(bb);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool touching = trigger ? ox > 0 && oy > 0 : (ox > 1e-4f && oy > -Skin) || (oy > 1e-4f && ox > -Skin);
                    if (touching) contacts[Key(a, b)] = trigger;
                }
            }

            var old = s_Pairs;
            s_Pairs = contacts;
            foreach (var pair in contacts)
                if (!old.ContainsKey(pair.Key))
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value ? "OnTriggerEnter2D" : "OnCollisionEnter2D", pair.Value);
            foreach (var pair in old)
                if (!contacts.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2)
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value ? "OnTriggerExit2D" : "OnCollisionExit2D", pair.Value);
        }

        static (BoxCollider2D, BoxCollider2D) Key(BoxCollider2D a, BoxCollider2D b) =>
            a.m_Id < b.m_Id ? (a, b) : (b, a);

        static void Send(BoxCollider2D a, BoxCollider2D b, string msg, bool trigger)
        {
            To(a, b, msg, trigger);
            To(b, a, msg, trigger);
        }

        // The contact normal points from the other box towards this one, across the side they touch.
        static Vector2 Normal(BoxCollider2D self, BoxCollider2D other)
        {
            Box s = Box.Of(self), o = Box.Of(other);
            float dx = (s.minX + s.maxX - o.minX - o.maxX) / 2, dy = (s.minY + s.maxY - o.minY - o.maxY) / 2;
            return s.OverlapX(o) > s.OverlapY(o) ? new Vector2(0, Math.Sign(dy)) : new Vector2(Math.Sign(dx), 0);
        }

        static void To(BoxCollider2D self, BoxCollider2D other, string msg, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision2D
            {
                collider = other,
                contacts = new[] { new ContactPoint2D { normal = Normal(self, other) } },
            };
            var targets = new List<GameObject> { self.gameObject };
            GameObject body = self.attachedRigidbody?.gameObject;
            if (body != null && body != self.gameObject) targets.Add(body);
            foreach (GameObject go in targets)
                if (go && go.activeInHierarchy) go.Send(msg, arg);
        }
    }
}
