/*
 * Test panel for per-level resources. A typed level id is checked for readiness, downloaded or
 * loaded into memory, and three indicator objects show ready, not ready or downloading.
 * targetLevel changes only in the check handler, so download and load act on the last parsed id,
 * or on 0 before any check. After loading completes, the level's resources are created.
 */
using MelvaLio.Commom;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// game资源文件管理系统测试类
/// </summary>
public class UIGameResourcesTest : MonoBehaviour 
{
    public InputField TargetLevelID;
    Text Text_Error;
    public GameObject    Obj_IsReady;
    public GameObject    Obj_IsNotReady;
    public GameObject    Obj_IsDownload;
    public Slider Slider_DownloadProgress;
    public Slider Slider_LoaderProgress;
    /// <summary>
    /// Shared by the check, download and load handlers.
    /// </summary>
    private int targetLevel = 0;


    void Start()
    {
        if (Obj_IsReady)
        {
            Obj_IsReady.SetActive(false);
        }
        if (Obj_IsNotReady)
        {
            Obj_IsNotReady.SetActive(false);
        }
        if (Obj_IsDownload)
        {
            Obj_IsDownload.SetActive(false);
        }
    }

    /// <summary>
    /// 检查资源完整性
    /// </summary>
    public void OnClick_CheckResources()
    {
        string textInput = TargetLevelID.text;
        if (textInput == null || textInput == string.Empty && textInput == string.Empty)
        {
            if (Text_Error)
            {
                Text_Error.text = "请选择指定关卡";
            }
            return;
        }
        // TryParse sets targetLevel to 0 on failure, so a bad id also clears the level used by the
        // other two buttons.
        targetLevel = 0;
        if (!int.TryParse(textInput, out targetLevel))
        {
            if (Text_Error)
            {
                Text_Error.text = "输入关卡id有误";
            }
            return;
        }
        // Readiness decides which of the ready and not-ready indicators is shown; the downloading
        // indicator is hidden in both cases.
        bool isReady = GameResourcesSystem.Instance.IsLevelResourcesReady(targetLevel);
        if (isReady)
        {
            if (Obj_IsReady)
            {
                Obj_IsReady.SetActive(true);
            }
            if (Obj_IsNotReady)
            {
                Obj_IsNotReady.SetActive(false);
            }
            if (Obj_IsDownload)
            {
                Obj_IsDownload.SetActive(false);
            }
        }
        else
        {
            if (Obj_IsReady)
            {
                Obj_IsReady.SetActive(false);
            }
            if (Obj_IsNotReady)
            {
                Obj_IsNotReady.SetActive(true);
            }
            if (Obj_IsDownload)
            {
                Obj_IsDownload.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 下载
    /// </summary>
    public void OnClick_DownloadResources()
    {
        if (Obj_IsReady)
        {
            Obj_IsReady.SetActive(false);
        }
        if (Obj_IsNotReady)
        {
            Obj_IsNotReady.SetActive(false);
        }
        if (Obj_IsDownload)
        {
            Obj_IsDownload.SetActive(true);
        }
        // The progress callback drives the slider. Completion flips the indicators back to ready.
        GameResourcesSystem.Instance.DownloadResourcesByLevel(targetLevel, OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
    }
    /// <summary>
    /// 资源加载到内存
    /// </summary>
    public void OnClick_LoadResources()
    {
        // The ready indicator is shown before loading starts, not after it finishes.
        if (Obj_IsReady)
        {
            Obj_IsReady.SetActive(true);
        }
        if (Obj_IsNotReady)
        {
            Obj_IsNotReady.SetActive(false);
        }
        if (Obj_IsDownload)
        {
            Obj_IsDownload.SetActive(false);
        }

        GameResourcesSystem.Instance.LoaderResourcesByLevel(targetLevel, OnLoaderProgressHandler, OnLoaderCompleteHandler);
    }

    #region 下载回掉函数
    /// <summary>
    /// Slider value is the fraction current / total. For example, 30 of 120 gives 0.25.
    /// </summary>
    void OnDownloadProgressHandler(string path, float currentValue, float totalValue)
    {
        Debug.Log("path=" + path + "  currentValue=" + currentValue + "  totalValue=" + totalValue);
        if (Slider_DownloadProgress)
        {
            Slider_DownloadProgress.value = currentValue / totalValue;
        }
    }
    void OnDownloadCompleteHandler()
    {
        Debug.Log("下载成功");
        if (Slider_DownloadProgress)
        {
            // Forces a full bar even if the last progress report fell short of the total.
            Slider_DownloadProgress.value = 1;
        }
        if (Obj_IsReady)
        {
            Obj_IsReady.SetActive(true);
        }
        if (Obj_IsNotReady)
        {
            Obj_IsNotReady.SetActive(false);
        }
        if (Obj_IsDownload)
        {
            Obj_IsDownload.SetActive(false);
        }
    }
    void OnDownloadErrorHandler(string error)
    {
        Debug.Log("下载失败 " + error);
        // Only the error text changes; the indicators stay on downloading.
        if (Text_Error)
        {
            Text_Error.text = string.Format("下载失败:{0}", error);
        }
    }
    #endregion
    #region 加载回掉函数
    /// <summary>
    /// 加载进度回掉
    /// </summary>
    void OnLoaderProgressHandler(string path, float currentValue, float totalValue)
    {
        Debug.Log("path=" + path + "  currentValue=" + currentValue + "  totalValue=" + totalValue);
        if (Slider_LoaderProgress)
        {
            Slider_LoaderProgress.value = currentValue / totalValue;
        }
    }
    /// <summary>
    /// 加载成功回掉
    /// </summary>
    void OnLoaderCompleteHandler()
    {
        Debug.Log("加载完成 可以直接使用");
        GameResourcesSystem.Instance.CreateResourcesByLevel(targetLevel);
    }
    #endregion
}
