// Stand-in of UnityEngine.Rigidbody: keeps a velocity that forces change (not while kinematic); nothing simulates it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public float mass { get; set; } = 1f;

        public bool isKinematic { get; set; }

        /// <summary>
        /// Velocity changes at once here; Unity applies added force at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * explosionForce * falloff, mode);
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }
}
