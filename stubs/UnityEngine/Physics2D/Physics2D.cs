// Stand-in for Unity's 2D physics: Physics2D (gravity, contacts, IgnoreCollision, OverlapBox, OverlapCircle,
// Raycast), Collision2D and RaycastHit2D. No full solver: each fixed step moves bodies by velocity under gravity;
// a body that falls onto the top of a solid (non-trigger) collider not its own (or, under negative gravity, rises
// into its underside) stops there, and a resting body follows the surface under it (a box turned about z is a
// ramp; a neighbour within a small step) or falls when nothing is under it; a body whose feet are sunk a little
// into a solid's top, and were not below its underside, is pushed out onto it. Sideways nothing stops a body: the
// game's doors and walls open by animations that this stand-in does not play. Then overlapping collider boxes
// get trigger / collision Enter, Stay and Exit messages. Raycast takes a box's turn about z into account, so a
// slope gives a slanted normal.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics2D
    {
        const int DefaultRaycastLayers = ~4; // Unity's default: every layer but Ignore Raycast
        const float StepHeight = 20f;        // how far a resting body follows the surface up or down in a step
        const float Slop = 0.01f;            // a resting body sinks this far into its surface, as in Box2D

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        class Contact { public Collider2D a, b; public Rigidbody2D ra, rb; public bool trigger; }
        static List<Contact> contacts = new List<Contact>();
        static readonly List<Collider2D[]> ignored = new List<Collider2D[]>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            ignored.RemoveAll(p => Same(p[0], p[1], collider1, collider2));
            if (ignore) ignored.Add(new[] { collider1, collider2 });
        }

        static bool Same(Collider2D a, Collider2D b, Collider2D c, Collider2D d)
        {
            return (ReferenceEquals(a, c) && ReferenceEquals(b, d)) || (ReferenceEquals(a, d) && ReferenceEquals(b, c));
        }

        // enabled colliders on active objects whose body is simulated, in creation order
        static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                Rigidbody2D body = c.attachedRigidbody;
                if (c.enabled && (body == null || body.simulated) && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            }
            return list;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> all = Colliders(-1);
            List<Rigidbody2D> bodies = all.ConvertAll(c => c.attachedRigidbody);
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                List<Collider2D> own = new List<Collider2D>();
                for (int i = 0; i < all.Count; i++) if (!all[i].isTrigger && ReferenceEquals(bodies[i], body)) own.Add(all[i]);
                float up = -System.Math.Sign(gravity.y * body.gravityScale);   // away from where it falls
                float feet = Feet(own, up, out _, out _);
                body.Step(dt);
                if (own.Count == 0 || !body.simulated || body.isKinematic || up == 0f) body.ground = null;
                else Land(body, own, all, bodies, up, feet);
            }

            List<Contact> now = new List<Contact>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // like Unity: a pair needs a body (not the same one); a collision needs a non-kinematic body
                    if (ra == rb || ignored.Exists(p => Same(p[0], p[1], a, b))) continue;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    a.GetBox(out Vector2 amin, out Vector2 amax);
                    b.GetBox(out Vector2 bmin, out Vector2 bmax);
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y)
                        now.Add(new Contact { a = a, b = b, ra = ra, rb = rb, trigger = trigger });
                }

            List<Contact> before = contacts;
            contacts = now;
            foreach (Contact c in now) Send(c, before.Exists(p => Matches(p, c)) ? "Stay" : "Enter");
            foreach (Contact c in before) if (!now.Exists(p => Matches(p, c))) Send(c, "Exit");
        }

        // the lowest point of the body's solid colliders along up, and their span in x (it rests on its middle)
        static float Feet(List<Collider2D> own, float up, out float x0, out float x1)
        {
            float feet = x0 = float.PositiveInfinity;
            x1 = float.NegativeInfinity;
            foreach (Collider2D c in own)
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                feet = Mathf.Min(feet, Mathf.Min(up * min.y, up * max.y));
                x0 = Mathf.Min(x0, min.x);
                x1 = Mathf.Max(x1, max.x);
            }
            return feet;
        }

        // holds the body on the highest solid surface it fell onto this step, or, resting, on one within a step of
        // its feet or on its own surface while that is within its height (a collider grown downward stands on it)
        static void Land(Rigidbody2D body, List<Collider2D> own, List<Collider2D> all, List<Rigidbody2D> bodies, float up, float before)
        {
            float after = Feet(own, up, out float x0, out float x1), head = -Feet(own, -up, out _, out _), top = float.NegativeInfinity;
            float x = (x0 + x1) / 2f;   // it rests on its middle
            bool rising = up * body.velocity.y > 0f, resting = body.ground != null && !rising;
            Collider2D best = null;
            for (int i = 0; i < all.Count; i++)
            {
                Collider2D c = all[i];
                if (c.isTrigger || ReferenceEquals(bodies[i], body) || own.Exists(o => ignored.Exists(p => Same(p[0], p[1], o, c)))) continue;
                float? h = c.Top(x, up);
                if (h == null || h.Value < after - (resting ? StepHeight : 0f) || h.Value <= top) continue;
                // feet sunk a little into its top (not below its underside) are pushed out, as Unity's solver does
                bool sunk = resting || -c.Top(x, -up).Value <= before;
                if (h.Value > before + (sunk ? StepHeight : 1e-3f) && !(resting && ReferenceEquals(c, body.ground) && h.Value <= head)) continue;
                top = h.Value;
                best = c;
            }
            // a rising body leaves its ground, but is still pushed out of one it is sunk in
            body.ground = rising ? null : best;
            if (best == null || (rising && top - Slop <= after)) return;
            Vector3 p = body.transform.position;
            body.transform.position = new Vector3(p.x, p.y + (top - Slop - after) * up, p.z);
            // as in Unity, whose solver has the contact from the step after the landing one: the landing frame
            // still shows the speed it fell at
            if (resting) body.velocity = new Vector2(body.velocity.x, 0f);
        }

        static bool Matches(Contact p, Contact c)
        {
            return ReferenceEquals(p.a, c.a) && ReferenceEquals(p.b, c.b) && p.trigger == c.trigger;
        }

        static void Send(Contact c, string phase)
        {
            string method = (c.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(c.a, c.ra, method, c.trigger ? (object)c.b : new Collision2D { collider = c.b, rigidbody = c.rb });
            Deliver(c.b, c.rb, method, c.trigger ? (object)c.a : new Collision2D { collider = c.a, rigidbody = c.ra });
        }

        // to the collider's object and, if different, its body's object
        static void Deliver(Collider2D c, Rigidbody2D body, string method, object arg)
        {
            if (c == null || !c.gameObject.activeInHierarchy) return;
            c.gameObject.Dispatch(method, arg);
            if (body != null && body.gameObject != c.gameObject) body.gameObject.Dispatch(method, arg);
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Colliders(layerMask))
                if (c.Overlaps(point - size / 2f, point + size / 2f)) return c;
            return null;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                float dx = Mathf.Max(Mathf.Max(min.x - point.x, point.x - max.x), 0f);
                float dy = Mathf.Max(Mathf.Max(min.y - point.y, point.y - max.y), 0f);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0f) return best;
            Vector2 d = new Vector2(direction.x / len, direction.y / len);
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                // the ray in the frame of the box turned about z (a slope), then the hit's normal back
                float a = -c.transform.eulerAngles.z * Mathf.Deg2Rad;
                Vector2 centre = (min + max) / 2f, o = Turn(origin - centre, a) + centre, dl = Turn(d, a);
                // starting inside a box hits it at distance 0, normal against the ray
                float near = 0f, far = distance;
                Vector2 normal = new Vector2(-dl.x, -dl.y);
                if (!Slab(o.x, dl.x, min.x, max.x, ref near, ref far, ref normal, new Vector2(-Mathf.Sign(dl.x), 0f))) continue;
                if (!Slab(o.y, dl.y, min.y, max.y, ref near, ref far, ref normal, new Vector2(0f, -Mathf.Sign(dl.y)))) continue;
                if (best.collider != null && near >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = near, normal = Turn(normal, -a), point = new Vector2(origin.x + d.x * near, origin.y + d.y * near) };
            }
            return best;
        }

        internal static Vector2 Turn(Vector2 v, float a)
        {
            float c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far, ref Vector2 normal, Vector2 face)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > near) { near = t1; normal = face; }
            if (t2 < far) far = t2;
            return near <= far;
        }
    }

    public class Collision2D
    {
        internal Rigidbody2D rigidbody;
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
