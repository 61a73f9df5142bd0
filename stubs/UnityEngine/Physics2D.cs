// Stand-in for Unity's 2D physics: no simulated bodies. Box colliders in line with the axes around
// their object's world position; each frame a pair that begins to overlap gets OnTriggerEnter2D
// (either one a trigger) or OnCollisionEnter2D, a pair that stays overlapped OnTriggerStay2D; line
// casts against the boxes on a layer mask. Only what the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        // Things stay where they are put.
        public void AddForce(Vector2 force, ForceMode2D mode) { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 center = transform.position, scale = transform.lossyScale;
            float hx = System.Math.Abs(size.x * scale.x) / 2, hy = System.Math.Abs(size.y * scale.y) / 2;
            min = new Vector2(center.x - hx, center.y - hy);
            max = new Vector2(center.x + hx, center.y + hy);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(long, long)> touching = new HashSet<(long, long)>();

        static List<BoxCollider2D> Colliders()
        {
            return Engine.ActiveObjects().SelectMany(go => go.components.OfType<BoxCollider2D>())
                .Where(box => !box.destroyed && box.enabled).ToList();
        }

        internal static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(long, long)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].Bounds(out var aMin, out var aMax);
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    b.Bounds(out var bMin, out var bMax);
                    if (aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y || bMin.y > aMax.y) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    // No Rigidbody2D is needed here: any two overlapping boxes raise these
                    // messages. Unity sends them only when one of the pair has a Rigidbody2D.
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!touching.Contains(key))
                    {
                        if (trigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                        else
                        {
                            Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                            Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                        }
                    }
                    else if (trigger) { Send(a, "OnTriggerStay2D", b); Send(b, "OnTriggerStay2D", a); }
                }
            }
            touching = now;
        }

        static void Send(Collider2D to, string message, object other)
        {
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && m.enabled) Engine.Call(m, message, other);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            foreach (var box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                box.Bounds(out var min, out var max);
                // Returns the first box in the collider list that the segment crosses, not the one
                // nearest the start as Unity does.
                if (Crosses(start, end, min, max)) return new RaycastHit2D { collider = box };
            }
            return new RaycastHit2D();
        }

        // Segment against box: the slab test.
        static bool Crosses(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = 1;
            float[] from = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
            for (int k = 0; k < 2; k++)
            {
                if (delta[k] == 0) { if (from[k] < lo[k] || from[k] > hi[k]) return false; continue; }
                float u = (lo[k] - from[k]) / delta[k], v = (hi[k] - from[k]) / delta[k];
                if (u > v) { var s = u; u = v; v = s; }
                t0 = System.Math.Max(t0, u);
                t1 = System.Math.Min(t1, v);
                if (t0 > t1) return false;
            }
            return true;
        }
    }
}
