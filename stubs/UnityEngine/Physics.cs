// Stand-in for Unity's 2D physics (not the real engine): circle and box colliders, Rigidbody2D gravity and velocity, OnTriggerEnter2D on overlap.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        // on this object or the nearest parent that has one
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; !(t is null); t = t.parentTr)
                {
                    var body = t.go.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 Center => transform.position;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override bool OverlapPoint(Vector2 point) => (point - Center).sqrMagnitude <= WorldRadius * WorldRadius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        Vector3 Local(Vector2 p) => transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 l = Local(point);
            return Mathf.Abs(l.x) <= size.x / 2 && Mathf.Abs(l.y) <= size.y / 2;
        }
        // the point of the box nearest to p, in world space
        internal Vector2 Closest(Vector2 p)
        {
            Vector3 l = Local(p);
            return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, -size.x / 2, size.x / 2), Mathf.Clamp(l.y, -size.y / 2, size.y / 2), l.z));
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public float mass = 1;
        public Vector2 velocity;
        // a force over one physics step
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    internal static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(long, long)> touching = new HashSet<(long, long)>();

        internal static void Reset() { touching.Clear(); }

        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            var movers = new List<Rigidbody2D>();
            foreach (var go in Host.all)
                foreach (var c in go.components)
                    if (c is Rigidbody2D body) movers.Add(body);
                    else if (c is Collider2D col) colliders.Add(col);
            foreach (var body in movers)
            {
                if (body.destroyed || !body.go.activeInHierarchy) continue;
                if (body.gravityScale != 0) body.velocity += gravity * body.gravityScale * dt;
                // Bodies move with no collision response, so solid colliders pass through each
                // other in this stub, unlike Unity, which keeps non-trigger colliders apart.
                if (body.velocity != Vector2.zero) body.transform.position += (Vector3)(body.velocity * dt);
            }
            colliders.RemoveAll(c => !c.enabled || c.destroyed || !c.go.activeInHierarchy);

            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(long, long)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D a = bodies[i], b = bodies[j];
                    if ((a is null && b is null) || ReferenceEquals(a, b) || !Overlap(colliders[i], colliders[j])) continue;
                    long x = colliders[i].uid, y = colliders[j].uid;
                    var key = x < y ? (x, y) : (y, x);
                    now.Add(key);
                    // Every overlapping pair gets OnTriggerEnter2D here, whether or not either
                    // collider has isTrigger set, unlike Unity, which sends it only when at least
                    // one is a trigger and otherwise sends OnCollisionEnter2D.
                    if (!touching.Contains(key)) enters.Add((colliders[i], colliders[j]));
                }
            touching = now;
            foreach (var (a, b) in enters)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.Center - cb.Center).sqrMagnitude <= r * r;
            }
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return CircleBox(c1, b1);
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2) return CircleBox(c2, b2);
            // Two boxes never count as overlapping in this stub, unlike Unity, which detects
            // box-box contact.
            return false;
        }

        static bool CircleBox(CircleCollider2D c, BoxCollider2D b)
        {
            Vector2 p = c.Center;
            return (b.Closest(p) - p).sqrMagnitude <= c.WorldRadius * c.WorldRadius;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            var go = self.gameObject;
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Host.Call(mb, "OnTriggerEnter2D", other);
        }
    }
}
