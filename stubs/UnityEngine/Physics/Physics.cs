// Stand-in of UnityEngine.Physics: the scene has no physics world, so every query hits nothing.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }
    }
}
