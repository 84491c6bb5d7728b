// Stand-in of UnityEngine.RectTransformUtility: the screen point of a world position seen by a camera.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            Vector3 p = cam != null ? cam.WorldToScreenPoint(worldPoint) : worldPoint;
            return new Vector2(p.x, p.y);
        }
    }
}
