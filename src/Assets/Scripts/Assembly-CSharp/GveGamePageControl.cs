/*
 * Drives the GVE level page. Activation hooks up the three difficulty buttons, selects difficulty
 * 1 and registers for RoomManager's "CreatePVPRoom" event. Init loads the selected section's
 * config from GVEManagerBll and fills in the remaining challenges, battery value, story,
 * recommended and current power, and the item group for the difficulty. Single start and room
 * creation both check the daily challenge limit first. Single start sets
 * UICommonPageData.CurrentGveMode to 1 and opens the battle preparation page. A successful room
 * request sets the mode to 2, and the page change waits for the CreatePVPRoom event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.InGame.Data;

/// <summary>
/// Gve game page control.
/// </summary>
public class GveGamePageControl : BasicPageControl
{
    #region UI Class
    [Serializable]
    public class UIGveGamePage
    {
        public Text Text_LevelName;
        public Text Text_Power;
        public Text Text_Num;
        public Button normal;
        public Button hard;
        public Button evil;
        public Text Text_Story;
        /// <summary>
        /// EasyItem, HardItem and EvilItem are whole item groups. Init shows the one for the
        /// current difficulty and hides the other two.
        /// </summary>
        public GameObject EasyItem;
        public GameObject HardItem;
        public GameObject EvilItem;
        public Text Text_Now;
        public Text Text_recommend;
        /// <summary>
        /// Each list needs at least as many items as the selected section's smallsectionIdlist,
        /// because Init indexes the lists by that count.
        /// </summary>
        public List<SmallLevelItem> EasyItemList = new List<SmallLevelItem>();
        public List<SmallLevelItem> HardItemList = new List<SmallLevelItem>();
        public List<SmallLevelItem> EvilItemList = new List<SmallLevelItem>();
    }
    #endregion

    #region UI variables
    public UIGveGamePage uigve;
    #endregion

    /// <summary>
    /// Set Page Active.
    /// </summary>
    public override void SetPageActive()
    {
        // The buttons map to difficulties 1, 2 and 3. These listeners are added each time the page
        // is activated.
        if (uigve.normal)
        {
            uigve.normal.onClick.AddListener(() =>
            {
                this.SetGveHardLevel(1);
            });
        }

        if (uigve.hard)
        {
            uigve.hard.onClick.AddListener(() =>
            {
                this.SetGveHardLevel(2);
            });
        }

        if (uigve.evil)
        {
            uigve.evil.onClick.AddListener(() =>
            {
                this.SetGveHardLevel(3);
            });

        }
        // Selecting difficulty 1 runs Init, so the content is filled before the base activation
        // shows the page.
        this.SetGveHardLevel(1);
        base.SetPageActive();

        // Paired with the unregister in SetPageDeactive. While the page is active, a created room
        // switches to CreateTeamPage.
        Singleton<RoomManager>.Instance.RegisterHandler("CreatePVPRoom", this.HandlerCreateRoom);
        // Game data is set to GVE on EASY on every activation, whatever difficulty is chosen
        // later.
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(MainGameMode.GVE, MainGameDifficulty.EASY, 4);
    }

    /// <summary>
    /// Set Page Deactive.
    /// </summary>
    public override void SetPageDeactive()
    {
        Singleton<RoomManager>.Instance.UnregisterHandler("CreatePVPRoom", this.HandlerCreateRoom);
        base.SetPageDeactive();
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Section 1 of the current difficulty is selected first, and GetBigSectionDataByNowSelect
        // then reads that selection. The result must be non-null, since levelData is used below
        // without a check.
        Singleton<GVEManagerBll>.Instance.InitSelectSectionData(1, UICommonPageData.Instance.CurrentGveHardlevel);
        GVEConfigmodel levelData = Singleton<GVEManagerBll>.Instance.GetBigSectionDataByNowSelect();

        if (this.uigve.Text_Num)
        {
            // Displays remaining/max, where remaining is max challenges minus challenges used.
            this.uigve.Text_Num.text = string.Format("{0}/{1}", Singleton<GVEManagerBll>.Instance.GetPlayerMaxChallengeCount(UICommonPageData.Instance.CurrentGveHardlevel) - Singleton<GVEManagerBll>.Instance.GetPlayerchallengeCount(UICommonPageData.Instance.CurrentGveHardlevel), Singleton<GVEManagerBll>.Instance.GetPlayerMaxChallengeCount(UICommonPageData.Instance.CurrentGveHardlevel));
            // A negative remaining count is clamped for display. Example: max 5 with 7 used would
            // read "-2/5" and is replaced by "0/5".
            if ((Singleton<GVEManagerBll>.Instance.GetPlayerMaxChallengeCount(UICommonPageData.Instance.CurrentGveHardlevel) - Singleton<GVEManagerBll>.Instance.GetPlayerchallengeCount(UICommonPageData.Instance.CurrentGveHardlevel)) < 0)
            {
                this.uigve.Text_Num.text = string.Format("0/{0}", Singleton<GVEManagerBll>.Instance.GetPlayerMaxChallengeCount(UICommonPageData.Instance.CurrentGveHardlevel));
            }

        }

        if (this.uigve.Text_Power)
        {
            this.uigve.Text_Power.text = string.Format("{0}", levelData.battery);
        }
        if (this.uigve.Text_Story)
        {
            this.uigve.Text_Story.text = string.Format("{0}", levelData.description);
        }
        if (this.uigve.Text_Now)
        {
            // The leader's primary weapon supplies the fire value; with no weapon, it counts as 0.
            var tempWeapon = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            double tempFire = 0d;
            if (tempWeapon != null)
            {
                tempFire = tempWeapon.WeaponFirePower;
            }
            double tempFight = PlayerGameDataInfoBll.GetLeaderFightPower();

            // Each part is red (#ff2e2e) when below the level's requirement and green (#62ff4e)
            // when it meets it. The colours compare leader fight power and weapon fire with
            // levelData.force and levelData.fire, while the printed numbers are GameDataMan's
            // CurrentAllPower and CurrentAllFire. Example: power 900 against force 1000 and fire
            // 50 against fire 40 gives red power and green fire.
            if (tempFight < levelData.force)
            {
                if (tempFire < levelData.fire)
                {
                    this.uigve.Text_Now.text = string.Format("<color=#ff2e2e>战力{0}</color>+<color=#ff2e2e>火力{1}</color>", MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllPower, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllFire);
                }
                else
                {
                    this.uigve.Text_Now.text = string.Format("<color=#ff2e2e>战力{0}</color>+<color=#62ff4e>火力{1}</color>", MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllPower, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllFire);
                }
            }
            else
            {
                if (tempFire < levelData.fire)
                {
                    this.uigve.Text_Now.text = string.Format("<color=#62ff4e>战力{0}</color>+<color=#ff2e2e>火力{1}</color>", MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllPower, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllFire);
                }
                else
                {
                    this.uigve.Text_Now.text = string.Format("<color=#62ff4e>战力{0}</color>+<color=#62ff4e>火力{1}</color>", MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllPower, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentAllFire);
                }
            }
        }
        if (this.uigve.Text_recommend)
        {
            this.uigve.Text_recommend.text = string.Format("战力{0}+火力{1}", levelData.force, levelData.fire);
        }

        // Value 1 takes the easy branch, 2 the hard branch, and any other value the evil branch.
        // Each branch shows one item group, enables only the chosen button's "CheckIn" image,
        // initialises one item per small section and appends the difficulty word to the level
        // name.
        switch (UICommonPageData.Instance.CurrentGveHardlevel)
        {
            case 1:
                this.uigve.EasyItem.gameObject.SetActive(true);
                this.uigve.HardItem.gameObject.SetActive(false);
                this.uigve.EvilItem.gameObject.SetActive(false);

                // Each button needs a child named "CheckIn" with an Image component; otherwise
                // this line throws.
                this.uigve.normal.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = true;
                this.uigve.hard.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;
                this.uigve.evil.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;

                for (int i = 0; i < levelData.smallsectionIdlist.Count; i++)
                {
                    this.uigve.EasyItemList[i].Init();
                }

                if (this.uigve.Text_LevelName)
                {
                    this.uigve.Text_LevelName.text = string.Format("{0}({1})", levelData.name, "简单"); ;
                }

                break;
            case 2:
                this.uigve.EasyItem.gameObject.SetActive(false);
                this.uigve.EvilItem.gameObject.SetActive(false);
                this.uigve.HardItem.gameObject.SetActive(true);

                this.uigve.normal.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;
                this.uigve.hard.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = true;
                this.uigve.evil.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;

                for (int i = 0; i < levelData.smallsectionIdlist.Count; i++)
                {
                    this.uigve.HardItemList[i].Init();
                }

                if (this.uigve.Text_LevelName)
                {
                    this.uigve.Text_LevelName.text = string.Format("{0}({1})", levelData.name, "困难"); ;
                }
                break;
            default:
                this.uigve.EasyItem.gameObject.SetActive(false);
                this.uigve.EvilItem.gameObject.SetActive(true);
                this.uigve.HardItem.gameObject.SetActive(false);

                this.uigve.normal.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;
                this.uigve.hard.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = false;
                this.uigve.evil.gameObject.transform.FindChild("CheckIn").GetComponent<Image>().enabled = true;

                for (int i = 0; i < levelData.smallsectionIdlist.Count; i++)
                {
                    this.uigve.EvilItemList[i].Init();
                }

                if (this.uigve.Text_LevelName)
                {
                    this.uigve.Text_LevelName.text = string.Format("{0}({1})", levelData.name, "噩梦"); ;
                }
                break;
        }
    }

    /// <summary>
    /// Raises the creatte.
    /// </summary>
    /// <param name="data">Data.</param>
    public void HandlerCreateRoom(object data)
    {
        // Called through the CreatePVPRoom registration while the page is active.
        AllPageManager.Instance.ChangePageWithButtonClick("CreateTeamPage", false);
    }

    /// <summary>
    /// Raises the click creatte room event.
    /// </summary>
    public void OnClick_CreateRoom()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        ///检查今日挑战次数
        if (!Singleton<GVEManagerBll>.Instance.CanOpponent())
        {
            CommonToolPageManager.Instance.Current_Tips = "今日挑战次数已达上限";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // Requests a GVE room for the selected big section. On failure, the server's message is
        // shown and the mode stays unchanged.
        ResultActionModel resultModel = Singleton<RoomManager>.Instance.RequestCreateRoom(RoomEnumType.RoomGVE, Singleton<GVEManagerBll>.Instance.GetSelectBigId());
        if (resultModel.IsSuccess == false)
        {
            CommonToolPageManager.Instance.Current_Tips = resultModel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        else
        {
            // Mode 2 makes GveCheckEnimy fill its slots from room members instead of the local
            // player. This method does not change page; HandlerCreateRoom does.
            UICommonPageData.Instance.CurrentGveMode = 2;
        }
    }

    /// <summary>
    /// Raises the click single start event.
    /// </summary>
    public void OnClick_SingleStart()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        if (!Singleton<GVEManagerBll>.Instance.CanOpponent())
        {
            CommonToolPageManager.Instance.Current_Tips = "今日挑战次数已达上限";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // Mode 1 makes GveCheckEnimy show only the local player in slot 0 and request opponent
        // 60101.
        AllPageManager.Instance.ChangePageWithButtonClick("BattlePrepare_Page", false);
        UICommonPageData.Instance.CurrentGveMode = 1;
    }

    /// <summary>
    /// Sets the gve hard level.
    /// </summary>
    /// <param name="level">Level.</param>
    public void SetGveHardLevel(int level)
    {
        // Only level 1 or lower is accepted. Levels 2 and 3 show the "not yet open" tip and keep
        // the current difficulty and page content.
        if (level > 1)
        {
            CommonToolPageManager.Instance.Current_Tips = "尚未开放";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        UICommonPageData.Instance.CurrentGveHardlevel = level;
        this.Init();
    }

    /// <summary>
    /// Opens the rule.
    /// </summary>
    public void OpenRule()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("GVERulePage", true);
    }

    /// <summary>
    /// Selets the section.
    /// </summary>
    /// <param name="Section">Section.</param>
    public void SeleteSection(int Section)
    {
        // The section id is stored in UICommonPageData before the gift page is opened.
        UICommonPageData.Instance.CurrentGveSectonId = Section;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("GVEGiftShowPage", true);
    }
}
