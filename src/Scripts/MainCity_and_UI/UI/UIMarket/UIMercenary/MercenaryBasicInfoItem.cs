/*
 * Fills a mercenary detail panel from a PlayerEmployeeModel, which is either passed in or looked
 * up by id through PlayerEmployeeBll. UpdateData stores the model in employeeProperty and then
 * runs UpdateCommonData for the fields that do not depend on level, followed by UpdateDataToNow
 * for the level-dependent ones. UpdateDataToTop redraws those level-dependent fields with the
 * level and star limits, and the ChooseLevel and ChooseComponentLevel methods preview an upgrade
 * by showing or hiding the level and power texts. Each widget is written only when its reference
 * is assigned, so a prefab can leave any of them out. A null model or an id of 0 leads to
 * EmptyData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;

public class MercenaryBasicInfoItem : MonoBehaviour
{
    /// <summary>
    /// Widget references set in the inspector. Every write to them is guarded, so any of them may
    /// be left unassigned.
    /// </summary>
    [System.Serializable]
    public class UIMercenaryBasicInfoItem
    {
        public Text Text_Id;
        public Text Text_NickName;
        public Text Text_Type;
        public Image Image_Icon;

        public Text Text_Level;
        public Text Text_Power;
        public Text Text_WeaponPower;
        public Image Image_SkillImage;
        public Text Text_SkillName;
        public Text Text_SkillDescription;
        public Text Text_Experience;
        public Text Text_Description;

        public Text Text_ExpRate;
        public Slider Slider_Experience;
        public Slider Slider_StarRate_Now;
        public Slider Slider_StarRate_Top;
        public Image Image_Star;
    }

    public UIMercenaryBasicInfoItem uiMercenaryBasicInfoItem;

    /// <summary>
    /// ShowIcon loads the mercenary's base image name with an "_M" or "_X" suffix, chosen by xorM.
    /// </summary>
    public Image ShowIcon;
    public enum XorM
    {
        X,M
    }
    public XorM xorM;

    /*---数据部分---*/
    public PlayerEmployeeModel employeeProperty;

    protected Dictionary<string, double> WeaponPropInitVal;

    /// <summary>
    /// An id of 0 means nothing is selected and clears the panel. Any other id is looked up and
    /// passed to the model overload, which also handles a null lookup result.
    /// </summary>
    public virtual void UpdateData(long employeeid)
    {
        if (employeeid == 0)
        {
            EmptyData();
            return;
        }
        employeeProperty = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid);
        UpdateData(employeeProperty);
    }

    /// <summary>
    /// The model is stored first because UpdateCommonData and UpdateDataToNow both read
    /// employeeProperty rather than taking a parameter.
    /// </summary>
    public virtual void UpdateData(PlayerEmployeeModel property)
    {
        employeeProperty = property;
        if (employeeProperty == null)
        {
            EmptyData();
            return;
        }
        UpdateCommonData();
        UpdateDataToNow();
    }

    public virtual void UpdateCommonData()
    {
        // Unity's bool conversion on UnityEngine.Object is false for an unassigned or destroyed
        // reference, so each field stays optional.
        if (uiMercenaryBasicInfoItem.Text_Id) uiMercenaryBasicInfoItem.Text_Id.text = string.Format("ID{0}", employeeProperty.playerEmployeeId);
        // Image_Icon uses the "_M" image regardless of xorM; only ShowIcon follows that setting.
        if (uiMercenaryBasicInfoItem.Image_Icon) uiMercenaryBasicInfoItem.Image_Icon.sprite = UICommonUtils.LoadSprite(employeeProperty.EmployeeBaseProp.Image + "_M");
        if (uiMercenaryBasicInfoItem.Text_NickName) uiMercenaryBasicInfoItem.Text_NickName.text = employeeProperty.EmployeeBaseProp.EmployeeName.ToString();
        if (uiMercenaryBasicInfoItem.Text_Type) uiMercenaryBasicInfoItem.Text_Type.text = UICommonUtils.GetMercenaryTypNameByType(employeeProperty.EmployeeBaseProp.EmployeeId);
        if (uiMercenaryBasicInfoItem.Image_SkillImage) uiMercenaryBasicInfoItem.Image_SkillImage.sprite = UICommonUtils.LoadSprite(employeeProperty.EmployeeSkillInfo.SkillIconName);
        if (uiMercenaryBasicInfoItem.Text_SkillName) uiMercenaryBasicInfoItem.Text_SkillName.text = employeeProperty.EmployeeSkillInfo.Name;
        if (uiMercenaryBasicInfoItem.Text_SkillDescription) uiMercenaryBasicInfoItem.Text_SkillDescription.text = employeeProperty.EmployeeSkillInfo.Descript;
        if (uiMercenaryBasicInfoItem.Text_Description) uiMercenaryBasicInfoItem.Text_Description.text = employeeProperty.EmployeeBaseProp.Descript;
        if (uiMercenaryBasicInfoItem.Text_WeaponPower)
        {
            // The weapon is found by this mercenary's player employee id, and power "0" is shown
            // when no weapon model comes back.
            PlayerWeaponModel weaponModel = MelvaLio.Bll.PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
            if (weaponModel == null) uiMercenaryBasicInfoItem.Text_WeaponPower.text = "0";
            else uiMercenaryBasicInfoItem.Text_WeaponPower.text = string.Format("{0}", weaponModel.WeaponFirePower);
        }

        if (ShowIcon)
        {
            if (xorM == XorM.M)
                ShowIcon.sprite = UICommonUtils.LoadSprite(employeeProperty.EmployeeBaseProp.Image + "_M");
            if (xorM == XorM.X)
                ShowIcon.sprite = UICommonUtils.LoadSprite(employeeProperty.EmployeeBaseProp.Image + "_X");
        }
        // The star tint is quality 3 by default and quality 4 above five current stars: 5 stars
        // gives 3 and 6 stars gives 4. UpdateDataToNow repeats this step so that it can refresh
        // the colour on its own.
        if (uiMercenaryBasicInfoItem.Image_Star)
        {
            uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(3);
            if ((int)employeeProperty.CurrentStarLevel > 5) uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(4);
        }
    }

    /// <summary>
    /// Redraws only the level-dependent widgets from the stored employeeProperty. Calling it after
    /// UpdateDataToTop switches the panel back to current values without reloading the model.
    /// </summary>
    public virtual void UpdateDataToNow()
    {
        if (employeeProperty == null)
        {
            EmptyData();
            return;
        }
        if (uiMercenaryBasicInfoItem.Text_Level) uiMercenaryBasicInfoItem.Text_Level.text = string.Format("{0}", employeeProperty.CurrentLevel);
        if (uiMercenaryBasicInfoItem.Text_Power) uiMercenaryBasicInfoItem.Text_Power.text = string.Format("{0}", employeeProperty.EmployeeFightPower);
        // Shows the experience as "current/needed", where the needed amount comes from
        // GetEmployeeLevelNeeExpVal. For example, 30 of 120 shows "30/120" and the slider below
        // gets 0.25.
        if (uiMercenaryBasicInfoItem.Text_ExpRate) uiMercenaryBasicInfoItem.Text_ExpRate.text = string.Format("{0}/{1}",
            employeeProperty.ExpValue,
            MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(employeeProperty.playerEmployeeId)
            );
        // ExpValue is cast to float so that the ratio is computed in floating point.
        if (uiMercenaryBasicInfoItem.Slider_Experience) uiMercenaryBasicInfoItem.Slider_Experience.value = (float)employeeProperty.ExpValue / MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(employeeProperty.playerEmployeeId);

        if (uiMercenaryBasicInfoItem.Slider_StarRate_Now) UICommonUtils.UpdateStarSliderDataByLevel(uiMercenaryBasicInfoItem.Slider_StarRate_Now, (int)employeeProperty.CurrentStarLevel);
        if (uiMercenaryBasicInfoItem.Slider_StarRate_Top) UICommonUtils.UpdateStarSliderDataByLevel(uiMercenaryBasicInfoItem.Slider_StarRate_Top, (int)employeeProperty.EmployeeBaseProp.StarLevelLimit);
        if (uiMercenaryBasicInfoItem.Image_Star)
        {
            uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(3);
            if ((int)employeeProperty.CurrentStarLevel > 5) uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(4);
        }
    }

    /// <summary>
    /// Shows the maximum state: the level becomes LevelLimit, the experience text becomes a fixed
    /// label and the slider is full. The star tint is judged from StarLevelLimit instead of the
    /// current star level, but the power text still shows the current EmployeeFightPower.
    /// </summary>
    public virtual void UpdateDataToTop()
    {
        if (employeeProperty == null)
        {
            EmptyData();
            return;
        }

        if (uiMercenaryBasicInfoItem.Text_Level) uiMercenaryBasicInfoItem.Text_Level.text = string.Format("{0}", employeeProperty.EmployeeBaseProp.LevelLimit);
        if (uiMercenaryBasicInfoItem.Text_Power) uiMercenaryBasicInfoItem.Text_Power.text = string.Format("{0}", employeeProperty.EmployeeFightPower);
        if (uiMercenaryBasicInfoItem.Text_ExpRate) uiMercenaryBasicInfoItem.Text_ExpRate.text = "满经验";
        if (uiMercenaryBasicInfoItem.Slider_Experience) uiMercenaryBasicInfoItem.Slider_Experience.value = 1;

        if (uiMercenaryBasicInfoItem.Slider_StarRate_Now) UICommonUtils.UpdateStarSliderDataByLevel(uiMercenaryBasicInfoItem.Slider_StarRate_Now, (int)employeeProperty.CurrentStarLevel);
        if (uiMercenaryBasicInfoItem.Slider_StarRate_Top) UICommonUtils.UpdateStarSliderDataByLevel(uiMercenaryBasicInfoItem.Slider_StarRate_Top, (int)employeeProperty.EmployeeBaseProp.StarLevelLimit);
        if (uiMercenaryBasicInfoItem.Image_Star)
        {
            uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(3);
            if ((int)employeeProperty.EmployeeBaseProp.StarLevelLimit > 5) uiMercenaryBasicInfoItem.Image_Star.color = UICommonUtils.GetColorByQuality(4);
        }
    }

    /// <summary>
    /// Previews a chosen target level against a caller-supplied old level without touching
    /// employeeProperty. If the level is not raised, both texts are hidden. For example, old 10 and
    /// new 12 shows "12" and the predicted power at level 12.
    /// </summary>
    public virtual void UpdateDataToChooseLevel(PlayerEmployeeModel property, int newlevel, int oldLevel)
    {
        if (newlevel <= oldLevel)
        {
            if (uiMercenaryBasicInfoItem.Text_Level) uiMercenaryBasicInfoItem.Text_Level.gameObject.SetActive(false);
            if (uiMercenaryBasicInfoItem.Text_Power) uiMercenaryBasicInfoItem.Text_Power.gameObject.SetActive(false);
        }
        else if (newlevel > oldLevel)
        {
            if (uiMercenaryBasicInfoItem.Text_Level)
            {
                uiMercenaryBasicInfoItem.Text_Level.gameObject.SetActive(true);
                uiMercenaryBasicInfoItem.Text_Level.text = newlevel.ToString();
            }

            if (uiMercenaryBasicInfoItem.Text_Power)
            {
                uiMercenaryBasicInfoItem.Text_Power.gameObject.SetActive(true);
                uiMercenaryBasicInfoItem.Text_Power.text = GetNewLevelPower(property.playerEmployeeId, newlevel).ToString();
            }
        }
    }

    /// <summary>
    /// Works like the overload above but compares against the model's CurrentLevel and stores the
    /// model in employeeProperty. A null model returns without changing any widget.
    /// </summary>
    public virtual void UpdateDataToChooseLevel(PlayerEmployeeModel property, int newlevel)
    {
        employeeProperty = property;

        if (employeeProperty == null) return;
        if (newlevel <= employeeProperty.CurrentLevel)
        {
            if (uiMercenaryBasicInfoItem.Text_Level) uiMercenaryBasicInfoItem.Text_Level.gameObject.SetActive(false);
            if (uiMercenaryBasicInfoItem.Text_Power) uiMercenaryBasicInfoItem.Text_Power.gameObject.SetActive(false);
        }
        else if (newlevel > employeeProperty.CurrentLevel)
        {
            if (uiMercenaryBasicInfoItem.Text_Level)
            {
                uiMercenaryBasicInfoItem.Text_Level.gameObject.SetActive(true);
                uiMercenaryBasicInfoItem.Text_Level.text = newlevel.ToString();
            }

            if (uiMercenaryBasicInfoItem.Text_Power)
            {
                uiMercenaryBasicInfoItem.Text_Power.gameObject.SetActive(true);
                uiMercenaryBasicInfoItem.Text_Power.text = GetNewLevelPower(property.playerEmployeeId, newlevel).ToString();
            }
        }
    }

    /// <summary>
    /// Asks PlayerEmployeeBll for the fight power this mercenary would have at the given level.
    /// </summary>
    private double GetNewLevelPower(long EmployeeId,int NewLevel)
    {
        return MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelUpgradeAfterFightPower(EmployeeId, NewLevel);
    }

    /// <summary>
    /// Previews raising one defend component by a single level. It reads that component's current
    /// level, asks for the fight power at the next level (level 3 asks for level 4) and compares
    /// the result with the present power.
    /// </summary>
    public virtual void UpdateDataToChooseComponentLevel(PlayerEmployeeModel property, DefendTypeEnum DefendType)
    {
        employeeProperty = property;
        if (employeeProperty == null) return;
        double oldvalue = employeeProperty.EmployeeFightPower;
        double newvalue = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeDefendLevelUpgradeAfterFightPower(property.playerEmployeeId, DefendType, MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(property.playerEmployeeId, DefendType).Level + 1);
        // The power text is hidden when the upgrade would not change the power.
        UpdateOneItem(uiMercenaryBasicInfoItem.Text_Power, newvalue, oldvalue);
    }

    /// <summary>
    /// Resets only the id, name, level, power and the two star sliders. The other widgets keep
    /// whatever they last showed.
    /// </summary>
    public virtual void EmptyData()
    {
        if (uiMercenaryBasicInfoItem.Text_Id) uiMercenaryBasicInfoItem.Text_Id.text = string.Empty;
        if (uiMercenaryBasicInfoItem.Text_NickName) uiMercenaryBasicInfoItem.Text_NickName.text = "未选择";
        if (uiMercenaryBasicInfoItem.Text_Level) uiMercenaryBasicInfoItem.Text_Level.text = string.Empty;
        if (uiMercenaryBasicInfoItem.Text_Power) uiMercenaryBasicInfoItem.Text_Power.text = "0";
        if (uiMercenaryBasicInfoItem.Slider_StarRate_Now) uiMercenaryBasicInfoItem.Slider_StarRate_Now.value = 0;
        if (uiMercenaryBasicInfoItem.Slider_StarRate_Top) uiMercenaryBasicInfoItem.Slider_StarRate_Top.value = 0;
    }

    private void UpdateOneItem(Text thistext,double newvalue,double oldvalue)
    {
        if(thistext)
        {
            // Exact equality of the doubles decides the hide, so any difference at all shows the
            // new value.
            if(newvalue == oldvalue)
            {
                thistext.gameObject.SetActive(false);
            }
            else
            {
                thistext.text = newvalue.ToString();
                thistext.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shifts the current-star slider right by 25 units for each star below five and keeps its y
    /// position; a value of 3 gives x = 50. Slider_StarRate_Now must be assigned, and its value
    /// should be set before this call.
    /// </summary>
    public void MoveInCenter()
    {
        uiMercenaryBasicInfoItem.Slider_StarRate_Now.GetComponent<RectTransform>().anchoredPosition = new Vector2(25 * (5 - uiMercenaryBasicInfoItem.Slider_StarRate_Now.value), uiMercenaryBasicInfoItem.Slider_StarRate_Now.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
