// Stand-in of UnityEngine.UI.LayoutElement: the size a layout must give its object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public float minHeight { get; set; } = -1f;
    }
}
