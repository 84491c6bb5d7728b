/*
 * Starts one background download of all game resources about 20 seconds after updating begins. It
 * does so only if the main game UI scene is loaded, nothing is downloading and the network suits
 * the platform. A stored "isready" value of 1 cancels the attempt. Disabling the component stops
 * any running download. The download callbacks here do nothing.
 */
using UnityEngine;
using MelvaLio.Commom;

public class AutoDownloadResources :MonoBehaviour 
{
    private float WaitPastTimer=0;
    private float WaitTimer = 20;
    /// <summary>
    /// Stays true until the single check has run, so the timer and the download attempt happen at
    /// most once per component lifetime.
    /// </summary>
    private bool DownloadOnce = true;

    void OnDisable()
    {
        //如果正在下载，退出游戏时会crash，这里处理一下
        if (GameResourcesSystem.Instance.IsDownloading())
        {
            UnDownLoadAllResources();
        }
    }
   
    void Update()
    {
        if (DownloadOnce)
        {
            // A stored value of 1 ends the wait at once, with no download attempt.
            if (PlayerPrefs.GetInt("isready") == 1)
            {
                DownloadOnce = false;
                return;
            }
            else
            {
                WaitPastTimer += Time.deltaTime;
                // The check runs once, after WaitTimer seconds of accumulated frame time. If the
                // conditions fail at that moment, DownloadOnce is still cleared and there is no
                // retry.
                if (WaitPastTimer >= WaitTimer)
                {
                    //wifi或者 许可游戏下载的状态
                    switch (Application.platform)
                    {
                        // Android and iPhone players download only over a local area network;
                        // other platforms accept any reachable network.
                        case RuntimePlatform.Android:
                        case RuntimePlatform.IPhonePlayer:
                            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && Application.loadedLevelName == "MainGameUI" && !GameResourcesSystem.Instance.IsDownloading())
                            {
                                DownLoadAllResources();
                            }
                            break;
                        default:
                            if (Application.internetReachability != NetworkReachability.NotReachable && Application.loadedLevelName == "MainGameUI" && !GameResourcesSystem.Instance.IsDownloading())
                            {
                                DownLoadAllResources();
                            }
                            break;
                    }
                    DownloadOnce = false;
                }
            }
           
        }
    }
    void DownLoadAllResources()
    {
        if (GameResourcesSystem.Instance == null)
        {
            return;
        }
        bool isReady = GameResourcesSystem.Instance.IsAllResourcesReady();
        if (!GameResourcesSystem.Instance.IsDownloading())
        {
            GameResourcesSystem.Instance.DownloadAllResources(OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
        }
    }
    void UnDownLoadAllResources()
    {
        if (GameResourcesSystem.Instance == null)
        {
            return;
        }
        if (GameResourcesSystem.Instance.IsDownloading())
        {
            GameResourcesSystem.Instance.UnDownload();
        }
    }
    #region 下载回掉函数
    void OnDownloadProgressHandler(string path, float currentValue, float totalValue)
    {

    }
    void OnDownloadCompleteHandler()
    {

    }
    void OnDownloadErrorHandler(string error)
    {
  
    }
    #endregion
}
