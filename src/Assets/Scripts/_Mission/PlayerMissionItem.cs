/*
 * Renders one row of the mission list and routes its two buttons. InitData looks up the player's
 * mission by id through PlayerMissionBll and fills the name with progress, the description and an
 * icon chosen by completion type. It also fills up to three reward slots and shows either the
 * complete button or the go-to button, depending on isFinish. OnClick_MissionComplete hands the
 * mission id back to the MissionPageControl assigned through the write-only property.
 * OnClick_GoToMission switches to the page that matches the completion type. Both click handlers
 * rely on InitData having run first and on the page controls having been assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using System;

public class PlayerMissionItem : MonoBehaviour
{
    [Serializable]
    public class UIPlayerMissionItem
    {
        /// <summary>
        /// 名字
        /// </summary>
        public Text Text_Name;
        /// <summary>
        /// 描述
        /// </summary>
        public Text Text_Description;
        /// <summary>
        /// 超过次数
        /// </summary>
        public Text Text_OverRate;
        /// <summary>
        /// 任务图标
        /// </summary>
        public Image Image_Icon;
        /// <summary>
        /// 奖励容器
        /// </summary>
        public GameObject[] Obj_Reward;
        /// <summary>
        /// 奖励图标
        /// </summary>
        public Image[] Image_Reward;
        /// <summary>
        /// 奖励名字
        /// </summary>
        public Text[] Text_Reward;
        /// <summary>
        /// 奖励背景
        /// </summary>
        public Image[] Image_Quality;
        /// <summary>
        /// 完成任务
        /// </summary>
        public GameObject Button_Complete;

        /// <summary>
        /// 完成任务
        /// </summary>
        public GameObject MissionComplete;
        /// <summary>
        /// 前往完成任务
        /// </summary>
        public GameObject Button_GoToComplete;


    }

    public UIPlayerMissionItem uiPlayerMissionItem;

    /// <summary>
    /// Needed only by the PassSection, PlayerLevel and PassSectionDifficulty cases of
    /// OnClick_GoToMission.
    /// </summary>
    public PVEPageControl pvePageControl { get; set; }
    /// <summary>
    /// 任务基本信息
    /// </summary>
    MissionInfoModel missionInfo;
    /// <summary>
    /// 玩家任务信息
    /// </summary>
    PlayerMissionModel playerMissionModel;

    MissionPageControl missionPageController;
    /// <summary>
    /// Write-only; the owner must set it before the complete button is clicked.
    /// </summary>
    public MissionPageControl MissionPageController
    {
        set
        {
            missionPageController = value;
        }
    }

    public void InitData(int playermissionid, bool isFinish)
    {
        // Renames the GameObject after the player mission id, for example PlayerMission_42, and
        // places it at its parent's origin with unit scale.
        RectTransform thisrect = transform.GetComponent<RectTransform>();
        thisrect.name = string.Format("PlayerMission_{0}", playermissionid);
        thisrect.localScale = Vector3.one;
        thisrect.localPosition = Vector3.zero;
        // The model must exist for this id; its MissionInfo supplies all the static text, icon and
        // reward data.
        playerMissionModel = Singleton<PlayerMissionBll>.Instance.GetPlayerMissionByID(playermissionid);
        missionInfo = playerMissionModel.MissionInfo;
        // Counted missions get a suffix such as (3/10) from GetMissionRateStr; the others get
        // none.
        uiPlayerMissionItem.Text_Name.text = missionInfo.MissionName + GetMissionRateStr();
        uiPlayerMissionItem.Text_Description.text = missionInfo.MissionRequest;
        Sprite missiconsprite = GetMissionIcon();

        // A missing sprite or an unassigned image leaves the current icon unchanged.
        if (missiconsprite != null && uiPlayerMissionItem.Image_Icon != null)
        {
            uiPlayerMissionItem.Image_Icon.sprite = missiconsprite;
        }

        // All reward slots are hidden first, so slots from a previous InitData don't stay visible.
        for (int i = 0; i < uiPlayerMissionItem.Obj_Reward.Length; i++)
        {
            uiPlayerMissionItem.Obj_Reward[i].SetActive(false);
        }
        // RewardType, RewardID and RewardNumber are parallel arrays indexed together; only the
        // first three rewards are shown, and the loop stops at the fourth.
        for (int i = 0; i < missionInfo.MissionRewardCount; i++)
        {
            if (i < 3)
            {
                Parameters param = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)(missionInfo.RewardType[i]), missionInfo.RewardID[i]);
                // A reward with no material info leaves its slot hidden, while later rewards still
                // go to their own index.
                if (param == null)
                {
                    continue;
                }
                uiPlayerMissionItem.Image_Reward[i].sprite = UICommonUtils.LoadSprite(param.GetUtfString("iconName"));
                uiPlayerMissionItem.Image_Quality[i].sprite = UICommonUtils.GetGoodsRang(param.GetInt("quality"));
                // For example, a reward number of 5 shows as x5 with two leading spaces.
                uiPlayerMissionItem.Text_Reward[i].text = string.Format("  x{0}", missionInfo.RewardNumber[i].ToString());
                uiPlayerMissionItem.Obj_Reward[i].SetActive(true);
            }
            else
            {
                break;
            }
        }

        // Finished missions show the completion mark and the complete button; unfinished ones show
        // only the go-to button.
        if (isFinish)
        {
            uiPlayerMissionItem.MissionComplete.SetActive(true);
            uiPlayerMissionItem.Button_Complete.SetActive(true);
            uiPlayerMissionItem.Button_GoToComplete.SetActive(false);
        }
        else
        {
            uiPlayerMissionItem.MissionComplete.SetActive(false);
            uiPlayerMissionItem.Button_Complete.SetActive(false);
            uiPlayerMissionItem.Button_GoToComplete.SetActive(true);
        }
    }

    private Sprite GetMissionIcon()
    {
        // Sprite names start with Mission_ and add a suffix chosen by completion type.
        string spritename = "Mission_";

        switch (missionInfo.MissionDeepType)
        {
            case MelvaLio.Model.MissionCompleteEnum.PassSection:
                // Takes the third digit of the mission id: id 10305 gives 3 and the name
                // Mission_1_3; ids with fewer than three digits make Substring throw.
                var id = missionInfo.MissionID;
                var id2 = id.ToString();
                id2 = id2.Substring(2, 1);
                spritename += "1_" + id2;
                break;
            // Each game-mode group shares one fixed suffix.
            case MissionCompleteEnum.PlayPVCGame:
            case MissionCompleteEnum.UseItemInPVCGame:
            case MissionCompleteEnum.KillingSpreeInPVC:
                spritename += "15";
                break;
            case MissionCompleteEnum.PlayGVEGame:
            case MissionCompleteEnum.PassHardGVEGame:
            case MissionCompleteEnum.KillBossInGVE:
                spritename += "17";
                break;
            case MissionCompleteEnum.PlayPVPGame:
            case MissionCompleteEnum.UseItemInPVPGame:
            case MissionCompleteEnum.KillingInPVP:
                spritename += "16";
                break;
            case MissionCompleteEnum.UpEmployeeLevel:
            case MissionCompleteEnum.UpWeaponLevel:
            case MissionCompleteEnum.UpDefendPartLevel:
                spritename += "24";
                break;
            default:
                // Other types use their enum's integer value as the suffix.
                spritename += ((int)missionInfo.MissionDeepType).ToString();
                break;
        }
        return UICommonUtils.LoadPlayerMissionSprite(spritename);
    }

    /// <summary>
    /// 获取完成百分比
    /// </summary>
    /// <returns></returns>
    private string GetMissionRateStr()
    {
        // Stays empty unless the type is one of the counted kinds listed below.
        string fianlstr = string.Empty;

        switch (missionInfo.MissionDeepType)
        {
            case MelvaLio.Model.MissionCompleteEnum.TargetPracticeCount:
            case MelvaLio.Model.MissionCompleteEnum.FriendBattery://给多少个战友体力
            case MissionCompleteEnum.PassSectionDifficulty:
            case MissionCompleteEnum.PlayPVCGame:
            case MissionCompleteEnum.PlayPVPGame:
            case MissionCompleteEnum.PlayGVEGame:
            case MissionCompleteEnum.UseItemInPVPGame:
            case MissionCompleteEnum.UseItemInPVCGame:
            case MissionCompleteEnum.KillingInPVP:
            case MissionCompleteEnum.PassHardGVEGame:
            case MissionCompleteEnum.KillBossInGVE:
            case MissionCompleteEnum.KillingSpreeInPVC:
                // Shows progress over target: MissionRate 3 and FinishNum 10 give (3/10).
                fianlstr = string.Format("({0}/{1})", playerMissionModel.MissionRate, missionInfo.FinishNum);
                break;
            default:
                break;
        }
        return fianlstr;
    }

    public void OnClick_MissionComplete()
    {
        // Forwards the mission's static MissionID, not the player mission id that InitData
        // received.
        missionPageController.OnClick_Complete(missionInfo.MissionID);
    }

    /// <summary>
    /// 前往完成任务
    /// </summary>
    public void OnClick_GoToMission()
    {
        // Each completion type opens the page where it can be progressed; Time and unlisted types
        // do nothing.
        switch (missionInfo.MissionDeepType)
        {
            case MissionCompleteEnum.PassSection:
                // The page is switched first; then the PVE page is focused on the mission's own
                // difficulty, chapter and section and refreshed.
                AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false);
                pvePageControl.SetInitFocus(missionInfo.MissionDiffcult, missionInfo.MissionChapter, missionInfo.MissionSection);
                pvePageControl.UpdateData();
                break;
            case MelvaLio.Model.MissionCompleteEnum.PlayerLevel:
            case MelvaLio.Model.MissionCompleteEnum.PassSectionDifficulty:
                AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false);
                // These types carry no stage of their own, so the focus goes to 1, 1, 1.
                pvePageControl.SetInitFocus(1, 1, 1);
                pvePageControl.UpdateData();
                break;
            case MissionCompleteEnum.BuyGoldCount:
                // Opens a tool page over the current page instead of switching pages.
                CommonToolPageManager.Instance.OpenToolPageWithName("HCToSCPage", true);
                break;
            case MissionCompleteEnum.FriendBattery:
                AllPageManager.Instance.ChangePageWithButtonClick("Friend_Page", false);
                break;
            case MissionCompleteEnum.EmployeeCount:
            case MissionCompleteEnum.WeaponCount:
            case MissionCompleteEnum.TargetPracticeCount:
                AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false);
                break;
            case MissionCompleteEnum.WeaponHighestLevel:
            case MissionCompleteEnum.UpWeaponLevel:
                AllPageManager.Instance.ChangePageWithButtonClick("Storage_Page", false);
                break;
            case MissionCompleteEnum.UpEmployeeLevel:
            case MissionCompleteEnum.UpDefendPartLevel:
                AllPageManager.Instance.ChangePageWithButtonClick("Team_Page", false);
                break;
            case MissionCompleteEnum.MoonCard:
            case MissionCompleteEnum.VIPLevel:
            case MissionCompleteEnum.WeekCard:
                AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false);
                break;
            case MelvaLio.Model.MissionCompleteEnum.PlayPVPGame:
            case MelvaLio.Model.MissionCompleteEnum.UseItemInPVPGame:
            case MelvaLio.Model.MissionCompleteEnum.KillingInPVP:
                AllPageManager.Instance.ChangePageWithButtonClick("PVPGame_Page", false);
                break;
            case MelvaLio.Model.MissionCompleteEnum.PlayGVEGame:
            case MelvaLio.Model.MissionCompleteEnum.PassHardGVEGame:
            case MelvaLio.Model.MissionCompleteEnum.KillBossInGVE:
                AllPageManager.Instance.ChangePageWithButtonClick("GVEGame_Page", false);
                break;
            case MelvaLio.Model.MissionCompleteEnum.PlayPVCGame:
            case MelvaLio.Model.MissionCompleteEnum.UseItemInPVCGame:
            case MelvaLio.Model.MissionCompleteEnum.KillingSpreeInPVC:
                AllPageManager.Instance.ChangePageWithButtonClick("CTGame_Page", false);
                break;
            case MelvaLio.Model.MissionCompleteEnum.Time:
                break;
            default:
                break;
        }
    }
}
