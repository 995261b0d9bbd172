// Stand-in for Unity's Rigidbody2D, ForceMode2D and RigidbodyConstraints2D: no gravity, no collision response;
// each fixed step the body moves its object by velocity (forces and impulses change velocity over mass).
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [System.Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        Vector2 force;
        Vector2? moveTo;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void MovePosition(Vector2 position) { moveTo = position; }

        internal void Step(float dt)
        {
            if (!simulated) return;
            velocity += force / mass * dt;
            force = new Vector2(0f, 0f);
            Vector3 p = transform.position;
            if (moveTo.HasValue) transform.position = new Vector3(moveTo.Value.x, moveTo.Value.y, p.z);
            else if (velocity.x != 0f || velocity.y != 0f) transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            moveTo = null;
        }
    }
}
