/*
 * Builds and refreshes one chapter page of the PVE mission screen. InitData places the page, fills
 * the chapter title and star counts, then rebuilds the mission list: it clones Sample_MissionItem
 * once for each section whose difficulty matches the player's stored difficulty, and wires each
 * clone's Toggle to the selection handler. The difficulty comes from PlayerPrefs under "hardlevel"
 * plus the player id, defaulting to 1. Awake must therefore run before InitData. FreshMissionData
 * later re-reads lock state and stars for the collected items. Choosing a mission invokes the
 * static switch-out delegate, refreshes the buy-challenge button and scrolls the grid.
 */
#region

using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
///     Chapter item.
/// </summary>
public class ChapterItem : MonoBehaviour
{
    /// <summary>
    ///     The ui chapter item.
    /// </summary>
    public UIChapterItem uiChapterItem;

    /// <summary>
    ///     The parent_ mission list.
    /// </summary>
    public Transform Parent_MissionList;

    /// <summary>
    ///     The sample_ mission item.
    /// </summary>
    public GameObject Sample_MissionItem;

    /// <summary>
    ///     The sample_ mission item H.
    /// </summary>
    public Vector2 Sample_MissionItemHW;

    /// <summary>
    /// MissionItem on this same GameObject, found in Awake; UpdateMessage and UpdateCurrentMission
    /// forward section data to it.
    /// </summary>
    private MissionItem currentMissionItem;

    /// <summary>
    /// Animation on the child "Mission_Info"; UpdateCurrentMission uses it to slide the info panel
    /// in from the right.
    /// </summary>
    private UICommonAnimation currentMissionEffect;

    /// <summary>
    ///     The switout button event.
    /// </summary>
    public static ShowSwipButton SwitOutButton;

    /// <summary>
    /// Chapter record set by InitChapterData; InitMissionData and OnClickRewardButton read its
    /// "chapter" value, so InitChapterData has to run first.
    /// </summary>
    private Parameters thisPVEChapter;

    /// <summary>
    /// Difficulty captured once per InitMissionData and used for section rewards, records and the
    /// star award list; other code reads PlayerPrefs again instead.
    /// </summary>
    private int HardLevelController;

    /// <summary>
    ///     The the mission lock page controller.
    /// </summary>
    public MissionLockTipPageControl TheMissionLockPageController;

    /// <summary>
    ///     The mission item list.
    /// </summary>
    public List<MissionItem> theMissionItemList = new List<MissionItem>();

    /// <summary>
    ///     The the mission item.
    /// </summary>
    public List<GameObject> theMissionItem = new List<GameObject>();

    /// <summary>
    ///     The scroll rect list.
    /// </summary>
    public List<ScrollRect> ScrollRectList = new List<ScrollRect>();

    /// <summary>
    /// Appended to "hardlevel" to build the PlayerPrefs key, so each player keeps a separate
    /// difficulty; player 42 reads "hardlevel42".
    /// </summary>
    public int playerId;

    /// <summary>
    ///     Returns the choose mission item.
    /// </summary>
    /// <returns>The choose mission item.</returns>
    public MissionItem ReturnChooseMissionItem()
    {
        // Returns the first listed item whose Toggle is on, or null when none is; items left out
        // of theMissionItemList are never found.
        return theMissionItemList.Find(item => item.GetComponent<Toggle>().isOn);
    }

    /// <summary>
    ///     Returns the name of the choose mission.
    /// </summary>
    /// <returns>The choose mission name.</returns>
    public Parameters ReturnChooseMissionName()
    {
        return null;
    }

    /// <summary>
    ///     Checks switout.
    /// </summary>
    /// <param name="starNum">Star number.</param>
    public delegate void CheckSwitOut(int starNum);

    /// <summary>
    ///     Shows the switout button.
    /// </summary>
    public delegate void ShowSwipButton();

    /// <summary>
    ///     Thes the mission item list.
    /// </summary>
    /// <returns>The mission item list.</returns>
    public List<MissionItem> TheMissionItemList()
    {
        // Returns the live list; InitMissionData swaps in a new list object, so a reference taken
        // earlier keeps the old items.
        return theMissionItemList;
    }

