// Stand-in of UnityEngine.UI.ToggleGroup: of the active toggles in the group, one is on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        IEnumerable<Toggle> Toggles()
        {
            return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive());
        }

        internal bool AnyTogglesOn()
        {
            return Toggles().Any(t => t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles().ToList())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }
    }
}
