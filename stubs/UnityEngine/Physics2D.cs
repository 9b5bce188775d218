// Stand-in for Unity's 2D physics: colliders as axis-aligned boxes and circles, queries, a plain Rigidbody2D step, trigger/collision and OnMouseDown messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // As Unity: a collider that is off, or on an inactive object, has no shape, so its bounds are empty.
        public Bounds bounds => Live ? Shape() : new Bounds();

        internal bool Live => this && enabled && gameObject.activeInHierarchy;
        internal Vector3 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
            }
        }
        internal abstract Bounds Shape();
        internal Rigidbody2D Body => GetComponentInParent<Rigidbody2D>();
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Bounds Shape()
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Bounds Shape() { float r = WorldRadius; return new Bounds(Center, new Vector3(2 * r, 2 * r, 0)); }
    }

    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public enum ForceMode2D { Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        const float Mass = 1f; // Unity's default; no script changes it

        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / Mass;
        }
    }

    public class Collision2D
    {
        internal Collider2D other;

        // As Unity: the other side's rigidbody object if it has one, else its collider's object.
        public GameObject gameObject { get { Rigidbody2D rb = other.Body; return rb ? rb.gameObject : other.gameObject; } }
    }

    public struct RaycastHit2D
    {
        internal float distance;

        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        // Every layer but "Ignore Raycast" (2), as Unity's default query mask.
        const int DefaultRaycastLayers = ~(1 << 2);
        const float ContactSlop = 0.01f;
        const float Eps = 1e-4f;

        internal static Vector2 gravity = new Vector2(0, -9.81f);

        // Contacts of the previous step: key (lower id, higher id, trigger) -> the two colliders.
        static Dictionary<(int, int, bool), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int, bool), (Collider2D, Collider2D)>();

        // Runs when the stand-in is first touched, so the step is hooked before the first frame.
