// Stand-in of UnityEngine.UI.Graphic: a drawable UI element's colour and material (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public Material material { get; set; }
    }
}
