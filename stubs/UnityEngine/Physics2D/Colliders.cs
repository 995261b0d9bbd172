// Stand-in for Unity's colliders (Collider2D, BoxCollider2D, CircleCollider2D, CapsuleCollider2D, PolygonCollider2D,
// EdgeCollider2D, the 3D BoxCollider) and physics materials. Every 2D collider is an axis-aligned box from its
// offset (turned with its transform about z) and size (or radius) and its transform's position and lossy scale; the
// box's own turn about z counts for raycasts, OverlapBox and the surface a body rests on (a turned box is a ramp).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // polygon: a unit box; edge: Unity's default edge from (-0.5, 0) to (0.5, 0)
        internal virtual Vector2 Extent { get { return new Vector2(1f, 1f); } }

        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector2 e = Extent;
            // the offset is local: it turns with the transform about z
            Vector2 o = Physics2D.Turn(new Vector2(offset.x * s.x, offset.y * s.y), transform.eulerAngles.z * Mathf.Deg2Rad);
            float cx = p.x + o.x, cy = p.y + o.y;
            float hx = Mathf.Abs(e.x * s.x) / 2, hy = Mathf.Abs(e.y * s.y) / 2;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
        }

        // the box's corners, turned about z around its centre
        internal Vector2[] Corners()
        {
            GetBox(out Vector2 min, out Vector2 max);
            Vector2 c = (min + max) / 2f;
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            Vector2[] p = new Vector2[4];
            for (int i = 0; i < 4; i++)
                p[i] = c + Physics2D.Turn(new Vector2(i == 1 || i == 2 ? max.x : min.x, i >= 2 ? max.y : min.y) - c, a);
            return p;
        }

        // the height of the turned box's top at x, measured along up (1, or -1 for its underside); null off the box
        internal float? Top(float x, float up)
        {
            Vector2[] p = Corners();
            float? top = null;
            for (int i = 0; i < 4; i++)
            {
                Vector2 s = p[i], e = p[(i + 1) % 4];
                if (x < Mathf.Min(s.x, e.x) || x > Mathf.Max(s.x, e.x)) continue;
                float y = e.x == s.x ? Mathf.Max(up * s.y, up * e.y) : up * (s.y + (e.y - s.y) * (x - s.x) / (e.x - s.x));
                if (top == null || y > top) top = y;
            }
            return top;
        }

        // whether the turned box overlaps an upright one (separating axes: the upright box's and the turned one's)
        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2[] p = Corners(), q = { min, new Vector2(max.x, min.y), max, new Vector2(min.x, max.y) };
            foreach (Vector2 axis in new[] { new Vector2(1f, 0f), new Vector2(0f, 1f), p[1] - p[0], p[3] - p[0] })
            {
                float p0 = float.PositiveInfinity, p1 = float.NegativeInfinity, q0 = float.PositiveInfinity, q1 = float.NegativeInfinity;
                for (int i = 0; i < 4; i++)
                {
                    float a = p[i].x * axis.x + p[i].y * axis.y, b = q[i].x * axis.x + q[i].y * axis.y;
                    p0 = Mathf.Min(p0, a); p1 = Mathf.Max(p1, a); q0 = Mathf.Min(q0, b); q1 = Mathf.Max(q1, b);
                }
                if (p1 < q0 || q1 < p0) return false;
            }
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 Extent { get { return size; } }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        internal override Vector2 Extent { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extent { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public class PolygonCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D
    {
        internal override Vector2 Extent { get { return new Vector2(1f, 0f); } }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public class PhysicMaterial : Object { }
}
