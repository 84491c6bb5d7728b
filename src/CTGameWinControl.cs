/*
 * Drives the result page shown after a section is cleared in PVC mode. On activation InitData
 * registers two PVCManager handlers, sends the section time through PassLittleSetion and starts an
 * eight-second timer. If no handler fires in time, Update re-sends once through ReConnection, and
 * it returns to the main UI whenever PassLittleSetion returns false. HanlderPassLevel fills the
 * small-win panel, clears AI and bunkers and closes the page after two seconds via AutoClosed,
 * while HandlerPassBigLevel fills the big-win panel. Each handler unregisters both handlers and
 * clears the wait flags, so an activation reacts to at most one result.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CTGameWinPageControl : BasicPageControl
{
    //-------------------------------------------------------------------
    [Serializable]
    public class UISamllWinResult
    {
        /// <summary>
        /// Inspector-assigned widgets for the small-win panel; the score and count texts are filled
        /// by InitDateByWarGame from PVCManager.Instance.CurrentLevel.Report.
        /// </summary>
        public Text Text_Session;
        public Text Text_Gift;
        public Text Text_Sorce;
        public Text Text_ShootHeadSorce;
        public Text Text_AwaysKillsSorce;
        public Text Text_ShootHeadCount;
        public Text Text_AwaysKillsCount;
        public GridLayoutGroup DropGridParent;
        public GameObject DropSample;
        public GameObject CTSessionInfoActive;
        public GameObject GiftSessionActive;
        public Text Text_Money;
        public Text Text_CTMoney;
        /// <summary>
        /// Spawns one reward widget per entry of GetNowLittleReward; its clones are tracked in
        /// bigWinUI.rewardObjList, not in a list of their own.
        /// </summary>
        public UICreateChildren uiCreateSmallReward;
        /// <summary>
        /// Shown only when GetOldSectionCanJump returns true; hidden again by InitData and by
        /// AutoClosed.
        /// </summary>
        public GameObject UpLevel;
        /// <summary>
        /// smallWin and bigWin are toggled as opposites by IsFinalLevel.
        /// </summary>
        public GameObject smallWin;
        public GameObject bigWin;

    }
    [Serializable]
    public class BigWinUI
    {
        public Text Text_UseTime;//! 用时
        public Text Text_KillNum;//! 杀敌
        public Text Text_Lv;//! LV
        public Slider Slider_Exp;//! 经验进度条
        public Text Text_GainExp;//! 获得经验
        public Text Text_GainMoney;//! 获得资金
        public Text Text_Grade;//! 评级
        public Image Image_BreakRecord;//! 破记录
        public UICreateChildren Reward;//! 战利品
        /// <summary>
        /// Holds every reward widget cloned by either panel, so the next fill can destroy them;
        /// grade-reward clones are appended without clearing and are removed together with the loot
        /// clones on the next fill.
        /// </summary>
        public List<GameObject> rewardObjList = new List<GameObject>();
        public UICreateChildren uiCreateReward;
        public UICreateChildren uiCreateGetReward;
        /// <summary>
        /// Needs at least three entries, because InitBigWin positions indexes 0 to 2
        /// unconditionally.
        /// </summary>
        public List<Text> Gradelist=new List<Text>();
        /// <summary>
        /// Plays its shake state when the next section can be jumped.
        /// </summary>
        public Animator win;
    }
    //-------------------------------------------------------------------
    private const int WAIT_TIME = 8;
    public UISamllWinResult CTWinUI;
    public BigWinUI bigWinUI;
    /// <summary>
    /// Popup page shown while a reward widget is pressed and hidden on release; Onclick_DropGood
    /// positions it.
    /// </summary>
    public BasicPageControl GoodsInfoContorl;
    //-------------------------------------------------------------------
    private float timer;
    /// <summary>
    /// True from activation until a handler fires or WAIT_TIME seconds pass; Update uses it to run
    /// the timeout.
    /// </summary>
    private bool isWaitResponse;
    /// <summary>
    /// Set after a timeout; Update re-sends the section time once ReConnection reports TheEnd.
    /// </summary>
    private bool isWaitSend;
    public List<GameObject> DropThingsList = new List<GameObject>();
    /// <summary>
    /// Time reported to PassLittleSetion; InitData replaces the 1000 initial value before any send.
    /// </summary>
    int passSectionTime = 1000;
    public override void SetPageActive()
    {
        // Base activation runs first, then InitData registers the handlers and sends the result.
        base.SetPageActive();
        InitData();

    }
    public override void SetPageDeactive()
    {
        // Unregistering here stops a page that closes before the response arrives from still
        // receiving the pass callbacks.
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassLittleSetion, HanlderPassLevel);
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassBigSetion, HandlerPassBigLevel);
        base.SetPageDeactive();
    }
    //--------------------------------------------
    void Update()
    {
        // Only one timeout triggers a reconnect, because clearing isWaitResponse stops the timer
        // and the re-send below leaves both flags false.
        if (isWaitResponse)
        {
            timer += Time.deltaTime;
            //! 超时了或者连上了服务器
            if (timer > WAIT_TIME)
            {
                timer = 0.0f;
                isWaitResponse = false;
                isWaitSend = true;
                ReConnection.Instance.TrueReConnectionStart();
            }
        }

        // Waits across frames until the reconnection reaches TheEnd, then repeats the same
        // passSectionTime send exactly once.
        if (isWaitSend && ReConnection.Instance.loginStatus == ReConnection.LoginStatus.TheEnd)
        {
            var isError = PVCManager.Instance.PassLittleSetion(passSectionTime);
            isWaitSend = false;
            if (!isError)
            {
                // Stores the page to come back to before leaving for the main UI when the send
                // returns false.
                PlayerPrefs.SetString("BackPage", "CTGame_Page");
                MainGameControl.Instance.ReturnToMainUI();
            }
        }
    }
    //-------------------------------------------
    //function
    //-------------------------------------------
    private void InitData()
    {
        // Handlers are registered before the send below, so the response can reach this page
        // whenever it is raised.
        PVCManager.Instance.RegisterHandler(PVCManager.Instance.PlayPassLittleSetion, HanlderPassLevel);
        PVCManager.Instance.RegisterHandler(PVCManager.Instance.PlayPassBigSetion, HandlerPassBigLevel);
        CTWinUI.UpLevel.gameObject.SetActive(false);
        // Starts the timeout that Update watches.
        isWaitResponse = true;
        timer = 0f;


        // The cast truncates the play time before GetLeijiTime is subtracted; e.g. GameUseTimer
        // 125.7 and GetLeijiTime 100 give 125 - 100 = 25.
        passSectionTime = (int)MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.GameUseTimer - PVCManager.Instance.GetLeijiTime();
        PVCManager.Instance.SetPlayerKillNum(MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.TotalKillNumber);
        // A false return skips the result panels and leaves for the main UI, the same branch
        // Update takes after a re-send.
        var isError =  PVCManager.Instance.PassLittleSetion(passSectionTime);
        if (!isError)
        {
            PlayerPrefs.SetString("BackPage", "CTGame_Page");
            MainGameControl.Instance.ReturnToMainUI();
        }
    }
    /// <summary>
    /// Fills the small-win panel from the section that was just passed: the jump banner, the
    /// section number, the score breakdown and the reward widgets.
    /// </summary>
    private void InitDateByWarGame()
    {
        //是否跳关卡
        var isOk = PVCManager.Instance.GetOldSectionCanJump();
        if (isOk)
        {
            CTWinUI.UpLevel.gameObject.SetActive(true);
            bigWinUI.win.Play("shake");
        }
        else
        {
            CTWinUI.UpLevel.gameObject.SetActive(false);
           
        }

        var id = PVCManager.Instance.GetOldSectionId();

        string curID = id.ToString();
        // The section number is the two characters at indexes 3 and 4 of the id's decimal text, so
        // the id needs at least five digits or Substring throws; "05" becomes "5", "10" stays
        // "10", and a pair without a zero such as "12" is used as is.
        string last2 = curID.Substring(3, 2);
        string currentLittleID = string.Empty;
        if (last2 == "10")
        {
            currentLittleID = "10";
        }
        else if (last2.Contains("0"))
        {
            currentLittleID = last2.Replace("0", string.Empty);
        }
        else
        {
            currentLittleID = last2;
        }
        
        CTWinUI.Text_Session.gameObject.SetActive(true);
        CTWinUI.Text_Gift.gameObject.SetActive(false);
        CTWinUI.Text_Session.text = string.Format("{0}", currentLittleID);
        CTWinUI.Text_Sorce.text = PVCManager.Instance.CurrentLevel.Report.TotalScore.ToString();
        CTWinUI.Text_ShootHeadCount.text = string.Format("爆头:{0}次", PVCManager.Instance.CurrentLevel.Report.HeadShotNumber.ToString());
        CTWinUI.Text_ShootHeadSorce.text = PVCManager.Instance.CurrentLevel.Report.HeadShotScore.ToString();
        CTWinUI.Text_AwaysKillsSorce.text = PVCManager.Instance.CurrentLevel.Report.ComboKillSorce.ToString();
        CTWinUI.Text_AwaysKillsCount.text = string.Format("连杀:{0}", PVCManager.Instance.CurrentLevel.Report.MaxComboKill);

        // Both panels are hidden here; HanlderPassLevel shows the small one through IsFinalLevel
        // right after this method returns.
        CTWinUI.smallWin.gameObject.SetActive(false);
        CTWinUI.bigWin.gameObject.SetActive(false);
        var ls = PVCManager.Instance.GetNowLittleReward();
        if (CTWinUI.uiCreateSmallReward)
        {
            // Clones from the previous fill are destroyed before new ones are made, so widgets do
            // not pile up across results.
            for (int i = 0; i < bigWinUI.rewardObjList.Count; i++)
            {
                Destroy(bigWinUI.rewardObjList[i]);
            }

            bigWinUI.rewardObjList.Clear();
            for (int i = 0; i < ls.Count; i++)
            {
                var clone = CTWinUI.uiCreateSmallReward.CreateOneItem();
                // MatID, MatType, quality and clone are declared inside the loop, so each delegate
                // captures its own item's values rather than the last item's.
                var quality = ls[i].Quality;
                int MatID = ls[i].MaterialsId;
                int MatType = (int)ls[i].MaterialsType;
                clone.GetComponent<RewardMaterialItem>().Init((int)(ls[i].MaterialsType), ls[i].MaterialsId, new Vector3(0, 0, 0), ls[i].MaterialsNum, true);
                clone.GetComponent<SignInGoodsEvent>().OnDown = delegate() { Onclick_DropGood(MatID, MatType, clone.transform.position, quality); };
                // Releasing the widget hides the info popup again.
                clone.GetComponent<SignInGoodsEvent>().OnUp = delegate() { GoodsInfoContorl.SetPageDeactive(); };
                bigWinUI.rewardObjList.Add(clone);
            }
        }
    }
    /// <summary>
    /// Fills the big-win panel; when uiCreateReward is assigned, data must be a
    /// List&lt;MaterialsItem&gt; of loot, because any other type makes reward null and the loot
    /// loop throws.
    /// </summary>
    private void InitBigWin(object data)
    {
        var play = PlayerGameDataInfoBll.GetPlayerInfo();
        var reward = data as List<MaterialsItem>;
        var rwardByGrade = PVCManager.Instance.getGradeReward();
        //! 这里显示破记录
        if (bigWinUI.Image_BreakRecord)
        {
            if (PVCManager.Instance.GetIsBreadkRecord())
            {
                bigWinUI.Image_BreakRecord.gameObject.SetActive(true);
            }
            else
            {
                bigWinUI.Image_BreakRecord.gameObject.SetActive(false);
            }
           
        }
        //! 刷新经验条
        if (bigWinUI.Slider_Exp)
        {
            int curExp = play.UserExperience;
            int thisLevelExp = PlayerGameDataInfoBll.GetLeaderLevelExpVal(PlayerData.Instance.BaseData.UserLevel);//! 等级升级所需要的经验
            // When the current experience equals the requirement, the slider keeps its previous
            // value; otherwise it shows the ratio, e.g. 300 of 1200 gives 0.25.
            if (thisLevelExp != curExp)
            {
                if (bigWinUI.Slider_Exp)
                    bigWinUI.Slider_Exp.value = (float)curExp / (float)thisLevelExp;

            }
        }
        //! 经验数量
        if (bigWinUI.Text_GainExp)
        {
            bigWinUI.Text_GainExp.text = string.Format("{0}", PVCManager.Instance.GetBigSectionExp());
        }
        //! 金币数量
        if (bigWinUI.Text_GainMoney)
        {
            bigWinUI.Text_GainMoney.text = string.Format("{0}", PVCManager.Instance.GetSmallSectionTotalCoin());
        }
       
        // All grade letters start hidden and back at their default positions; the switch then
        // shows as many as the grade needs.
        for (int i = 0; i < bigWinUI.Gradelist.Count; i++)
        {
            bigWinUI.Gradelist[i].gameObject.SetActive(false);
        }
        bigWinUI.Gradelist[0].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, -7);
        bigWinUI.Gradelist[1].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-66, -7);
        bigWinUI.Gradelist[2].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -7);
        // With three entries, SSS shows three S, and SS shows two S re-centred at x = 27 and -27.
        // S, A, B, C or D shows one letter at index 0, and an unmatched grade leaves all of them
        // hidden.
        switch (PVCManager.Instance.GetGradeNameByTime((int)MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.GameUseTimer))
        {
            case "SSS":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "S");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);

                    }
                }
                break;
            case "SS":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count-1; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "S");
                        bigWinUI.Gradelist[0].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(27, -7);
                        bigWinUI.Gradelist[1].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-27, -7);
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            case "S":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count - 2; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "S");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            case "A":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count - 2; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "A");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            case "B":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count - 2; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "B");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            case "C":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count - 2; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "C");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            case "D":
                {
                    for (int i = 0; i < bigWinUI.Gradelist.Count - 2; i++)
                    {
                        bigWinUI.Gradelist[i].text = string.Format("{0}", "D");
                        bigWinUI.Gradelist[i].gameObject.SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
     
        //! 关卡编号
        if (bigWinUI.Text_KillNum)
        {
            // Uses the same five-digit section-number extraction as InitDateByWarGame.
            var id = PVCManager.Instance.GetOldSectionId();
            string curID = id.ToString();
            string last2 = curID.Substring(3, 2);
            string currentLittleID = string.Empty;
            if (last2 == "10")
            {
                currentLittleID = "10";
            }
            else if (last2.Contains("0"))
            {
                currentLittleID = last2.Replace("0", string.Empty);
            }
            else
            {
                currentLittleID = last2;
            }
            bigWinUI.Text_KillNum.text = string.Format("{0}关", currentLittleID);
        }
        //! 等级
        if (bigWinUI.Text_Lv)
        {
            bigWinUI.Text_Lv.text = string.Format("LV.{0}", play.UserLevel);
        }
        //! 游戏用时
        if (bigWinUI.Text_UseTime)
        {
            // GetTimerBySecond formats the truncated play time.
            bigWinUI.Text_UseTime.text =  UICommonUtils.GetTimerBySecond((int)MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.GameUseTimer);


        }
        //! 战利品
        if (bigWinUI.uiCreateReward)
        {
            // Loot clones replace any previous ones; the grade rewards below are appended to the
            // same list without clearing.
            for (int i = 0; i < bigWinUI.rewardObjList.Count; i++)
            {
                Destroy(bigWinUI.rewardObjList[i]);
            }

            bigWinUI.rewardObjList.Clear();
            for (int i = 0; i < reward.Count; i++)
            {
                var clone = bigWinUI.uiCreateReward.CreateOneItem();
                var quality = reward[i].Quality;
                int MatID = reward[i].MaterialsId;
                int MatType = (int)reward[i].MaterialsType;
                clone.GetComponent<RewardMaterialItem>().Init((int)(reward[i].MaterialsType), reward[i].MaterialsId, new Vector3(0, 0, 0), reward[i].MaterialsNum, true);
                clone.GetComponent<SignInGoodsEvent>().OnDown = delegate() { Onclick_DropGood(MatID, MatType, clone.transform.position, quality); };
                clone.GetComponent<SignInGoodsEvent>().OnUp = delegate() { GoodsInfoContorl.SetPageDeactive(); };
                bigWinUI.rewardObjList.Add(clone);
            }
        }
        //! 评级奖励
        if (bigWinUI.uiCreateGetReward)
        {   
            // Grade rewards come from getGradeReward and share rewardObjList with the loot, so the
            // next fill destroys them too.
            for (int i = 0; i < rwardByGrade.Count; i++)
            {
                var clone = bigWinUI.uiCreateGetReward.CreateOneItem();
                var quality = rwardByGrade[i].Quality;
                int MatID = rwardByGrade[i].MaterialsId;
                int MatType = (int)rwardByGrade[i].MaterialsType;
                clone.GetComponent<RewardMaterialItem>().Init((int)(rwardByGrade[i].MaterialsType), rwardByGrade[i].MaterialsId, new Vector3(0, 0, 0), rwardByGrade[i].MaterialsNum, true);
                clone.GetComponent<SignInGoodsEvent>().OnDown = delegate() { Onclick_DropGood(MatID, MatType, clone.transform.position, quality); };
                clone.GetComponent<SignInGoodsEvent>().OnUp = delegate() { GoodsInfoContorl.SetPageDeactive(); };
                bigWinUI.rewardObjList.Add(clone);
            }
        }
        

    }
    //--------------------------function-------------------------
    private void Onclick_DropGood(int id, int type, Vector3 pt, int q)
    {
        //引用被focus的数据
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        // The focused material is stored even when no info page is assigned; when one is assigned,
        // it is moved 15 units left and 12 up from the pressed widget and then activated.
        if (GoodsInfoContorl)
        {
            GoodsInfoContorl.PageObj.transform.position = pt + new Vector3(-15, 12, 0);
            GoodsInfoContorl.SetPageActive();
        }
    }

    /// <summary>
    /// Destroys the instances made by CreatDropThings and empties the list.
    /// </summary>
    void DeleListObj()
    {
        if (DropThingsList.Count > 0)
        {
            for (int i = 0; i < DropThingsList.Count; i++)
            {
                Destroy(DropThingsList[i]);
            }
            DropThingsList.Clear();
        }
    }

    /// <summary>
    /// Scans the reward dictionary for sectionId and returns its list, or null when the key is
    /// absent.
    /// </summary>
    List<Parameters> GetPVCNormalModeRewardList(int sectionId)
    {
        var sourceDic = PVCManager.Instance.AllRewardList;
        foreach (int key in sourceDic.Keys)
        {
            if (key == sectionId)
            {
                return sourceDic[sectionId];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the value stored under Key as an int, or 0 when the key is missing; the cast
    /// unboxes, so the stored value must be a boxed int.
    /// </summary>
    private int GetRewardInfo(Parameters item, string Key)
    {
        DataWrapper data = item.GetData(Key);
        if (data != null)
        {
            return (int)data.Data;
        }
        return 0;
    }
   
    /// <summary>
    /// 掉落物品
    /// </summary>
    void CreatDropThings()
    {
        // Old drop widgets are removed first, and nothing is built when the current level has no
        // reward list.
        DeleListObj();
        var dropClubItem = GetPVCNormalModeRewardList(PVCManager.Instance.CurrentLevel.Level);
        if (dropClubItem == null)
        {
            return;
        }
        foreach (Parameters item in dropClubItem)
        {
            int valueNum = 0;
            string icon = string.Empty;
            int quality = 0;

            // matType and matId select the material definition that supplies the icon and quality;
            // when its keys are missing, the icon name stays empty and the quality stays 0.
            Parameters parameter = PlayerData.Instance.GetField((MaterialsTypeEnum)GetRewardInfo(item, "matType"), GetRewardInfo(item, "matId"));
            if (parameter.ContainsKey("IconName"))
            {
                icon = parameter.GetData("IconName").Data.ToString();
            }

            valueNum = GetRewardInfo(item, "matCount");
            if (parameter.ContainsKey("quality"))
            {
                quality = (int)parameter.GetData("quality").Data;
            }

            // Each drop is cloned from DropSample under the grid parent at unit scale so the grid
            // lays it out.
            GameObject clone = Instantiate(CTWinUI.DropSample) as GameObject;
            clone.transform.parent = CTWinUI.DropGridParent.transform;
            clone.transform.localScale = Vector3.one;
            GoodsInfoOnResul ct = clone.GetComponent<GoodsInfoOnResul>();

            ct.InitDate(item, icon, quality);
            DropThingsList.Add(clone);
        }
    }

    /// <summary>
    /// Handles a small-section result: it stops further callbacks and the timeout, fills and shows
    /// the small panel, schedules AutoClosed after two seconds, then destroys every live AI and
    /// bunker object.
    /// </summary>
    public void HanlderPassLevel(object data)
    {
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassLittleSetion, HanlderPassLevel);
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassBigSetion, HandlerPassBigLevel);
        ResetConnectionData();

        InitDateByWarGame();
        IsFinalLevel(true);
        Invoke("AutoClosed", 2f);
        foreach (AIFunction_Data item in AIFactory.Instance.AllAliveAIDic.Values)
        {
            Destroy(item.gameObject);
        }
     
        for (int i = 0; i < BunkerFactory.Instance.AllBunkerList.Count; i++)
        {   
            // Null or destroyed bunker entries are skipped by Unity's overloaded bool check.
            if (BunkerFactory.Instance.AllBunkerList[i] && BunkerFactory.Instance.AllBunkerList[i].gameObject)
            {
                Destroy(BunkerFactory.Instance.AllBunkerList[i].gameObject);
            }
            
        }

    }


    /// <summary>
    /// Handles a big-section result with the same handler and timeout teardown: it shows the big
    /// panel, fills it from data, then puts every main mercenary into idle.
    /// </summary>
    public void HandlerPassBigLevel(object data)
    {
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassLittleSetion, HanlderPassLevel);
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPassBigSetion, HandlerPassBigLevel);
        ResetConnectionData();

        IsFinalLevel(false);
        InitBigWin(data);

        for (int i = 0; i < GamePlayerManager.Instance.MainMercenary.Count; i++)
        {
            GamePlayerManager.Instance.MainMercenary[i].GetComponent<MercenaryControl>().SetMercenaryIdle();
        }


    }

    void AutoClosed()
    {
        // Calls the base deactivation directly, bypassing this class's override, because
        // HanlderPassLevel has already unregistered the handlers.
        base.SetPageDeactive();
        if (CTWinUI.UpLevel)
        {
            CTWinUI.UpLevel.gameObject.SetActive(false);
        }
        if (CTWinUI.smallWin)
        {
            CTWinUI.smallWin.gameObject.SetActive(false);
        }
      
      
        //关闭物品短裤
        GoodsInfoContorl.SetPageDeactive();
        //打通小关倒计时
        MainGameControl.Instance.CT_Time = 0f;
        if (PVCManager.Instance.LastSectionIsBossSection())
        {
            MainGameControl.Instance.ChangeGameStatus(MainGameControl.GameStatus.NONE);
        }
        else { MainGameControl.Instance.UpdateGame(); };
    }
    /// <summary>
    /// true shows the small panel and hides the big one; false does the opposite.
    /// </summary>
    public void IsFinalLevel(bool isFinal)
    {
        if (CTWinUI.smallWin.gameObject)
        {
            CTWinUI.smallWin.gameObject.SetActive(isFinal);
        }
        if (CTWinUI.bigWin.gameObject)
        {
            CTWinUI.bigWin.gameObject.SetActive(!isFinal);
        }

    }
    /// <summary>
    /// Stops both the timeout and the pending re-send; both handlers call it once a result arrives.
    /// </summary>
    private void ResetConnectionData()
    {
        isWaitResponse = false;
        isWaitSend = false;
        timer = 0f;
    }
}
