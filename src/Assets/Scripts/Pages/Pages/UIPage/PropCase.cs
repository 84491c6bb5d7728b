// One of the three prop slots carried into battle: the prop in it (-1 when empty) and how many.
using UnityEngine;
using UnityEngine.UI;

public class PropCase : MonoBehaviour
{
    public Image Image_Icon;
    public Text Text_Number;
    public int PropId = -1;

    public void InitData(int caseid, int propid)
    {
        gameObject.name = string.Format("PropCase_{0}", caseid);
        // A null count clears the number text instead of showing "0".
        UpdateData(propid, null);
    }

    public void UpdateData(int propid, int? number)
    {
        PropId = propid;
        if (Image_Icon)
        {
            // The icon is hidden only for -1, the empty-slot marker.
            Image_Icon.gameObject.SetActive(propid != -1);
        }
        if (Text_Number)
        {
            Text_Number.text = number.HasValue ? number.Value.ToString() : string.Empty;
        }
    }
}
