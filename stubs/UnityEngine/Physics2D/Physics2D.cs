// Stand-in for Unity's 2D physics: Physics2D (contacts, IgnoreCollision, OverlapBox, OverlapCircle, Raycast),
// Collision2D and RaycastHit2D. No solver: each fixed step moves bodies by velocity, then finds overlapping
// collider boxes and sends trigger / collision Enter, Stay and Exit messages. Raycast alone takes a box's turn
// about z into account, so a slope gives a slanted normal.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics2D
    {
        const int DefaultRaycastLayers = ~4; // Unity's default: every layer but Ignore Raycast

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
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);

            List<Collider2D> all = Colliders(-1);
            List<Contact> now = new List<Contact>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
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
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                if (min.x <= point.x + size.x / 2 && point.x - size.x / 2 <= max.x && min.y <= point.y + size.y / 2 && point.y - size.y / 2 <= max.y) return c;
            }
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

        static Vector2 Turn(Vector2 v, float a)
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
