// One prop of the battle-prepare shop list: its name, cost, the player's count and whether it is carried.
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;

public class PropItem : MonoBehaviour
{
    [System.Serializable]
    public class UIPropItem
    {
        public Text Text_PropNumber;
        public Text Text_PropSoldCost;
        public Button Button_Buy;
        public GameObject Obj_Used;
        public bool IsUsed;
    }

    public UIPropItem uiPropItem;
    public bool islock;

    /// <summary>
    /// Names the object after the prop's matId, fills in the owned count, then reapplies the stored
    /// IsUsed flag so Obj_Used matches it.
    /// </summary>
    public void InitData(Parameters prop)
    {
        int propid = prop.GetInt("matId");
        gameObject.name = string.Format("Prop_{0}", propid);
        UpdateNumber(propid);
        UpdateData(uiPropItem.IsUsed);
    }

    public void UpdateNumber(int propid)
    {
        var model = PlayerConsumeBll.GetPlayerConsumeModel(propid);
        // A prop the player has no consume record for shows 0 instead of a count.
        uiPropItem.Text_PropNumber.text = (model == null ? 0 : model.Number).ToString();
    }

    public void UpdateData(bool isUsed)
    {
        uiPropItem.IsUsed = isUsed;
        // Obj_Used is optional; IsUsed is still stored when it is not assigned.
        if (uiPropItem.Obj_Used)
        {
            uiPropItem.Obj_Used.SetActive(isUsed);
        }
    }
}
