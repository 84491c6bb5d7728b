/*
 * Shows one body part's name and level in a list entry.
 */
using System;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPartItem : MonoBehaviour
{

    [Serializable]
    public class UIPlayerPartItem
    {
        public Text Text_Name;
        public Text Text_Level;
        public Image Image_Icon;
    }

    public UIPlayerPartItem uiPlayerPartItem;
    private Parameters componentInfo;

    /// <summary>
    /// Renames the entry to "Part_" plus the id and resets scale and local position, so a newly
    /// parented entry sits at its parent's origin at unit scale. The name comes from the
    /// DefendComponen material table, looked up by matId, and level 3 is shown as "Lv.3".
    /// </summary>
    public void UpdateData(int matId, int level)
    {
        RectTransform temp = transform.GetComponent<RectTransform>();
        temp.name = string.Format("Part_{0}", matId);
        temp.localScale = Vector3.one;
        temp.localPosition = Vector3.zero;
        
        componentInfo = PlayerData.Instance.GetField(MaterialsTypeEnum.DefendComponen, matId);
        if (uiPlayerPartItem.Text_Name)
        {
            uiPlayerPartItem.Text_Name.text = componentInfo.GetUtfString("name");
        }
        if (uiPlayerPartItem.Text_Level)
        {
            uiPlayerPartItem.Text_Level.text = string.Format("Lv.{0}", level);
        }
    }

    public void OnClick_UpgradePlayerPart()
    {

    }
}
