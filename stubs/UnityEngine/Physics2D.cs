// Stand-in for the Unity engine: 2D colliders and bodies without simulation. Colliders have world
// bounds; a step moves bodies by their velocity and sends trigger/collision messages for overlaps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        // The nearest Rigidbody2D on this object or a parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    foreach (Component c in t.owner.components)
                        if (c is Rigidbody2D rb) return rb;
                return null;
            }
        }

        // World axis-aligned box around the shape carried through the transform (z: the object's, no depth).
        public Bounds bounds
        {
            get
            {
                Vector2[] pts = LocalPoints();
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (Vector2 p in pts)
                {
                    Vector3 w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f));
                    x0 = Math.Min(x0, w.x); y0 = Math.Min(y0, w.y); x1 = Math.Max(x1, w.x); y1 = Math.Max(y1, w.y);
                }
                var b = new Bounds();
                b.min = new Vector3(x0, y0, transform.position.z);
                b.max = new Vector3(x1, y1, transform.position.z);
                return b;
            }
        }

        internal virtual Vector2[] LocalPoints() => new[] { Vector2.zero };

        // Overlap of two colliders that both take part in physics (enabled, active, body simulated).
        public bool IsTouching(Collider2D collider) => Physics2D.Touching(this, collider);

        // Enabled, on an active object, not destroyed, and its body (if any) simulated.
        internal bool InPhysics
        {
            get
            {
                if (destroyed || !enabledFlag || !owner.ActiveInHierarchy) return false;
                Rigidbody2D rb = attachedRigidbody;
                return rb == null || rb.simulated;
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2[] LocalPoints()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        // The shape, set by the host (in the engine it comes with the scene).
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override Vector2[] LocalPoints() => points != null && points.Length > 0 ? points : base.LocalPoints();
    }

    public sealed class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint2D(point) };
        }

        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point) { this.point = point; }
        public Vector2 point { get; }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, float distance) { this.collider = collider; this.distance = distance; }
        public Collider2D collider { get; }
        internal float distance { get; }
    }

    public struct Ray2D
    {
        readonly Vector2 origin;
        readonly Vector2 direction;

        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector2 GetPoint(float distance) => origin + direction * distance;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>(SamePair.Instance);
        // Overlapping pairs seen at the last step, and whether the pair is a trigger contact.
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>(SamePair.Instance);

        // Pairs compare by reference (destroyed colliders all equal null otherwise).
        sealed class SamePair : IEqualityComparer<(Collider2D, Collider2D)>
        {
            internal static readonly SamePair Instance = new SamePair();
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        /// <summary>
        /// Hits here are tested against each collider's axis-aligned bounds, so a rotated box or a
        /// polygon is hit anywhere inside its box, whereas Unity tests the actual shape.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, direction.normalized, distance, layerMask);

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            return Cast(start, d.normalized, d.magnitude, layerMask);
        }

        // Colliders on the mask whose bounds the segment meets, nearest first (a start inside counts at 0).
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 dir, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.owner.layer)) == 0) continue;
                Bounds b = c.bounds;
                double t0 = 0, t1 = distance;
                if (Slab(origin.x, dir.x, b.min.x, b.max.x, ref t0, ref t1) && Slab(origin.y, dir.y, b.min.y, b.max.y, ref t0, ref t1))
                    hits.Add(new RaycastHit2D(c, (float)t0));
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float lo, float hi, ref double t0, ref double t1)
        {
            if (Math.Abs(d) < 1e-12) return o >= lo && o <= hi;
            double a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        static IEnumerable<Collider2D> Colliders()
        {
            foreach (Component c in EngineHost.components)
                if (c is Collider2D col && col.InPhysics) yield return col;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

        // Colliders on one body never touch each other; ignored pairs neither.
        static bool Pairable(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb) =>
            !ReferenceEquals(a, b) && (ra == null || !ReferenceEquals(ra, rb)) && !ignored.Contains((a, b));

        internal static bool Touching(Collider2D a, Collider2D b)
        {
            if (a == null || b == null || !a.InPhysics || !b.InPhysics) return false;
            return Pairable(a, b, a.attachedRigidbody, b.attachedRigidbody) && Overlap(a.bounds, b.bounds);
        }

        // Moves simulated bodies by their velocity, then sends Enter/Stay/Exit messages for overlapping
        // pairs that include a body: OnTrigger*2D if either is a trigger, else OnCollision*2D.
        internal static void Step(float deltaTime)
        {
            // Bodies here only move by velocity times deltaTime, with no gravity and no collision
            // response, so overlapping bodies pass through each other, whereas Unity pulls dynamic
            // bodies down by gravity and pushes colliding ones apart.
            foreach (Component c in EngineHost.components.ToArray())
                if (c is Rigidbody2D rb && !rb.destroyed && rb.simulated && rb.owner.ActiveInHierarchy && rb.velocity != Vector2.zero)
                    rb.transform.position += (Vector3)(rb.velocity * deltaTime);

            Collider2D[] cols = Colliders().ToArray();
            Bounds[] bounds = cols.Select(c => c.bounds).ToArray();
            Rigidbody2D[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(Collider2D, Collider2D), bool>(SamePair.Instance);
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if ((bodies[i] != null || bodies[j] != null) && Pairable(cols[i], cols[j], bodies[i], bodies[j]) && Overlap(bounds[i], bounds[j]))
                        now[(cols[i], cols[j])] = cols[i].isTrigger || cols[j].isTrigger;

            var previous = contacts;
            contacts = now;
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in now)
            {
                (Collider2D a, Collider2D b) = pair.Key;
                string phase = previous.ContainsKey(pair.Key) ? "Stay" : "Enter";
                Notify(a, b, pair.Value, phase);
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in previous)
                if (!now.ContainsKey(pair.Key)) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(a, "OnTrigger" + phase + "2D", b);
                Send(b, "OnTrigger" + phase + "2D", a);
                return;
            }
            // Unity reports the contact points of the real shapes, whereas this stub always gives
            // one point: the centre of the two boxes' overlap, or zero when either collider is
            // destroyed.
            var point = Vector2.zero;   // middle of the overlap
            if (!a.destroyed && !b.destroyed)
            {
                Bounds ba = a.bounds, bb = b.bounds;
                point = new Vector2((Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2f,
                                    (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2f);
            }
            Send(a, "OnCollision" + phase + "2D", new Collision2D(b, point));
            Send(b, "OnCollision" + phase + "2D", new Collision2D(a, point));
        }

        // To every script on the collider's object and on its body's object (enabled or not, as the engine does).
        static void Send(Collider2D to, string message, object arg)
        {
            if (to.destroyed) return;
            var targets = new List<GameObject> { to.owner };
            Rigidbody2D rb = to.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.owner, to.owner)) targets.Add(rb.owner);
            foreach (GameObject go in targets)
                if (!go.destroyed && go.ActiveInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.Send(mb, message, arg);
        }

        internal static void ResetState()
        {
            ignored.Clear();
            contacts = new Dictionary<(Collider2D, Collider2D), bool>(SamePair.Instance);
        }
    }
}
