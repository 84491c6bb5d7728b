/*
 * Runs repeated mop-ups of the current PVE section from a dedicated page. On activation it loads
 * the current level data, refreshes the labels and counts, and calls reFreshLayer with -1; closing
 * calls it with 0. A mop-up click is checked through PVEManager.IsPVESectionCanMopUp and locks
 * further clicks. After 1.5 s, SetEnd registers ReturnAction_SwipOut for "OnMopUpResponse" and
 * sends the request. The response handler unregisters itself, builds one result item per reward
 * round and refreshes the counts. CanClickSwipOutButton is the shared lock. It is released on a
 * failed check, on a null response, on page activation, or when NetMessageHandle raises a response
 * error.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Game.PVE;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Commom;
public class SwipOutPageControl : BasicPageControl {
    /// <summary>
    /// Static hook that UpdateChallegeNumber calls with the section's record and limit parameters
    /// on every refresh, so other components can show the same counts.
    /// </summary>
    public delegate void ReFreshNum (Parameters PveRecord,Parameters PveLimit);
    public static ReFreshNum reFreshNum;
    /// <summary>
    /// Static hook called with -1 when the page is activated and with 0 when it is closed.
    /// </summary>
    public delegate void ReFreshLayer (int layer);
    public static ReFreshLayer reFreshLayer;
    public Text Text_PowerUsed;
	public Text Text_SectionName;
	public Text Text_ChallegeNumber;
	public Text Text_SwipOutTickValue;
	public Text Text_SwipTen;
	public GameObject GetMoreTickGoNormalStore;
	public UICreateChildren SwipOutResultItemCreateControl;
	public SwipOutAnimation TweenAnimation;
	public GameObject SwipOutOverObj;
	private List<GameObject> SwipOutResultItemList = new List<GameObject> ();
	/// <summary>
	/// Click lock: false from an accepted mop-up click until a failure, a network error or the next
	/// activation resets it; a successful response does not reset it.
	/// </summary>
	private bool CanClickSwipOutButton = true;
    /// <summary>
    /// Remaining challenges capped at 10, recomputed by UpdateChallegeNumber; a value of 0 blocks
    /// OnClick_NewSwipOut.
    /// </summary>
    private int SwipTime = 1;
    
    /// <summary>
    /// Set to the requested count on each click that passes the SwipTime and lock checks.
    /// </summary>
    int LS_SwipOutTime;
    public Button ManySwipOutButton;
    public int playerId;
    public SwipOutBugPage swipOutPage;

    /// <summary>
    /// Loaded in InitDate; every PVEManager query here uses its Chapter, Section, IsSpecial and
    /// HardLevel, so SetPageActive must run before any other handler.
    /// </summary>
    private PVELevelBasicData currentPVELevelData = default(PVELevelBasicData);//读取章节数据
	/// <summary>
	/// Ignored while a mop-up is in flight, so the page cannot close before the response arrives.
	/// </summary>
	public void OnClick_CloseItself(){
		if (!CanClickSwipOutButton) {
			return;		
		}
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
		CommonToolPageManager.Instance.CloseCurrentPage("SwipOutPage");

        if (reFreshLayer != null)
        {
            reFreshLayer(0);
        }
    }

	public override void SetPageActive ()
	{
        playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
		base.SetPageActive ();
		InitDate ();
		CanClickSwipOutButton = true;
		// Destroys result items from an earlier run so a reopened page starts empty.
		RemoveListData();

        if (reFreshLayer != null)
        {
            reFreshLayer(-1);
        }
    }

	private void InitDate(){

        currentPVELevelData = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
		UpdateChallegeNumber ();
        // With 0 extra challenges, a false result means none remain, which shows the object for
        // getting more.
        if (!CanSwipOutWithTicks(0))
        {
			GetMoreTickGoNormalStore.SetActive(true);
        }
        else
        {
			GetMoreTickGoNormalStore.SetActive(false);
        }

        // Reads powerLimit through PveDataBll to show the stamina cost of one run.
        Parameters pveSectionLimit = PveDataBll.Instance.GetSectionLimit(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel);
        Text_PowerUsed.text = string.Format ("消耗体力：{0}", pveSectionLimit.GetInt ("powerLimit"));

        // Hidden on every activation; it is shown only when a mop-up check fails with error code
        // 12006.
        if (swipOutPage)
        {
            swipOutPage.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// True only when the limit minus (used + time) is above zero, e.g. limit 5, used 3, time 0
	/// gives 2 and returns true; used 5 gives 0 and returns false. A missing key counts as 0, so a
	/// missing limit returns false.
	/// </summary>
	private bool CanSwipOutWithTicks (int time)
	{
        Parameters minfo = PVEManager.Instance.GetPVESectionLimit(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial,currentPVELevelData.HardLevel);
        //最大挑战次数
        Parameters raidsPlayerInfoData = PVEManager.Instance.GetPVESectionRecord(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel);
        int maxChallengeTime = 0;
        int curChallengeTime = 0;
        if (minfo!=null&&minfo.ContainsKey("challengeTimeLimit"))
            maxChallengeTime = minfo.GetInt("challengeTimeLimit");
        if (raidsPlayerInfoData != null && raidsPlayerInfoData.ContainsKey("challengeNum"))
            curChallengeTime = raidsPlayerInfoData.GetInt("challengeNum");

		if (maxChallengeTime - (curChallengeTime+time) <= 0) {
			return false;		
		}
		return true;
    }


    /// <summary>
    /// Delegates the full eligibility check for the given count to PVEManager; the returned model
    /// carries IsSuccess, ErrorMsg and ErrorCode.
    /// </summary>
    private ResultActionModel CanSwipOutWithStar(int time) {
        return PVEManager.Instance.IsPVESectionCanMopUp(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel, time);
	}

	/// <summary>
	/// Refreshes the section name, the ticket count and the remaining challenges, and rebinds the
	/// multi mop-up button. E.g. limit 15, used 3 shows 12/15, and SwipTime is capped to 10; limit
	/// 5, used 2 gives SwipTime 3.
	/// </summary>
	private void UpdateChallegeNumber(){

        Parameters pveSectionInfo = PVEManager.Instance.GetPVESectionInfo(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial);
        Parameters pveSectionLimit = PVEManager.Instance.GetPVESectionLimit(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel);
        Parameters raidsPlayerInfoData = PVEManager.Instance.GetPVESectionRecord(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel);
        
        if(reFreshNum != null)
        {
            reFreshNum(raidsPlayerInfoData, pveSectionLimit);
        }

        // The ticket label shows the Number of the first consume entry of type Mopup_Card, or 0
        // when there is none.
        List<PlayerConsumeModel> consumeList = PlayerConsumeBll.GetConsumeListByType(ConsumeTypeEnum.Mopup_Card);

        Text_SectionName.text = string.Format("{0}-{1} {2}", currentPVELevelData.Chapter, currentPVELevelData.Section, pveSectionInfo.GetUtfString("name"));

        if (consumeList.Count > 0)
        {
            Text_SwipOutTickValue.text = consumeList[0].Number.ToString();
        }
        else
        {
            Text_SwipOutTickValue.text = "0";
        }

        int maxChallengeTime = 0;
        int curChallengeTime = 0;
        if (raidsPlayerInfoData != null && raidsPlayerInfoData.ContainsKey("challengeNum"))
            curChallengeTime = raidsPlayerInfoData.GetInt("challengeNum");
        if (pveSectionLimit != null && pveSectionLimit.ContainsKey("challengeTimeLimit"))
            maxChallengeTime = pveSectionLimit.GetInt("challengeTimeLimit");

        Text_ChallegeNumber.text = string.Format("剩余挑战：{0}/{1}", maxChallengeTime - curChallengeTime, maxChallengeTime);
        SwipTime = maxChallengeTime - curChallengeTime;

        if (SwipTime > 10)
        {
            SwipTime = 10;
        }

        Text_SwipTen.text = string.Format("扫荡{0}次", SwipTime);
        // Removing first keeps repeated refreshes from stacking listeners that would fire several
        // mop-ups per click; the lambda reads the SwipTime field at click time, not at bind time.
        ManySwipOutButton.onClick.RemoveAllListeners();
        ManySwipOutButton.onClick.AddListener(()=> { OnClick_NewSwipOut(SwipTime); });
	}



	public void OnClick_AddChallengeTimer(){
        BuyChallgeTime();
    }


    public void BuyChallgeTime()
	{
		return;

    }

    /// <summary>
    /// 新的扫荡事件
    /// </summary>
    /// <param name="times"></param>
    public void OnClick_NewSwipOut(int times)
    {
        // This checks the SwipTime field, not the times argument.
        if (SwipTime == 0)
        {
            CommonToolPageManager.Instance.Current_Tips = "体力不足或挑战次数不足！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if (!CanClickSwipOutButton)
        {
            return;
        }
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_GoToGame");
        ResultActionModel result = CanSwipOutWithStar(times);
        // Locked before branching; only the failure branch below unlocks at once.
        CanClickSwipOutButton = false;
        LS_SwipOutTime = times;
        if (result.IsSuccess==true)
        {
            MusicManager.Instance.PlayAudio("SD_B", true, 10, null, 1);
            mapParticle.SetActive(true);

            RemoveListData();

            rewardCount = times;

            // Invoke calls SetEnd by name after 1.5 s, so renaming SetEnd silently stops the
            // request from being sent.
            base.Invoke("SetEnd", 1.5f);
            
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CanClickSwipOutButton = true;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // For error code 12006, swipOutPage is also shown and initialized alongside the tip.
            if (result.ErrorCode == 12006)
            {
                this.swipOutPage.gameObject.SetActive(true);
                swipOutPage.Init();
            }
        }
    }

    /// <summary>
    /// Count that SetEnd sends, set by OnClick_NewSwipOut just before scheduling it.
    /// </summary>
    public int rewardCount;
    public GameObject mapParticle;
    public GameObject endParticle;

    /// <summary>
    /// Response handler for "OnMopUpResponse". It unregisters first so each request is handled
    /// once. A non-null result must be a dictionary whose keys run 0..Count-1, since entries are
    /// read by index.
    /// </summary>
    private void ReturnAction_SwipOut(object Result)
    {
        PVEManager.Instance.UnregisterHandler("OnMopUpResponse", ReturnAction_SwipOut);
        Dictionary<int, List<Parameters>> mopupReward;
        if (Result != null)
        {
            mopupReward = (Dictionary<int, List<Parameters>>)Result;
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "扫荡异常！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            CanClickSwipOutButton = true;
            return;
        }
        Parameters minfo = PVEManager.Instance.GetPVESectionLimit(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel);
        for (int i = 0; i < mopupReward.Count; i++)
        {
            GameObject tempObj = SwipOutResultItemCreateControl.CreateOneItem();
            SwipOutResultItem tempResult = tempObj.GetComponent<SwipOutResultItem>();
            // Rounds are numbered from 1, and every round shows the same moneyGain and expGain
            // from the section limit.
            tempResult.InitFMEValue(i + 1, minfo.GetInt("moneyGain"), minfo.GetInt("expGain"));
            tempResult.InitMaterialsData(mopupReward[i]);
            SwipOutResultItemList.Add(tempObj);
        }
        SwipOutResultItemCreateControl.UpdateParentGrid(mopupReward.Count);
        SwipOutOverObj.SetActive(true);
        TweenAnimation.PlayAnimation(mopupReward.Count);


        // Recounts the remaining challenges after the server has recorded the runs.
        UpdateChallegeNumber();
        endParticle.SetActive(true);
        mapParticle.SetActive(false);
        MusicManager.Instance.PlayAudio("SD_E", true, 10, null, 1);
    }

    /// <summary>
    /// Registers the handler before sending so the response cannot arrive unhandled; the outcome
    /// comes back through ReturnAction_SwipOut.
    /// </summary>
    public void SetEnd()
    {
        PVEManager.Instance.RegisterHandler("OnMopUpResponse", ReturnAction_SwipOut);
        ResultActionModel result = PVEManager.Instance.MopUpPVESection(currentPVELevelData.Chapter, currentPVELevelData.Section, currentPVELevelData.IsSpecial, currentPVELevelData.HardLevel, rewardCount);
    }

	/// <summary>
	/// Destroys the instantiated result items, empties the list and hides the finished panel.
	/// </summary>
	public void RemoveListData(){
		for (int i=0;i<SwipOutResultItemList.Count;i++){
			Destroy(SwipOutResultItemList[i]);
		}
		SwipOutResultItemList.Clear();
		SwipOutOverObj.SetActive(false);
	}

	public void ReSetClickState(){
		CanClickSwipOutButton = true;
	}

	void Start(){
        // Any network response error releases the click lock, so a failed request does not leave
        // the page stuck.
        NetMessageHandle.OnResponseErrorAction += Action_ResetPlay;
	}


	void Action_ResetPlay(){
		ReSetClickState();
	}


}
