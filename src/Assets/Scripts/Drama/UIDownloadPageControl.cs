/*
 * Drives a reward page whose gift can be claimed only after all resources are downloaded. Init
 * builds the gift items once and sets the button to one of three states, based on the reward's
 * taken flag and resource readiness: download (mode 1), claim (mode 3), or already claimed with no
 * action. SetPageActive runs Init and subscribes ShowTake to the reward event; SetPageDeactive
 * removes that subscription. The download callbacks update a percentage text and a slider. A
 * completed, verified download reruns Init, so the button switches to claim.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Commom;

public class UIDownloadPageControl:BasicPageControl
{
    public List<CommonItemModel> GiftList;
    public UICreateChildren CreateGameObject = null;
    public Button Button_GetGift;
    public Text Text_ButtonName;
    public Image Image_ButtonTake;
    public List<GameObject> GameList = new List<GameObject>();
    public Slider Slider_Download;
    public Text Text_DownloadTips;
    /// <summary>
    /// Holds the value returned by DownloadAllResources and is used as the denominator of the
    /// percentage. downloadCount counts files whose progress reached 1.
    /// </summary>
    private int downloadTotalCount = 0;
    private int downloadCount = 0;
    /// <summary>
    /// Warning shown when a download is requested without a local area network connection. Mode 2
    /// hides it and downloads anyway.
    /// </summary>
    public GameObject WarmmingPage;

    public override void SetPageActive()
    {
        Init();
        Singleton<SPARewardBll>.Instance.RegisterHandler("GetSPAReward", ShowTake);
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        Singleton<SPARewardBll>.Instance.UnregisterHandler("GetSPAReward", ShowTake);
        base.SetPageDeactive();
    }
    void Init()
    {
        if (WarmmingPage)
        {
            WarmmingPage.SetActive(false);
        }
        //如果当前正在下载
        if (GameResourcesSystem.Instance.IsDownloading())
        {
            // Opening the page cancels any download already in progress, so the page starts from
            // an idle download state.
            GameResourcesSystem.Instance.UnDownload();
        }
        // Gift items are created only while GiftList is null, so reopening the page reuses the
        // items built the first time. The empty list is immediately replaced by the reward list.
        if (GiftList == null)
        {
            GiftList = new List<CommonItemModel>();
            GiftList = Singleton<SPARewardBll>.Instance.RewardList;
            if (GiftList != null && GiftList.Count != 0)
            {
                for (int i = 0; i < GiftList.Count; i++)
                {
                    // Creates one item per reward through CreateGameObject and fills it with the
                    // reward's type, id, amount and quality.
                    var item = CreateGameObject.CreateOneItem();
                    item.GetComponent<PVEGiftItem>().Init(GiftList[i].ItemType, GiftList[i].ItemID, GiftList[i].ItemNumber, GiftList[i].ItemQuality);
                    GameList.Add(item);
                }
            }
        }
        //是否已经领取
        bool isTaked = Singleton<SPARewardBll>.Instance.IsTaked;
        if (!isTaked) //未领取
        {
            //资源是否准备好
            bool isready = GameResourcesSystem.Instance.IsAllResourcesReady();
            if (!isready) //下载资源
            {
                if (Slider_Download)
                {
                    Slider_Download.gameObject.SetActive(true);
                }
                if (Text_ButtonName)
                {
                    Text_ButtonName.text = "下载";
                }
                if (Image_ButtonTake)
                {
                    Image_ButtonTake.gameObject.SetActive(false);
                }
                if (Button_GetGift)
                {
                    // Removing listeners before adding one keeps repeated Init calls from stacking
                    // handlers, so a click runs exactly one mode.
                    Button_GetGift.onClick.RemoveAllListeners();
                    Button_GetGift.onClick.AddListener(() => { OnClick_GetGift(1); });
                }
            }
            else
            {
                if (Slider_Download)
                {
                    Slider_Download.gameObject.SetActive(false);
                }
                if (Text_DownloadTips)
                {
                    Text_DownloadTips.text = string.Empty;
                }
                if (Text_ButtonName)
                {
                    Text_ButtonName.text = "领取";
                }
                if (Image_ButtonTake)
                {
                    Image_ButtonTake.gameObject.SetActive(false);
                }
                if (Button_GetGift)
                {
                    Button_GetGift.onClick.RemoveAllListeners();
                    Button_GetGift.onClick.AddListener(() => { OnClick_GetGift(3); });
                }
             
            }
        }
        else
        {
            // Reward already claimed: hide the progress, show the taken mark and leave the button
            // without a listener.
            if (Slider_Download)
            {
                Slider_Download.gameObject.SetActive(false);
            }
            if (Text_DownloadTips)
            {
                Text_DownloadTips.text = string.Empty;
            }
            if (Text_ButtonName)
            {
                Text_ButtonName.text = "已领取";
            }
            if (Image_ButtonTake)
            {
                Image_ButtonTake.gameObject.SetActive(true);
            }
            if (Button_GetGift)
            {
                Button_GetGift.onClick.RemoveAllListeners();
            }
        }
    }
    /// <summary>
    /// Handles the reward result. On success it shows a tips page and reruns Init, so the page
    /// reflects the new taken state. On failure it shows the returned error message.
    /// </summary>
    public void ShowTake(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        if (result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "领取成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Init();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    public void OnClick_GetGift(int mode)
    {
        switch (mode)
        {
            case 1:
                // Mode 1 refuses to download unless on a local area network and shows the warning
                // instead. Mode 2 is the path that skips this check.
                if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    if (WarmmingPage)
                    {
                        WarmmingPage.SetActive(true);
                    }
                    return;
                }
                bool isready = GameResourcesSystem.Instance.IsAllResourcesReady();
                // A new download starts only if resources are missing and nothing is downloading.
                // The file counter is reset first.
                if (!isready && !GameResourcesSystem.Instance.IsDownloading())
                {
                    Debug.LogError("开始下载");
                    if (Text_DownloadTips)
                    {
                        Text_DownloadTips.text = "下载中...";
                    }
                    downloadCount = 0;
                    downloadTotalCount = GameResourcesSystem.Instance.DownloadAllResources(OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
                }
                break;
            case 2:
                if (WarmmingPage)
                {
                    WarmmingPage.SetActive(false);
                }
                bool isready2 = GameResourcesSystem.Instance.IsAllResourcesReady();
                if (!isready2 && !GameResourcesSystem.Instance.IsDownloading())
                {
                    Debug.LogError("开始下载");
                    if (Text_DownloadTips)
                    {
                        Text_DownloadTips.text = "下载中...";
                    }
                    downloadCount = 0;
                    downloadTotalCount = GameResourcesSystem.Instance.DownloadAllResources(OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
                }
                break;
            case 3:
                // Mode 3 sends the reward request. ShowTake, registered for the reward event,
                // updates the page.
                ResultActionModel result = Singleton<SPARewardBll>.Instance.RequestGetSPAReward();
                break;
            default:
                break;
        }
       
    }
    public void OnClick_Cancle()
    {
        //退出页面时如果在下载，则停止下载
        if (GameResourcesSystem.Instance.IsDownloading())
        {
            GameResourcesSystem.Instance.UnDownload();
        }
        // SetPageDeactive also unregisters ShowTake.
        SetPageDeactive();
    }
    #region 下载回掉函数
    /// <summary>
    /// The text shows files completed out of the total, while the slider shows the progress of the
    /// current report. For example, 3 of 12 files done gives (int)(300 / 12) = 25%. The percentage
    /// is computed before this call's file is counted, so it lags one finished file behind.
    /// </summary>
    void OnDownloadProgressHandler(string path, float currentValue, float totalValue)
    {
        // A total of 0 skips the text, which avoids dividing by zero.
        if (Text_DownloadTips && downloadTotalCount != 0)
        {
            int value = (int)((float)downloadCount* 100 / (float) downloadTotalCount);
            Text_DownloadTips.text = string.Format("更新进度:{0}%", value);

        }
        if (Slider_Download)
        {
            Slider_Download.value = currentValue / totalValue;
        }
        if (currentValue >= 1.0f)
        {
            downloadCount++;
        }

    }
    void OnDownloadCompleteHandler()
    {
        // Success is judged by rechecking readiness, not by the callback alone. On success Init
        // reruns, which switches the button to claim.
        bool isready = GameResourcesSystem.Instance.IsAllResourcesReady();
        if (isready)
        {
            if (Text_DownloadTips)
            {
                Text_DownloadTips.text = "下载成功";
            }
            Init();
        }
        else
        {
            if (Text_DownloadTips)
            {
                Text_DownloadTips.text = "下载失败，请检查网络状态";
            }
        }
    }
    void OnDownloadErrorHandler(string error)
    {
        if (Text_DownloadTips)
        {
            Text_DownloadTips.text = "下载失败，请检查网络状态";
        }
    }
    #endregion
}
