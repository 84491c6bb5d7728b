// Stand-in of UnityEngine.UI.ContentSizeFitter: sizes its rect to the preferred size of the Text beside it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode verticalFit { get; set; }

        public void SetLayoutHorizontal()
        {
            // The horizontal fit is left unconstrained.
        }

        public void SetLayoutVertical()
        {
            Text text = GetComponent<Text>();
            if (verticalFit == FitMode.Unconstrained || text == null)
            {
                return;
            }
            RectTransform rect = (RectTransform)transform;
            float height = verticalFit == FitMode.PreferredSize ? text.preferredHeight : 0f;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
        }
    }
}
