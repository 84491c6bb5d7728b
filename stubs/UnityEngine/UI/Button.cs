// Stand-in of UnityEngine.UI.Button: onClick holds the click listeners (a click is onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick;
        int m_OnClickOwner;

        public ButtonClickedEvent onClick
        {
            get { return OwnEvent(ref m_OnClick, ref m_OnClickOwner); }
            set { m_OnClick = value; m_OnClickOwner = GetInstanceID(); }
        }
    }
}
