// Stand-in of UnityEngine.UI.GridLayoutGroup: the grid's cell size, spacing and column count (nothing is laid out).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; }

        public int constraintCount { get; set; } = 2;
    }
}
