// Stand-in of UnityEngine.RectTransform: a Transform with the UI layout values (every GameObject here has one).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            // Ignores anchors and parent size, unlike Unity, where stretched anchors widen rect.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
