/*
 * Shows one day's row of a recruit practice schedule: mission texts and rewards come from the
 * day's config, and each mission's state icon, go-to button, countdown and claim button come from
 * the player's record for that day. Init hides every state widget first and then shows the one the
 * record picks, so a row can be run again with new data. Once Init has a record, Update redraws
 * the countdown each frame. Claiming registers a reply handler and sends the request. A successful
 * reply runs Init again with the refreshed record for that day.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NewRecruitsItem : MonoBehaviour
{
    public Text Text_Day;
    public Text Text_MissionOne;
    public Text Text_MissionTwo;
    public Text Text_MissionOneNoComplete;
    public Image Image_MissionOneComplete;
    public Image Image_MissionOneLock;
    public Button Button_MissionOneGoto;
    public Image Image_MissionTwoComplete;
    public Image Image_MissionTwoLock;
    public Text Text_MissionTwoNoComplete;
    public Button Button_MissionTwoGoto;
    public Text Text_OverTime;

    public Text Text_StartTime;

    public Button Button_Get;
    public Material No_Get;
    public Text Text_MisstionState;

    /// <summary>
    /// Day of the last claim request that passed the first check; HandlerGetReward reads it to pick
    /// the record to redraw.
    /// </summary>
    public int GetRewardDay = 1;

    public UICreateChildren uiCreateReward;

    public List<GameObject> RewardList = new List<GameObject>();

    /// <summary>
    /// Day and record from the last Init; Update uses them to redraw the countdown.
    /// </summary>
    protected int playerDay;
    protected MelvaLio.Model.PlayerRecruitRecordModel playerModel;

    /// <summary>
    /// Single characters taken from a mission description, used as chapter and section numbers when
    /// jumping to the level page.
    /// </summary>
    protected string chapter;
    protected string section;

    /// <summary>
    /// Set when the matching character above is a digit; OnClick_Goto only focuses a level when
    /// both are set.
    /// </summary>
    protected bool isChapter;
    protected bool isSection;

    /// <summary>
    /// True once Init ran with a non-null record; until then Update does nothing.
    /// </summary>
    protected bool startCount;

    public void Init(int day,MelvaLio.Model.PlayerRecruitRecordModel model)
    {
        playerModel = model;
        playerDay = day;

        // A null config skips the texts and rewards, and the mission buttons then get no page.
        RecruitConfigModel configModel = Singleton<RecruitSpecialPracticeConfigBll>.Instance.GetRecruitPracticeByDays(day);
        if (configModel != null)
        {
            if (Text_MissionOne)
            {
                Text_MissionOne.text = string.Format("{0}", configModel.First_Des);

                // For this description the chapter and section characters sit at index 7 and 9,
                // while the shorter match below uses 5 and 7. The longer check comes first because
                // any description holding it also contains the shorter text.
                if (configModel.First_Des.Contains("3星通关关卡"))
                {
                    chapter = configModel.First_Des.Substring(7, 1);
                    section = configModel.First_Des.Substring(9, 1);


                    // Checks the one character against each digit 0 to 9; for example, a chapter
                    // character of 4 matches when i is 4 and sets isChapter.
                    for (int i = 0; i < 10; i++)
                    {
                        if (chapter.Contains(i.ToString()))
                            isChapter = true;
                        if (section.Contains(i.ToString()))
                            isSection = true;
                    }

                }
                else if (configModel.First_Des.Contains("通关"))
                {

                    chapter = configModel.First_Des.Substring(5, 1);
                    section = configModel.First_Des.Substring(7, 1);

                    for (int i = 0; i < 10; i++)
                    {
                        if (chapter.Contains(i.ToString()))
                            isChapter = true;
                        if (section.Contains(i.ToString()))
                            isSection = true;
                    }


                }


            }

            if (Text_MissionTwo)
            {
                Text_MissionTwo.text = string.Format("{0}", configModel.Second_Des);
                if (configModel.Second_Des.Contains("通关"))
                {
                    // When both descriptions match, these values replace the ones taken from the
                    // first mission.
                    chapter = configModel.Second_Des.Substring(5, 1);
                    section = configModel.Second_Des.Substring(7, 1);

                    for (int i = 0; i < 10; i++)
                    {
                        if (chapter.Contains(i.ToString()))
                            isChapter = true;
                        if (section.Contains(i.ToString()))
                            isSection = true;
                    }
                }
            }
            if (uiCreateReward)
            {
                var list = configModel.RewardList;
                if (list != null)
                {
                // Only runs when the config has a reward list; old reward items are destroyed
                // first so repeated Init calls don't stack them.
                Delete();

                for (int i = 0; i < list.Count; i++)
                {
                    var item = uiCreateReward.CreateOneItem();
                    item.GetComponent<PVEGiftItem>().Init(list[i].ItemType, list[i].ItemID, list[i].ItemNumber, list[i].ItemQuality);
                    RewardList.Add(item);
                }
                }


            }


        }


        if (model != null)
        {
            // All four mission-one widgets are hidden first, so only the one chosen by FirstTask
            // below stays visible on a reused row.
            if (Text_MissionOneNoComplete)
            {
                Text_MissionOneNoComplete.gameObject.SetActive(false);
            }
            if (Image_MissionOneComplete)
                Image_MissionOneComplete.gameObject.SetActive(false);
            if (Image_MissionOneLock)
                Image_MissionOneLock.gameObject.SetActive(false);
            if (Button_MissionOneGoto)
            {
                Button_MissionOneGoto.gameObject.SetActive(false);


                string pageName = null;

                // Maps the mission type to the page the go-to button opens: Mission and Level go
                // to the PVE page, and Challenge, PK and Cooperation go to their own pages. None,
                // LoginDay and other values leave pageName null.
                switch (configModel != null ? configModel.FirstType : RecruitMissionType.None)
                {
                    case RecruitMissionType.None:
                        break;
                    case RecruitMissionType.Mission:
                        pageName = "PVEGame_Page";
                        break;
                    case RecruitMissionType.Level:
                        pageName = "PVEGame_Page";
                        break;
                    case RecruitMissionType.Challenge:
                        pageName = "CTGame_Page";
                        break;
                    case RecruitMissionType.PK:
                        pageName = "PVPGame_Page";
                        break;
                    case RecruitMissionType.Cooperation:
                        pageName = "GVEGame_Page";
                        break;
                    case RecruitMissionType.LoginDay:
                        break;
                    default:
                        break;
                }


                // Old listeners are removed so repeated Init calls don't open the page more than
                // once; with no page the button is left without a listener.
                Button_MissionOneGoto.onClick.RemoveAllListeners();
                if (pageName != null)
                    Button_MissionOneGoto.onClick.AddListener(() =>
                    {
                        OnClick_Goto(pageName);
                    });
            }

            // FirstTask picks the state: 1 shows the complete image, 2 the not-complete text, 3
            // the go-to button and 4 the lock image; other values leave all of them hidden.
            switch (model.FirstTask)
            {
                case 1:
                    if (Image_MissionOneComplete)
                    {
                        Image_MissionOneComplete.gameObject.SetActive(true);
                    }
                    break;
                case 2:
                    if (Text_MissionOneNoComplete)
                    {
                        Text_MissionOneNoComplete.gameObject.SetActive(true);
                        Text_MissionOneNoComplete.text = string.Format("{0}", "未完成");
                    }
                    break;
                case 3:
                    if (Button_MissionOneGoto)
                    {
                        Button_MissionOneGoto.gameObject.SetActive(true);
                    }
                    break;
                case 4:
                    if (Image_MissionOneLock)
                    {
                        Image_MissionOneLock.gameObject.SetActive(true);
                    }
                    break;
                default:
                    break;
            }

            // Mission two follows the same steps as mission one, using SecondType and SecondTask.
            if (Text_MissionTwoNoComplete)
            {
                Text_MissionTwoNoComplete.gameObject.SetActive(false);
            }
            if (Image_MissionTwoComplete)
                Image_MissionTwoComplete.gameObject.SetActive(false);
            if (Image_MissionTwoLock)
                Image_MissionTwoLock.gameObject.SetActive(false);
            if (Button_MissionTwoGoto)
            {
                Button_MissionTwoGoto.gameObject.SetActive(false);

                string pageName = null;

                switch (configModel != null ? configModel.SecondType : RecruitMissionType.None)
                {
                    case RecruitMissionType.None:
                        break;
                    case RecruitMissionType.Mission:
                        pageName = "PVEGame_Page";
                        break;
                    case RecruitMissionType.Level:
                        pageName = "PVEGame_Page";
                        break;
                    case RecruitMissionType.Challenge:
                        pageName = "CTGame_Page";
                        break;
                    case RecruitMissionType.PK:
                        pageName = "PVPGame_Page";
                        break;
                    case RecruitMissionType.Cooperation:
                        pageName = "GVEGame_Page";
                        break;
                    case RecruitMissionType.LoginDay:
                        break;
                    default:
                        break;
                }

                Button_MissionTwoGoto.onClick.RemoveAllListeners();
                if (pageName != null)
                    Button_MissionTwoGoto.onClick.AddListener(() =>
                    {
                        OnClick_Goto(pageName);

                    });
            }

            switch (model.SecondTask)
            {
                case 1:
                    if (Image_MissionTwoComplete)
                    {
                        Image_MissionTwoComplete.gameObject.SetActive(true);
                    }
                    break;
                case 2:
                    if (Text_MissionTwoNoComplete)
                    {
                        Text_MissionTwoNoComplete.gameObject.SetActive(true);
                        Text_MissionTwoNoComplete.text = string.Format("{0}", "未完成");
                    }
                    break;
                case 3:
                    if (Button_MissionTwoGoto)
                    {
                        Button_MissionTwoGoto.gameObject.SetActive(true);
                    }
                    break;
                case 4:
                    if (Image_MissionTwoLock)
                    {
                        Image_MissionTwoLock.gameObject.SetActive(true);
                    }
                    break;
                default:
                    break;
            }

            if (Button_Get)
            {
                Button_Get.gameObject.SetActive(false);
                // Clears the greyed material that status 3 sets, so a reused row does not keep it.
                Button_Get.GetComponent<Image>().material = null;
            }
            if (Text_OverTime)
                Text_OverTime.gameObject.SetActive(false);
            if (Text_StartTime)
                Text_StartTime.gameObject.SetActive(false);

            if (Text_MisstionState)
                Text_MisstionState.gameObject.SetActive(false);

            // Today's row shows the time left until OverTime, and a later day's row shows the time
            // until StartTime; earlier days show neither.
            if (Singleton<PlayerRecruitSpecialPracticeBll>.Instance.Today == day)
            {
                if (Text_OverTime)
                {
                    Text_OverTime.gameObject.SetActive(true);
                    var time = model.OverTime - DateTime.Now;
                    // Hours, Minutes and Seconds are components, not totals: with 1 h 30 min 5 s
                    // left the text shows 1, 30 and 5. Once all three are zero or negative the
                    // text is cleared.
                    if (time.Hours <= 0 && time.Minutes <= 0 && time.Seconds <= 0)
                    {
                        Text_OverTime.text = string.Empty;
                    }
                    else
                    {
                        Text_OverTime.text = string.Format("距离任务结束：{0}小时{1}分钟{2}秒", time.Hours, time.Minutes,
                            time.Seconds);
                    }
                    OverTime = time;
                }
            }
            else if (Singleton<PlayerRecruitSpecialPracticeBll>.Instance.Today < day)
            {
                if (Text_StartTime)
                {
                    Text_StartTime.gameObject.SetActive(true);
                    var time = model.StartTime - DateTime.Now;
                    // Over 24 hours shows whole days: 50 hours gives TotalDays 2.08, shown as 2.
                    // Otherwise the text shows hours, minutes and seconds.
                    if (time.TotalHours > 24)
                    {
                        Text_StartTime.text = string.Format("距离任务开始：{0}天", (int)time.TotalDays);
                    }
                    else
                    {
                        Text_StartTime.text = string.Format("距离任务开始：{0}小时{1}分钟{2}秒", time.Hours, time.Minutes,
                            time.Seconds);
                        StartTime = time;
                    }
                }
            }
        }


        if (Text_Day)
            Text_Day.text = string.Format("{0}", day);
        if (Button_Get)
        {
            Button_Get.onClick.RemoveAllListeners();
            // ButtonStatus picks the claim area: 1 shows the claimed text, 2 shows the button
            // wired to claim this day, 3 shows the button greyed with No_Get and with no listener,
            // and 4 shows the expired text. Listeners are removed even when the record is null.
            if (model != null) switch (model.ButtonStatus)
            {
                case 1:
                    if (Text_MisstionState)
                    {
                        Text_MisstionState.gameObject.SetActive(true);
                        Text_MisstionState.text = string.Format("{0}", "成功领取");
                    }
                    break;
                case 2:
                    Button_Get.onClick.AddListener(() =>
                    {
                        OnClick_GetReward(day);
                    });
                    Button_Get.gameObject.SetActive(true);
                    break;
                case 3:
                    Button_Get.gameObject.SetActive(true);
                    Button_Get.GetComponent<Image>().material = No_Get;
                    break;
                case 4:
                    if (Text_MisstionState)
                    {
                        Text_MisstionState.gameObject.SetActive(true);
                        Text_MisstionState.text = string.Format("{0}", "已过期");
                    }
                    break;
                default:
                    break;
            }
        }

        // A null record leaves the countdown off, since Update reads playerModel.
        startCount = model != null;
    }

    protected TimeSpan OverTime, StartTime;

    /// <summary>
    /// Repeats the countdown step of Init every frame, using the day and record saved by Init, so
    /// the text ticks down while the row is shown.
    /// </summary>
    void Update()
    {
        if (!startCount) return;
        if (Singleton<PlayerRecruitSpecialPracticeBll>.Instance.Today == playerDay)
        {
            if (Text_OverTime)
            {
                Text_OverTime.gameObject.SetActive(true);
                var time = playerModel.OverTime - DateTime.Now;
                if (time.Hours <= 0 && time.Minutes <= 0 && time.Seconds <= 0)
                {
                    Text_OverTime.text = string.Empty;
                }
                else
                {
                    Text_OverTime.text = string.Format("距离任务结束：{0}小时{1}分钟{2}秒", time.Hours, time.Minutes, time.Seconds);
                }
                OverTime = time;
            }
        }
        else if (Singleton<PlayerRecruitSpecialPracticeBll>.Instance.Today < playerDay)
        {
            if (Text_StartTime)
            {
                Text_StartTime.gameObject.SetActive(true);
                var time = playerModel.StartTime - DateTime.Now;
                if (time.TotalHours > 24)
                {
                    Text_StartTime.text = string.Format("距离任务开始：{0}天", (int)time.TotalDays);
                }
                else
                {
                    Text_StartTime.text = string.Format("距离任务开始：{0}小时{1}分钟{2}秒", time.Hours, time.Minutes, time.Seconds);
                    StartTime = time;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the reward items made by Init and empties the list, so the next Init starts from
    /// none.
    /// </summary>
    public void Delete()
    {
        for (int i = 0; i < this.RewardList.Count; i++)
            GameObject.Destroy(RewardList[i]);
        RewardList.Clear();
    }

    public void OnClick_GetReward(int day)
    {
        // The handler is registered before the request so the reply is not missed. If the request
        // fails at once, the handler is removed again and the error message is shown in the tips
        // page.
        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.RegisterHandler("completeRecruitPratice",HandlerGetReward);
        var result = Singleton<PlayerRecruitSpecialPracticeBll>.Instance.RequestCompleteRecruitPratice(day);
        if (!result.IsSuccess)
        {
            Singleton<PlayerRecruitSpecialPracticeBll>.Instance.UnregisterHandler("completeRecruitPratice", HandlerGetReward);
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        // Stored only after the request passes, for the handler to use when the reply comes.
        GetRewardDay = day;
    }

    public void HandlerGetReward(object data)
    {
        var rs = data as ResultActionModel;
        // An unsuccessful reply returns here and leaves the handler registered. A successful one
        // removes it and redraws the row from the stored record for GetRewardDay, if one exists
        // and is not null.
        if (!rs.IsSuccess) return;
        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.UnregisterHandler("completeRecruitPratice", HandlerGetReward);
        if (Singleton<PlayerRecruitSpecialPracticeBll>.Instance.PlayerRecruitRecordDic.ContainsKey(GetRewardDay))
        {
            var dic = Singleton<PlayerRecruitSpecialPracticeBll>.Instance.PlayerRecruitRecordDic[GetRewardDay];
            if (dic != null)
            {
                Init(GetRewardDay, dic);
            }
        }
    }

    public void OnClick_Goto(string pageName)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick(pageName, false);
        
        // For the PVE page, looks up its control object by path and focuses the chapter and
        // section taken in Init; this only happens when the object is found and both flags are
        // set.
        if (pageName == "PVEGame_Page")
        {
            GameObject go = GameObject.Find("10_PVEGame_New/PVEGame_Control");
            if (go && isChapter && isSection)
            {
                go.GetComponent<PVEPageControl>().SetInitFocus(1, int.Parse(chapter), int.Parse(section));
                go.GetComponent<PVEPageControl>().UpdateData();
            }
            
        }
    }


}
