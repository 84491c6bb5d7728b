// Stand-in of UnityEngine.Event (the immediate-mode GUI's input event): no GUI pass runs here, so current stays null unless set.
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }

        public Vector2 mousePosition { get; set; }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1
    }
}
