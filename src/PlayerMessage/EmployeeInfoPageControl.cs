/*
 * Fills the mercenary detail panel for the id held in UICommonPageData.Instance.chooseEmployeeId.
 * Activation runs UpdateData before the base class shows the page, so the labels are filled before
 * they appear. UpdateData reads the employee model and its full-level property dictionary and
 * stops if either is null. It then writes each assigned label: raw numbers from dictionary keys,
 * percentages through GetPropPercent, and the skill text and icon from the first entry of
 * SkillIdList. Deactivation clears the manager's current page name and asks it to close
 * "EmployeeInfoPage".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;

public class EmployeeInfoPageControl : BasicPageControl
{
    /// <summary>
    /// Inspector-assigned references; UpdateData tests each one and skips any that is left
    /// unassigned.
    /// </summary>
    [System.Serializable]
    public class UIEmployee
    {
        public Text Text_Power;
        public Text Text_Hp;
        public Text Text_Def;
        public Text Text_Crit;
        public Text Text_Res;
        public Text Text_Acc;
        public Text Text_Dod;
        public Text Text_AtkRate;

        public Image Image_Icon;
        public Text Text_Name;
        public Text Text_Describe;
        public Text Text_SkillDes;

        public Image Image_SkillIcon;
    }
    public UIEmployee uiEmployee;

    public override void SetPageActive()
    {
        UpdateData();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Returns early when the page object is already hidden, so a second close neither resets
        // the manager's page name nor closes the page again.
        if (!PageObj.gameObject.activeSelf)
        {
            return;
        }

        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("EmployeeInfoPage");
    }

    public void UpdateData()
    {
        EmployeePropModel m = EmployeePropBll.Instance.GetEmployeePropModel(UICommonPageData.Instance.chooseEmployeeId);
        if (m == null)
        {
            return;
        }

        // The empty dictionary is replaced at once by the lookup below, and a null result ends the
        // update.
        Dictionary<string, double> EmployeeFullProp = new Dictionary<string, double>();
       
        EmployeeFullProp = EmployeePropBll.Instance.GetEmployeeFullLevelPropDic(UICommonPageData.Instance.chooseEmployeeId);
        if (EmployeeFullProp == null)
        {
            return;
        }
        
        // Fight power is computed from the whole full-level dictionary, so it shows the full-level
        // values rather than the employee's current ones.
        if (uiEmployee.Text_Power)
        {
            uiEmployee.Text_Power.text = string.Format("{0}", PlayerEmployeeBll.CalcEmployeeFightPower(EmployeeFullProp));
        }

        if (uiEmployee.Text_Hp)
        {
            // When the key is missing, the label is not touched and keeps whatever text it already
            // had.
            if (EmployeeFullProp.ContainsKey("hp"))
            {
                uiEmployee.Text_Hp.text = string.Format("{0}", EmployeeFullProp["hp"]);
            }

        }

        if (uiEmployee.Text_Def)
        {
            if (EmployeeFullProp.ContainsKey("def"))
            {
                uiEmployee.Text_Def.text = string.Format("{0}", EmployeeFullProp["def"]);
            }

        }

        if (uiEmployee.Text_Crit)
        {
            if (EmployeeFullProp.ContainsKey("crit"))
            {
                // Percentage stats get their "%" sign appended here rather than inside
                // GetPropPercent.
                uiEmployee.Text_Crit.text = UICommonPageData.Instance.GetPropPercent(EmployeeFullProp, "crit") + "%";
            }
        }

        if (uiEmployee.Text_Res)
        {
            uiEmployee.Text_Res.text =  UICommonPageData.Instance.GetPropPercent(EmployeeFullProp, "res") + "%";
        }

        if (uiEmployee.Text_Acc)
        {
            if (EmployeeFullProp.ContainsKey("acc"))
            {
                uiEmployee.Text_Acc.text = UICommonPageData.Instance.GetPropPercent(EmployeeFullProp, "acc") + "%";
            }
        }

        if (uiEmployee.Text_Dod)
        {
            if (EmployeeFullProp.ContainsKey("dod"))
            {
                uiEmployee.Text_Dod.text = UICommonPageData.Instance.GetPropPercent(EmployeeFullProp, "dod") + "%";
            }
        }

        if (uiEmployee.Text_AtkRate)
        {
            if (EmployeeFullProp.ContainsKey("speed"))
            {
                // Attack rate passes a third argument, the initial-value dictionary looked up with
                // the employee id, and has no "%" appended.
                uiEmployee.Text_AtkRate.text = UICommonPageData.Instance.GetPropPercent(EmployeeFullProp, "speed", WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(UICommonPageData.Instance.chooseEmployeeId));
            }
        }

        if (uiEmployee.Image_Icon)
        {
            // The portrait sprite name is the model's Image with "_M" appended, so an Image of "x"
            // loads "x_M".
            uiEmployee.Image_Icon.sprite = UICommonUtils.LoadSprite(m.Image + "_M");
        }

        if (uiEmployee.Text_Name)
        {
            uiEmployee.Text_Name.text = m.EmployeeName;
        }

        if (uiEmployee.Text_Describe)
        {
            uiEmployee.Text_Describe.text = string.Format("佣兵描述：{0}", m.Descript);
        }

        if (uiEmployee.Text_SkillDes)
        {
            // Only the first skill in SkillIdList is shown, both here and for the icon below.
            uiEmployee.Text_SkillDes.text = EmployeeSkillBll.Instance.GetEmployeeSkill(m.SkillIdList[0]).Descript;
        }

        if (uiEmployee.Image_SkillIcon)
        {
            uiEmployee.Image_SkillIcon.sprite = UICommonUtils.LoadSprite(EmployeeSkillBll.Instance.GetEmployeeSkill(m.SkillIdList[0]).SkillIconName);
        }
    }

}
