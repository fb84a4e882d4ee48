// Stand-in for UnityEngine.UI's layout components (Unity is not available here): ScrollRect, GridLayoutGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour
    {
        RectOffset margins = new RectOffset();
        public RectOffset padding { get { return margins; } }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }
}
