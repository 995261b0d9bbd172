// Stand-in for Unity's Rigidbody2D, ForceMode2D and RigidbodyConstraints2D: each fixed step a non-kinematic body
// gains gravity x gravityScale and its forces over mass, loses speed to linear drag and, resting on a solid, to its
// friction; then it moves its object by velocity. Physics2D holds it up on solid tops.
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
        [System.NonSerialized] internal Collider2D ground;   // the solid it rests on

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
            if (!isKinematic)
            {
                float g = Physics2D.gravity.y * gravityScale;
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                velocity *= 1f / (1f + dt * drag);
                // Unity's default friction is 0.4
                if (ground != null)
                    velocity.x = Mathf.MoveTowards(velocity.x, 0f, (ground.sharedMaterial != null ? ground.sharedMaterial.friction : 0.4f) * Mathf.Abs(g) * dt);
            }
            force = new Vector2(0f, 0f);
            Vector3 p = transform.position;
            if (moveTo.HasValue) transform.position = new Vector3(moveTo.Value.x, moveTo.Value.y, p.z);
            else if (velocity.x != 0f || velocity.y != 0f) transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            moveTo = null;
        }
    }
}
