// Stand-in of UnityEngine.EventSystems.EventSystem: the current event system and its selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        GameObject m_CurrentSelected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        void OnDisable()
        {
            if (current == this)
            {
                // Unlike Unity, no other enabled EventSystem takes over as current.
                current = null;
            }
        }
    }
}
