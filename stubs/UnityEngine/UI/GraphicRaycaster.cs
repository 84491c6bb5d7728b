// Stand-in of UnityEngine.UI.GraphicRaycaster: a canvas's pointer hit-testing, which scripts switch on and off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
