// Stand-in of UnityEngine.RaycastHit: what a ray query found (nothing, in this scene).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Transform m_Transform;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Transform transform
        {
            get { return m_Transform; }
        }
    }
}
