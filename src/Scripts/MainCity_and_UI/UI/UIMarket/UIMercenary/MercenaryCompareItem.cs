/*
 * Shows the per-stat difference between two mercenaries, each as an absolute number with a plus or
 * minus icon, and hides a stat when the difference is zero. The id overload looks both mercenaries
 * up and caches them in employee1 and employee2. UpdateDataToNow and UpdateDataToTop reuse that
 * cached pair to switch between current-level and full-level stats, and they hide every stat if
 * the pair is missing. Each difference is the first mercenary minus the second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;

public class MercenaryCompareItem : MonoBehaviour
{
    /// <summary>
    /// Inspector widget group; each text is optional because every access is guarded.
    /// </summary>
    [System.Serializable]
    public class UIMercenaryCompareItem
    {
        public Text Text_Compare_Hp;
        public Text Text_Compare_PowerRating;
        public Text Text_Compare_Defense;
        public Text Text_Compare_CriticalProbably;
        public Text Text_Compare_ReloadTimeAccelerator;
        public Text Text_Compare_ShotDodge;
        public Text Text_Compare_AttackRate;
        public Text Text_Compare_Precision;
    }

    public UIMercenaryCompareItem uiMercenaryCompareItem;

    /// <summary>
    /// The cached pair is assigned before the null check in UpdateData, so a failed lookup leaves a
    /// null here. A later UpdateDataToNow or UpdateDataToTop then hides all the texts.
    /// </summary>
    private PlayerEmployeeModel employee1;
    private PlayerEmployeeModel employee2;

    /// <summary>
    /// 更新左右雇佣兵ID对应数据
    /// </summary>
    /// <param name="employeeid1"> M8 Fix 对应显示右侧布局 </param>
    /// <param name="employeeid2"> M8 Fix 对应显示左侧布局 </param>
    public void UpdateData(long employeeid1, long employeeid2)
    {
        employee1 = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid1);
        employee2 = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid2);

        // If either lookup fails, the method returns without touching the texts, so the previous
        // differences stay on screen.
        if (employee1 == null || employee2 == null) return;
        UpdateData(employee1, employee2, true);
    }

    /// <summary>
    /// 更新左右雇佣兵数据
    /// </summary>
    /// <param name="propl">M8 Fix 对应显示右侧布局</param>
    /// <param name="propr">M8 Fix 对应显示左侧布局</param>
    /// <param name="currentdata"> M8 Fix 是否显示当前星级满级属性对比</param>
    public void UpdateData(PlayerEmployeeModel propl, PlayerEmployeeModel propr,bool currentdata)
    {
        // When currentdata is true, the values are the current level entries of
        // EmployeeLevelPropValDic plus the fight power at CurrentLevel. When it is false,
        // everything is recomputed from GetEmployeeFullLevelPropDic and the power at LevelLimit.
        // The current values are always computed first and then overwritten in the false case.
        float tempHp = 0;
        float curPowerHp = 0;
        float tempDef = 0;
        float tempCrit = 0;
        float tempres = 0;
        float tempDod = 0;
        float tempspeed = 0;
        float tempacc = 0;
        // For example, hp of 1200 against 1000 gives 200, shown as "200" with an icon picked from
        // the signed value.
        tempHp = GetCurLevlProp(propl, "hp") - GetCurLevlProp(propr, "hp");
        curPowerHp = GetFullLevelEmployeeProp(propl.playerEmployeeId, propl.CurrentLevel) - GetFullLevelEmployeeProp(propr.playerEmployeeId, propr.CurrentLevel);
        tempDef = GetCurLevlProp(propl, "def") - GetCurLevlProp(propr, "def");
        tempCrit = GetCurLevlProp(propl, "crit") - GetCurLevlProp(propr, "crit");
        tempres = GetCurLevlProp(propl, "res") - GetCurLevlProp(propr, "res");
        tempDod = GetCurLevlProp(propl, "dod") - GetCurLevlProp(propr, "dod");
        tempspeed = GetCurLevlProp(propl, "speed") - GetCurLevlProp(propr, "speed");
        tempacc = GetCurLevlProp(propl, "acc") - GetCurLevlProp(propr, "acc");
        if (!currentdata)
        {
            tempHp = GetFullLevelProp(propl.playerEmployeeId, "hp") - GetFullLevelProp(propr.playerEmployeeId, "hp");
            // The full-level power values are truncated to int before subtracting, unlike the
            // current path. For example, 1500.7 and 1200.2 give 300 here instead of 300.5.
            curPowerHp = (int)GetFullLevelEmployeeProp(propl.playerEmployeeId, propl.EmployeeBaseProp.LevelLimit) - (int)GetFullLevelEmployeeProp(propr.playerEmployeeId, propr.EmployeeBaseProp.LevelLimit);
            tempDef = GetFullLevelProp(propl.playerEmployeeId, "def") - GetFullLevelProp(propr.playerEmployeeId, "def");
            tempCrit = GetFullLevelProp(propl.playerEmployeeId, "crit") - GetFullLevelProp(propr.playerEmployeeId, "crit");
            tempres = GetFullLevelProp(propl.playerEmployeeId, "res") - GetFullLevelProp(propr.playerEmployeeId, "res");
            tempDod = GetFullLevelProp(propl.playerEmployeeId, "dod") - GetFullLevelProp(propr.playerEmployeeId, "dod");
            tempspeed = GetFullLevelProp(propl.playerEmployeeId, "speed") - GetFullLevelProp(propr.playerEmployeeId, "speed");
            tempacc = GetFullLevelProp(propl.playerEmployeeId, "acc") - GetFullLevelProp(propr.playerEmployeeId, "acc");
        }
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_Hp, tempHp);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_PowerRating, curPowerHp);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_Defense, tempDef);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_CriticalProbably, tempCrit);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_ReloadTimeAccelerator, tempres);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_ShotDodge, tempDod);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_AttackRate, tempspeed);
        UpdateOneProperData(uiMercenaryCompareItem.Text_Compare_Precision, tempacc);
    }

    /// <summary>
    /// 获取某雇佣兵当前等级的某项属性
    /// </summary>
    private float GetCurLevlProp(PlayerEmployeeModel EmployeeModel, string Key)
    {
        // A missing key gives 0, so a stat absent from both mercenaries compares as no difference
        // and its text is hidden.
        if (EmployeeModel.EmployeeLevelPropValDic.ContainsKey(Key))
        {
            return (float)EmployeeModel.EmployeeLevelPropValDic[Key];
        }
        return 0;
    }

    /// <summary>
    /// 获取某雇佣兵满星满级的某项属性
    /// </summary>
    private float GetFullLevelProp(long EmployeeId, string Key)
    {
        // Looks up the full-level dictionary for this mercenary; a key it lacks counts as 0.
        Dictionary<string, double> Prop = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeFullLevelPropDic(EmployeeId);
        if(Prop.ContainsKey(Key))
        {
            return (float)Prop[Key];
        }
        return 0;
    }

    /// <summary>
    /// 获取雇佣兵指定等级的战力
    /// </summary>
    private float GetFullLevelEmployeeProp(long EmployeeId, int NewLevel)
    {
        // Narrows the predicted double fight power to float for the comparison arithmetic.
        return (float)MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelUpgradeAfterFightPower(EmployeeId, NewLevel);
    }

    /// <summary>
    /// Redraws the cached pair with current-level stats.
    /// </summary>
    public void UpdateDataToNow()
    {
        if (employee1 == null || employee2 == null)
        {
            EmptyData();
            return;
        }
        UpdateData(employee1, employee2, true);
    }

    /// <summary>
    /// Redraws the cached pair with full-level stats.
    /// </summary>
    public void UpdateDataToTop()
    {
        if (employee1 == null || employee2 == null)
        {
            EmptyData();
            return;
        }
        UpdateData(employee1, employee2, false);
    }

    private void UpdateOneProperData(Text uitext, float value)
    {
        if (uitext)
        {
            // Only an exact zero hides the text, so even a tiny float difference stays visible.
            if (value == 0)
            {
                uitext.gameObject.SetActive(false);
            }
            else
            {
                // Only the magnitude is printed, and the direction comes from the icon. The icon
                // goes on the first Image that GetComponentInChildren finds under the text; if
                // there is none, only the number changes.
                uitext.text = Mathf.Abs(value).ToString();
                if (uitext.GetComponentInChildren<Image>())
                {
                    uitext.GetComponentInChildren<Image>().sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlusOrDecreaseIconNameBuValue(value));
                }
                uitext.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides all eight comparison texts instead of clearing their contents.
    /// </summary>
    private void EmptyData()
    {
        if (uiMercenaryCompareItem.Text_Compare_Hp) uiMercenaryCompareItem.Text_Compare_Hp.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_PowerRating) uiMercenaryCompareItem.Text_Compare_PowerRating.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_Defense) uiMercenaryCompareItem.Text_Compare_Defense.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_CriticalProbably) uiMercenaryCompareItem.Text_Compare_CriticalProbably.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_ReloadTimeAccelerator) uiMercenaryCompareItem.Text_Compare_ReloadTimeAccelerator.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_ShotDodge) uiMercenaryCompareItem.Text_Compare_ShotDodge.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_AttackRate) uiMercenaryCompareItem.Text_Compare_AttackRate.gameObject.SetActive(false);
        if (uiMercenaryCompareItem.Text_Compare_Precision) uiMercenaryCompareItem.Text_Compare_Precision.gameObject.SetActive(false);
    }
}
