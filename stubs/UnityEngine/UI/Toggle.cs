// Stand-in of UnityEngine.UI.Toggle: an on/off control that raises onValueChanged and keeps its group's one-on rule.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;
        ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged;
        int m_OnValueChangedOwner;

        public ToggleEvent onValueChanged
        {
            get { return OwnEvent(ref m_OnValueChanged, ref m_OnValueChangedOwner); }
            set { m_OnValueChanged = value; m_OnValueChangedOwner = GetInstanceID(); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive())
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (m_Group != null && IsActive())
                {
                    // Switching off is undone when no toggle in the group stays on; unlike Unity,
                    // this check ignores allowSwitchOff, which lets a group go all off.
                    if (!m_IsOn && !m_Group.AnyTogglesOn())
                    {
                        m_IsOn = true;
                        return;
                    }
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
