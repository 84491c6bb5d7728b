/*
 * Shows one title and content block and records its size in Rect_w_h so the item manager can stack
 * blocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class NorlaroActivityData : MonoBehaviour {
    public Vector2 Rect_w_h;
    public Text TitleName;
    public Text ContentText;
    public RectTransform TitleFrameRect;
    public RectTransform ContentRect;
    public NorlaroContent iContent;


    public void UpdateData(string tTitleName, string tContentText)
    {
        iContent.TitleName = tTitleName;
        iContent.Content = tContentText;
        TitleName.text = tTitleName;
        ContentText.text = tContentText;
        // A ContentSizeFitter is added and layout is forced at once so ContentRect reflects the
        // new text before it is measured; height is title frame plus content, e.g. 40 + 120 = 160.
        ContentSizeFitter Conteze = ContentText.gameObject.AddComponent<ContentSizeFitter>();
        Conteze.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        Conteze.SetLayoutVertical();
        Conteze.SetLayoutHorizontal();
        Rect_w_h.x = ContentRect.sizeDelta.x;
        Rect_w_h.y = TitleFrameRect.sizeDelta.y + ContentRect.sizeDelta.y;
    }
}
