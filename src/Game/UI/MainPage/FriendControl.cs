/*
 * Drives a friends page with three panels: game friends, incoming friend requests and a blacklist.
 * Data comes from the PlayerFriendInfoBll and FriendSystem singletons. InitFriendData fetches the
 * friend list first, then the request list, and then fills both panels. Each server request
 * registers a handler on the Bll, sends, and has the handler unregister itself when the reply
 * arrives. Friend and request rows are pooled GameObjects that are kept in step by index with
 * their data lists. Blacklist rows are rebuilt from scratch on each refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;

public class FriendControl : BasicPageControl
{

    /*********公共*********/
    public GameObject FriendApplyObj;
    public GameObject FriendListObj;
    public GameObject BlackFriendObj;
    public GameObject DeteleFriendObj;
    public Text ShowFriendNum;
    public Text Text_BlackNum;
    public Text Text_Tip;
    public Text SearchFriendIdText;
    public UICreateChildren FriendItemCreateControl;
    public UICreateChildren FriendApplyCreateControl;
    public UICreateChildren BlackFriendCreateControl;
    public GameObject ApplyFriend_RedPoint;
    /// <summary>
    /// Sender ID of the request currently being agreed to or ignored. Both reply handlers reset it
    /// to 0 on success.
    /// </summary>
    int TemporarySendID;
    /// <summary>
    /// Friend data and friend rows are parallel by index: row i shows AllFriendInfo[i] once
    /// UpdateGameFriendData has run.
    /// </summary>
    private List<PlayerFriendInfoModel> AllFriendInfo = new List<PlayerFriendInfoModel>();
    private    List<GameObject> AllFriendItem = new List<GameObject>();
    private List<GameObject> BlackFriendItemList = new List<GameObject>();
    /// <summary>
    /// Request data and request rows, kept parallel by index the same way as the friend lists.
    /// </summary>
    private List<FriendApplyMsgModel> AllFriendApply = new List<FriendApplyMsgModel>();
    private List<GameObject> AllFriendApplyItem = new List<GameObject>();
    /// <summary>
    /// Maps a friend's player ID to its row so InterPower can refresh just that row. An ID is added
    /// only when absent, so it keeps the first FriendItem it was paired with.
    /// </summary>
    Dictionary<int, FriendItem> dic = new Dictionary<int, FriendItem>();
    /*********************/

    public void OnClick_GoToFriendPage()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("Friend_Page", false);
    }

    void Start()
    {
        // These two handlers stay registered for the component's lifetime. Both a friend-deleted
        // notice and a new-request notice lead to the same full refresh in ActionOtherDelectUs.
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.FriendDeleteMsgResponse, ActionOtherDelectUs);
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.NewMakeFriendApplyMsgArrive, ActionOtherDelectUs);
    }

    public void OnClick_GoToFriendInfoPage(int ID, string name)
    {
        // Stores the chosen friend in shared singletons before the page switch, so the FriendInfo
        // page can read the ID and name from there.
        Singleton<FriendSystem>.Instance.SelectFriendID = ID;
        UICommonPageData.Instance.CurrentBlackFriendId = ID;
        UICommonPageData.Instance.CurrentBlackFriendName = name;
        AllPageManager.Instance.ChangePageWithButtonClick("FriendInfo_Page", false);
    }


    /* 游戏好友 */
    public void InitFriendData()
    {
        // Only goes to the server when the cached friend list is empty. Otherwise it skips
        // straight to the request-list stage.
        if (Singleton<PlayerFriendInfoBll>.Instance.CheckFriendListIsNull())
        {
            // The handler is registered before sending, so a reply can't arrive before anything is
            // listening for it.
            Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnFriendList, ActionGetFriend);
            Singleton<PlayerFriendInfoBll>.Instance.GetplayerFriendDic();
        }
        else
        {
            InitFriendApplyData();
        }
    }
    public void ActionGetFriend(object paramters)
    {
        // One-shot handler: it unregisters first, so later ServerReturnFriendList events don't
        // call it again.
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnFriendList, ActionGetFriend);
        // The payload's string form must parse as a bool. Anything other than "True"/"False" (any
        // case) makes bool.Parse throw.
        bool Result = bool.Parse(paramters.ToString());
        if (Result)
        {
            InitFriendApplyData();
        }
        else
        {
            // On a false reply, InitFriendData runs again, which re-registers this handler and
            // repeats the request. Repeated failures keep retrying with no limit.
            InitFriendData();
        }
    }

    /* 游戏好友申请 */
    public void InitFriendApplyData()
    {
        // Second stage of the load. It fetches requests only if none are cached, and both panels
        // are drawn only after this data is present.
        if (Singleton<PlayerFriendInfoBll>.Instance.FriendApplyMsgListIsNull())
        {
            Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnMakeFriendMsgList, ActionGetApply);
            Singleton<PlayerFriendInfoBll>.Instance.GetFriendApplyMsgList();
        }
        else
        {
            // The friend panel is drawn before the request panel in both this branch and
            // ActionGetApply.
            UpdateGameFriendData();
            UpdateFriendApplyData();
        }
    }

    public void ActionGetApply(object paramters)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnMakeFriendMsgList, ActionGetApply);
        bool Result = bool.Parse(paramters.ToString());
        if (Result)
        {
            UpdateGameFriendData();
            UpdateFriendApplyData();
        }
        else
        {
            InitFriendApplyData();
        }
    }
    /*游戏好友更新*/
    public void UpdateGameFriendData()
    {
        // GetAllFriendData(1) is read twice. A null result leaves the current list in place and
        // empties it instead.
        if (Singleton<FriendSystem>.Instance.GetAllFriendData(1) != null)
        {
             AllFriendInfo = Singleton<FriendSystem>.Instance.GetAllFriendData(1);
        }
        else
        {
            AllFriendInfo.Clear();
        }
            
        // Brings the row count to the friend count. With 3 rows and 5 friends, rows are made for
        // indices 3 and 4. With 5 rows and 2 friends, indices 4, 3 and 2 are destroyed.
        if (AllFriendInfo.Count > AllFriendItem.Count)
        {
            for (int i = AllFriendItem.Count; i < AllFriendInfo.Count; i++)
            {
                
                CreateOneFriendItem(i);
            }
        }
        else
        {
            // Removes from the end backwards, so each RemoveAt leaves the lower indices still to
            // be visited unchanged.
            for (int i = AllFriendItem.Count - 1; i >= AllFriendInfo.Count; i--)
            {
                GameObject t_gameObj = AllFriendItem[i];
                UnityEngine.Object.Destroy(t_gameObj);
                AllFriendItem.RemoveAt(i);
            }
        }

        for (int i = 0; i < AllFriendInfo.Count; i++)
        {
            //开启计时事件
            GameObject t_gameObj = AllFriendItem[i];
            FriendItem One_item = t_gameObj.GetComponent<FriendItem>();
            if (One_item != null)
            {
                // FriendItem.InitFriendData gets type 1 and the player ID of the friend at the
                // same index in FriendSystem's game-friend data.
                One_item.InitFriendData(1, Singleton<FriendSystem>.Instance.GetGameFriendDate(1, i).FriendBaseInfo.FriendPlayerId);
            }
            //删除好友按钮
            Button ButtonDelect = One_item.uiFriendItem.ButtonDelect.GetComponent<Button>();
            // ID and Name are declared inside the loop body, so each delegate captures its own
            // row's values rather than the last iteration's.
            int ID = Singleton<FriendSystem>.Instance.GetGameFriendDate(1, i).FriendBaseInfo.FriendPlayerId;
            string Name = Singleton<FriendSystem>.Instance.GetGameFriendDate(1, i).FriendBaseInfo.FriendNickName;
            // Listeners added by code are cleared before adding new ones, so repeated refreshes
            // don't pile up handlers on reused rows.
            ButtonDelect.onClick.RemoveAllListeners();
            ButtonDelect.onClick.AddListener(
                delegate
                {
                    OpenDeleteFriend(ID);
                }
            );
            //赠送体力按钮
            Button ButtonSendFriend = One_item.uiFriendItem.ButtonSendFriend.GetComponent<Button>();
            ButtonSendFriend.onClick.RemoveAllListeners();
            ButtonSendFriend.onClick.AddListener(
                delegate
                {
                    SendFriendPower(ID);
                }
            );
            //跳转界面
            Button btn = t_gameObj.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(
                delegate
                {
                    OnClick_GoToFriendInfoPage(ID, Name);
                }
            );
            if (!dic.ContainsKey(ID))
            {
                dic.Add(ID, One_item);
            }
        }

        // Shows the count against a fixed 100; with 7 friends the label reads "7/100".
        ShowFriendNum.text = string.Format("{0}/100", Singleton<FriendSystem>.Instance.GetFriendNum(1));

        if (FriendItemCreateControl != null)
        {
            // Tells the grid how many children it now holds, using the data count.
            FriendItemCreateControl.UpdateParentGrid(AllFriendInfo.Count);
        }

        // Every friend refresh also empties the search box.
        ClearSearchFriendText();
    }
    /* 游戏好友申请更新 */
    public void UpdateFriendApplyData()
    {
        // 获取数据
        if (Singleton<FriendSystem>.Instance.GetAllApplyMsg() != null)
        {
            // Same null rule as the friend list: a null result clears the cached list instead of
            // replacing it.
            AllFriendApply = Singleton<FriendSystem>.Instance.GetAllApplyMsg();
        }
        else
        {
            AllFriendApply.Clear();
        }
            

        if (AllFriendApply.Count > AllFriendApplyItem.Count)
        {
            for (int i = AllFriendApplyItem.Count; i < AllFriendApply.Count; i++)
            {
                CreateOneFriendApplyItem(i);
            }
        }
        else
        {
            // Extra request rows are destroyed from the back, as in the friend list, so indices
            // stay valid while removing.
            for (int i = AllFriendApplyItem.Count - 1; i >= AllFriendApply.Count; i--)
            {
                GameObject t_gameObj = AllFriendApplyItem[i];
                UnityEngine.Object.Destroy(t_gameObj);
                AllFriendApplyItem.RemoveAt(i);
            }
        }

        for (int j = 0; j < AllFriendApply.Count; j++)
        {
            FriendApplyItem One_item = AllFriendApplyItem[j].GetComponent<FriendApplyItem>();
            // model is declared per iteration, so the Agree/Ignore delegates for row j use that
            // row's SenderId.
            FriendApplyMsgModel model = Singleton<FriendSystem>.Instance.GetApplyMsg(j);
            if (One_item != null)
            {
                //每条记录初始化数据
                One_item.InitApplyData(Singleton<FriendSystem>.Instance.GetApplyMsg(j));
                //添加按钮点击事件
                Button ButtonAgree = One_item.Agree;
                Button ButtonIgnore = One_item.Ignore;
                ButtonAgree.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonIgnore.GetComponent<Button>().onClick.RemoveAllListeners();

                ButtonAgree.GetComponent<Button>().onClick.AddListener(
                        delegate { OnClick_AgreeApply(model.SenderId); }
                    );
                ButtonIgnore.GetComponent<Button>().onClick.AddListener(
                        delegate { OnClick_IgnoreApply(model.SenderId); }
                    );
            }
        }

        if (FriendApplyCreateControl != null)
        {
            FriendApplyCreateControl.UpdateParentGrid(AllFriendApply.Count);
        }
        // The request tab's red dot is lit exactly when at least one request remains.
        ShowApplyRedPoint(AllFriendApply.Count > 0);
    }



    /*黑名单更新*/
    public void InitBlackFriend()
    {
        // A null blacklist leaves existing rows alone and only writes the labels with a count of
        // 0. The cap of 30 and the daily limit of 10 are fixed in the text.
        List<BlackPlayerModel> t_blackFriends = Singleton<BlackListBll>.Instance.GetBlackList();
        if (t_blackFriends == null)
    {
            if (Text_BlackNum)
        {
                Text_BlackNum.text = string.Format("黑名单：{0}/{1}", 0, 30);
        }
            if (Text_Tip)
            {
                Text_Tip.text = string.Format("提示：玩家每日最多拉黑{0}名玩家", 10);
            }
        }
        else
        { 
            // Existing rows are destroyed before new ones are made from the current blacklist.
            // Destroy takes effect at the end of the frame.
            for (int i = 0; i < BlackFriendItemList.Count; i++)
            {
                Destroy(BlackFriendItemList[i]);
            }

            //创建好友item
            for (int i = 0; i < t_blackFriends.Count; i++)
            {
                CreateOneBlackItem(t_blackFriends[i]);
            }

            if (Text_BlackNum)
            {
                // With 4 blacklisted players this reads "黑名单：4/30".
                Text_BlackNum.text = string.Format("黑名单：{0}/{1}", t_blackFriends.Count, 30);
            }

            if (Text_Tip)
            {
                Text_Tip.text = string.Format("提示：玩家每日最多拉黑{0}名玩家", 10);
            }
        }
    }



    // 激活该页面
    public override void SetPageActive()
    {
        // Each activation redraws all three panels from cached data without a server call.
        UpdateGameFriendData();
        UpdateFriendApplyData();
        InitBlackFriend();
        // Gives BlackFriendItem a static callback to this page's InitBlackFriend, so a blacklist
        // row can trigger a rebuild. SetPageDeactive clears it again.
        BlackFriendItem.BlackItem = InitBlackFriend;
        PageObj.SetActive(true);
    }

    // 关闭该页面
    public override void SetPageDeactive()
    {
        // The static callback is cleared first, so blacklist rows can't call into this page while
        // it is hidden.
        BlackFriendItem.BlackItem = null;
        ClearSearchFriendText();
        if ((AllFriendItem != null))
        {
            for (int i = 0; i < AllFriendItem.Count; i++)
            {
                GameObject t_gameObj = AllFriendItem[i];
                FriendItem One_item = t_gameObj.GetComponent<FriendItem>();
                if (One_item != null)
                {
                    // Stops each row's repeating "RunTime" invoke and clears its isRun flag, so
                    // row timers don't keep running while the page is closed.
                    One_item.CancelInvoke("RunTime");
                    One_item.isRun = false;
                }
            }
        }
        base.SetPageDeactive();
    }


    /// <summary>
    /// mode 1 shows requests, mode 3 shows the blacklist, and any other value shows the friend
    /// list. Only the friend-list case refreshes its data.
    /// </summary>
    public void SetFriendPartActive(int mode)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if (mode == 1)
        {
            FriendApplyObj.SetActive(true);
            FriendListObj.SetActive(false);
            BlackFriendObj.SetActive(false);
        }
        else if (mode == 3)
        {
            FriendApplyObj.SetActive(false);
            FriendListObj.SetActive(false);
            BlackFriendObj.SetActive(true);
        }
        else
        {
            FriendApplyObj.SetActive(false);
            FriendListObj.SetActive(true);
            BlackFriendObj.SetActive(false);
            UpdateGameFriendData();
        }
    }

    //打开删除玩家确定界面
    public void OpenDeleteFriend(int FriendID)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The chosen ID is kept in the FriendSystem singleton because the confirm button
        // (OnClick_DelectFriend) takes no argument and reads it from there.
        Singleton<FriendSystem>.Instance.DelectFriendID = FriendID;
        DeteleFriendObj.SetActive(true);
    }

    //赠送体力
    public void SendFriendPower(int FriendID)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The gift target is also stored in DelectFriendID, and InterPower reads it back from
        // there when the reply arrives.
        Singleton<FriendSystem>.Instance.DelectFriendID = FriendID;
        // Unregistering before registering keeps exactly one InterPower subscription, however many
        // times the button is pressed.
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.PresentBatteryToFriendResponse, InterPower);
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.PresentBatteryToFriendResponse, InterPower);
        //发送体力赠送
        ResultActionModel t_intPowerResult=Singleton<PlayerFriendInfoBll>.Instance.PresentBatteryToFriend(PlayerFriendTypeEnum.GameFriend, FriendID); 
        // A failed local check shows the Bll's error text at once, and no reply is awaited.
        if(!t_intPowerResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = t_intPowerResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    /// <summary>
    /// Handles the gift reply. InterPower stays subscribed, so it runs for every
    /// PresentBatteryToFriendResponse.
    /// </summary>
    private void InterPower(object o)
    {
        bool result=bool.Parse( o.ToString() );
        if (result)
        {
            // Only the gift target's row is refreshed, looked up by ID in dic, if that ID was ever
            // added there.
            if (dic.ContainsKey(Singleton<FriendSystem>.Instance.DelectFriendID))
            {
                dic[Singleton<FriendSystem>.Instance.DelectFriendID].InitFriendData(1, Singleton<FriendSystem>.Instance.DelectFriendID);
            }
            CommonToolPageManager.Instance.Current_Tips = "赠送成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "赠送失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    //删除玩家确定
    public void Confirm_Delete_Friend(int mode)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        DeteleFriendObj.SetActive(false);
    }

    //清空文本框
    public void ClearSearchFriendText()
    {
        SearchFriendIdText.text = string.Empty;
    }

    //创建游戏好友数据
    public void CreateOneFriendItem( int Num)
    {
        // The Num index is not used. The row is made empty and filled later by
        // UpdateGameFriendData's loop.
        GameObject t_itemObj = FriendItemCreateControl.CreateOneItem();
        AllFriendItem.Add(t_itemObj);
    }

    //创建游戏好友申请数据
    public void CreateOneFriendApplyItem( int Num)
    {
        GameObject t_go = FriendApplyCreateControl.CreateOneItem();
        FriendApplyItem t_item = t_go.GetComponent<FriendApplyItem>();
        // Unlike friend rows, a request row is filled at creation from the request at index Num.
        // UpdateFriendApplyData's loop fills it again afterwards.
        FriendApplyMsgModel t_Model = Singleton<FriendSystem>.Instance.GetApplyMsg(Num);
        if (t_item)
        {
            t_item.InitApplyData(t_Model);
        }
        AllFriendApplyItem.Add(t_go);
    }

    //创建黑名单好友数据
    public void CreateOneBlackItem(BlackPlayerModel model)
    {
        GameObject t_goo=BlackFriendCreateControl.CreateOneItem();
        // Assumes the prefab has a BlackFriendItem component; GetComponent returns null if it
        // doesn't.
        t_goo.GetComponent<BlackFriendItem>().Init(model);
        BlackFriendItemList.Add(t_goo);
    }


    //接受好友申请
    public void OnClick_AgreeApply(int SenderID)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Agree and Ignore share the ProcessMakeFriendMsgResponse event, each with its own
        // handler.
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionAgreeTest);
        TemporarySendID = SenderID;
        ResultActionModel t_agreeResult = Singleton<PlayerFriendInfoBll>.Instance.AgreeFriendApplyMsg(SenderID);
        // If the call fails locally, no reply will come, so the handler is removed at once and the
        // request panel is redrawn.
        if (!t_agreeResult.IsSuccess)
        {
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionAgreeTest);
            CommonToolPageManager.Instance.Current_Tips = t_agreeResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            UpdateFriendApplyData();
        }

    }

    //忽略好友申请
    public void OnClick_IgnoreApply(int SenderID)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        //发送忽略消息
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionIgnoreTest);
        TemporarySendID = SenderID;
        ResultActionModel t_ignoreResult = Singleton<PlayerFriendInfoBll>.Instance.IgnoreFriendApplyMsg(SenderID);
        if (!t_ignoreResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = t_ignoreResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionIgnoreTest);
            UpdateFriendApplyData();
        }


    }

    //同意回调
    private void ActionAgreeTest(object Result)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionAgreeTest);
        bool t_Result = bool.Parse(Result.ToString()); ;
        if (t_Result)
        {
            // After either reply, both panels are redrawn whatever the result, requests first.
            TemporarySendID = 0;
            CommonToolPageManager.Instance.Current_Tips = "添加成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "添加失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        UpdateFriendApplyData();
        UpdateGameFriendData();
    }

    //忽略回调
    private void ActionIgnoreTest(object Result)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ProcessMakeFriendMsgResponse, ActionIgnoreTest);
        bool t_Result = bool.Parse(Result.ToString());
        // Unlike the agree reply, panels are redrawn only on success. A failure just shows a
        // message.
        if (t_Result)
        {
            //好友申请页面刷新视野
            UpdateFriendApplyData();
            //游戏好友刷新视野
            UpdateGameFriendData();
            TemporarySendID = 0;
            CommonToolPageManager.Instance.Current_Tips = "已忽略";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "忽略失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        
    }

    //发送好友申请
    public void OnClick_ApplyToFriend()
    {
        int t_searchId;
        // An empty box does nothing. Otherwise the ID must parse as an int from 1 to 999,999,999,
        // so "0", "1000000000" and "abc" all give the not-found message.
        if (string.IsNullOrEmpty(SearchFriendIdText.text))
        {
            return;
        }
        else if (!int.TryParse(SearchFriendIdText.text, out t_searchId) || t_searchId >= 1000000000 || t_searchId <= 0)
        {
            //添加的好友账号不存在
            CommonToolPageManager.Instance.Current_Tips = "添加的好友不存在";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // The handler has not been registered at this point, so this unregister takes place
            // before any subscription.
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
            return;
        }

        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        //发送好友申请
        ResultActionModel t_applyResult = Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApply(int.Parse(SearchFriendIdText.text));
        if (!t_applyResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = t_applyResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        }
        
    }
    //申请回调
    private void ActionApplyTest(object Result)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        // Unlike the other reply handlers, this payload is a ResultActionModel carrying its own
        // error text rather than a bool string.
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess)
        {
            UpdateFriendApplyData();
            CommonToolPageManager.Instance.Current_Tips = "申请成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    //删除好友
    public void OnClick_DelectFriend()
    {
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.DeleteFriendResponse, ActionDelectResponse);
        // Deletes the friend whose ID OpenDeleteFriend stored when the dialog opened.
        ResultActionModel t_deleteResult =Singleton<PlayerFriendInfoBll>.Instance.DeleteFriend(PlayerFriendTypeEnum.GameFriend, Singleton<FriendSystem>.Instance.DelectFriendID);
        if (!t_deleteResult.IsSuccess)
        {
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.DeleteFriendResponse, ActionDelectResponse);
            CommonToolPageManager.Instance.Current_Tips ="删除失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

        // The confirmation dialog is closed whether the send succeeded or failed.
        Confirm_Delete_Friend(1);
    }
    private void ActionDelectResponse(object Result)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.DeleteFriendResponse, ActionDelectResponse);
        bool t_Result = bool.Parse(Result.ToString());
        if (t_Result)
        {
            UpdateGameFriendData();
            UpdateFriendApplyData();
            CommonToolPageManager.Instance.Current_Tips = "删除成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "删除失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    

    /// <summary>
    /// Shared by the friend-deleted and new-request notices. Panels are redrawn only on true, but
    /// the global friend red point is always updated.
    /// </summary>
    public void ActionOtherDelectUs(object result)
    {
        bool t_result = bool.Parse(result.ToString());
        if (t_result)
        {
            UpdateGameFriendData();
            UpdateFriendApplyData();
        }
        RedPointControl.Instance.FriendUpdate();
    }

    /// <summary>
    /// Null-checked because the red-point object may not be assigned.
    /// </summary>
    public void ShowApplyRedPoint(bool IsHas)
    {
        if (ApplyFriend_RedPoint)
        {
            ApplyFriend_RedPoint.SetActive(IsHas);
        }
    }
    public void OnClick_RecommendFriend()
    {
        // Opens the recommendation page as a tool page. No data is passed to it from here.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("RecommendFriendPage", true);
    }
}
