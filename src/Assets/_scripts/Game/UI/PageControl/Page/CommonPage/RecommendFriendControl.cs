/*
 * Shows a list of recommended players and lets the user send friend requests to them. Activating
 * the page registers HanlerRecomendFriend for the bll's newdata event and requests data. When the
 * event fires, old rows are destroyed and one RecommendFriendItem is built per model. Deactivating
 * removes the same handler, so activation and deactivation must stay paired. A manual refresh is
 * allowed only after the freshTime countdown, which Update runs down, reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

public class RecommendFriendControl : BasicPageControl {

    /// <summary>
    /// Rows built by uicreate in the last rebuild; Delete destroys them and empties the list.
    /// </summary>
    private List<GameObject> friendListGameObject = new List<GameObject>();
    public UICreateChildren uicreate;
    /// <summary>
    /// Seconds left before another refresh is allowed; OnClick_Refresh sets it to 5 and Update
    /// counts it down.
    /// </summary>
    private float freshTime = 0;
    /// <summary>
    /// Last list fetched from RecommentFriendBll, reused by OnClick_ApplyAllToFriend.
    /// </summary>
    private List<RecommentFriendModel> recommendFriendList = new List<RecommentFriendModel>();
    public UnityEngine.UI.Text TextTime;
    public UnityEngine.UI.Image Image_Fresh;
	// Use this for initialization
	void Start () {
	
	}

    public override void SetPageActive()
    {
        // The handler is registered before GetData, so a response raised during or after the
        // request reaches it.
        Singleton<RecommentFriendBll>.Instance.RegisterHandler(Singleton<RecommentFriendBll>.Instance.newdata, HanlerRecomendFriend);
        Singleton<RecommentFriendBll>.Instance.GetData();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        Singleton<RecommentFriendBll>.Instance.UnregisterHandler(Singleton<RecommentFriendBll>.Instance.newdata, HanlerRecomendFriend);
        base.SetPageDeactive();
    }

    public void HanlerRecomendFriend(object data)
    {
        // Old rows are destroyed first, so each update replaces the list instead of appending to
        // it; a null list leaves the view empty.
        Delete();
        recommendFriendList = Singleton<RecommentFriendBll>.Instance.GetRecommentFriendlist();
        if (recommendFriendList == null)
            return;
        for (int i = 0; i < recommendFriendList.Count; i++)
        {
            GameObject item = uicreate.CreateOneItem();
            item.GetComponent<RecommendFriendItem>().Init(recommendFriendList[i]);
            friendListGameObject.Add(item);
        }
    }
    public void Delete()
    {
        for (int i = 0; i < friendListGameObject.Count; i++)
        {
            GameObject.Destroy(friendListGameObject[i]);
        }
        friendListGameObject.Clear();
    }
    public void OnClick_Refresh()
    {
        // While the countdown runs the click is ignored: no sound and no request.
        if (freshTime <= 0)
        {
            GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
            Singleton<RecommentFriendBll>.Instance.GetData();
            freshTime = 5f;
        }
    }
    public void OnClick_ApplyAllToFriend()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // One request per recommended player; the response handler is registered before each send
        // and removed either by ActionApplyTest on the response or here on a local failure.
        for (int i = 0; i < recommendFriendList.Count; i++)
        {
            // Ids outside 1..999,999,999 show an error tip and end the whole loop, so players
            // after that one get no request.
            if (recommendFriendList[i].playerId >= 1000000000||recommendFriendList[i].playerId<=0)
            {
                CommonToolPageManager.Instance.Current_Tips = "添加的好友不存在";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

                Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
                return;
            }

            Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
            ResultActionModel result = Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApply(recommendFriendList[i].playerId);
            // A local failure shows the bll's message and removes the handler, but the loop moves
            // on to the next player.
            if (!result.IsSuccess)
            { CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
              CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
              Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
            }
        }
    }
    private void ActionApplyTest(object Result)
    {
        // The handler unregisters itself first, so one registration handles one response; it then
        // shows a success tip or the returned error.
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        ResultActionModel result = Result as ResultActionModel;
      
        if (result.IsSuccess)
         {
             CommonToolPageManager.Instance.Current_Tips = "申请成功！";
             CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

            
         }
        else
         {
                     CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
                     CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
         }
     

    }
    public void OnClick_Close()
    {

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.CloseCurrentPage("RecommendFriendPage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;

    }
    void Update()
    {
        // The timer text and refresh image are visible only while the countdown runs; unassigned
        // references are skipped.
        if (freshTime >0)
        {
            if (TextTime)
            {
                TextTime.gameObject.SetActive(true);
            }
            if (Image_Fresh)
            {
                Image_Fresh.gameObject.SetActive(true);
            }
            freshTime -= Time.deltaTime;

        }
        else
        {
            if (TextTime)
            {
                TextTime.gameObject.SetActive(false);
            }
            if (Image_Fresh)
            {
                Image_Fresh.gameObject.SetActive(false);
            }
        }
        if (TextTime)
        {
            // Shows whole seconds truncated, e.g. 4.7 left displays 4.
            TextTime.text = ((int)freshTime).ToString();
        }
    }
}