#pragma warning disable CA2255 // a module initializer in a library is meant here
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            Host.PhysicsStep += Step;
            Host.OnReset += () => contacts.Clear();
        }

        // ---- queries ----
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
            => OverlapAreaAll(pointA, pointB, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return ByDepth(Colliders().Where(c => InMask(c, layerMask) && TouchesBox(c, c.Shape(), min, max, 0f)));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            foreach (Collider2D c in Colliders())
            {
                if (!InMask(c, DefaultRaycastLayers)) continue;
                float t = RayEntry(c, origin, dir);
                if (t > distance || (best.collider != null && t >= best.distance)) continue;
                best = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t };
            }
            return best;
        }

        // ---- shapes ----
        // Enabled colliders on active objects, in the objects' order.
        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject g in Host.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is Collider2D col && !col.destroyed && col.enabled) list.Add(col);
            }
            return list;
        }

        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        // Unity hands back the lowest z first.
        static Collider2D[] ByDepth(IEnumerable<Collider2D> cols) => cols.OrderBy(c => c.transform.position.z).ToArray();

        // Does collider c (bounds b) touch the box min..max, within slop?
        static bool TouchesBox(Collider2D c, Bounds b, Vector2 min, Vector2 max, float slop)
        {
            if (c is CircleCollider2D circle)
            {
                float r = circle.WorldRadius + slop;
                float dx = b.center.x - Mathf.Clamp(b.center.x, min.x, max.x);
                float dy = b.center.y - Mathf.Clamp(b.center.y, min.y, max.y);
                return dx * dx + dy * dy <= r * r;
            }
            return b.min.x <= max.x + slop && b.max.x >= min.x - slop && b.min.y <= max.y + slop && b.max.y >= min.y - slop;
        }

        static bool Touch(Collider2D a, Bounds ba, Collider2D b, Bounds bb, float slop)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius + slop;
                return ((Vector2)ba.center - (Vector2)bb.center).sqrMagnitude <= r * r;
            }
            if (a is CircleCollider2D) return TouchesBox(a, ba, bb.min, bb.max, slop);
            return TouchesBox(b, bb, ba.min, ba.max, slop);
        }

        // Distance along the ray (dir normalized) to where it enters c; 0 when it starts inside; infinity on a miss.
        static float RayEntry(Collider2D c, Vector2 o, Vector2 dir)
        {
            Bounds b = c.Shape();
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - (Vector2)b.center;
                float r = circle.WorldRadius, q = m.sqrMagnitude - r * r;
                if (q <= 0) return 0f;
                float p = Vector2.Dot(m, dir), disc = p * p - q;
                if (p > 0 || disc < 0) return float.PositiveInfinity;
                return -p - (float)Math.Sqrt(disc);
            }
            float enter = 0f, exit = float.PositiveInfinity;
            if (!Slab(o.x, dir.x, b.min.x, b.max.x, ref enter, ref exit)) return float.PositiveInfinity;
            if (!Slab(o.y, dir.y, b.min.y, b.max.y, ref enter, ref exit)) return float.PositiveInfinity;
            return enter;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        // ---- the step ----
        static void Step()
        {
            MouseDown();
            float dt = Time.deltaTime;
            if (dt <= 0f) return; // time stopped: no simulation and no contacts, as FixedUpdate stops in Unity
            List<Collider2D> all = Colliders();
            foreach (Rigidbody2D rb in Host.FindObjects(typeof(Rigidbody2D), false).Cast<Rigidbody2D>()) Integrate(rb, dt, all);
            Contacts(all);
        }

        static void Integrate(Rigidbody2D rb, float dt, List<Collider2D> all)
        {
            if (!rb.isKinematic) rb.velocity.y += gravity.y * rb.gravityScale * dt;
            // A frozen axis keeps no speed, as in Unity.
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0f;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0f;
            float dx = rb.velocity.x * dt, dy = rb.velocity.y * dt;
            if (!rb.isKinematic)
            {
                List<Bounds> own = all.Where(c => !c.isTrigger && c.Body == rb).Select(c => c.Shape()).ToList();
                List<Bounds> solid = all.Where(c => !c.isTrigger && c.Body != rb).Select(c => c.Shape()).ToList();
                float sx = Sweep(own, solid, dx, 0);
                if (sx != dx) rb.velocity.x = 0f;
                own = own.Select(b => new Bounds(b.center + new Vector3(sx, 0, 0), b.size)).ToList();
                float sy = Sweep(own, solid, dy, 1);
                if (sy != dy) rb.velocity.y = 0f;
                dx = sx; dy = sy;
            }
            rb.transform.position += new Vector3(dx, dy, 0);
        }

        // How far the boxes `own` can move by d along one axis (0 = x, 1 = y) before meeting a solid box.
        static float Sweep(List<Bounds> own, List<Bounds> solid, float d, int axis)
        {
            if (d == 0f) return 0f;
            int other = 1 - axis;
            foreach (Bounds a in own)
                foreach (Bounds s in solid)
                {
                    if (!(At(a.min, other) < At(s.max, other) - Eps && At(a.max, other) > At(s.min, other) + Eps)) continue;
                    float aMin = At(a.min, axis), aMax = At(a.max, axis), sMin = At(s.min, axis), sMax = At(s.max, axis);
                    if (d > 0 && aMax <= sMin + Eps && aMax + d > sMin) d = Math.Min(d, sMin - aMax);
                    if (d < 0 && aMin >= sMax - Eps && aMin + d < sMax) d = Math.Max(d, sMax - aMin);
                }
            return d;
        }

        static float At(Vector3 v, int axis) => axis == 0 ? v.x : v.y;

        static void Contacts(List<Collider2D> cols)
        {
            List<Bounds> bounds = cols.Select(c => c.Shape()).ToList();
            List<Rigidbody2D> bodies = cols.Select(c => c.Body).ToList();
            var now = new Dictionary<(int, int, bool), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody2D ri = bodies[i], rj = bodies[j];
                    if (ri == rj) continue; // no body on either side, or one body's own colliders
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    // As Unity: a collision needs a dynamic body on one side; a trigger any body.
                    if (!trigger && !(ri && !ri.isKinematic) && !(rj && !rj.isKinematic)) continue;
                    if (!Touch(cols[i], bounds[i], cols[j], bounds[j], trigger ? 0f : ContactSlop)) continue;
                    Collider2D a = cols[i], b = cols[j];
                    if (a.GetInstanceID() > b.GetInstanceID()) (a, b) = (b, a);
                    now[(a.GetInstanceID(), b.GetInstanceID(), trigger)] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var p in now)
                Notify(p.Value.a, p.Value.b, p.Key.Item3, before.ContainsKey(p.Key) ? "Stay2D" : "Enter2D");
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) Notify(p.Value.a, p.Value.b, p.Key.Item3, "Exit2D");
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(a, message, trigger ? (object)b : new Collision2D { other = b });
            Deliver(b, message, trigger ? (object)a : new Collision2D { other = a });
        }

        // To the collider's object and, when the collider sits on a child, to its rigidbody's object too.
        static void Deliver(Collider2D c, string message, object arg)
        {
            Send(c.gameObject, message, arg);
            Rigidbody2D rb = c.gameObject ? c.Body : null;
            if (rb && rb.gameObject != c.gameObject) Send(rb.gameObject, message, arg);
        }

        // As Unity: scripts that are switched off still get contact and mouse messages, so they can switch themselves on.
        static void Send(GameObject g, string message, params object[] args)
        {
            if (!g || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
                if (c is MonoBehaviour mb && mb && mb.awoken && g.activeInHierarchy) Host.Send(mb, message, args);
        }

        // OnMouseDown on the collider under the pointer (the one nearest the camera) when button 0 goes down.
        static void MouseDown()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D top = ByDepth(Colliders().Where(c => InMask(c, DefaultRaycastLayers) && TouchesBox(c, c.Shape(), p, p, 0f))).FirstOrDefault();
            if (top != null) Send(top.gameObject, "OnMouseDown");
        }
    }
}