    private void Awake()
    {
        playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
        currentMissionItem = transform.GetComponent<MissionItem>();
        // Needs a direct child named "Mission_Info"; if it is absent, calling GetComponent on the
        // null result throws before any data is loaded.
        currentMissionEffect = transform.FindChild("Mission_Info").GetComponent<UICommonAnimation>();
    }

    /// <summary>
    ///     Inits the data.
    /// </summary>
    /// <param name="chapterid">Chapterid.</param>
    public void InitData(int chapterid)
    {
        // Chapter data first, because InitMissionData reads thisPVEChapter, which InitChapterData
        // assigns.
        InitChapterData(chapterid);
        InitMissionData();
    }

    private void InitChapterData(int chapterid)
    {
        var chapterRect = transform.GetComponent<RectTransform>();

        // 设置节点名称唯一标志
        chapterRect.name = string.Format("Chapter_{0}", chapterid);
        chapterRect.localScale = Vector3.one;
        // A sizeDelta of zero makes the rect exactly as large as the area its anchors span.
        chapterRect.sizeDelta = Vector2.zero;
        chapterRect.localPosition = Vector3.zero;

        // 设置章预览坐标(默认第一页不偏移)
        if (chapterid != 1)
        {
            // Every chapter except 1 starts one screen width to the right, off view until paged
            // in; on a 1920-pixel screen it sits at x = 1920.
            chapterRect.localPosition += new Vector3(Screen.width, 0, 0);
        }

        thisPVEChapter = Singleton<PVEManager>.Instance.GetChapterInfo(chapterid);

        // 设置章节信息数据
        if (uiChapterItem.TextChapterNumber)
        {
            uiChapterItem.TextChapterNumber.text = string.Format("第{0}章", chapterid);
        }

        if (uiChapterItem.TextChapterName)
        {
            uiChapterItem.TextChapterName.text = thisPVEChapter.GetUtfString("name");
        }

        if (uiChapterItem.TextChapterStarRate)
        {
            // Shown as delivered/total, such as "12/30"; delivered stars depend on the stored
            // difficulty, while the total count is fetched without one.
            uiChapterItem.TextChapterStarRate.text =
                Singleton<PVEManager>.Instance.GetPVEChapterDeliveredStar(chapterid, PlayerPrefs.GetInt("hardlevel"+playerId, 1)) + "/" +
                Singleton<PVEManager>.Instance.GetPVEChapterStarCount(chapterid);
        }

        if (uiChapterItem.TextChapterStarTotalNumber)
        {
            // Sum of delivered stars over all chapters, not just this one.
            uiChapterItem.TextChapterStarTotalNumber.text = Singleton<PVEManager>.Instance
                .GetAllPVEChapterDeliveredStar().ToString();
        }
    }

