/*
 * Fills the upgrade info panel for the employee whose id
 * UICommonPageData.CurrentCompare_EmployeeId holds. InitData shows the remaining exp and the level
 * needed for the next star. UpdateUpgraeData shows the chosen count against a cap of 6, the cost,
 * the added exp and the projected exp bar. ResumeData resets those live figures to zero.
 */
#region

using System;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
///     强化模块信息列表项脚本
/// </summary>
public class MercenaryUpgradeInfoItem : MonoBehaviour
{
#region Public Properties

    /// <summary>
    ///     UI 组件抽象
    /// </summary>
    public UIMercenaryUpgradeInfoItem uiMercenaryUpgradeInfoItem;

#endregion

#region Unity Methods

    private void Start()
    {
        // The cap is set in Start, so a counter written before Start runs shows "/0".
        maxChooseNumber = 6;
    }

#endregion

#region Public Methods and Operators

    public void ResumeData()
    {
        // Zero choices, cost and exp, so the bar falls back to the employee's current exp alone.
        UpdateUpgraeData(0, 0, 0);
    }

    /// <summary>
    ///     重置信息界面展示数据
    /// </summary>
    public void InitData()
    {
        var employeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;

        // With no matching employee, InitData leaves every field unchanged.
        if (PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeId) == null)
        {
            return;
        }

        property = PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeId);
        // Exp still missing for the next level; needing 500 with 320 held gives 180.
        var neededExp = PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(property.playerEmployeeId) - property.ExpValue;

        // The real figure appears only while the employee's level is below the player's user
        // level; otherwise "0" is shown.
        if (uiMercenaryUpgradeInfoItem.Text_NeededExp &&
            property.CurrentLevel < PlayerGameDataInfoBll.GetPlayerInfo().UserLevel)
        {
            uiMercenaryUpgradeInfoItem.Text_NeededExp.text = neededExp.ToString();
        }
        else
        {
            uiMercenaryUpgradeInfoItem.Text_NeededExp.text = "0";
        }

        if (uiMercenaryUpgradeInfoItem.Text_MercenaryNeedLevel && property != null)
        {
            // Shows the cap for the current star level plus one; a cap of 40 displays "41".
            uiMercenaryUpgradeInfoItem.Text_MercenaryNeedLevel.text = (property.CurrentStarLevelCanUpgradeMaxLevel + 1)
                .ToString();
        }

        if (uiMercenaryUpgradeInfoItem.Slider_NextLevelExp)
        {
            // InitData empties the bar; UpdateUpgraeData fills it with the projection.
            uiMercenaryUpgradeInfoItem.Slider_NextLevelExp.value = 0.0f;
        }
    }

    /// <summary>
    ///     更新升级状态的数据(已选择佣兵数量/费用消耗/增加的经验)
    /// </summary>
    /// <param name="choosenumber">Choosenumber.</param>
    /// <param name="costmoney">Costmoney.</param>
    /// <param name="addexp">Addexp.</param>
    public void UpdateUpgraeData(int choosenumber, int costmoney, int addexp)
    {
        if (uiMercenaryUpgradeInfoItem.Text_ChooseNumberRate)
        {
            uiMercenaryUpgradeInfoItem.Text_ChooseNumberRate.text =
                string.Format("{0}/{1}", choosenumber, maxChooseNumber);
        }

        if (uiMercenaryUpgradeInfoItem.Text_MoneyCost)
        {
            uiMercenaryUpgradeInfoItem.Text_MoneyCost.text = costmoney.ToString();
        }

        if (uiMercenaryUpgradeInfoItem.Text_ChooseAddExp)
        {
            uiMercenaryUpgradeInfoItem.Text_ChooseAddExp.text = addexp.ToString();
        }

        if (uiMercenaryUpgradeInfoItem.Slider_NextLevelExp)
        {
            var playerEmployeeModel =
                PlayerEmployeeBll.GetPlayerEmployeeInfo(UICommonPageData.Instance.CurrentCompare_EmployeeId);
            float maxExp = PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(UICommonPageData.Instance
                .CurrentCompare_EmployeeId);

            // Guards against dividing by zero when no exp requirement is returned.
            if (maxExp != 0)
            {
                // Projected fill is the added exp plus the current exp over the requirement: 100 +
                // 320 of 500 gives 0.84. Unity's Slider clamps values above its maximum.
                uiMercenaryUpgradeInfoItem.Slider_NextLevelExp.value = (addexp + playerEmployeeModel.ExpValue) / maxExp;
            }
            else
            {
                uiMercenaryUpgradeInfoItem.Slider_NextLevelExp.value = 0.0f;
            }
        }
    }

#endregion

    /// <summary>
    ///     升级模块组件抽象
    /// </summary>
    [Serializable]
    public class UIMercenaryUpgradeInfoItem
    {
#region Public Fields

        /// <summary>
        ///     The text_ choose add Exp.
        /// </summary>
        public Text Text_ChooseAddExp;

        /// <summary>
        ///     The text_ choose number rate.
        /// </summary>
        public Text Text_ChooseNumberRate;

        /// <summary>
        ///     The text_ mercenary need level.
        /// </summary>
        public Text Text_MercenaryNeedLevel;

        /// <summary>
        ///     The text_ money cost.
        /// </summary>
        public Text Text_MoneyCost;

        /// <summary>
        ///     The text_ needed exp.
        /// </summary>
        public Text Text_NeededExp;

        /// <summary>
        ///     The slider_ next level exp.
        /// </summary>
        public Slider Slider_NextLevelExp;

#endregion
    }

#region Fields

    /// <summary>
    /// Cap on chosen mercenaries, shown as the right side of the "n/cap" counter.
    /// </summary>
    private int maxChooseNumber;

    /// <summary>
    /// Employee model cached by InitData.
    /// </summary>
    private PlayerEmployeeModel property;

#endregion
}
