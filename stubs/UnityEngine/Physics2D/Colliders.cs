// Stand-in for Unity's colliders (Collider2D, BoxCollider2D, CircleCollider2D, CapsuleCollider2D, PolygonCollider2D,
// EdgeCollider2D, the 3D BoxCollider) and physics materials. Every 2D collider is an axis-aligned box from its
// offset and size (or radius) and its transform's position and lossy scale; rotation counts only for raycasts.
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
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            float hx = Mathf.Abs(e.x * s.x) / 2, hy = Mathf.Abs(e.y * s.y) / 2;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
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