    /// <summary>
    ///     Inits the mission data.
    /// </summary>
    public void InitMissionData()
    {
        // Gets every section of the chapter at every difficulty; the loop below keeps the matching
        // ones.
        var pveSectionList = Singleton<PVEManager>.Instance.GetPVESectionList(thisPVEChapter.GetInt("chapter"));

        // A fresh list object on each call, so items from an earlier build drop out of selection
        // and refresh.
        theMissionItemList = new List<MissionItem>();
        var pveSectionListByDifficult = new List<Parameters>();

        foreach (var obj in theMissionItem)
        {
            // Removes clones from an earlier build; Unity defers the actual destruction to the end
            // of the frame.
            Destroy(obj);
        }

        foreach (var section in pveSectionList)
        {
            // Keeps sections whose "hardLevel" equals the stored difficulty; with no stored value,
            // only difficulty 1 sections stay.
            if (section.GetInt("hardLevel") == PlayerPrefs.GetInt("hardlevel"+playerId, 1))
            {
                pveSectionListByDifficult.Add(section);
            }
        }

        var num = pveSectionListByDifficult.Count;
        var theToggleGroup = Parent_MissionList.GetComponent<ToggleGroup>();
        var gridRect = Parent_MissionList.GetComponent<RectTransform>();
        // Height is reset to zero here so the loop can grow it item by item.
        gridRect.sizeDelta = new Vector2(Parent_MissionList.GetComponent<RectTransform>().sizeDelta.x, 0);
        HardLevelController = PlayerPrefs.GetInt("hardlevel"+playerId, 1);
        for (var i = 0; i < num; i++)
        {
            // 实例化副本预览对象
            var missionGameObject = Instantiate(Sample_MissionItem) as GameObject;
            missionGameObject.transform.SetParent(Parent_MissionList);
            theMissionItem.Add(missionGameObject);
            var item = missionGameObject.GetComponent<MissionItem>();
            // A sample whose HardLevel is 0 is treated as difficulty 1.
            if (item.uiMissionItem.HardLevel == 0)
            {
                item.uiMissionItem.HardLevel = 1;
            }

            // 加载副本信息/副本奖励信息/副本记录信息
            var sectionRewardGoodsList = Singleton<PVEManager>.Instance.GetPVESectionReward(
                pveSectionListByDifficult[i].GetInt("chapter"), pveSectionListByDifficult[i].GetInt("section"),
                pveSectionListByDifficult[i].GetBool("isSpecial"), HardLevelController);
            var sectionRecord = Singleton<PVEManager>.Instance.GetPVESectionRecord(
                pveSectionListByDifficult[i].GetInt("chapter"), pveSectionListByDifficult[i].GetInt("section"),
                pveSectionListByDifficult[i].GetBool("isSpecial"), HardLevelController);

            if (item != null)
            {
                item.InitData(pveSectionListByDifficult[i], sectionRecord, sectionRewardGoodsList, theToggleGroup);
            }

            if (item.uiMissionMoreInfo.CreatMission != null)
            {
                // Lets a mission's extra-info builder resize its own grid once the item has its
                // data.
                item.uiMissionMoreInfo.CreatMission.UpdateParentGrid();
            }

            var toggleComponect = missionGameObject.GetComponent<Toggle>();

            // toggleComponect is declared inside the loop, so each listener captures its own
            // toggle. The bool argument is ignored, and the handler reads isOn itself.
            toggleComponect.onValueChanged.AddListener((change) => { OnValueChange_Mission(toggleComponect); });

            // 如果存在OnFocus对象,将其移除(该对象表示已选)
            if (item.uiMissionItem.Obj_OnFocus != null)
            {
                // Hides the focus marker so that no mission looks selected right after the build.
                item.uiMissionItem.Obj_OnFocus.SetActive(false);
            }

            // 计算GridLayout大小
            gridRect.sizeDelta += new Vector2(0, Sample_MissionItem.GetComponent<RectTransform>().sizeDelta.y);
            if (item.uiMissionItem.Obj_OnFocus != null)
            {
                // Only items with a focus marker enter theMissionItemList, so selection, refresh
                // and SelectMission indexes cover just those.
                theMissionItemList.Add(item);
            }
        }
        // Replaces the accumulated height with Sample_MissionItemHW.y times the count; 5 sections
        // at 120 give 600.
        gridRect.sizeDelta = new Vector2(Parent_MissionList.GetComponent<RectTransform>().sizeDelta.x, Sample_MissionItemHW.y * num);
        // 章节解锁
        var chapter_unlock = false;
        // Chapter unlock is judged by section 1, non-special, difficulty 1, whatever difficulty is
        // stored.
        var unlock =
            Singleton<PVEManager>.Instance.IsSectionUnlock(thisPVEChapter.GetInt("chapter"),
                1, false, 1);
        // A null result leaves chapter_unlock false, so the lock page is shown.
        if (unlock != null)
        {
            chapter_unlock = unlock.IsSuccess;
        }

        if (TheMissionLockPageController)
        {
            // The lock page learns which chapter it covers before it is shown or hidden.
            TheMissionLockPageController.theInfoThings.chapter = thisPVEChapter.GetInt("chapter");

            if (chapter_unlock)
            {
                TheMissionLockPageController.SetPageDeactive();
            }
            else
            {
                TheMissionLockPageController.SetPageActive();
            }
        }

        // Star-threshold awards for this chapter at the captured difficulty; entry i drives the
        // i-th reward button, text, icon and particle.
        var pveChapterStarNumAwardGoodsList =
            Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(
                thisPVEChapter.GetInt("chapter"), HardLevelController);

        //初始化可领取奖励信息
        for (int i = 0; i < pveChapterStarNumAwardGoodsList.Count; i++)
        {
            var type = 1;
            // type is declared inside the loop, so the click listener below keeps this award's own
            // type.
            type = pveChapterStarNumAwardGoodsList[i].AwardType;

            // The UI lists are indexed by award position and need at least as many entries as
            // there are awards.
            uiChapterItem.rewardStarText[i].text = String.Format("{0}", pveChapterStarNumAwardGoodsList[i].NeedStarNum);

            var canTake =
                Singleton<PveChapterStarNumAwardBll>.Instance.CheckPlayerCanTakeAward(
                    thisPVEChapter.GetInt("chapter"), PlayerPrefs.GetInt("hardlevel"+playerId, 1), type);

            // This overload takes an award type and returns one model, whose PlayerIsTake says
            // whether that award was already claimed.
            var pveChapterStarNumAwardInfoModel =
                Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(thisPVEChapter.GetInt("chapter"),
                    PlayerPrefs.GetInt("hardlevel"+playerId, 1), type);

            // Particle starts off and is switched back on only for a claimable award.
            uiChapterItem.rewardParticle[i].SetActive(false);

            // && binds tighter than ||: the threshold text turns green when the award can be
            // taken, or when it exists and has been taken.
            if (canTake || pveChapterStarNumAwardInfoModel != null && pveChapterStarNumAwardInfoModel.PlayerIsTake)
            {
                uiChapterItem.rewardStarText[i].color = Color.green;
            }

            // The particle marks an award that can be claimed and has not been claimed yet.
            if (canTake && !pveChapterStarNumAwardInfoModel.PlayerIsTake)
            {
                uiChapterItem.rewardParticle[i].SetActive(true);
            }

            uiChapterItem.rewardButton[i].onClick.AddListener(() => { OnClickRewardButton(type); });

            if (pveChapterStarNumAwardGoodsList[i].PlayerIsTake)
            {
                // Claimed awards swap their icon for the "Reward" sprite.
                uiChapterItem.rewardIcon[i].sprite = UICommonUtils.LoadSprite("Reward");
            }
        }
    }

