/*
 * A download dialog created on demand. The Instance getter loads a prefab from Resources, parents
 * it under the scene object named Canvas and adds this component. Callers pass one level or a list
 * to DownLoadResources, which binds child controls by path and shows the page. The download button
 * then requests the single level when it is nonzero, otherwise the list. Callbacks update the tips
 * text and slider, and close the dialog on completion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 资源管理界面显示控制器
/// </summary>
public class UIGameResourcesSystem : MonoBehaviour
{
    #region 属性
    private static UIGameResourcesSystem instance;
    /// <summary>
    /// 单键
    /// </summary>
    public static UIGameResourcesSystem Instance
    {
        get
        {
            // If the prefab fails to load, no instance is created and the getter returns null, so
            // callers must handle null.
            if (instance == null)
            {
                //创建ui界面 挂载UIGameResourcesSystem脚本
                GameObject obj = Resources.Load("Prefabs/UI/GameResourcesSystem") as GameObject;
                if (obj != null)
                {
                    GameObject ui_obj = GameObject.Instantiate(obj) as GameObject;
                    // Needs a scene object named Canvas. Scale and position are reset so the
                    // dialog sits at the canvas origin at its authored size.
                    ui_obj.transform.SetParent(GameObject.Find("Canvas").transform);
                    ui_obj.transform.localScale = Vector3.one;
                    ui_obj.transform.localPosition = Vector3.zero;
                    // The component is added at runtime, so the prefab does not have to carry it.
                    instance = ui_obj.AddComponent<UIGameResourcesSystem>();
                }

            }
            return instance;
        }
    }
    /// <summary>
    /// A value of 0 means no single level, which lets the list branch run.
    /// </summary>
    private int targetLevel = 0;//指定关卡
    private List<int> targetLevelList = new List<int>();//指定关卡列表
    private GameObject  ThisPage;//当前界面
    private GameObject  DownloadPage;   //下载界面
    private Slider Slider_DownloadProgress; //下载进度条
    private Text Text_Warmmings;           //提示信息界面
    private Text Text_Tips;           //提示信息
    private Button Button_Cancle;
    private Button Button_Download;
    #endregion

    #region 方法
    void InitData()
    {
        #region 绑定组件
        // Each control is looked up once and cached. Listeners are added only at first binding, so
        // repeated InitData calls do not stack click handlers.
        if (ThisPage == null)
        {
            ThisPage = transform.FindChild("GameResources_Page").gameObject;
        }
        if (DownloadPage == null)
        {
            DownloadPage = transform.FindChild("GameResources_Page/SmallPage_Download/Download_Page").gameObject;
        }
        if (Slider_DownloadProgress == null)
        {
            Slider_DownloadProgress = transform.FindChild("GameResources_Page/SmallPage_Download/Download_Page/Slider").GetComponent<Slider>();
        }
        if (Text_Tips == null)
        {
            Text_Tips = transform.FindChild("GameResources_Page/SmallPage_Download/Text_Tips").GetComponent<Text>();
        }
        if (Text_Warmmings == null)
        {
            Text_Warmmings = transform.FindChild("GameResources_Page/SmallPage_Download/Text_Warmmings").GetComponent<Text>();
        }
        if (Button_Cancle == null)
        {
            Button_Cancle = transform.FindChild("GameResources_Page/SmallPage_Download/Option/Button_Cancle").GetComponent<Button>();
            Button_Cancle.onClick.AddListener(OnClick_Cancle);
        }
        if (Button_Download == null)
        {
            Button_Download = transform.FindChild("GameResources_Page/SmallPage_Download/Option/Button_Download").GetComponent<Button>();
            Button_Download.onClick.AddListener(OnClick_DownloadResources);
        }
        #endregion

        #region 是否联网
        // Without a local area network the warning text replaces the tips text. The download
        // button still works in either case.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            if (Text_Warmmings)
            {
                Text_Warmmings.enabled = false;
            }
            if (Text_Tips)
            {
                Text_Tips.enabled = true;
            }
        }
        else
        {
            if (Text_Warmmings)
            {
                Text_Warmmings.enabled = true;
            }
            if (Text_Tips)
            {
                Text_Tips.enabled = false;
            }
        }
        #endregion
    }
    public void DownLoadResources(int levelid)
    {
        InitData();
        targetLevel = levelid;
        // Clearing the list keeps an earlier list request from being downloaded.
        targetLevelList.Clear();//谈邮下载指定关卡
        if (DownloadPage)
        {
            DownloadPage.SetActive(false);
        }
        if (ThisPage)
        {
            ThisPage.SetActive(true);
        }
    }
    public void DownLoadResources(List<int> levelid)
    {
        InitData();
        targetLevel = 0;
        // The list is kept by reference, so later changes by the caller, or Clear in the
        // single-level overload, act on the same list.
        targetLevelList = levelid;
        if (DownloadPage)
        {
            DownloadPage.SetActive(false);
        }
        if (ThisPage)
        {
            ThisPage.SetActive(true);
        }
    }
    public void OnClick_DownloadResources()
    {
        // Clicks are ignored while the download page is visible.
        if (DownloadPage.activeInHierarchy)
        {
            return;
        }
        if (Text_Warmmings)
        {
            Text_Warmmings.enabled = false;
        }
        if (Text_Tips)
        {
            Text_Tips.enabled = true;
        }
        //如果正在下载 停止再下载
        if (GameResourcesSystem.Instance.IsDownloading())
        {
            // Stops any other running download so this request can start.
            GameResourcesSystem.Instance.UnDownload();
        }
        if (DownloadPage)
        {
            DownloadPage.SetActive(true);
        }
        if (targetLevel != 0) //下载指定关卡
        {
            GameResourcesSystem.Instance.DownloadResourcesByLevel(targetLevel, OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
        }
        else if (targetLevelList.Count != 0)//下载指定关卡列表
        {
            GameResourcesSystem.Instance.DownloadResourcesByLevel(targetLevelList, OnDownloadProgressHandler, OnDownloadCompleteHandler, OnDownloadErrorHandler);
        }
    }
    public void OnClick_Cancle()
    {
        GameResourcesSystem.Instance.UnDownload();
        if (ThisPage)
        {
            ThisPage.SetActive(false);
        }
    }
    #region 下载回掉函数
    void OnDownloadProgressHandler(string path, float currentValue, float totalValue)
    {
        if (Text_Tips)
        {
            // The default F format prints the current value with the culture's decimal digits,
            // typically two. For example, 3.5 of 10 shows as 3.50/10.
            Text_Tips.text = string.Format("正在下载机密文件 {0:F}/{1}", currentValue, totalValue);
        }

        if (Slider_DownloadProgress)
        {
            Slider_DownloadProgress.value = currentValue / totalValue;
        }
    }
    /// <summary>
    /// Completion closes the whole dialog, while an error leaves it open with the message.
    /// </summary>
    void OnDownloadCompleteHandler()
    {

        if (Slider_DownloadProgress)
        {
            Slider_DownloadProgress.value = 1;
        }
        if (DownloadPage)
        {
            DownloadPage.SetActive(false);
        }
        if (ThisPage)
        {
            ThisPage.SetActive(false);
        }
    }
    void OnDownloadErrorHandler(string error)
    {
        if (Text_Tips)
        {
            Text_Tips.text = string.Format("下载失败:{0}", error);
        }
    }
    #endregion
    #endregion
}
