// Stand-in of UnityEngine.UI.CanvasScaler: the reference resolution the UI was made for and the width/height match.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

        public float matchWidthOrHeight { get; set; }
    }
}