    /// <summary>
    ///     Ends the mission data.
    /// </summary>
    public void EndMissionData()
    {
    }

    /// <summary>
    ///     Frshs the mission data.
    /// </summary>
    public void FreshMissionData()
    {
        foreach (var missionItem in theMissionItemList)
        {
            // Text_Id is read as "chapter-section"; "3-2" gives chapter 3, section 2. int.Parse
            // throws if either part is not a number.
            var missionInfo = missionItem.uiMissionItem.Text_Id.text.Split('-');

            // 加锁判断
            if (missionItem.uiMissionItem.Obj_LockImage != null)
            {
                var unlock = false;
                var unlockInfo =
                    Singleton<PVEManager>.Instance.IsSectionUnlock(int.Parse(missionInfo[0]),
                        int.Parse(missionInfo[1]), missionItem.uiMissionItem.IsSpecially, missionItem.uiMissionItem.HardLevel);
                // A null unlock result counts as locked.
                if (unlockInfo != null)
                {
                    unlock = unlockInfo.IsSuccess;
                }

                // Lock image is visible exactly when the section is locked.
                missionItem.uiMissionItem.Obj_LockImage.SetActive(!unlock);

                // 主要是同一章第一个副本使用(一般第一个副本不会被上锁)

                if (!unlock)
                {
                    missionItem.uiMissionItem.Image_Icon.color = new Color(0, 0, 0);

                    // 第一个
                    if (missionItem.CurrentSection != 1)
                    {
                        // Locked sections lose their focus marker, except section 1, whose marker
                        // is left as it is.
                        missionItem.uiMissionItem.Obj_OnFocus.SetActive(false);
                    }

                }
                else
                {
                    missionItem.uiMissionItem.Image_Icon.color = new Color(255, 255, 255);
                }

                if (missionItem.uiMissionItem.Text_Id)
                {
                    // The id label's parent is shown only for unlocked sections.
                    missionItem.uiMissionItem.Text_Id.transform.parent.gameObject.SetActive(unlock);
                }
            }


            // 星评价界面Slider数据更新
            if (missionItem.uiMissionItem.Slider_StarRate != null)
            {
                var sectionInfo =
                    Singleton<PVEManager>.Instance.GetPVESectionRecord(int.Parse(missionInfo[0]),
                        int.Parse(missionInfo[1]), missionItem.uiMissionItem.IsSpecially, PlayerPrefs.GetInt("hardlevel"+playerId, 1));

                if (sectionInfo != null)
                {
                    // The star slider shows the record's "starNum" at the stored difficulty; with
                    // no record the slider keeps its old value.
                    missionItem.uiMissionItem.Slider_StarRate.value = sectionInfo.GetInt("starNum");
                }
            }

            // Chapter star totals are recomputed inside the loop, once for each item, from that
            // item's chapter number.
            var delivered = Singleton<PVEManager>.Instance.GetPVEChapterDeliveredStar(
                int.Parse(missionInfo[0]),
                PlayerPrefs.GetInt("hardlevel"+playerId, 1));
            var total = Singleton<PVEManager>.Instance.GetPVEChapterStarCount(
                int.Parse(missionInfo[0]));

            if (uiChapterItem.TextChapterStarRate)
            {
                uiChapterItem.TextChapterStarRate.text = delivered + "/" + total;
            }

            if (uiChapterItem.slider)
            {
                // The cast makes this float division: 12 of 30 gives 0.4, where integer division
                // would give 0.
                uiChapterItem.slider.value = ((float)delivered) / total;
            }

            if (uiChapterItem.TextChapterStarTotalNumber)
            {
                uiChapterItem.TextChapterStarTotalNumber.text = Singleton<PVEManager>
                    .Instance.GetAllPVEChapterDeliveredStar().ToString();
            }
        }
    }

