// Stand-in for the Unity engine's 2D physics: bodies move by their velocity, boxes that start to
// overlap are reported (Engine.StepPhysics); nothing blocks or bounces.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    /// <summary>A box of the given size, scaled by its object's world scale, around its position.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = Vector3.Scale(transform.lossyScale, size);
            Vector3 b = Vector3.Scale(other.transform.lossyScale, other.size);
            Vector3 d = transform.position - other.transform.position;
            return System.Math.Abs(d.x) * 2f < a.x + b.x && System.Math.Abs(d.y) * 2f < a.y + b.y;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
