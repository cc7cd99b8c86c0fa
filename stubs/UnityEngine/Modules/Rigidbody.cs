// Stand-in for Unity's Rigidbody (UnityEngine, PhysicsModule): velocity and gravity, moved by Physics each fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }
}
