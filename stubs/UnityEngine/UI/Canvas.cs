// Stand-in of UnityEngine.Canvas: the sorting of a UI canvas (nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }
}