    /// <summary>
    ///     When selcet mission changed
    /// </summary>
    public void OnValueChange_Mission(Toggle toggle)
    {
        // Ignores the off event; when a toggle group switches selection, the old toggle reports
        // off and the new one reports on.
        if (!toggle.isOn)
        {
            return;
        }
        ShowSwitOutButton();
        FreshChallgeButtonStaute();
    }
    private void ShowSwitOutButton()
    {
        // Invokes the static delegate that other code assigns.
        SwitOutButton();
    }

    private void FreshChallgeButtonStaute()
    {
        // Uses the chapter, section, special flag and difficulty held in UICommonPageData, not
        // this page's own data. The button is shown only when buying more plays is allowed.
        var playerChallengeStatus = Singleton<PVEManager>.Instance.CheckPlayerCanBuyPVESectionPlayable(UICommonPageData.Instance.CurrentChapterIndex,UICommonPageData.Instance.CurrentSectionIndex,UICommonPageData.Instance.isSpecial,UICommonPageData.Instance.CurrentSectionDifficulty);
        uiChapterItem.Button_GetMoreChallenge.gameObject.SetActive(playerChallengeStatus.IsSuccess);
    }

    public void UpdateMessage(Parameters section, List<Parameters> sectionInfo, Parameters sectionRecord)
    {
        // Forwards new section data to the MissionItem on this page.
        currentMissionItem.UpdateData(section, sectionInfo, sectionRecord);
    }
    public void UpdateCurrentMission(Parameters section, List<Parameters> sectionInfo, Parameters sectionRecord, bool isChange)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_PVE");
        currentMissionItem.UpdateData(section, sectionInfo, sectionRecord);

        // Data always updates and the sound always plays; the slide only happens when isChange is
        // set.
        if (!isChange)
        {
            return;
        }

        // Skips the slide if the effect is missing or still playing, so a running animation is not
        // restarted.
        if (currentMissionEffect == null || currentMissionEffect.GetIsActive())
        {
            return;
        }

