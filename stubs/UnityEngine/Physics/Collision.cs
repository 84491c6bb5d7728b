// Stand-in of UnityEngine.Collision: what OnCollisionEnter receives, the object that was hit.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; private set; }
    }
}
