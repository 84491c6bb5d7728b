// Stand-in of UnityEngine.EventSystems.EventTrigger: a component that scripts look up and remove.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}
