// Stand-in for Unity's engine, written for this project from how its scripts call it (not Unity's code).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }
}
