/*
 * Fills a panel of defence-part rows from PlayerDefendBll, either for the leader or for the
 * employee whose id is held in UICommonPageData. InitData picks the mode and copies the BLL's
 * part-to-level dictionary into a cached field. It then passes that dictionary to UpdateData,
 * which calls UpdatePartData once per part type. UpdatePartData finds the row whose PartType
 * matches, relabels it through UpdateSpecialItem, writes the current and next level, toggles the
 * upgrade marker and fills the cost slots for the next level. partInfoType, set by InitData,
 * steers every later branch, so InitData must run before UpdateData is called directly.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class PlayerPartsInfoItem : MonoBehaviour
{
    /// <summary>
    /// One inspector-configured row; its Text and Image references may be left unassigned, and most
    /// uses test them before touching them.
    /// </summary>
    [Serializable]
    public class UIPartsInfoItem
    {
        public string PartName;
        /// <summary>
        /// Holds the integer value of a DefendTypeEnum member and is the key UpdatePartData matches
        /// on; a row whose value matches no returned part is never refreshed.
        /// </summary>
        public int PartType;
        /// <summary>
        /// 名称
        /// </summary>
        public Text Text_Name;
        /// <summary>
        /// 数值名称
        /// </summary>
        public Text Text_Value_Name;
        /// <summary>
        /// 增加数值
        /// </summary>
        public Text Text_Add_Value;
        /// <summary>
        /// 等级
        /// </summary>
        public Text Text_Level;
        /// <summary>
        /// 增加等级
        /// </summary>
        public Text Text_Add_Level;
        /// <summary>
        /// 可以升级
        /// </summary>
        public Image Image_CanUpgrade;
        /// <summary>
        /// 组件集合
        /// </summary>
        public List<UpgradeComponentItem> ComponentList = new List<UpgradeComponentItem>();
    }
    /// <summary>
    /// Reset by InitData and set to true by UpdatePartData when a leader part can be upgraded; only
    /// the Player branch ever sets it, so after an Employee InitData it stays false.
    /// </summary>
    private bool isAnyOneCanupgrade = false;
    public enum PartPage
    {
        BigPage,
        SmallPage
    }
    public enum PartInfoType
    {
        Player,
        Employee
    }
    public PartPage NowPage;
    public PartInfoType partInfoType;

    /// <summary>
    /// Rows are looked up with List.Find, so if two rows share a PartType only the first one is
    /// refreshed.
    /// </summary>
    public List<UIPartsInfoItem> UIPartsInfoItemList = new List<UIPartsInfoItem>();
    /// <summary>
    /// 玩家防御
    /// </summary>
    Dictionary<DefendTypeEnum, PlayerDefendModel> playerdefend = new Dictionary<DefendTypeEnum, PlayerDefendModel>();
    /// <summary>
    /// Employee-mode cache; like playerdefend it is cleared before refilling, so repeated InitData
    /// calls don't hit duplicate-key exceptions from Dictionary.Add.
    /// </summary>
    Dictionary<DefendTypeEnum, PlayerDefendModel> playeremployeedefend = new Dictionary<DefendTypeEnum, PlayerDefendModel>();

    /// <summary>
    /// 是否有升级
    /// </summary>
    /// <returns></returns>
    public bool CanUpGrade()
    {
        return isAnyOneCanupgrade;
    }
    public void InitData(PartInfoType type)
    {
        partInfoType = type;
        // Cleared before the rows are refreshed so CanUpGrade reflects only this pass.
        isAnyOneCanupgrade = false;
        if (partInfoType == PartInfoType.Player)
        {
            playerdefend.Clear();
            foreach (var item in PlayerDefendBll.GetLeaderAllDefendDic())
            {
                playerdefend.Add(item.Key, item.Value);
            }
            UpdateData(playerdefend);
        }
        else
        {
            playeremployeedefend.Clear();
            // The employee shown is whichever id the common page data holds now; UpdatePartData
            // reads the same property again for each part.
            long employeeid = UICommonPageData.Instance.CurrentCompare_EmployeeId;
            foreach (var item in PlayerDefendBll.GetEmployeeAllDefendDic(employeeid))
            {
                playeremployeedefend.Add(item.Key, item.Value);
            }
            UpdateData(playeremployeedefend);
        }

    }
    /// <summary>
    /// 获取渴望装备的数据
    /// </summary>
    /// <param name="componentleveldic"></param>
    public void UpdateData(Dictionary<DefendTypeEnum, PlayerDefendModel> componentleveldic)
    {
        // Uses partInfoType from the last InitData and does not reset isAnyOneCanupgrade, so a
        // direct call only adds to the previous result; each entry updates at most one row.
        foreach (var item in componentleveldic)
        {
            UpdatePartData((int)item.Key, item.Value.Level);
        }
    }

    /// <summary>
    /// 更新装备数据
    /// </summary>
    /// <param name="type">装备类型</param>
    /// <param name="componentlevel">装备等级</param>
    private void UpdatePartData(int type, int componentlevel)
    {
        // Parts with no configured row are skipped silently.
        UIPartsInfoItem findpart = UIPartsInfoItemList.Find(i => i.PartType == type);
        if (findpart == null)
        {
            return;
        }
        // Labels are set before the level texts; UpdateSpecialItem also branches on partInfoType,
        // so the mode must already be set.
        UpdateSpecialItem(findpart);
        if (partInfoType == PartInfoType.Player)
        {
            // Unity's bool conversion is false for unassigned or destroyed components, so missing
            // texts are skipped; for example, level 4 shows Lv.4 and the add-level text 5.
            if (findpart.Text_Level)
            {
                findpart.Text_Level.text = string.Format("Lv.{0}", componentlevel);
            }
            if (findpart.Text_Add_Level)
            {
                findpart.Text_Add_Level.text = (componentlevel + 1).ToString();
            }
            // Only IsSuccess of the check is used, and that one flag drives both the marker image
            // and the visibility of the next-level text.
            bool IsCanUpgrade = PlayerDefendBll.CheckCanUpgradeLeaderDefend((DefendTypeEnum)type).IsSuccess;
            if (findpart.Image_CanUpgrade)
            {
                findpart.Image_CanUpgrade.gameObject.SetActive(IsCanUpgrade);
            }
            if (findpart.Text_Add_Level)
            {
                findpart.Text_Add_Level.gameObject.SetActive(IsCanUpgrade);
            }
            {
                if (IsCanUpgrade)
                {
                    isAnyOneCanupgrade = true;
                }
            }
            // Costs for reaching componentlevel + 1; each key and its value are passed together to
            // one component slot.
            Dictionary<int, int> leveluplist = PlayerDefendBll.GetLeaderDefendUpgradeLevelMatCost((DefendTypeEnum)type, (componentlevel + 1));
            // Keys are copied into a list so that slot i can take the i-th key in the dictionary's
            // enumeration order.
            List<int> leveluplist_keys = new List<int>();
            int keyid = 0;
            foreach (var key in leveluplist.Keys)
            {
                leveluplist_keys.Add(key);
            }
            // Slots are filled in order and the rest are hidden: with three slots and two cost
            // entries, slots 0 and 1 show and slot 2 is hidden; entries beyond the slot count are
            // not shown.
            for (int i = 0; i < findpart.ComponentList.Count; i++)
            {
                if (i < leveluplist_keys.Count)
                {
                    findpart.ComponentList[i].gameObject.SetActive(true);
                    keyid = leveluplist_keys[i];
                    findpart.ComponentList[i].UpdateData(leveluplist_keys[i], leveluplist[keyid]);
                }
                else
                {
                    findpart.ComponentList[i].gameObject.SetActive(false);
                }
            }

        }
        else
        {
            if (findpart.Text_Level)
            {
                findpart.Text_Level.text = string.Format("Lv.{0}", componentlevel);
            }
            if (findpart.Text_Add_Level)
            {
                findpart.Text_Add_Level.text = (componentlevel + 1).ToString();
            }
            long employeeid = UICommonPageData.Instance.CurrentCompare_EmployeeId;

            // Unlike the Player branch, this result is not recorded in isAnyOneCanupgrade.
            bool IsCanUpgrade = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(employeeid, (DefendTypeEnum)type).IsSuccess;
            if (findpart.Image_CanUpgrade)
            {
                findpart.Image_CanUpgrade.gameObject.SetActive(IsCanUpgrade);
            }
            if (findpart.Text_Add_Level)
            {
                findpart.Text_Add_Level.gameObject.SetActive(IsCanUpgrade);
            }
            Dictionary<int, int> leveluplist = PlayerDefendBll.GetEmployeeDefendUpgradeLevelMatCost(employeeid, (DefendTypeEnum)type, (componentlevel + 1));
            List<int> leveluplist_keys = new List<int>();
            foreach (var key in leveluplist.Keys)
            {
                leveluplist_keys.Add(key);
            }
            for (int i = 0; i < findpart.ComponentList.Count; i++)
            {
                if (i < leveluplist_keys.Count)
                {
                    findpart.ComponentList[i].gameObject.SetActive(true);
                    findpart.ComponentList[i].UpdateData(leveluplist_keys[i], leveluplist[leveluplist_keys[i]]);
                }
                else
                {
                    findpart.ComponentList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 更新特殊的数据提示
    /// </summary>
    /// <param name="item"></param>
    public void UpdateSpecialItem(UIPartsInfoItem item)
    {
        DefendTypeEnum info = ((DefendTypeEnum)item.PartType);
        // Without the value-name text nothing is changed, including the glove toggles of
        // Text_Add_Value.
        if (!item.Text_Value_Name)
        {
            return;
        }
        // Helmet and bulletproof clothes keep the label set in the scene; the other parts get a
        // fixed label per mode.
        if (partInfoType == PartInfoType.Player)
        {
            switch (info)
            {
                case DefendTypeEnum.DefendHelmet:
                    break;
                case DefendTypeEnum.DefendBulletproofClothes:
                    break;
                case DefendTypeEnum.DefendFightClothes:
                    item.Text_Value_Name.text = "道具冷却:";
                    break;
                case DefendTypeEnum.DefendGlove:
                    // Gloves show both value texts for the leader and hide both for employees, so
                    // a row reused in the other mode switches back correctly.
                    item.Text_Value_Name.gameObject.SetActive(true);
                    item.Text_Add_Value.gameObject.SetActive(true);
                    break;
                case DefendTypeEnum.DefendArmyBoots:
                    item.Text_Value_Name.text = "移动速度:"; 
                    break;
                default:
                    break;
            }
        }
        else if (partInfoType == PartInfoType.Employee)
        {
            switch (info)
            {
                case DefendTypeEnum.DefendHelmet:
                    break;
                case DefendTypeEnum.DefendBulletproofClothes:
                    break;
                case DefendTypeEnum.DefendFightClothes:
                    item.Text_Value_Name.text = "命中概率:";
                    break;
                case DefendTypeEnum.DefendGlove:
                    item.Text_Value_Name.gameObject.SetActive(false);
                    item.Text_Add_Value.gameObject.SetActive(false);
                    break;
                case DefendTypeEnum.DefendArmyBoots:
                    item.Text_Value_Name.text = "伤害减免:";
                    break;
                default:
                    break;
            }
        }
    }

}
