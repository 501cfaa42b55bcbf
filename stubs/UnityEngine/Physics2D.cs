// A stand-in for Unity's 2D physics (Unity is not rebuilt): bodies, axis-aligned box colliders and line casts.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class ConstantForce2D : Component
    {
        public Vector2 force;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => new RaycastHit2D { transform = Host.Linecast(start, end, layerMask)?.transform };
    }
}
