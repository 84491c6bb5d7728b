/*
 * Shows the leader's armor parts, with each part's level or a green upgrade notice, plus an
 * upgrade marker. InitDate copies the leader's defend models into a dictionary. UpdateData sends
 * each part's enum value and level to UpdatePartData, which finds the inspector row with the
 * matching PartType and skips parts that have none.
 */
using System.Collections.Generic;
using UnityEngine;


public class HwdPlayerParts : MonoBehaviour
{
    [System.Serializable] public class UIPartsInfoItem
    {
        public int PartType;
        public UnityEngine.UI.Text Text_Level;
        public UnityEngine.UI.Image Image_CanUpgrade;
    }
    #region 界面信息
    public List<UIPartsInfoItem> UIPartsInfoItemList = new List<UIPartsInfoItem>();

    #endregion
    Dictionary<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel> playerdefend = new Dictionary<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel>();

    public void InitDate()
    {
        // Cleared first because Dictionary.Add throws on a repeated key, so calling InitDate again
        // would otherwise fail.
        playerdefend.Clear();
        foreach (var _defendmodel in MelvaLio.Bll.PlayerDefendBll.GetLeaderAllDefendDic())
        {
            playerdefend.Add(_defendmodel.Key, _defendmodel.Value);
        }
        UpdateData(playerdefend);
    }

    void UpdateData(Dictionary<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel> componentleveldic)
    {
       
        foreach (KeyValuePair<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel> item in componentleveldic)
        {
            UpdatePartData((int)item.Key, item.Value.Level);
        }
    }

    void UpdatePartData(int type, int componentlevel)
    {
        UIPartsInfoItem _UIPartsInfoItem = UIPartsInfoItemList.Find(i => i.PartType == type);
        if (_UIPartsInfoItem == null)
        {
            return;
        }

        if (_UIPartsInfoItem.Text_Level)
        {
            _UIPartsInfoItem.Text_Level.text = string.Format("等级:{0}", componentlevel);
        }

        //在此处判断是否可以升级
        bool _canUpdate = MelvaLio.Bll.PlayerDefendBll.CheckCanUpgradeLeaderDefend((MelvaLio.Model.DefendTypeEnum)type).IsSuccess;

        // When the part can be upgraded, this replaces the level text written above, so the label
        // shows the green rich-text notice instead of the level number; the color tag renders only
        // if the Text has rich text enabled.
        if (_canUpdate)
        {
            if (_UIPartsInfoItem.Text_Level)
            {
                _UIPartsInfoItem.Text_Level.text = string.Format("<color=#30e300>可升级</color>", componentlevel);
            }
        }

        if (_UIPartsInfoItem.Image_CanUpgrade)
        {
            // The marker's GameObject is shown exactly when the upgrade check succeeds and hidden
            // otherwise.
            _UIPartsInfoItem.Image_CanUpgrade.gameObject.SetActive(_canUpdate);
        }
        //技师界面得到所有材料及相关性息
        Dictionary<int, int> _upGrageDic = MelvaLio.Bll.PlayerDefendBll.GetLeaderDefendUpgradeLevelMatCost((MelvaLio.Model.DefendTypeEnum)type, componentlevel + 1);
        List<int> _matIdlist = new List<int>();
        int _num = 0;
        foreach (var item in _upGrageDic.Keys)
        {
            _matIdlist.Add(item);
        }
    }


}
