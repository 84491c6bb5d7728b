/*
 * Fills a player info panel from the player's stored data and builds a 3D character preview
 * holding the leader's primary weapon. UpdateData runs the two virtual steps in order:
 * UpdateCommonData sets identity text and the model, then UpdateDataToNow sets level, experience
 * and power figures, and on the main page also writes the power totals to the shared game data.
 * Each UI reference is optional, and Unity's null check skips any field not assigned in the
 * inspector. UpdateDataToChooseComponentLevel previews total power after part upgrades, and
 * EmptyData resets the panel to placeholder values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

using MelvaLio.Commom;

public class PlayerBasicInfoItem : MonoBehaviour
{
    /// <summary>
    /// UI references assigned in the inspector; any may be left empty, and each writer below checks
    /// a reference before using it.
    /// </summary>
    [Serializable]
    public class UIPlayerBasicInfoItem
    {
        public Text Text_Id;
        public Text Text_NickName;
        public Text Text_Level;
        public Text Text_Power;     // 总战力
        public Text Text_Fighting;  // 主武器战力
        public Text Text_SecondFight; // 副武器战力
        public Text Text_Experience;
        public Slider Slider_Experience;
        public Text Text_Description;
        public Image ImageHero;
        public Text VipLevel;
    }
    public UIPlayerBasicInfoItem uiPlayerBasicInfoItem;

    //********以上显示
    //********以下是一些比较重要的信息
    public Text Text_Debug;

    /// <summary>
    /// The order matters: the common step builds the model, then the current step fills the
    /// numbers. Derived classes override both steps, and these calls dispatch to those overrides.
    /// </summary>
    public virtual void UpdateData()
    {
        UpdateCommonData();

        UpdateDataToNow();
    }

    #region common data
    public virtual void UpdateCommonData()
    {
        if (uiPlayerBasicInfoItem.Text_Id)
        {
            uiPlayerBasicInfoItem.Text_Id.text = string.Format("ID:{0}", PlayerGameDataInfoBll.GetPlayerInfo().PlayerId);
        }
        if (uiPlayerBasicInfoItem.Text_NickName)
        {
            uiPlayerBasicInfoItem.Text_NickName.text = string.Format("{0}", PlayerGameDataInfoBll.GetPlayerInfo().NickName);
        }
        if (uiPlayerBasicInfoItem.Text_Description)
        {
            uiPlayerBasicInfoItem.Text_Description.text = PlayerGameDataInfoBll.GetLeaderBaseInfo(PlayerGameDataInfoBll.GetPlayerInfo().SkinId).Descript;
        }
        if (uiPlayerBasicInfoItem.VipLevel)
        {
            uiPlayerBasicInfoItem.VipLevel.text = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel.ToString();
            // The level is compared as text, so level 0 hides the parent object holding the label
            // and any other level shows it again.
            if (uiPlayerBasicInfoItem.VipLevel.text == "0")
            {
                uiPlayerBasicInfoItem.VipLevel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                uiPlayerBasicInfoItem.VipLevel.transform.parent.gameObject.SetActive(true);
            }
        }

        // The preview model is created first, and HandPos is then looked up only on the object
        // ShowModelController reports as CurrentPeopleObj.
        string playerModle = UICommonUtils.GetPlayerModle(PlayerGameDataInfoBll.GetPlayerInfo().SkinId);
        ShowModelController.Instance.Creat3DShow(playerModle);
        if (ShowModelController.Instance.CurrentPeopleObj)
        {
            Findjoint2Point(ShowModelController.Instance.CurrentPeopleObj);
            if (HandPos)
            {
                string WeaponPath = string.Empty;
                PlayerWeaponModel playerWeaponModel = PlayerWeaponBll.GetLeaderPrimaryWeapon();
                if (playerWeaponModel != null)
                {
                    PlayerWeaponModel currentWeapon =
                        PlayerWeaponBll.GetPlayerWeaponInfo(playerWeaponModel.PlayerWeaponId);
                    // If a primary weapon exists but its details cannot be found, the method ends
                    // without creating a weapon model.
                    if (currentWeapon == null)
                    {
                        return;
                    }
                    WeaponPath = "Weapons/" + currentWeapon.WeaonBaseInfo.Image;
                }
                // With no primary weapon, the path stays empty and is still passed on.
                ShowModelController.Instance.Creat3DWeaponWithPeople(WeaponPath, HandPos);
            }
        }
    }

    /// <summary>
    /// Depth-first search for a child named WeaponPoint, storing it in HandPos. It does not search
    /// below a match, and when several children match, the last one visited wins. HandPos is only
    /// assigned here and never reset.
    /// </summary>
    void Findjoint2Point(GameObject PeopleModle)
    {
        int childcount = PeopleModle.transform.childCount;
        if (childcount > 0)
        {
            for (int i = 0; i < childcount; i++)
            {
                Transform child = PeopleModle.transform.GetChild(i);
                if (child.name == "WeaponPoint")
                {
                    HandPos = child;
                }
                else
                {
                    Findjoint2Point(child.gameObject);
                }
            }
        }
    }

    private Transform HandPos;
    #endregion

    #region current
    public virtual void UpdateDataToNow()
    {
        PlayerGameDataInfoModel playerModel = PlayerGameDataInfoBll.GetPlayerInfo();
        if (uiPlayerBasicInfoItem.ImageHero)
        {
            uiPlayerBasicInfoItem.ImageHero.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(playerModel.SkinId));
        }
        if (uiPlayerBasicInfoItem.Text_Level)
        {
            uiPlayerBasicInfoItem.Text_Level.text = playerModel.UserLevel.ToString();
        }
        int userExperience = playerModel.UserExperience;
        // Required experience comes from the level table for PlayerData's current level. If it
        // equals the player's experience, the player is treated as max level. Otherwise, for
        // example, 300 of 1000 shows "300/1000" and sets the slider to 0.3.
        int exp = PlayerGameDataInfoBll.GetLeaderLevelExpVal(PlayerData.Instance.BaseData.UserLevel); //这里直接读取数据表，满级时单独处理
        if (exp != userExperience)
        {
            if (uiPlayerBasicInfoItem.Text_Experience)
            {
                uiPlayerBasicInfoItem.Text_Experience.text = string.Format("{0}/{1}", userExperience, exp);
            }
            if (uiPlayerBasicInfoItem.Slider_Experience)
            {
                uiPlayerBasicInfoItem.Slider_Experience.value = userExperience * 1f / exp;
            }
        }
        else // 如果满级的情况
        {
            if (uiPlayerBasicInfoItem.Text_Experience)
            {
                uiPlayerBasicInfoItem.Text_Experience.text = string.Format("满级");
            }
            if (uiPlayerBasicInfoItem.Slider_Experience)
            {
                uiPlayerBasicInfoItem.Slider_Experience.value = 1f;
            }
        }
        // Only on the main page are mecha figures added and the totals stored in GameDataMan.
        // Other pages show leader and weapon values alone.
        if (AllPageManager.Instance.currentPageName == "MainUI_Page")
        {
            if (uiPlayerBasicInfoItem.Text_Power)
            {
                if (MechaPageController.Instance.MechaPageModel==null)
                {
                    uiPlayerBasicInfoItem.Text_Power.text = string.Format("{0}",
                  (int)PlayerGameDataInfoBll.GetLeaderFightPower()).ToString();
                    // Without mecha data, the total is the leader's power alone, truncated to an
                    // int.
                    InGameDataSingleton.Instance.GameDataMan.CurrentAllPower =
                        (int)PlayerGameDataInfoBll.GetLeaderFightPower();
                }
                else
                {
                     // The cast truncates: leader power 1234.7 plus mecha power 500.6 gives
                     // 1735.3, which is shown and stored as 1735.
                     uiPlayerBasicInfoItem.Text_Power.text = string.Format("{0}",
                  (int)(PlayerGameDataInfoBll.GetLeaderFightPower() + MechaPageController.Instance.MechaPageModel.MechaFightPower)).ToString();
                    InGameDataSingleton.Instance.GameDataMan.CurrentAllPower =
                        (int)(PlayerGameDataInfoBll.GetLeaderFightPower() + MechaPageController.Instance.MechaPageModel.MechaFightPower);
                }
            }
            if (uiPlayerBasicInfoItem.Text_Fighting)
            {
                //相加显示
                double mechaweaponpower = 0;
                // Fire power adds the mecha's fire power, when mecha data exists, to the primary
                // weapon's. With neither, 0 is shown and stored.
                if (MechaPageController.Instance.MechaPageModel!=null)
                {
                    mechaweaponpower += MechaPageController.Instance.MechaPageModel.MechaFirePower;
                }
                if (PlayerWeaponBll.GetLeaderPrimaryWeapon() != null)
                {
                    uiPlayerBasicInfoItem.Text_Fighting.text = string.Format("{0}", (int)(mechaweaponpower + PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaponFirePower));
                    InGameDataSingleton.Instance.GameDataMan.CurrentAllFire = (int)(mechaweaponpower +
                        PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaponFirePower);
                }
                else
                {
                    uiPlayerBasicInfoItem.Text_Fighting.text = ((int)mechaweaponpower).ToString();
                    InGameDataSingleton.Instance.GameDataMan.CurrentAllFire = (int)mechaweaponpower;
                }
            }
        }
        else
        {
            if (uiPlayerBasicInfoItem.Text_Power)
            {
                // Off the main page, power is formatted with double.ToString, so fractions are not
                // truncated as they are above.
                uiPlayerBasicInfoItem.Text_Power.text = string.Format("{0}", PlayerGameDataInfoBll.GetLeaderFightPower().ToString());
            }
            if (uiPlayerBasicInfoItem.Text_Fighting)
            {
                if (PlayerWeaponBll.GetLeaderPrimaryWeapon() != null)
                {
                    uiPlayerBasicInfoItem.Text_Fighting.text = string.Format("{0}", PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaponFirePower.ToString());
                }
                else
                {
                    uiPlayerBasicInfoItem.Text_Fighting.text = "0";
                }
            }
        }
        if (uiPlayerBasicInfoItem.Text_SecondFight)
        {
            if (PlayerWeaponBll.GetLeaderSecondaryWeapon() != null)
            {
                // Secondary weapon fire power is shown on every page, with "0" when the leader has
                // no secondary weapon.
                uiPlayerBasicInfoItem.Text_SecondFight.text = string.Format("{0}", PlayerWeaponBll.GetLeaderSecondaryWeapon().WeaponFirePower);
            }
            else
            {
                uiPlayerBasicInfoItem.Text_SecondFight.text = "0";
            }
        }
        if (uiPlayerBasicInfoItem.VipLevel)
        {
            // Only the text is refreshed here; showing or hiding the VIP parent happens in
            // UpdateCommonData.
            uiPlayerBasicInfoItem.VipLevel.text = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel.ToString();
        }
    }
    #endregion

    #region choose level
    /// <summary>
    /// Starts from the current leader power and adds each part's after-upgrade power, computed at
    /// that part's current Level. Text_Power is refreshed after every key, so the last value shown
    /// is the full sum. For example, power 1000 with parts adding 50 and 30 shows 1050, then 1080.
    /// An empty dictionary leaves the text untouched.
    /// </summary>
    public virtual void UpdateDataToChooseComponentLevel(Dictionary<DefendTypeEnum, PlayerDefendModel> componentLevelDic, int PartId)
    {
        int tempCost = (int)PlayerGameDataInfoBll.GetLeaderFightPower();
        foreach (var item in componentLevelDic.Keys)
        {
            tempCost += (int)PlayerGameDataInfoBll.GetLeaderDefendUpgradeLevelAfterFightPower(item, componentLevelDic[item].Level);
            UpdateOneItem(uiPlayerBasicInfoItem.Text_Power, tempCost, (float)PlayerGameDataInfoBll.GetLeaderFightPower());
        }
    }
    #endregion

    /// <summary>
    /// Placeholder values for when no player data is shown; the VIP parent object keeps its current
    /// visibility.
    /// </summary>
    public virtual void EmptyData()
    {
        if (uiPlayerBasicInfoItem.Text_Id)
        {
            uiPlayerBasicInfoItem.Text_Id.text = "ID:null";
        }
        if (uiPlayerBasicInfoItem.Text_NickName)
        {
            uiPlayerBasicInfoItem.Text_NickName.text = string.Empty;
        }
        if (uiPlayerBasicInfoItem.Text_Description)
        {
            uiPlayerBasicInfoItem.Text_Description.text = string.Empty;
        }
        if (uiPlayerBasicInfoItem.Text_Level)
        {
            uiPlayerBasicInfoItem.Text_Level.text = "0";
        }
        if (uiPlayerBasicInfoItem.Text_Experience)
        {
            uiPlayerBasicInfoItem.Text_Experience.text = string.Format("{0}/{1}", 0, 0);
        }
        if (uiPlayerBasicInfoItem.Slider_Experience)
        {
            uiPlayerBasicInfoItem.Slider_Experience.value = 0;
        }
        if (uiPlayerBasicInfoItem.Text_Power)
        {
            uiPlayerBasicInfoItem.Text_Power.text = string.Empty;
        }
        if (uiPlayerBasicInfoItem.Text_Fighting)
        {
            uiPlayerBasicInfoItem.Text_Fighting.text = string.Empty;
        }
        if (uiPlayerBasicInfoItem.Text_SecondFight)
        {
            uiPlayerBasicInfoItem.Text_SecondFight.text = string.Empty;
        }
        if (uiPlayerBasicInfoItem.VipLevel)
        {
            uiPlayerBasicInfoItem.VipLevel.text = string.Empty;
        }
    }
    /// <summary>
    /// Hides the label when the preview equals the current value, using an exact float comparison.
    /// Otherwise it shows the new value and makes the label visible.
    /// </summary>
    private void UpdateOneItem(Text thistext, float newvalue, float oldvalue)
    {
        if (thistext)
        {
            if (newvalue == oldvalue)
            {
                thistext.gameObject.SetActive(false);
                return;
            }
            else
            {
                thistext.text = newvalue.ToString();
                thistext.gameObject.SetActive(true);
            }
        }
    }
}
