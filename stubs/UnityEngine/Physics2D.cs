// Stand-in for the Unity engine: the plain 2D physics parts (Rigidbody2D, Collider2D,
// BoxCollider2D, Collision2D), written from the game's calls to them. EngineHost steps them.
namespace UnityEngine
{
    /// <summary>Each physics step: velocity gains gravity (0, -9.81) x gravityScale and the
    /// forces added, over mass; then the object moves by it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        /// <summary>Applied over the next physics step.</summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    /// <summary>An axis-aligned box; contacts begin when boxes overlap or touch.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>Size and offset scaled by the object's world scale.</summary>
        public override Bounds bounds {
            get {
                Vector3 scale = transform.lossyScale;
                Vector3 position = transform.position;
                var center = new Vector3(position.x + offset.x * scale.x, position.y + offset.y * scale.y, position.z);
                return new Bounds(center, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0));
            }
        }
    }

    /// <summary>What OnCollisionEnter2D gets: the other side.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }
}
