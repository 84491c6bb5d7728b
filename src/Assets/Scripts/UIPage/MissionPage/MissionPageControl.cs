/*
 * Shows the player's daily and main missions. Activating the page hides the current items and asks
 * the server for the mission list. When it returns, the list is split by mission type, sorted with
 * MissionStatus true first, and rebuilt as hidden items that InvokeRepeating reveals one per time2
 * seconds. Completing a mission sends a request whose callback records analytics, shows the reward
 * page and fetches the list again. Each callback is registered before its request and unregisters
 * itself as its first step.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;

//MissionPage控制脚本
public class MissionPageControl : BasicPageControl
{
	public UICreateChildren CreateMissionInEveryDay;
	public UICreateChildren CreateMissionInMain;
    //PVE界面
    public PVEPageControl pveControl;
    /// <summary>
    /// time1 is the delay before the first reveal, time2 the gap between reveals; with 5 items and
    /// 0.1 for both, the last item shows at 0.5 seconds.
    /// </summary>
    public  float time1=0.1f;
    public  float time2=0.1f;
    List<GameObject> Obj_everyDay=new List<GameObject>();
    List<GameObject> Obj_main = new List<GameObject>();
    List<PlayerMissionModel> EveryDayList = new List<PlayerMissionModel>();
    List<PlayerMissionModel> MainList = new List<PlayerMissionModel>();

    #region Init
    public override void SetPageActive()
    {

       InitMissionListData();
       // Old items are hidden at once while the new list is still being fetched.
       SetFalse();
       RedPointControl.Instance.MissionUpdate();
       base.SetPageActive();
    }

	public void InitData()
	{
        InitMissionList();
        InitEveryDayMissionData();
        InitMainMissionData();
	}

  
    //按类型分类
    private void InitMissionList()
    {
        // If there is no list yet, the existing lists and items are kept as they are.
        if (PlayerMissionBll.Instance.missionList == null)
        {
            return;
        }
        EveryDayList.Clear();
        MainList.Clear();

        for (int i = 0; i < PlayerMissionBll.Instance.missionList.Count; i++)
        {
            var MissionInfoModel=MissionInfoBll.Instance.GetMissionInfo(PlayerMissionBll.Instance.missionList[i].MissionID);
           // Missions without a config entry are dropped.
           if (MissionInfoModel == null)
            {continue;}
            // Any type other than EveryDay goes into the main list.
            if (MissionInfoModel.MissionType == (int)MissionTypeEnum.EveryDay)
            {
                  EveryDayList.Add(PlayerMissionBll.Instance.missionList[i]);
            }else
            {
                MainList.Add(PlayerMissionBll.Instance.missionList[i]);
            }
        }
        // List.Sort is not stable, so missions with the same status may change order between
        // rebuilds.
        EveryDayList.Sort( new System.Comparison<MelvaLio.Model.PlayerMissionModel>(SortByMissionStatus));
        MainList.Sort(new System.Comparison<MelvaLio.Model.PlayerMissionModel>(SortByMissionStatus));

    }



    /// <summary>
    /// Missions with MissionStatus true come first: (true, false) gives -1 and (false, true) gives
    /// 1.
    /// </summary>
    private int SortByMissionStatus(PlayerMissionModel a, PlayerMissionModel b)
    {
        if (a.MissionStatus == b.MissionStatus)
        {
            return 0;
        }
        if (a.MissionStatus && !b.MissionStatus)
        {
            return -1;
        }
        else
            return 1;
    }

    //按类型创建UI
    private void InitEveryDayMissionData()
    {
        // Previous items are destroyed before the list is rebuilt, so no item is left over from an
        // earlier fetch.
        foreach (var i in Obj_everyDay)
        {
            Destroy(i);
        }
        Obj_everyDay.Clear();
        for (int i = 0; i < EveryDayList.Count; i++)
        {
            GameObject g=CreateMissionInEveryDay.CreateOneItem();
            Obj_everyDay.Add(g);
            PlayerMissionItem item = g.GetComponent<PlayerMissionItem>();
            if (item != null)
            {
                item.InitData(EveryDayList[i].MissionID, EveryDayList[i].MissionStatus);
            }
            item.MissionPageController = this;
            item.pvePageControl = pveControl;
            // Created hidden; SetEveryDayTure shows them one at a time.
            item.gameObject.SetActive(false);
        }
        // InitData starts this loop and the main loop together, so both lists are revealed at the
        // same time.
        InvokeRepeating("SetEveryDayTure", time1, time2);
    }

    public void OnClick_Show(int type)
    {
        SetFalse();
        // Type 1 reveals the daily items again and any other value the main items; SetFalse first
        // hides both sets.
        if (type == 1)
        {
            InvokeRepeating("SetEveryDayTure", time1, time2);
        }
        else
        {
            InvokeRepeating("SetMainTure", time1, time2);
        }
    }
    private void SetEveryDayTure()
    {
        // Each tick shows the first hidden item and returns; once none are hidden, the repeating
        // call is cancelled.
        foreach (var i in Obj_everyDay)
        {
            if (!i.gameObject.activeInHierarchy)
            {
                i.gameObject.SetActive(true);
                return;
            }
        }
        CancelInvoke("SetEveryDayTure");
    }

    private void InitMainMissionData()
    {
        foreach (var i in Obj_main)
        {
            Destroy(i);
        }
        Obj_main.Clear();
        for (int i = 0; i < MainList.Count; i++)
        {
            GameObject g = CreateMissionInMain.CreateOneItem();
            Obj_main.Add(g);
            PlayerMissionItem item = g.GetComponent<PlayerMissionItem>();
            if (item != null)
            {
                item.InitData(MainList[i].MissionID, MainList[i].MissionStatus);
            }
            item.MissionPageController = this;
            item.pvePageControl = pveControl;
            item.gameObject.SetActive(false);
        }
        InvokeRepeating("SetMainTure", time1, time2);
    }


    private void SetMainTure()
    {
        foreach (var i in Obj_main)
        {
            if (!i.gameObject.activeInHierarchy)
            {
                i.gameObject.SetActive(true);
                return;
            }
        }
        CancelInvoke("SetMainTure");
    }
    #endregion

    #region Others

    public void SetFalse()
    {
        for (int i = 0; i < Obj_main.Count; i++)
        {
            Obj_main[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < Obj_everyDay.Count; i++)
        {
            Obj_everyDay[i].gameObject.SetActive(false);
        }
    }
    private void ActionMissionComplete(object Result)
    {

        // Unregistered first so the handler runs only once for each registration.
        PlayerMissionRewardBll.Instance.UnregisterHandler(PlayerMissionRewardBll.Instance.PlayerCompleteMission, ActionMissionComplete);

        ResultActionModel resultModel = Result as ResultActionModel;
        if (resultModel.IsSuccess)
        {
            //埋点
            MissionInfoModel missionInfoModel = MissionInfoBll.Instance.GetMissionInfo(PlayerMissionRewardBll.Instance.CurrentMissionID);

            for (int i = 0; i < missionInfoModel.MissionRewardCount; i++)
            {
                // Only rewards of type Diamond with RewardID 1 are recorded as rewards.
                if (missionInfoModel.RewardType[i] == (int)RewardTypeEnum.Diamond && missionInfoModel.RewardID[i] == 1)
                {
                    DataMonitorManager.Instance.RecordReward(missionInfoModel.RewardNumber[i], missionInfoModel.MissionName);
                }
            }
            DataMonitorManager.Instance.FinishMission(missionInfoModel.MissionName, (int)JobState.Success, string.Empty);

            PlayerMissionRewardPageControl allReward = CommonToolPageManager.Instance.GetControl("ShowMissionRewardPage") as PlayerMissionRewardPageControl;
            allReward.InitData(PlayerMissionRewardBll.Instance.CurrentMissionID, (int)JobState.Success);
            allReward.SetPageActive();
            // The list is fetched again so the finished mission shows its new state.
            InitMissionListData();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(resultModel.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }


    public void OnClick_Complete(int missionid)
    {
        PlayerMissionRewardBll.Instance.RegisterHandler(PlayerMissionRewardBll.Instance.PlayerCompleteMission, ActionMissionComplete);
        // A failure returned right away shows ErrorMsg; failures reported to the callback show the
        // localized ErrorCode instead.
        ResultActionModel resultModel = PlayerMissionRewardBll.Instance.RequestComletePlayerMission(missionid);
        if (!resultModel.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = resultModel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    #endregion
    //胜利后请求数据源
    public void InitMissionListData()
    {
        // The handler is registered before the request so the response cannot come back before it.
        PlayerMissionBll.Instance.RegisterHandler(PlayerMissionBll.Instance.GetPlayerMissionList, ActionPlayerMissionList);
        PlayerMissionBll.Instance.RequestGetPlayerMissionList();
    }

    private void ActionPlayerMissionList(object Result)
    {

        PlayerMissionBll.Instance.UnregisterHandler(PlayerMissionBll.Instance.GetPlayerMissionList, ActionPlayerMissionList);
        ResultActionModel resultModel = Result as ResultActionModel;
        if (resultModel.IsSuccess)
        {
            InitData();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(resultModel.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // If fetching fails, the page is closed after the error tip opens.
            SetPageDeactive();
        }
    }

    #region 外部方法参数
	public void OnClick_Return()
	{
		AllPageManager.Instance.ChangePageWhitReturnButton();
	}
    #endregion

}
