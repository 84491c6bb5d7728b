// Stand-in of UnityEngine.UI.HorizontalLayoutGroup: a row whose preferred width is that of its active children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float preferredWidth
        {
            get
            {
                // Sums child widths only; Unity also adds padding and spacing.
                float width = 0f;
                foreach (Transform child in transform)
                {
                    if (!child.gameObject.activeSelf)
                    {
                        continue;
                    }
                    Text text = child.GetComponent<Text>();
                    width += text != null ? text.preferredWidth : ((RectTransform)child).sizeDelta.x;
                }
                return width;
            }
        }
    }
}
