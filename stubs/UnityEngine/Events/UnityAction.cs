// Stand-in of UnityEngine.Events.UnityAction and UnityAction<T0>: the listener delegates of UnityEvent.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
