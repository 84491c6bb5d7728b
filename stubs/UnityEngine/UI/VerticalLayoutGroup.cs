// Stand-in of UnityEngine.UI.VerticalLayoutGroup: a column layout that scripts switch on and off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
