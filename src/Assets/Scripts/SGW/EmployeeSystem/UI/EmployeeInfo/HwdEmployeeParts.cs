/*
 * Shows each armor part's level and an upgrade marker for the employee whose id is in
 * UICommonPageData.CurrentCompare_EmployeeId. InitData copies that employee's defend models into a
 * dictionary. UpdateData then passes each part's enum value and level to UpdatePartData, which
 * writes into the inspector row whose PartType matches and skips parts that have no row.
 */
using System.Collections.Generic;
using UnityEngine;


public class HwdEmployeeParts : MonoBehaviour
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
    Dictionary<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel> playeremployeedefend = new Dictionary<MelvaLio.Model.DefendTypeEnum, MelvaLio.Model.PlayerDefendModel>();

    public void InitData()
    {
        // Cleared first because Dictionary.Add throws on a key that is already present, so a
        // second InitData call would fail without it.
        playeremployeedefend.Clear();
       
        //刷新佣兵装甲
        long _playerEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;

        foreach (var _defendmodel in MelvaLio.Bll.PlayerDefendBll.GetEmployeeAllDefendDic(_playerEmployeeId))
        {
            playeremployeedefend.Add(_defendmodel.Key, _defendmodel.Value);
        }
            UpdateData(playeremployeedefend);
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
        // Find returns the first row with this PartType, so if a type appears twice in the list,
        // the later rows are never updated.
        UIPartsInfoItem _UIPartsInfoItem = UIPartsInfoItemList.Find(i => i.PartType == type);
        if (_UIPartsInfoItem == null)
        {
            return;
        }

        // Unity's object truth test skips references that are unassigned or destroyed, so a row
        // may leave either widget empty.
        if (_UIPartsInfoItem.Text_Level)
        {
            _UIPartsInfoItem.Text_Level.text = string.Format("等级:{0}", componentlevel);
        }

        long _playerId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        //在此处判断是否可以升级
        bool _canUpdate = MelvaLio.Bll.PlayerDefendBll.CheckCanUpgradeEmployeeDefend(_playerId, (MelvaLio.Model.DefendTypeEnum)type).IsSuccess;

        if (_UIPartsInfoItem.Image_CanUpgrade)
        {
            _UIPartsInfoItem.Image_CanUpgrade.gameObject.SetActive(_canUpdate);
        }
    }


}
