// Stand-in of UnityEngine.EventSystems.UIBehaviour: the base of the UI components.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        // Listeners added at run time belong to this component: a copy made by Instantiate starts with a fresh event.
        internal T OwnEvent<T>(ref T evt, ref int owner) where T : new()
        {
            if (owner != GetInstanceID())
            {
                evt = new T();
                owner = GetInstanceID();
            }
            return evt;
        }
    }
}
