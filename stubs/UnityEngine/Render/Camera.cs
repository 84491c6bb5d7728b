// Stand-in of UnityEngine.Camera: a perspective projection from the camera's Transform onto the Screen; draws nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera tagged "MainCamera" in the scene.
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        float TanHalfFov
        {
            get { return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        // x, y in 0..1 across the view; z the distance along the camera's forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = local.z * TanHalfFov;
            return new Vector3(0.5f + 0.5f * local.x / (h * Aspect), 0.5f + 0.5f * local.y / h, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // The ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = ViewDirection(position.x / Screen.width, position.y / Screen.height);
            Vector3 origin = transform.position + transform.rotation * (local * nearClipPlane);
            return new Ray(origin, transform.rotation * local);
        }

        // The camera-space direction through a viewport point, with z = 1.
        Vector3 ViewDirection(float vx, float vy)
        {
            float h = TanHalfFov;
            return new Vector3((2f * vx - 1f) * h * Aspect, (2f * vy - 1f) * h, 1f);
        }
    }
}
