/*
 * Drives the PVC challenge map page. On each activation it switches the game data to PVC mode on
 * easy difficulty, then builds or refreshes the page's content from PVCManager: one selectable
 * entry per big section, the boss reward rows for the selected section, and the player summary
 * panel. The selected section index lives in UICommonPageData.Instance.CTSectionId; this class
 * reads it but never assigns it. Level entries are created once, guarded by isInit, while lock
 * states, rewards, highlight and player figures are recomputed on every activation. The page then
 * sets the PVC runtime status to BATTLE_MAP, and the battle button moves it to BATTLE_PREPARE.
 */
using Assets.Scripts.Model;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CTGamePageControl : BasicPageControl
{
    /// <summary>
    /// Found in InitData among this object's children; it spawns the level entries and lays out
    /// their grid.
    /// </summary>
    private UICreateChildren CreateCTLevel;
    /// <summary>
    /// Highlight markers, one per level entry in the same order, so index i in CheckIn matches
    /// section i.
    /// </summary>
    public List<GameObject> Checklist = new List<GameObject>();
    /// <summary>
    /// Spawned level entries. Each GameObject's name is its section index as text, which is parsed
    /// back when the entries are refreshed.
    /// </summary>
    public List<GameObject> PVCMapItemList = new List<GameObject>();
    public UICreateChildren CreateBoss;
    /// <summary>
    /// Boss reward rows currently shown; rebuilt by InitReward and emptied by DeleteGameObject.
    /// </summary>
    public List<GameObject> bossItemList = new List<GameObject>();
    public PlayerUIInfo ThePlayerShowInfo;
    public Text Text_TextCurrentLevel;
    /// <summary>
    /// Big section configs from PVCManager, indexed by section id and filled on the first InitData.
    /// </summary>
    private List<PVCConfigModel> PVCBigMap;
    private MelvaLio.Model.PlayerGameDataInfoModel message;
    /// <summary>
    /// Set on the first InitData so the level entries and their click listeners are created only
    /// once.
    /// </summary>
    private bool isInit = false;

    [System.Serializable]
    public class PlayerUIInfo
    {
        public Image Icon_Player;
        public Text Text_Name;
        public Text Text_ID;
        public Text Text_PowerValue;
        public Text Text_FireValue;
        public Text MaxScore;
        public Slider Slider_EXP;

        public Text Text_PlayerTime;
        public Text Text_CostPower;
    }

    void Start()
    {
    }

    /// <summary>
    /// Each activation resets the game data to PVC on easy with 0 as the last argument, reloads the
    /// player record into message, and then refreshes the page through InitData.
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();

        //设置游戏模式和难度
        InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.PVC, MainGameDifficulty.EASY, 0);

        message = PlayerGameDataInfoBll.GetPlayerInfo();

        InitData();
    }

    /// <summary>
    /// Shows only the marker at CTSectionId and hides the rest; if the id is outside the list,
    /// every marker is hidden. The title is then set only for ids 0, 1 and 2, and only when
    /// PVCBigMap holds that entry. For example, id 1 with a two-entry map shows PVCBigMap[1].name,
    /// while any other id leaves the title unchanged.
    /// </summary>
    public void CheckIn()
    {
        if (Checklist == null)
        {
            return;
        }

        for (int i = 0; i < Checklist.Count; i++)
        {
            if (i == UICommonPageData.Instance.CTSectionId)
            {
                Checklist[UICommonPageData.Instance.CTSectionId].gameObject.SetActive(true);
            }
            else
            {
                Checklist[i].gameObject.SetActive(false);
            }
        }

        switch (UICommonPageData.Instance.CTSectionId)
        {
            case 0:
                if (PVCBigMap != null && PVCBigMap.Count > 0)
                {
                    Text_TextCurrentLevel.text = string.Format("{0}", PVCBigMap[0].name);
                }
                break;
            case 1:
                if (PVCBigMap != null && PVCBigMap.Count > 1)
                {
                    Text_TextCurrentLevel.text = string.Format("{0}", PVCBigMap[1].name);
                }
                break;
            case 2:
                if (PVCBigMap != null && PVCBigMap.Count > 2)
                {
                    Text_TextCurrentLevel.text = string.Format("{0}", PVCBigMap[2].name);
                }
                break;
            default:
                break;
        }
    }

    private void InitData()
    {
        // Without this guard, each reopening of the page would add duplicate entries, markers and
        // click listeners.
        if (!isInit)
        {
            isInit = true;

            CreateCTLevel = this.transform.GetComponentInChildren<UICreateChildren>();

            // PVCManager is started before its section list is read.
            PVCManager.Instance.Start();

            PVCBigMap = PVCManager.Instance.GetBigPvcSetionInfo();

            for (int i = 0; i < PVCBigMap.Count; i++)
            {
                GameObject obj = CreateCTLevel.CreateOneItem();
                // The index stored as the name is what UpdateLevelItem below and
                // CTLevelItem.OnClick_Item parse to find the section.
                obj.name = i.ToString();
                obj.GetComponent<CTLevelItem>().InitData(PVCBigMap[i], i);
                PVCMapItemList.Add(obj);

                Checklist.Add(obj.GetComponent<CTLevelItem>().uiCTLevelItemInfo.CheckIn);
                // Both listeners read CTSectionId at click time, so a click rebuilds the boss
                // rewards and the highlight for whichever section is selected at that moment.
                obj.GetComponent<Button>().onClick.AddListener(() => { InitReward(UICommonPageData.Instance.CTSectionId); });
                obj.GetComponent<Button>().onClick.AddListener(() => { CheckIn(); });
            }

            CreateCTLevel.UpdateParentGrid(PVCBigMap.Count);
        }

        // Runs on every activation so the lock icons reflect current progress.
        foreach (GameObject obj in PVCMapItemList)
        {
            if (obj.GetComponent<CTLevelItem>() != null)
            {
                obj.GetComponent<CTLevelItem>().UpdateLevelItem(int.Parse(obj.name));
            }
        }

        // Prepares the selected section, then shows its rewards and highlight.
        PVCManager.Instance.RedeyPlayPVC(UICommonPageData.Instance.CTSectionId);
        InitReward(UICommonPageData.Instance.CTSectionId);
        CheckIn();

        var playerDa = PlayerGameDataInfoBll.GetPlayerInfo();
        // The experience bar fill is the current experience divided by the amount required for the
        // player's level.
        ThePlayerShowInfo.Slider_EXP.value = (float)(playerDa.UserExperience / PlayerGameDataInfoBll.GetLeaderLevelExpVal(playerDa.UserLevel));

        ThePlayerShowInfo.Text_ID.text = string.Format("玩家ID:{0}", playerDa.PlayerId);
        ThePlayerShowInfo.Text_PowerValue.text = PlayerGameDataInfoBll.GetLeaderFightPower().ToString();

        var weaponNow = MelvaLio.Bll.PlayerWeaponBll.GetLeaderPrimaryWeapon();

        // These optional fields are filled only when they are assigned in the scene.
        if (ThePlayerShowInfo.Text_PlayerTime)
        {
            ThePlayerShowInfo.Text_PlayerTime.text = string.Format("  {0}  次", PVCManager.Instance.GetPlayerChallengeCount());
        }

        if (ThePlayerShowInfo.Text_CostPower)
        {
            ThePlayerShowInfo.Text_CostPower.text = string.Format("{0}", PVCManager.Instance.GetBigPvcSectionPower(UICommonPageData.Instance.CTSectionId));
        }

        // Without a primary weapon the fire value reads 0; otherwise the weapon's fire power is
        // truncated to an int, so 87.9 shows as 87.
        if (weaponNow != null)
        {
            int value = (int)weaponNow.WeaponFirePower;
            ThePlayerShowInfo.Text_FireValue.text = value.ToString();
        }
        else
        {
            ThePlayerShowInfo.Text_FireValue.text = "0";
        }

        if (ThePlayerShowInfo.MaxScore)
        {
            ThePlayerShowInfo.MaxScore.text = PVCManager.Instance.HighestScore.ToString();
        }

        PVCManager.Instance.ChangeRuntimeStatus(PVC_RUNTIME_STATUS.BATTLE_MAP);
    }

    /// <summary>
    /// Rebuilds the boss rows from PVCManager's small section data, one PVCBossItem per key,
    /// passing the key as the stage number and id as the section used for its picture. A null
    /// dictionary returns before anything is removed, so the old rows stay.
    /// </summary>
    public void InitReward(int id)
    {
        // 根据大关卡 获取小关卡的
        Dictionary<int, PVCRewardItemModel> dic = PVCManager.Instance.GetSmallSectionBossData();
        List<PVCConfigModel> pvclist = PVCManager.Instance.GetBigPvcSetionInfo();

        if (dic == null)
        {
            return;
        }

        DeleteGameObject();

        foreach (var item in dic.Keys)
        {
            GameObject clone = CreateBoss.CreateOneItem();

            clone.GetComponent<PVCBossItem>().Init(item, dic[item], id);

            bossItemList.Add(clone);
        }
    }

    /// <summary>
    /// Destroys each shown boss row and empties the list so the next InitReward starts from
    /// nothing.
    /// </summary>
    public void DeleteGameObject()
    {
        for (int i = 0; i < bossItemList.Count; i++)
        {
            Destroy(bossItemList[i]);
        }

        bossItemList.Clear();
    }

    /// <summary>
    /// Asks PVCManager whether the selected section may be entered. On failure its message goes to
    /// the error tip page and the player stays here; on success the runtime status becomes
    /// BATTLE_PREPARE before the page switches.
    /// </summary>
    public void OnClick_GotoBattlePreparePage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        var checkResult = PVCManager.Instance.CanEnterChallenge(UICommonPageData.Instance.CTSectionId);

        if (!checkResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = checkResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        PVCManager.Instance.ChangeRuntimeStatus(PVC_RUNTIME_STATUS.BATTLE_PREPARE);

        AllPageManager.Instance.ChangePageWithButtonClick("BattlePrepare_Page", false);
    }

    public void OnClick_GotoCTShop()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        AllPageManager.Instance.ChangePageWithButtonClick("ShopInCT_Page", false);
    }

    public void Onclick_Return()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
    }

    public void Onclick_OpenBreakOutReward()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        CommonToolPageManager.Instance.OpenToolPageWithName("PVCBreakoutRewardPage", true);
    }

    public void Onclick_OpenGradeReward()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        CommonToolPageManager.Instance.OpenToolPageWithName("PVCGradeRewardPage", true);
    }

    public void OnClick_openRule()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        CommonToolPageManager.Instance.OpenToolPageWithName("PVCRulePage", true);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so the follow-up steps run only if the rank
    /// page is active after the switch. They select toggle 1, move focus to 1 and open the PVC
    /// ranking.
    /// </summary>
    public void OnClick_OpenRank()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("Rank_Page", false);
        var rankPageControl = GameObject.Find("RankPageControl");
        if (rankPageControl != null)
        {
            rankPageControl.GetComponent<UITogglePage>().OnClick_SetToggleActive(1);
            rankPageControl.GetComponent<RankPageControl>().parent.ChangeFocus(1);
            rankPageControl.GetComponent<RankPageControl>().OnClick_PVCRank();
        }
    }
}
