// Stand-in of UnityEngine.EventSystems.PointerEventData: the data passed to the pointer handlers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>
        /// The event system is dropped; Unity keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
