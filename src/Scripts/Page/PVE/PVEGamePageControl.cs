/*
 * Shows the PVE chapter and mission selection page: Awake builds one panel per chapter from
 * PVEManager and keeps only one panel visible, and the previous/next buttons slide two
 * neighbouring panels past each other with UICommonAnimation. The 0-based currentChapterNumber is
 * the state that almost every method reads, whether for button visibility, reward boxes, particle
 * layers, mission focus or scroll locking. On each activation the focused chapter and section come
 * either from a jump set earlier through SetChapterSectionFocus or from PVEManager's next level.
 * That lookup uses the difficulty stored in PlayerPrefs under "hardlevel" plus the player id.
 * Chapter-move events are bound in OnEnable/OnDisable, while reward, particle and animation-finish
 * events are bound only between SetPageActive and SetPageDeactive. The battle and sweep buttons
 * open their pages only when IsLockForPlay reports the selected mission as unlocked.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Bll;


/// <summary>
/// PVE关卡选择主界面控制类
/// </summary>
public class PVEGamePageControl : BasicPageControl
{
    /// <summary>
    /// One animation component per chapter panel, in the same order as theChapterItemList, so index
    /// i in both lists is the same panel.
    /// </summary>
    List<UICommonAnimation> ChapterList = new List<UICommonAnimation>(); //章节的list
    /// <summary>
    /// Filled in the same loop as ChapterList; the ChapterItem from GetComponent is added even when
    /// it is null.
    /// </summary>
    public List<ChapterItem> theChapterItemList = new List<ChapterItem>();   //章节Item的list

    /// <summary>
    /// A 0-based index into both lists, while PVEManager and reward data use 1-based chapters, so
    /// index 0 is chapter 1 (see ReflashBox passing currentChapterNumber + 1).
    /// </summary>
    private int currentChapterNumber;
    public int GetcurrentChapterNumber()
    {
        return this.currentChapterNumber;
    }
    /// <summary>
    /// The number of chapters returned by GetAllChapterInfo; the highest valid currentChapterNumber
    /// is maxChapterNumber - 1.
    /// </summary>
    private int maxChapterNumber;

    /// <summary>
    /// Set by SetChapterSectionFocus and cleared on the next GetMaxPassSectionRecord or ReSetFoucs,
    /// so a jump target applies to one activation only.
    /// </summary>
    public bool isSpecialInit;
    /// <summary>
    /// Together with sectionIndex this is 1-based; GetMaxPassSectionRecord subtracts 1 before it
    /// focuses.
    /// </summary>
    public int chapterIndex;
    public int sectionIndex;

    /// <summary>
    /// Read once in Awake and appended to "hardlevel" for every PlayerPrefs difficulty lookup, with
    /// 1 as the default level.
    /// </summary>
    public int playerId;

    //UI解偶参考的物件以及对象属性
    public Transform Parent_ChapterList;
    public GameObject Sample_ChapterItem;
    public GameObject ButtonLastChapter;
    public GameObject ButtonNextChapter;
    public Button Button_SwitOut;            //扫荡按钮

    //难度条的选中图片
    public List<Image> CheckImage = new List<Image>();

    //界面上的位置参考
    private Vector3 firstPos = new Vector3();

    /// <summary>
    /// 订阅章节移动事件
    /// </summary>
    private void OnEnable()
    {
        // ControlChapterShow re-applies panel visibility whenever any UICommonAnimation raises
        // UIMoveShow.
        UICommonAnimation.UIMoveShow += ControlChapterShow;
        //订阅扫荡事件
        ChapterItem.SwitOutButton += ShowSwitOutButton;

        PlayerGameDataInfoBll.OnPlayerLevelUpgradeAction += FreshSectionData;
    }

    /// <summary>
    /// 退订章节移动事件
    /// </summary>
    private void OnDisable()
    {
        UICommonAnimation.UIMoveShow -= ControlChapterShow;
        //退订扫荡事件
        ChapterItem.SwitOutButton -= ShowSwitOutButton;

        PlayerGameDataInfoBll.OnPlayerLevelUpgradeAction -= FreshSectionData;
    }

    private void Awake()
    {
        // playerId must be set before InitData. ControlChapterShow then runs with
        // currentChapterNumber at 0, so only the first panel stays visible.
        playerId = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;

        InitData();

        ControlChapterShow();
    }

    //初始化数据，将章节加入相应的List
    private void InitData()
    {
        // Each Parameters entry gives the "chapter" number that the matching ChapterItem is
        // initialised with.
        List<Parameters> pveChapterList = Singleton<PVEManager>.Instance.GetAllChapterInfo();
        //整个游戏最大的章节标号
        maxChapterNumber = pveChapterList.Count;

        SystemControl.Instance.IsLock = true;

        //实例化每个章节
        foreach (Parameters p in pveChapterList)
        {
            //实例化一个章节
            GameObject obj = UnityEngine.Object.Instantiate(Sample_ChapterItem) as GameObject;
            //设置到正确的游戏物件的 Parent
            obj.transform.SetParent(Parent_ChapterList);
            //获取该物件的ChapterItem脚本
            ChapterItem chapterItem = obj.GetComponent<ChapterItem>();
            //初始化chapterItem脚本的数据
            if(chapterItem != null)
                chapterItem.InitData(p.GetInt("chapter"));

            //将实例化的章节装入控制移动的list
            ChapterList.Add(obj.GetComponent<UICommonAnimation>());
            //将物件上绑定的ChapterItem加入List
            theChapterItemList.Add(chapterItem);
        }

        //监控界面上第一个物件的位置
        firstPos = ChapterList[0].transform.localPosition;

        //置为逻辑第一个章节章节
        for (int i = 0; i < theChapterItemList.Count; i++)
        {
            // Every panel except index 0 starts hidden and is shown later by focus or slide code.
            if (i != 0)
            {
                theChapterItemList[i].gameObject.SetActive(false);
            }
        }
    }

    //每次touch时要给一个焦点
    public void InitDefaultFocusData(int chapterindex, int missionindex)
    {
        //如果章节号大于现有章节内容，则退出
        if (chapterindex >= theChapterItemList.Count)
            return;

        //章节的最大与最小遍历
        for (int chapterIndex = 0; chapterIndex < theChapterItemList.Count; chapterIndex++)
        {
            //逻辑显示章节
            if (chapterIndex == chapterindex)
            {
                // Shows only the requested panel and snaps it to firstPos with no animation, then
                // refreshes the buttons and selects the mission. Only the upper bound of
                // chapterindex is checked here. currentChapterNumber is not changed by this
                // method.
                theChapterItemList[chapterIndex].gameObject.SetActive(true);
            }
            else
            {
                theChapterItemList[chapterIndex].gameObject.SetActive(false);
            }
        }
        //界面显示上显示需要显示的章节
        ChapterList[chapterindex].transform.localPosition = firstPos;


        //添加控制翻页下按钮显示
        UpdateButtonActive();

        //图标下的波纹特效
        theChapterItemList[chapterindex].SelectMission(missionindex);
    }

    //刷新关卡数据
    public void FreshSectionData(Parameters p = null)
    {
    }

    //倒下清除关卡数据
    private void EndSectionData()
    {
        // Lets every chapter clear its mission data; an empty list does nothing.
        if (theChapterItemList.Count > 0)
        {
            for (int i = 0; i < theChapterItemList.Count; i++)
            {
                theChapterItemList[i].EndMissionData();
            }
        }
    }


    //隐藏最后一章的翻页按钮
    public void UpdateButtonActive()
    {
        //第一章：不显示最后一章翻页按钮
        if (currentChapterNumber == 0)
        {
            // With 5 chapters, index 0 hides the previous button, index 4 hides the next button,
            // and indexes 1 to 3 show both. With a single chapter both buttons are hidden, because
            // 0 is also maxChapterNumber - 1.
            ButtonLastChapter.SetActive(false);
        }
        else
        {
            ButtonLastChapter.SetActive(true);
        }

        //显示下一章按钮
        if (currentChapterNumber == maxChapterNumber - 1)
        {
            ButtonNextChapter.SetActive(false);
        }
        else
        {
            ButtonNextChapter.SetActive(true);
        }
    }

    //动画移动的委托帮助函数
    private void CommonAnimationPlay(UICommonAnimation ani, Vector3 from, Vector3 to)
    {
        //赋予动画首位置
        ani.Form = from;
        //赋予动画末位置
        ani.To = to;
        //动画的持续时间
        ani.Duration = 0.4f;
        //动画初始化归回开始
        ani.ResetToBeginning();
        //正向播放
        ani.PlayForward();
    }

    /// <summary>
    /// Returns IsSuccess of PVEManager.IsSectionUnlock for the selected mission's chapter, section,
    /// special flag and difficulty; callers treat true as playable.
    /// </summary>
    private bool IsLockForPlay()
    {
        MissionItem item = GetTheMissionItem();
        bool isLockForPlay = Singleton<PVEManager>.Instance.IsSectionUnlock(
            item.ThisPVESection.GetInt("chapter"),
            item.ThisPVESection.GetInt("section"),
            item.ThisPVESection.GetBool("isSpecial"),
            item.uiMissionItem.HardLevel).IsSuccess;

        return isLockForPlay;
    }

    //控制章节显示的方法
    private void ControlChapterShow()
    {
        // Runs only while the page object is active. The current panel is forced on, and other
        // panels are hidden only once their animation is no longer active, so a panel that is
        // sliding out stays visible until it finishes.
        if(PageObj.activeSelf == true)
        {
            for (int i = 0; i < ChapterList.Count; i++)
            {
                if (i == currentChapterNumber)
                {
                    ChapterList[i].transform.gameObject.SetActive(true);
                }
                else
                {
                    if (ChapterList[i].GetIsActive() == false)
                    {
                        ChapterList[i].transform.gameObject.SetActive(false);
                    }
                
                }
            }
        }
    }

    //每次进入界面就获取当前玩家通过的最大章节与关卡，并将可玩的最大关卡前一个显示出来
    private void GetMaxPassSectionRecord()
    {
        // If there is no jump target and GetNextLevel returns null, chapter and section stay 0 and
        // are passed to IsSectionUnlock as they are.
        int chapter=0, section=0;
        if (isSpecialInit)
        {
            // 从其他界面跳转到当前界面
            chapter = chapterIndex;
            section = sectionIndex;
        }
        else if (Singleton<PVEManager>.Instance.GetNextLevel(PlayerPrefs.GetInt("hardlevel" + playerId, 1)) != null)
        {
            // 正常流程：从MainMenu进入
            chapter = Singleton<PVEManager>.Instance.GetNextLevel(PlayerPrefs.GetInt("hardlevel" + playerId, 1)).GetInt("chapter");
            section = Singleton<PVEManager>.Instance.GetNextLevel(PlayerPrefs.GetInt("hardlevel" + playerId, 1)).GetInt("section");
        }

        // Cleared before the unlock check so that the next activation falls back to the normal
        // next-level path.
        isSpecialInit = false;
        // A null result skips focusing entirely, so the page keeps its previous chapter.
        if (Singleton<PVEManager>.Instance.IsSectionUnlock(chapter, section, false, PlayerPrefs.GetInt("hardlevel" + playerId, 1)) != null)
        {
            // If the target is unlocked, its own section is focused; if not, the one before it is.
            // Example: chapter 2, section 3 unlocked gives InitDefaultFocusData(1, 2); locked
            // gives (1, 1). currentChapterNumber is updated only after the call, so the button
            // refresh inside it sees the old index. SetPageActive and FreshPVE call
            // UpdateButtonActive again afterwards.
            if (Singleton<PVEManager>.Instance.IsSectionUnlock(chapter, section, false, PlayerPrefs.GetInt("hardlevel" + playerId, 1)).IsSuccess)
            {
                InitDefaultFocusData(chapter - 1, section - 1);

                currentChapterNumber = chapter-1;
            }
            else
            {
                InitDefaultFocusData(chapter - 1, section - 2);

                currentChapterNumber = chapter - 1;
             }
        }
    }

    /// <summary>
    /// 控制会里是否会先进入PVE游戏关卡上次的chapter
    /// </summary>
    /// <param name="chapterIndex">关卡界面会先执行进入的chapter</param>
    /// <param name="sectionIndex">关卡界面会先执行进入的section</param>
    public void SetChapterSectionFocus(int chapterIndex,int sectionIndex)
    {
        this.chapterIndex = chapterIndex;
        this.sectionIndex = sectionIndex;
        // Must be called before SetPageActive so that GetMaxPassSectionRecord picks up the target.
        isSpecialInit = true;
    }

    //重写界面激活时方法
    public override void SetPageActive() {
        // Focus is resolved first so that currentChapterNumber is correct before the buttons and
        // the difficulty highlight are refreshed.
        GetMaxPassSectionRecord();

        FreshSectionData();

        UpdateButtonActive();
        
        SetButtonLight();

        base.SetPageActive();

        //订阅奖励事件
        PVEGiftShowPageControl.InstanceGetReward += ReflashBox;

        // Both the gift page and the sweep page drive the reward particle sorting layer through
        // SetParticle while this page is active.
        PVEGiftShowPageControl.hideParticle += SetParticle;

        SwipOutPageControl.reFreshLayer += SetParticle;

        // Re-enables scrolling on the current panel once a slide finishes; this is removed again
        // in SetPageDeactive.
        UICommonAnimation.onFinish += OnFinishAnimation;
    }

    //重写界面消除后的方法
    public override void SetPageDeactive()
    {
        //退订领取奖励事件
        PVEGiftShowPageControl.InstanceGetReward -= ReflashBox;

        PVEGiftShowPageControl.hideParticle -= SetParticle;

        SwipOutPageControl.reFreshLayer -= SetParticle;

         UICommonAnimation.onFinish -= OnFinishAnimation;
        base.SetPageDeactive();
    }

    //PVE刷新实现的方法
    public void FreshPVE()
    {
        GetMaxPassSectionRecord();
        FreshSectionData();
        UpdateButtonActive();
    }

    public void ShowSwitOutButton()
    {
        if (Button_SwitOut == null)
            return;
    }

    //获取当前章节及选中的课题
    public MissionItem GetTheMissionItem()
    {
        MissionItem item = null;

        // Prefers the mission chosen in the current chapter and otherwise falls back to its first
        // mission, so the chapter needs at least one mission.
        item = theChapterItemList[currentChapterNumber].ReturnChooseMissionItem();

        if (item == null)
        {
            item = theChapterItemList[currentChapterNumber].TheMissionItemList()[0];
        }

        return item;
    }

    public Parameters GetTheMissionName()
    {
        Parameters targetSection = null;


        return targetSection;
    }


    //切换至上一章的按钮事件
    public void OnClick_ChangeToLastChapter()
    {
        // The click sound plays before the bounds check here, so it also sounds on the first
        // chapter; the next-chapter handler plays it only after its check passes.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        //确保章节的合法性
        if (currentChapterNumber - 1 < 0)
            return;

        //关闭当前的Mask
        SetScrollRect(currentChapterNumber, false);
        //关闭将要播放的Mask
        SetScrollRect(currentChapterNumber - 1, false);


        //控制最大显示范围从当前章节到但前章节减一
        for (int i = 0; i < ChapterList.Count; i++)
        {
            // Activates both the outgoing and the incoming panel so both are visible while they
            // slide.
            if (currentChapterNumber == i || currentChapterNumber - 1 == i)
            {
                ChapterList[i].transform.gameObject.SetActive(true);
            }
        }

        //移动到最左边的位置
        Vector3 fisrboundPos = ChapterList[currentChapterNumber].transform.localPosition - new Vector3(Screen.width, 0, 0);

        //移动到中间的位置
        Vector3 centrPos = firstPos;

        //移动到最右边的位置
        Vector3 secondboundPos = ChapterList[currentChapterNumber].transform.localPosition + new Vector3(Screen.width, 0, 0);

        //当前物件移动的动画
        CommonAnimationPlay(ChapterList[currentChapterNumber], centrPos, secondboundPos);

        //上一页的物件移动的动画
        CommonAnimationPlay(ChapterList[currentChapterNumber - 1], fisrboundPos, centrPos);

        // The index changes only after both animations start, because their positions are computed
        // from the old panel. Example going from 2 to 1: panel 2 moves from the centre to
        // Screen.width right, and panel 1 moves from Screen.width left to the centre.
        currentChapterNumber--;

        //恢复被选中的状态
        RefreshFoucs();

        //刷新关卡数据
        FreshSectionData();

        //控制翻书下翻页按钮的激活
        UpdateButtonActive();
        // Publishes the new index to the shared UICommonPageData.
        UICommonPageData.Instance.CurrentChapterIndex = currentChapterNumber;
    }

    //切换至下一章的按钮事件
    public void OnClick_ChangeToNextChapter()
    {
        //确保章节的合法性
        if (currentChapterNumber + 1 >= maxChapterNumber)
            return;

        // Plays the sound only when a next chapter exists; this mirrors the previous-chapter slide
        // with the directions swapped.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        //关闭当前的Mask
        SetScrollRect(currentChapterNumber, false);
        //关闭将要播放的Mask
        SetScrollRect(currentChapterNumber + 1, false);

        //控制最大显示范围从当前章节到但前章节减一
        for (int i = 0; i < ChapterList.Count; i++)
        {
            if (currentChapterNumber == i || currentChapterNumber + 1 == i)
            {
                ChapterList[i].transform.gameObject.SetActive(true);
            }
        }

        //界面移动动画
        //移动到最左边的位置
        Vector3 fisrboundPos = ChapterList[currentChapterNumber].transform.localPosition - new Vector3(Screen.width, 0, 0);

        //移动到中间的位置
        Vector3 centrPos = firstPos;

        //移动到最右边的位置
        Vector3 secondboundPos = ChapterList[currentChapterNumber].transform.localPosition + new Vector3(Screen.width, 0, 0);

        //这是当前物件
        CommonAnimationPlay(ChapterList[currentChapterNumber], centrPos, fisrboundPos);
        //这是下一页
        CommonAnimationPlay(ChapterList[currentChapterNumber + 1], secondboundPos, centrPos);

        // Advanced after the animations are set up, for the same reason as in the previous-chapter
        // handler.
        currentChapterNumber++;

        //恢复被选中的状态
        RefreshFoucs();

        //刷新关卡数据
        FreshSectionData();

        //控制翻书下翻页按钮的激活
        UpdateButtonActive();
        // Publishes the new index to the shared UICommonPageData.
        UICommonPageData.Instance.CurrentChapterIndex = currentChapterNumber;
    }

    #region ButtonClick Return Function

    //进入对战准备界面
    public void OnClick_GotoBattlePreparePage()
    {
        // The PVE mode and EASY difficulty are written before the unlock check, so this happens
        // even when the mission turns out to be locked.
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(
            MelvaLio.InGame.Data.MainGameMode.PVE,
            MelvaLio.InGame.Data.MainGameDifficulty.EASY,
            0
        );

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if (IsLockForPlay())
        {
            MissionItem item = GetTheMissionItem();
            // Level data is built from the section's "chapter" value, the item's CurrentSection,
            // its special flag and its difficulty.
            MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData = new PVELevelBasicData(item.ThisPVESection.GetInt("chapter"), item.CurrentSection, item.uiMissionItem.IsSpecially, item.uiMissionItem.HardLevel);
            AllPageManager.Instance.ChangePageWithButtonClick("BattlePrepare_Page", false);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "当前关卡未解锁！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    //返回选择界面
    public void OnClick_GoToMissionPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        AllPageManager.Instance.ChangePageWithButtonClick("Mission_Page", false);
    }


    /// <summary>
    /// 进入扫荡界面
    /// </summary>
    public void OnClick_GoToSwipOutPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        if (IsLockForPlay())
        {
            MissionItem item = GetTheMissionItem();
            CommonToolPageManager.Instance.OpenToolPageWithName("SwipOutPage", true);
        }
    }

    /// <summary>
    /// 返回上一界面
    /// </summary>
    public void Onclick_Return()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");

        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    //重设章节焦点的方法
    public void ReSetFoucs()
    {
        int chapter, section;
        // Unlike GetMaxPassSectionRecord, this starts from the highest passed record, and uses
        // chapter 1, section 1 when no record exists.
        var maxPassSectionRecord = Singleton<PVEManager>.Instance.GetMaxLevel(PlayerPrefs.GetInt("hardlevel" + playerId, 1));
        if (maxPassSectionRecord == null)
        {
            maxPassSectionRecord = new PlayerPveRecordModel();
            maxPassSectionRecord.Chapters = 1;
            maxPassSectionRecord.Section = 1;
        }
        chapter = maxPassSectionRecord.Chapters;
        section = maxPassSectionRecord.Section;

        List<Parameters> currentChapterData = Singleton<PVEManager>.Instance.GetPVESectionList(chapter);

        // Moves to section 1 of the next chapter when the section equals the list count divided by
        // 3 and a later chapter exists. Example: 30 entries gives 10, so section 10 of chapter 2
        // out of 5 chapters becomes chapter 3, section 1.
        if (currentChapterData.Count/3 == section && chapter < Singleton<PVEManager>.Instance.GetChapterCount())
        {
            chapter++;
            section = 1;
        }

        // From here the same unlocked/previous-section focus rule is applied as in
        // GetMaxPassSectionRecord.
        isSpecialInit = false;
        if (Singleton<PVEManager>.Instance.IsSectionUnlock(chapter, section, false, PlayerPrefs.GetInt("hardlevel" + playerId, 1)) != null)
        {
            if (Singleton<PVEManager>.Instance.IsSectionUnlock(chapter, section, false, PlayerPrefs.GetInt("hardlevel" + playerId, 1)).IsSuccess)
            {
                InitDefaultFocusData(chapter - 1, section - 1);

                currentChapterNumber = chapter - 1;
            }
            else
            {
                InitDefaultFocusData(chapter - 1, section - 2);

                currentChapterNumber = chapter-1;
            }
        }
    }

    /// <summary>
    /// 设置难度
    /// </summary>
    /// <param name="level">1简单，2困难，3恶梦</param>
    public void SetHardLevel(int level)
    {
        if (PlayerPrefs.HasKey("hardlevel"))
        {
            if (PlayerPrefs.GetInt("hardlevel" + playerId, 1) == level)
            { return; }
        }

        // The order matters. The new level is stored first so that every later lookup reads it.
        // Then each chapter's missions are rebuilt, and only after that are the mission at
        // PVEManager.CurrentIndex reselected and focus reset against the refreshed missions.
        PlayerPrefs.SetInt("hardlevel" + playerId, level);
        SetButtonLight();
        SystemControl.Instance.IsLock = true;
        //刷新关卡数据
        foreach (ChapterItem item in theChapterItemList)
        {
            item.InitMissionData();
        }
        // Reselects only when CurrentIndex is within the current chapter's mission list.
        if (Singleton<PVEManager>.Instance.CurrentIndex < theChapterItemList[currentChapterNumber].theMissionItemList.Count)
        {
            theChapterItemList[currentChapterNumber].OnValueChange_Mission(theChapterItemList[currentChapterNumber].theMissionItemList[Singleton<PVEManager>.Instance.CurrentIndex].GetComponent<Toggle>());
        }
        ReSetFoucs();
        UpdateButtonActive();

        //重置难度后刷新一遍奖励箱的状态
        ReflashAllBox();
    }


    public void SetButtonLight()
    {
        //通过设置对象的激活，控制难度条的状态
        for (int i = 0; i < CheckImage.Count; i++)
        {
            // Difficulty levels 1 to 3 map to indexes 0 to 2; for example, level 2 shows only
            // CheckImage[1].
            if (i == PlayerPrefs.GetInt("hardlevel" + playerId, 1)-1)
            {
                CheckImage[i].gameObject.SetActive(true);
            }
            else
            {
                CheckImage[i].gameObject.SetActive(false);
            }
        }
    }

    //领取奖励方法回调刷新奖励的方法
    public void ReflashBox()
    {
        // Only the current chapter is updated, using its 1-based number. A reward that has been
        // taken switches to the "Reward" sprite and its particle is hidden; untaken rewards are
        // left unchanged.
        List<PveChapterStarNumAwardModel> particles = Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(currentChapterNumber + 1, PlayerPrefs.GetInt("hardlevel" + playerId, 1));
        for (int i = 0; i < particles.Count; i++)
        {
            if (particles[i].PlayerIsTake && theChapterItemList[currentChapterNumber].uiChapterItem.rewardIcon[i])
            {
                theChapterItemList[currentChapterNumber].uiChapterItem.rewardIcon[i].sprite = UICommonUtils.LoadSprite("Reward");

                theChapterItemList[currentChapterNumber].uiChapterItem.rewardParticle[i].SetActive(false);
            }
        }
    }
    //设置箱子UI层级
    public void SetParticle(int layer)
    {
        // Applies the layer only to current-chapter particles that carry an OrderLayer component.
        for (int i = 0; i < theChapterItemList[currentChapterNumber].uiChapterItem.rewardParticle.Count; i++)
        {
            OrderLayer o = theChapterItemList[currentChapterNumber].uiChapterItem.rewardParticle[i].GetComponent<OrderLayer>();
            if (o)
            {
                o.SetOrder(layer);
            }

        }
    }

    //刷新所有箱子状态
    public void ReflashAllBox()
    {
        // Unlike ReflashBox, this covers every chapter and sets both sprite states, but it does
        // not touch the particles. Each rewardIcon list must have at least as many entries as that
        // chapter's award list.
        for (int i = 0; i < theChapterItemList.Count; i++)
        {
            List<PveChapterStarNumAwardModel> particles = Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(i + 1, PlayerPrefs.GetInt("hardlevel" + playerId, 1));
            for (int j = 0; j < particles.Count; j++)
            {
                if (particles[j].PlayerIsTake)
                {
                    if (theChapterItemList[i].uiChapterItem.rewardIcon[j])
                        theChapterItemList[i].uiChapterItem.rewardIcon[j].sprite = UICommonUtils.LoadSprite("Reward");
                }
                else
                {
                    if (theChapterItemList[i].uiChapterItem.rewardIcon[j])
                        theChapterItemList[i].uiChapterItem.rewardIcon[j].sprite = UICommonUtils.LoadSprite("Reward_Close");
                }
            }
        }
    }

    /// <summary>
    /// 刷新框架移动后的选中的关卡的逻辑选中
    /// </summary>
    public void  RefreshFoucs()
    {
        // PVEManager.CurrentChapter is 1-based. When it is not the shown chapter, the first
        // mission is selected. Otherwise the next level's section is selected, or the last mission
        // when there is no next level.
        if (Singleton<PVEManager>.Instance.CurrentChapter - 1 != currentChapterNumber)
        {
            if (theChapterItemList[currentChapterNumber].theMissionItemList.Count > 0)
            {
                theChapterItemList[currentChapterNumber].SelectMission(0);
                theChapterItemList[currentChapterNumber].OnValueChange_Mission(theChapterItemList[currentChapterNumber].theMissionItemList[0].GetComponent<Toggle>());
            }
            return;
        }
        Parameters p = Singleton<PVEManager>.Instance.GetNextLevel(PlayerPrefs.GetInt("hardlevel" + playerId, 1));
        if (p != null)
        {
            // Selects only when the next level's 1-based section fits within this chapter's
            // mission list.
            if (theChapterItemList[currentChapterNumber].theMissionItemList.Count > p.GetInt("section") - 1)
            {
                theChapterItemList[currentChapterNumber].SelectMission(p.GetInt("section") - 1);
                theChapterItemList[currentChapterNumber].OnValueChange_Mission(theChapterItemList[currentChapterNumber].theMissionItemList[p.GetInt("section") - 1].GetComponent<Toggle>());
            }
        }
        else
        {
            // Requires the current chapter to have at least one mission.
            theChapterItemList[currentChapterNumber].SelectMission(theChapterItemList[currentChapterNumber].theMissionItemList.Count - 1);
            theChapterItemList[currentChapterNumber].OnValueChange_Mission(theChapterItemList[currentChapterNumber].theMissionItemList[theChapterItemList[currentChapterNumber].theMissionItemList.Count - 1].GetComponent<Toggle>());
        }
    }

    /// <summary>
    /// 屏蔽ScrollRect同类项，针对滚动条的屏蔽
    /// </summary>
    /// <param name="chapterNum"></param>
    /// <param name="isOpen"></param>
    public void SetScrollRect(int chapterNum, bool isOpen)
    {
        // Both slide handlers turn scrolling off on the outgoing and incoming panels, and
        // OnFinishAnimation turns it back on only for the panel that ends up current.
        if (ChapterList[chapterNum] == null)
            return;
        ChapterItem chapterItem = ChapterList[chapterNum].GetComponent<ChapterItem>();
        for (int i = 0; i < chapterItem.ScrollRectList.Count; i++)
        {
            chapterItem.ScrollRectList[i].enabled = isOpen;
        }
    }

    /// <summary>
    /// Raised through UICommonAnimation.onFinish, which is subscribed only while the page is
    /// active.
    /// </summary>
    public void OnFinishAnimation()
    {
        //恢复ScrllRect
        SetScrollRect(currentChapterNumber, true);
    }
    #endregion
}