        // Starts half a screen to the right of the current spot; on a 1920-pixel screen that is
        // 960 pixels, and it returns to place in 0.2 seconds.
        currentMissionEffect.Form = currentMissionEffect.transform.localPosition +
                                    new Vector3(Screen.width / 2f, 0, 0);
        currentMissionEffect.To = currentMissionEffect.transform.localPosition;
        currentMissionEffect.Duration = 0.2f;
        currentMissionEffect.ResetToBeginning();
        currentMissionEffect.PlayForward();
    }

    public void OnClick_BuyMoreChallenge()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("BuyChallengePage", true);
    }

    /// <summary>
    /// 选择关卡
    /// </summary>
    /// <param name="index">Index</param>
    public void SelectMission(int index)
    {
        // Indexes past the end are ignored, and negative ones are clamped to 0. The second check
        // catches an empty list after clamping, such as index -1 with no items.
        if (index >= theMissionItemList.Count)
        {
            return;
        }

        if (index < 0)
        {
            index = 0;
        }

        if (theMissionItemList.Count <= index)
        {
            return;
        }

        var missionToggle = theMissionItemList[index].GetComponent<Toggle>();
        // The handler is called directly before isOn is set. If setting isOn changes the value,
        // onValueChanged fires as well and the handler runs again.
        OnValueChange_Mission(missionToggle);
        missionToggle.isOn = true;
        // Resets the grid to the origin, then animates it up by cellSize.y times index; a cell of
        // 150 at index 3 ends at y = 450.
        Parent_MissionList.transform.localPosition = new Vector3(0, 0, 0);
        var height = Parent_MissionList.GetComponent<GridLayoutGroup>().cellSize.y;
        CommonAnimationPlay(Parent_MissionList.GetComponent<UICommonAnimation>(), Parent_MissionList.transform.localPosition,
            new Vector3(Parent_MissionList.transform.localPosition.x,
                Parent_MissionList.transform.localPosition.y + height * index,
                Parent_MissionList.transform.localPosition.z));
    }


    private void CommonAnimationPlay(UICommonAnimation ani, Vector3 from, Vector3 to)
    {
        ani.Form = from;
        ani.To = to;
        // Shared tween setup: 0.4 seconds, restarted from its beginning, then played forward.
        ani.Duration = 0.4f;
        ani.ResetToBeginning();
        ani.PlayForward();
    }

    public void OnClickRewardButton(int type)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Chapter and award type go into shared page data before PVEGiftShowPage opens, so that
        // page can read them.
        UICommonPageData.Instance.CurrentChapter = thisPVEChapter.GetInt("chapter");
        UICommonPageData.Instance.CurrentType = type;
        CommonToolPageManager.Instance.OpenToolPageWithName("PVEGiftShowPage", true);
    }

    /// <summary>
    ///     Chapter item UI.
    /// </summary>
    [Serializable]
    public class UIChapterItem
    {
        /// <summary>
        ///     The text chapter number.
        /// </summary>
        public Text TextChapterNumber;

        /// <summary>
        ///     The text chapter name.
        /// </summary>
        public Text TextChapterName;

        /// <summary>
        ///     The text chapter star rate.
        /// </summary>
        public Text TextChapterStarRate;

        /// <summary>
        ///     The slider.
        /// </summary>
        public Slider slider;

        /// <summary>
        ///     The text chapter star total number.
        /// </summary>
        public Text TextChapterStarTotalNumber;

        /// <summary>
        ///     The Button_ get more challenge.
        /// </summary>
        public Button Button_GetMoreChallenge;
        
        /// <summary>
        ///     章节奖励按钮
        /// </summary>
        public List<Button> rewardButton = new List<Button>();
        
        /// <summary>
        ///     章节奖励数量文本
        /// </summary>
        public List<Text> rewardStarText = new List<Text>();
        
        /// <summary>
        ///     章节奖励图标
        /// </summary>
        public List<Image> rewardIcon = new List<Image>();
        
        /// <summary>
        ///     章节奖励粒子特效
        /// </summary>
        public List<GameObject> rewardParticle = new List<GameObject>();
    }
}
