/*
 * Floating info label for one AI. InitData caches its RectTransform and child widgets and writes
 * the ID and starting values. UpdateData then moves the label over the AI each frame and refreshes
 * the health bar, the percentage and the action text. UpdateData does nothing until InitData has
 * run, because it checks the cached RectTransform first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAIInfo : MonoBehaviour
{
    RectTransform rectTran;

    Text text_Name;
    Text text_BloodRate;
    Text text_Action;
    Slider slider_Blood;

    public void InitData(string name)
    {
        rectTran = transform.GetComponent<RectTransform>();
        // The children must be named exactly Text_Name, Text_BloodRate and Text_Action; the slider
        // is the first Slider found in this object or its children.
        text_Name = transform.FindChild("Text_Name").GetComponent<Text>();
        text_BloodRate = transform.FindChild("Text_BloodRate").GetComponent<Text>();
        text_Action = transform.FindChild("Text_Action").GetComponent<Text>();
        slider_Blood = transform.GetComponentInChildren<Slider>();
        if (text_Name)
        {
            text_Name.text = string.Format("ID:{0}", name);
        }
        if (text_BloodRate)
        {
            text_BloodRate.text = "100%";
        }
        if (text_Action)
        {
            text_Action.text = string.Empty;
        }
    }

    public void UpdateData(Transform focusTran, float nowblood, float maxblood, string actionname)
    {
        Vector3 uiPositon = Camera.main.WorldToViewportPoint(focusTran.transform.position);

        if (rectTran != null)
        {
            // Viewport coordinates run from 0 to 1, so scaling by screen size gives pixels:
            // viewport (0.5, 0.25) on a 1920×1080 screen puts the label at (960, 270).
            rectTran.position = new Vector3(uiPositon.x * Screen.width, uiPositon.y * Screen.height, 0f);
            slider_Blood.value = nowblood / maxblood;
            // The int cast truncates, so 99.9 health out of 100 shows as "99%".
            text_BloodRate.text = string.Format("{0}%", (int)(nowblood / maxblood * 100));
            text_Action.text = actionname;
        }
    }
}
