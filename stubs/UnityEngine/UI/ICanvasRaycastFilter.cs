// Stand-in of UnityEngine.ICanvasRaycastFilter: a component that tells whether a screen point hits its UI element.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
    }
}
