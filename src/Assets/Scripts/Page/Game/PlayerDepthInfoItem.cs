/*
 * Extends the basic player panel with grade, military rank and detailed leader stats, and previews
 * the stats a body part would reach at its next level. Refreshes happen on Start and whenever
 * PlayerPartUpgradePageControl raises FreshPageData while the object is enabled. Each override
 * fills its own fields first and then calls the base version, so the basic fields and the 3D model
 * are still set. Stat values arrive as a key-to-double dictionary, and keys such as "hp", "def"
 * and "crit" are mapped to labels and formatted per key.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerDepthInfoItem : PlayerBasicInfoItem
{
    /// <summary>
    /// Labels assigned in the inspector: the Current group shows present stats and the Add group
    /// shows the after-upgrade preview. Unassigned labels are skipped.
    /// </summary>
    [Serializable]
    public class UIPlayerDepthInfoItem
    {
        public Text Text_Rank;  // 军衔
        public Text Text_Grade;
        public Text Text_CurrentHp;
        public Text Text_CurrentPowerRating;
        public Text Text_CurrentDefense;
        public Text Text_CurrentSkillIntesity;
        public Text Text_CurrentSkillDecrease;
        public Text Text_CurrentCriticalProbably;
        public Text Text_CurrentReloadTimeAccelerator;
        public Text Text_CurrentMoveSpeed;
        public Text Text_CurrentHurtMiss;// dod

        public Text Text_AddHp;
        public Text Text_AddPowerRating;
        public Text Text_AddDefense;
        public Text Text_AddSkillIntesity;
        public Text Text_AddSkillDecrease;
        public Text Text_AddCriticalProbably;
        public Text Text_AddReloadTimeAccelerator;
        public Text Text_AddMoveSpeed;

    }

    public UIPlayerDepthInfoItem uiPlayerDepthInfoItem;

    /// <summary>
    /// The base UpdateData calls the virtual steps, which resolve to these overrides, so each step
    /// runs a second time after these two calls.
    /// </summary>
    public override void UpdateData()
    {
        UpdateCommonData();
        UpdateDataToNow();

        base.UpdateData();
    }

    #region common data
    public override void UpdateCommonData()
    {
        base.UpdateCommonData();
    }

    private void OnEnable()
    {
        // The event is static, so the handler is removed again in OnDisable. This means a disabled
        // item is not refreshed and no stale handler stays registered.
        PlayerPartUpgradePageControl.FreshPageData += UpDataInfo;
    }

    private void OnDisable()
    {
        PlayerPartUpgradePageControl.FreshPageData -= UpDataInfo;
    }

    private void Start()
    {
        UpdateData();
    }
    #endregion

    #region current
    public override void UpdateDataToNow()
    {
        PlayerGameDataInfoModel playerModel = PlayerGameDataInfoBll.GetPlayerInfo();
        // Grade and rank text take the form "name (score/maxScore)", so 120 of 300 points shows
        // the name followed by "(120/300)".
        Parameters gradeData = PvpDataBll.Instance.GetGradeData(playerModel.Grade);
        Parameters gradeRank = PvpDataBll.Instance.GetRankData(playerModel.MilitaryRank);
        if (uiPlayerDepthInfoItem.Text_Grade)
        {
            uiPlayerDepthInfoItem.Text_Grade.text = string.Format("{0} ({1}/{2})", gradeData.GetUtfString("name"), playerModel.GradeScore,gradeData.GetInt("maxScore"));
        }
        if (uiPlayerDepthInfoItem.Text_Rank)
        {
            uiPlayerDepthInfoItem.Text_Rank.text = string.Format("{0} ({1}/{2})", gradeRank.GetUtfString("name"), playerModel.MilitaryRankScore, gradeRank.GetInt("maxScore"));
        }
        // A stat missing from this dictionary shows "0"; a null or empty dictionary leaves all
        // stat labels as they were.
        Dictionary<string, double> currentData = PlayerGameDataInfoBll.GetLeaderPropDic();
        GetDataToShow(currentData, "hp", uiPlayerDepthInfoItem.Text_CurrentHp);

        if (uiPlayerDepthInfoItem.Text_CurrentPowerRating)
        {
            uiPlayerDepthInfoItem.Text_CurrentPowerRating.text = PlayerGameDataInfoBll.GetLeaderFightPower().ToString();
        }
        GetDataToShow(currentData, "def", uiPlayerDepthInfoItem.Text_CurrentDefense);

        GetDataToShow(currentData, "skill", uiPlayerDepthInfoItem.Text_CurrentSkillIntesity);

        GetDataToShow(currentData, "skillCd", uiPlayerDepthInfoItem.Text_CurrentSkillDecrease);

        GetDataToShow(currentData, "crit", uiPlayerDepthInfoItem.Text_CurrentCriticalProbably);

        GetDataToShow(currentData, "res", uiPlayerDepthInfoItem.Text_CurrentReloadTimeAccelerator);

        GetDataToShow(currentData, "mov", uiPlayerDepthInfoItem.Text_CurrentMoveSpeed);

        GetDataToShow(currentData, "dod", uiPlayerDepthInfoItem.Text_CurrentHurtMiss);

        // The base call afterwards fills the level, experience, power and weapon fields.
        base.UpdateDataToNow();
    }

    /// <summary>
    /// Formats one stat by key. "hp" and "def" are truncated to whole numbers, so 1520.8 shows
    /// 1520. "skill" shows the raw double, and every other key goes through GetPropPercent with a
    /// "%" suffix.
    /// </summary>
    private void GetDataToShow(Dictionary<string, double> dic, string key, Text part)
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        if (dic.ContainsKey(key))
        {
            if (key == "hp" || key == "def")
            {
                if (part)
                {
                    part.text = string.Format("{0}",(int)dic[key]);
                }
            }
            else if (key == "skill")
            {
                if (part)
                {
                    part.text = string.Format("{0}", dic[key]);
                }
            }
            else
            {
                if (part)
                {
                    part.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(dic, key));
                }
            }
        }
        else
        {
            if (part)
            {
                part.text = string.Format("{0}", 0);
            }
        }
    }
    #endregion

    #region choose component item level
    /**由于子部位的战力是每级提升的， 只能只显示一个等级来修改显示的内容， 战力位总战力加子部位的，  
     bll类中的这个方法是进行比较哦， 大体要传入等级来选择， 所以这个方法选择显示部位升级的数值 **/
    public override void UpdateDataToChooseComponentLevel(Dictionary<DefendTypeEnum, PlayerDefendModel> componentLevelDic, int PartId)
    {
        Dictionary<string, double> currentData = PlayerGameDataInfoBll.GetLeaderPropDic();
        // Only the selected part is previewed, and only if it has an entry in the dictionary; the
        // base call below runs either way.
        if (componentLevelDic.ContainsKey((DefendTypeEnum)PartId))
        {
            // Stats are taken at the part's next level, Level + 1.
            Dictionary<string, double> aftUpdate = PlayerGameDataInfoBll.GetDefendUpgradeLevelAfterLeaderAllProp((DefendTypeEnum)PartId, componentLevelDic[(DefendTypeEnum)PartId].Level + 1);
            // When the part cannot be upgraded, every Add label is hidden, including the power
            // rating.
            bool isCanUpdat = PlayerDefendBll.CheckCanUpgradeLeaderDefend((DefendTypeEnum)PartId).IsSuccess;
            // A stat is previewed only when both dictionaries contain its key; otherwise its label
            // keeps its previous text and visibility.
            if (aftUpdate.ContainsKey("hp") && currentData.ContainsKey("hp"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddHp, ((int)aftUpdate["hp"]).ToString(), currentData["hp"].ToString(), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("def") && currentData.ContainsKey("def"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddDefense, ((int)aftUpdate["def"]).ToString(), currentData["def"].ToString(), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("skill") && currentData.ContainsKey("skill"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddSkillIntesity, aftUpdate["skill"].ToString(), currentData["skill"].ToString(), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("skillCd") && currentData.ContainsKey("skillCd"))
            {
                // Percent stats show the after-upgrade percentage with a "%" sign, matching the
                // format of the current-value labels.
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddSkillDecrease, string.Concat(UICommonPageData.Instance.GetPropPercent(aftUpdate, "skillCd"), "%"), UICommonPageData.Instance.GetPropPercent(currentData, "skillCd"), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("crit") && currentData.ContainsKey("crit"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddCriticalProbably, string.Concat(UICommonPageData.Instance.GetPropPercent(aftUpdate, "crit"), "%"), UICommonPageData.Instance.GetPropPercent(currentData, "crit"), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("res") && currentData.ContainsKey("res"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddReloadTimeAccelerator, string.Concat(UICommonPageData.Instance.GetPropPercent(aftUpdate, "res"), "%"), UICommonPageData.Instance.GetPropPercent(currentData, "res"), isCanUpdat);
            }
            if (aftUpdate.ContainsKey("mov") && currentData.ContainsKey("mov"))
            {
                UpdateOneItem(uiPlayerDepthInfoItem.Text_AddMoveSpeed, string.Concat(UICommonPageData.Instance.GetPropPercent(aftUpdate, "mov"), "%"), UICommonPageData.Instance.GetPropPercent(currentData, "mov"), isCanUpdat);
            }
            if (uiPlayerDepthInfoItem.Text_AddPowerRating)
            {
                if (isCanUpdat)
                {
                    uiPlayerDepthInfoItem.Text_AddPowerRating.gameObject.SetActive(true);
                    // Shows the power rating returned for the part at Level + 1.
                    uiPlayerDepthInfoItem.Text_AddPowerRating.text = PlayerGameDataInfoBll.GetLeaderDefendUpgradeLevelAfterFightPower((DefendTypeEnum)PartId, componentLevelDic[(DefendTypeEnum)PartId].Level + 1).ToString();
                }
                else
                {
                    uiPlayerDepthInfoItem.Text_AddPowerRating.gameObject.SetActive(false);


                }
            }
        }
        // The base class then writes the summed total power preview into Text_Power.
        base.UpdateDataToChooseComponentLevel(componentLevelDic, PartId);
    }

    /// <summary>
    /// Handler for FreshPageData: it refreshes current values only and does not rebuild the 3D
    /// model.
    /// </summary>
    public void UpDataInfo()
    {
        UpdateDataToNow();
    }
    #endregion

    /// <summary>
    /// Visibility follows the upgrade check alone. A label is hidden when the part cannot be
    /// upgraded; otherwise it is shown with the new value.
    /// </summary>
    private void UpdateOneItem(Text thistext, string newvalue, string oldvalue, bool canupgrade)
    {
        if (thistext)
        {
            if (!canupgrade)
            {
                thistext.gameObject.SetActive(false);
                return;
            }
            else
            {
                thistext.gameObject.SetActive(true);
                thistext.text = string.Format("{0}", newvalue);
            }
        }
    }
}
