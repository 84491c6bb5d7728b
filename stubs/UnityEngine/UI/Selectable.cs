// Stand-in of UnityEngine.UI.Selectable: the base of the controls, with interactable and the graphic it tints.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public Graphic targetGraphic { get; set; }
    }
}
