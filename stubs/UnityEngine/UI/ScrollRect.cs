// Stand-in of UnityEngine.UI.ScrollRect: a scroll view that scripts switch on and off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }
}
