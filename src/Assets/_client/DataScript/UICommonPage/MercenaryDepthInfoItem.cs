/*
 * A Unity UI panel that extends the basic mercenary info item with eight detailed stat texts and a
 * power text, and fills them for different views: the current level, the full level, a chosen
 * target level, the next level of one defend component, and a star upgrade. Most update methods
 * follow the same path. They store the model in the inherited employeeProperty, resolve the weapon
 * in use (falling back to the base data's DefaultWeapon) to load WeaponPropInitVal, and call the
 * matching base method. They then read a stat dictionary from PlayerEmployeeBll and write
 * formatted texts. Missing stat keys read as 0, and unassigned Text references are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;

public class MercenaryDepthInfoItem : MercenaryBasicInfoItem
{
    /// <summary>
    /// Marked serializable so Unity shows these Text references in the inspector under the owning
    /// component, where they are wired by hand; any of them may be left unassigned.
    /// </summary>
    [System.Serializable]
    public class UIMercenaryDepthInfoItem
    {
        public Text Text_CurrentHp;
        public Text Text_CurrentPowerRating;
        public Text Text_CurrentDefense;
        public Text Text_CurrentCriticalProbably;
        public Text Text_CurrentReloadTimeAccelerator;
        public Text Text_CurrentShotDodge;
        public Text Text_CurrentAttackRate;
        public Text Text_CurrentPrecision;
        public Text Text_Power;
    }

    /// <summary>
    /// Inspector-assigned holder of the detail texts; every method below reads from it without a
    /// null check on the holder itself, so it must exist even if its individual fields are empty.
    /// </summary>
    public  UIMercenaryDepthInfoItem uiMercenaryDepthInfoItem;

    /// <summary>
    /// Looks up the model by id and hands it to the model overload, so a lookup that yields null
    /// ends in EmptyData rather than an exception here.
    /// </summary>
    public override void UpdateData(long employeeid)
    {
        employeeProperty = PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid);
        UpdateData(employeeProperty);
    }

    /// <summary>
    /// Entry point for showing the current state: a null model blanks the panel and stops,
    /// otherwise shared base data is drawn first, then current-level stats. The selected id is
    /// passed to StorageChooseMercenaryUpgradePageControl only after both succeed.
    /// </summary>
    public override void UpdateData(PlayerEmployeeModel property)
    {
        employeeProperty = property;
        if (employeeProperty == null)
        {
            EmptyData();
            return;
        }

        UpdateCommonData();
        UpdateDataToNow();
		// Reached only for a non-null model, so the static setter never receives an id from an
		// empty panel.
		StorageChooseMercenaryUpgradePageControl.setMercenaryId(property.playerEmployeeId);
    }

    /// <summary>
    /// Adds nothing beyond the base class; kept as an override point so callers through this type
    /// reach the base logic.
    /// </summary>
    public override void UpdateCommonData()
    {
        base.UpdateCommonData();
    }

    /// <summary>
    /// Draws the stats the mercenary has right now, using EmployeeLevelPropValDic stored on the
    /// model rather than a fresh calculation.
    /// </summary>
    public override void UpdateDataToNow()
    {
        if (employeeProperty == null)
            return;
        // The equipped weapon wins; when none is returned, the mercenary's DefaultWeapon id is
        // used, so WeaponPropInitVal is always loaded for some weapon id.
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;
        // Assigned before base.UpdateDataToNow runs, so the base call and the "speed" text below
        // both see this weapon's values.
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);

        base.UpdateDataToNow();

        // Keys read from this dictionary are hp, def, crit, res, dod, speed and acc; any absent
        // key shows as 0 through JudgeIsContainsKey.
        Dictionary<string, double> PropValDic = employeeProperty.EmployeeLevelPropValDic;

        // UnityEngine.Object converts to false when the reference is unassigned or its object was
        // destroyed, so a panel can omit any stat text.
        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
        {
            // The cast truncates toward zero, e.g. a stored hp of 152.8 becomes the float 152.8
            // and then the int 152, displayed as "152".
            uiMercenaryDepthInfoItem.Text_CurrentHp.text = ((int)JudgeIsContainsKey(PropValDic, "hp")).ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
        {
            // Both the power-rating text and Text_Power show the same EmployeeFightPower value in
            // this view.
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = employeeProperty.EmployeeFightPower.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
        {
            uiMercenaryDepthInfoItem.Text_CurrentDefense.text = ((int)JudgeIsContainsKey(PropValDic, "def")).ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
        {
            // GetPropPercent returns the text form of the stat and a "%" sign is appended here;
            // the same pattern is used for res, dod and acc.
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "crit") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
        {
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "res") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
        {
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "dod") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
        {
            // "speed" is the only stat whose percentage call also receives WeaponPropInitVal,
            // which is why the weapon lookup must precede this block; no "%" is appended here.
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "speed", WeaponPropInitVal);
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "acc") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_Power)
        {
            uiMercenaryDepthInfoItem.Text_Power.text = employeeProperty.EmployeeFightPower.ToString();
        }
    }

    /// <summary>
    /// Shows what the mercenary would have at maximum level. Unlike UpdateDataToNow, the base
    /// method runs before the weapon is resolved, so at that moment WeaponPropInitVal still holds
    /// whatever the previous update set.
    /// </summary>
    public override void UpdateDataToTop()
    {
        if (employeeProperty == null)
            return;

        base.UpdateDataToTop();
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);
        // Values come from a full-level calculation for this id instead of the stored
        // current-level dictionary.
        Dictionary<string, double> PropValDic = PlayerEmployeeBll.GetEmployeeFullLevelPropDic(employeeProperty.playerEmployeeId);


        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
        {
            uiMercenaryDepthInfoItem.Text_CurrentHp.text = ((int)JudgeIsContainsKey(PropValDic, "hp")).ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
        {
            // The rating here is computed for EmployeeBaseProp.LevelLimit through
            // GetFullLevelEmployeeProp, while Text_Power below uses a separate full-level call, so
            // the two texts come from different methods.
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = GetFullLevelEmployeeProp(employeeProperty.playerEmployeeId, employeeProperty.EmployeeBaseProp.LevelLimit).ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
        {
            uiMercenaryDepthInfoItem.Text_CurrentDefense.text = ((int)JudgeIsContainsKey(PropValDic, "def")).ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
        {
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "crit") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
        {
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "res") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
        {
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "dod") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
        {
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "speed", WeaponPropInitVal);
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(PropValDic, "acc") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_Power)
        {
            // Written without truncation, so a fractional power is printed with its decimals by
            // double.ToString.
            uiMercenaryDepthInfoItem.Text_Power.text = PlayerEmployeeBll.GetEmployeeFullLevelFightPower(employeeProperty.playerEmployeeId).ToString();
        }
    }
    /// <summary>
    /// Narrows the double returned by PlayerEmployeeBll to float, so very large or long-fraction
    /// ratings lose precision before any later int cast.
    /// </summary>
    float GetFullLevelEmployeeProp(long EmployeeId, int NewLevel)
    {
        return (float)PlayerEmployeeBll.GetEmployeeLevelUpgradeAfterFightPower(EmployeeId, NewLevel);
    }

    /// <summary>
    /// Returns the stored defend model for the type, or a new default PlayerDefendModel when the
    /// dictionary has no entry, so callers get a non-null result as long as EmployeeDefendDic
    /// itself is set.
    /// </summary>
    private PlayerDefendModel GetEmployeeDefendModel(PlayerEmployeeModel property, DefendTypeEnum DefendType)
    {
        if (property.EmployeeDefendDic.ContainsKey(DefendType))
        {
            return property.EmployeeDefendDic[DefendType];
        }
        else
        {
            return new PlayerDefendModel() { };
        }
    }

    /// <summary>
    /// Safe read of a stat: returns the value cast to float, or 0 when the key is missing. A null
    /// dictionary still throws at ContainsKey.
    /// </summary>
    float JudgeIsContainsKey(Dictionary<string, double> PropValDic, string Key)
    {
        if (PropValDic.ContainsKey(Key))
        {
            return (float)PropValDic[Key];
        }
        return 0;
    }


    /// <summary>
    /// Previews the stats after raising one defend component by a single level. When the upgrade
    /// check fails every stat text is hidden instead of filled; Text_Power is not touched in this
    /// view.
    /// </summary>
    public override void UpdateDataToChooseComponentLevel(PlayerEmployeeModel property, DefendTypeEnum DefendType)
    {
        employeeProperty = property;
        if (employeeProperty == null)
            return;
        base.UpdateDataToChooseComponentLevel(property, DefendType);
        // Only IsSuccess of the check result is used; any message it carries is ignored here.
        bool IsCanUpgrade = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(property.playerEmployeeId, DefendType).IsSuccess;
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);
        // The next level is the stored defend level plus one, e.g. a component at level 3 is
        // previewed at level 4 for both the power and the stat dictionary.
        PlayerDefendModel PlayerDefend = PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(employeeProperty.playerEmployeeId, DefendType);
        double NewLevelfightPower = PlayerEmployeeBll.GetEmployeeDefendLevelUpgradeAfterFightPower(property.playerEmployeeId, DefendType, PlayerDefend.Level + 1);
        Dictionary<string, double> NewPropValDic = PlayerEmployeeBll.GetEmployeeDefendUpgradeLevelAfterPropDic(employeeProperty.playerEmployeeId, DefendType, PlayerDefend.Level + 1);

        string Hp = ((int)JudgeIsContainsKey(NewPropValDic, "hp")).ToString();
        // Each stat goes through UpdateOneItem, which shows and fills the text when IsCanUpgrade
        // is true and hides it otherwise.
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentHp, Hp, IsCanUpgrade);

        string powerRate = NewLevelfightPower.ToString();
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentPowerRating, powerRate, IsCanUpgrade);

        string powerDefense = ((int)JudgeIsContainsKey(NewPropValDic, "def")).ToString();
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentDefense, powerDefense, IsCanUpgrade);

        string circ = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "crit") + "%";
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably, circ, IsCanUpgrade);

        string outTc = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "res") + "%";
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator, outTc, IsCanUpgrade);

        string figherRate = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "dod") + "%";
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentShotDodge, figherRate, IsCanUpgrade);

        // In this view the "speed" text gets a "%" appended.
        string attackRate = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "speed", WeaponPropInitVal) + "%";
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentAttackRate, attackRate, IsCanUpgrade);

        // In this view the "acc" text is used without an appended "%".
        string hit = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "acc");
        UpdateOneItem(uiMercenaryDepthInfoItem.Text_CurrentPrecision, hit, IsCanUpgrade);
    }

    /// <summary>
    /// Previews the stats at a chosen level relative to UICommonPageData.Instance.AddLevel and
    /// CurrLevel, hiding, fully redrawing, or partly redrawing the texts depending on those values.
    /// </summary>
    public override void UpdateDataToChooseLevel(PlayerEmployeeModel property, int newlevel)
    {
        employeeProperty = property;
        if (employeeProperty == null)
            return;
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);

        // Calls the three-argument base overload with AddLevel and the requested level, after
        // WeaponPropInitVal has been refreshed.
        base.UpdateDataToChooseLevel(property, UICommonPageData.Instance.AddLevel, newlevel);

        // When the requested level equals AddLevel, all eight stat texts are hidden and nothing
        // else is computed; Text_Power stays as it was.
        if (newlevel == UICommonPageData.Instance.AddLevel)
        {
            if (uiMercenaryDepthInfoItem.Text_CurrentHp)
            {
                uiMercenaryDepthInfoItem.Text_CurrentHp.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
            {
                uiMercenaryDepthInfoItem.Text_CurrentPowerRating.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
            {
                uiMercenaryDepthInfoItem.Text_CurrentDefense.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
            {
                uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
            {
                uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
            {
                uiMercenaryDepthInfoItem.Text_CurrentShotDodge.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
            {
                uiMercenaryDepthInfoItem.Text_CurrentAttackRate.gameObject.SetActive(false);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
            {
                uiMercenaryDepthInfoItem.Text_CurrentPrecision.gameObject.SetActive(false);
            }
            return;
        }

        Dictionary<string, double> NewPropValDic = PlayerEmployeeBll.GetEmployeeUpgradeLevelAfterPropDic(property.playerEmployeeId, newlevel);
        int NewHp = (int)JudgeIsContainsKey(NewPropValDic, "hp");
        // The rating passes through an int cast before being stored as double, so 1234.56 becomes
        // 1234; printed with "f2" below it reads "1234.00".
        double NewPowerRate = (int)GetFullLevelEmployeeProp(property.playerEmployeeId, newlevel);
        int NewDefense = (int)JudgeIsContainsKey(NewPropValDic, "def");
        // The remaining stats keep their fractional part as double so they can be compared exactly
        // with the current values further down.
        double newCril = JudgeIsContainsKey(NewPropValDic, "crit");
        double newOutTime = JudgeIsContainsKey(NewPropValDic, "res");
        double newFighetRate = JudgeIsContainsKey(NewPropValDic, "dod");
        double newAttackRate = JudgeIsContainsKey(NewPropValDic, "speed");
        double newHit = JudgeIsContainsKey(NewPropValDic, "acc");

        // If AddLevel is above CurrLevel every stat text is activated and rewritten; otherwise
        // only stats whose value changes are rewritten.
        if (UICommonPageData.Instance.AddLevel > UICommonPageData.Instance.CurrLevel)
        {
            if (uiMercenaryDepthInfoItem.Text_CurrentHp)
            {
                uiMercenaryDepthInfoItem.Text_CurrentHp.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentHp.text = NewHp.ToString();
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
            {
                uiMercenaryDepthInfoItem.Text_CurrentPowerRating.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = NewPowerRate.ToString();
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
            {
                uiMercenaryDepthInfoItem.Text_CurrentDefense.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentDefense.text = NewDefense.ToString();
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
            {
                uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "crit") + "%";
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
            {
                uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "res") + "%";
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
            {
                uiMercenaryDepthInfoItem.Text_CurrentShotDodge.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "dod") + "%";
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
            {
                uiMercenaryDepthInfoItem.Text_CurrentAttackRate.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "speed", WeaponPropInitVal);
            }
            if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
            {
                uiMercenaryDepthInfoItem.Text_CurrentPrecision.gameObject.SetActive(true);
                uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "acc") + "%";
            }
        }
        else
        {
            // The current dictionary is read with the indexer here and for def, crit, res and dod,
            // so those keys must exist or a KeyNotFoundException is thrown; speed and acc are
            // checked with ContainsKey first.
            if (NewHp != employeeProperty.EmployeeLevelPropValDic["hp"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentHp)
                {
                    // Looks up a child named "CurrentValue" under the stat text and hides it; if
                    // that child is absent, FindChild returns null and the .gameObject access
                    // throws.
                    uiMercenaryDepthInfoItem.Text_CurrentHp.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentHp.text = NewHp.ToString();
                }
            }
            // Compares the truncated preview rating with the stored EmployeeFightPower, so a
            // fractional current rating always counts as changed.
            if (NewPowerRate != employeeProperty.EmployeeFightPower)
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentPowerRating.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    // Unlike the other branch, the rating is formatted with two decimals here.
                    uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = NewPowerRate.ToString("f2");
                }
            }
            if (NewDefense != employeeProperty.EmployeeLevelPropValDic["def"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentDefense.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentDefense.text = NewDefense.ToString();
                }
            }
            if (newCril != employeeProperty.EmployeeLevelPropValDic["crit"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "crit") + "%";
                }
            }
            if (newOutTime != employeeProperty.EmployeeLevelPropValDic["res"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "res") + "%";
                }
            }
            if (newFighetRate != employeeProperty.EmployeeLevelPropValDic["dod"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentShotDodge.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "dod") + "%";
                }
            }
            // The ContainsKey guard means a mercenary whose current stats lack "speed" never has
            // this text updated in this branch, even if the preview has a value.
            if (employeeProperty.EmployeeLevelPropValDic.ContainsKey("speed") && newAttackRate != employeeProperty.EmployeeLevelPropValDic["speed"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentAttackRate.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "speed", WeaponPropInitVal);
                }
            }
            if (employeeProperty.EmployeeLevelPropValDic.ContainsKey("acc") && newHit != employeeProperty.EmployeeLevelPropValDic["acc"])
            {
                if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
                {
                    uiMercenaryDepthInfoItem.Text_CurrentPrecision.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                    uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "acc") + "%";
                }
            }
        }
    }

    /// <summary>
    /// Blanks the base fields and then every assigned stat text, but leaves each text's active
    /// state as it was, so texts hidden by a preview stay hidden.
    /// </summary>
    public override void EmptyData()
    {
        base.EmptyData();
        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
        {
            uiMercenaryDepthInfoItem.Text_CurrentHp.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
        {
            uiMercenaryDepthInfoItem.Text_CurrentDefense.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
        {
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
        {
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
        {
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
        {
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = string.Empty;
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows or hides a single optional text: hidden when canUpdate is false, otherwise filled with
    /// newvalue and activated. An unassigned text is ignored in both cases.
    /// </summary>
    private void UpdateOneItem(Text thistext, string newvalue, bool canUpdate)
    {
        if (thistext)
        {
            if (!canUpdate)
            {
                thistext.gameObject.SetActive(false);
            }
            else
            {
                // Text is set before SetActive(true), so the object never appears with its old
                // value.
                thistext.text = newvalue.ToString();
                thistext.gameObject.SetActive(true);
            }
        }

    }

    
    /// <summary>
    /// Redraws the panel for a level above CurrLevel after an upgrade; a level at or below
    /// CurrLevel returns immediately with nothing changed. The property is dereferenced without a
    /// null check, so it must be non-null.
    /// </summary>
    public void UpdataAfterUpgrade(PlayerEmployeeModel property, int newlevel)
    {
        if (newlevel <= UICommonPageData.Instance.CurrLevel)
            return;

        employeeProperty = property;
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);

        // Uses the two-argument base overload, unlike UpdateDataToChooseLevel, which passes
        // AddLevel as well.
        base.UpdateDataToChooseLevel(property, newlevel);

        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;

        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);

        // Every stat text is then activated and overwritten from this dictionary; none of them is
        // compared with the current values.
        Dictionary<string, double> NewPropValDic = PlayerEmployeeBll.GetEmployeeUpgradeLevelAfterPropDic(property.playerEmployeeId, newlevel);
        int NewHp = (int)JudgeIsContainsKey(NewPropValDic, "hp");
        // Truncated through int as in the level preview, so the displayed rating has no fractional
        // part.
        double NewPowerRate = (int)GetFullLevelEmployeeProp(property.playerEmployeeId, newlevel);
        int NewDefense = (int)JudgeIsContainsKey(NewPropValDic, "def");
        double newCril = JudgeIsContainsKey(NewPropValDic, "crit");
        double newOutTime = JudgeIsContainsKey(NewPropValDic, "res");
        double newFighetRate = JudgeIsContainsKey(NewPropValDic, "dod");
        double newAttackRate = JudgeIsContainsKey(NewPropValDic, "speed");
        double newHit = JudgeIsContainsKey(NewPropValDic, "acc");

        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
        {
            uiMercenaryDepthInfoItem.Text_CurrentHp.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentHp.text = NewHp.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = NewPowerRate.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
        {
            uiMercenaryDepthInfoItem.Text_CurrentDefense.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentDefense.text = NewDefense.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
        {
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "crit") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
        {
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "res") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
        {
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "dod") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
        {
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "speed", WeaponPropInitVal);
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "acc") + "%";
        }
    }

    /// <summary>
    /// Hides the eight stat texts used for previews; Text_Power and the base fields remain visible.
    /// </summary>
    public void HideAddData()
    {
        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
            uiMercenaryDepthInfoItem.Text_CurrentHp.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
            uiMercenaryDepthInfoItem.Text_CurrentDefense.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.gameObject.SetActive(false);
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews the stats after a star upgrade. No base method is called, and the property must be
    /// non-null because it is dereferenced straight away.
    /// </summary>
    public void UpdataToUpStar(PlayerEmployeeModel property)
    {
        employeeProperty = property;
        PlayerWeaponModel weapon = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);

        int weaponId = employeeProperty.EmployeeBaseProp.DefaultWeapon;
        if (weapon != null)
            weaponId = weapon.WeaponId;

        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(weaponId);

        // The star-upgrade dictionary is requested by id alone; the target star is decided inside
        // PlayerEmployeeBll.
        Dictionary<string, double> NewPropValDic = PlayerEmployeeBll.GetEmployeeUpgradeStarLevelAfterPropDic(property.playerEmployeeId);
        int NewHp = (int)JudgeIsContainsKey(NewPropValDic, "hp");
        // Not truncated, so the rating keeps its fraction and is printed by the default
        // double.ToString.
        double NewPowerRate = GetUpStarFightPower(property.playerEmployeeId);
        int NewDefense = (int)JudgeIsContainsKey(NewPropValDic, "def");
        double newCril = JudgeIsContainsKey(NewPropValDic, "crit");
        double newOutTime = JudgeIsContainsKey(NewPropValDic, "res");
        double newFighetRate = JudgeIsContainsKey(NewPropValDic, "dod");
        double newAttackRate = JudgeIsContainsKey(NewPropValDic, "speed");
        double newHit = JudgeIsContainsKey(NewPropValDic, "acc");

        // Also overwrites the power text owned by the base class's UI holder, so the basic section
        // shows the post-upgrade rating as well.
        if (uiMercenaryBasicInfoItem.Text_Power)
        {
            uiMercenaryBasicInfoItem.Text_Power.text = NewPowerRate.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentHp)
        {
            uiMercenaryDepthInfoItem.Text_CurrentHp.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentHp.text = NewHp.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPowerRating)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentPowerRating.text = NewPowerRate.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentDefense)
        {
            uiMercenaryDepthInfoItem.Text_CurrentDefense.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentDefense.text = NewDefense.ToString();
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably)
        {
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentCriticalProbably.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "crit") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator)
        {
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentReloadTimeAccelerator.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "res") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentShotDodge)
        {
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentShotDodge.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "dod") + "%";
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentAttackRate)
        {
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentAttackRate.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "speed", WeaponPropInitVal);
        }
        if (uiMercenaryDepthInfoItem.Text_CurrentPrecision)
        {
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.gameObject.SetActive(true);
            uiMercenaryDepthInfoItem.Text_CurrentPrecision.text = UICommonPageData.Instance.GetPropPercent(NewPropValDic, "acc") + "%";
        }
    }

    /// <summary>
    /// Public wrapper returning the post-star-upgrade power straight from PlayerEmployeeBll with no
    /// cast, so callers get the full double.
    /// </summary>
    public double GetUpStarFightPower(long Id)
    {
        return PlayerEmployeeBll.GetEmployeeStarLevelUpgradeAfterFightPower(Id);
    }
}
