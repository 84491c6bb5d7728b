// Stand-in of UnityEngine.Collider: a shape that can be switched on and off; nothing collides with it.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
}
