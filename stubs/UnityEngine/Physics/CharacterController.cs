// Stand-in of UnityEngine.CharacterController: moves its transform as asked; with no ground in the scene it is never grounded.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }
}
