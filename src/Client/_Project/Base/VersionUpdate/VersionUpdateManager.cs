/*
 * Runs the startup update as a state machine that Update steps through once per frame. It fetches
 * an XML version list and turns each child of its VERSIONS root into an UpdateResources entry. It
 * then keeps only the entries whose SHA-1 code differs from the local file, downloads those one at
 * a time, and loads png/jpg files from the save folder into VersionResources. Finally it shows
 * Teaching and leaves the StartGame scene. Coroutines do the network work and report through the
 * shared downloadStatus field, which the per-frame methods poll according to thisStatus. Text and
 * progress go out through two static callbacks that a page may register.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using System.Collections;
using System.IO;
using System.Xml;


using System.Collections.Generic;
using System;

using System.Security.Cryptography;
public class VersionUpdateManager : MonoBehaviour
{

    /// <summary>
    /// Stages that Update dispatches on. None means idle. Check lasts only within one frame,
    /// because DownLoadVersionData_Check moves straight on to Update.
    /// </summary>
    public enum UpdateVersionStatus
    {
        None = 0,
        DownLoad,//下载数据
        Check,//检查数据
        Update,//更新资源
        Init,//初始化
        Over,//结束
    }
    //下载版本文件链接
    private string downloadVersionUrl = "http://updates.example/test/version.xml";

    /// <summary>
    /// Both callbacks may be null when no page listens, so every call site checks first. Progress
    /// values lie in 0..1 and move in steps of 0.01.
    /// </summary>
    public static Action<string> VersionUpdateTipsAction;
    public static Action<float> VersionUpdateProgressAction;

    /// <summary>
    /// Threshold in seconds that UpdateTimerOut compares against downloadTimer.
    /// </summary>
    private const float DOWNLOAD_LIMIT_TIMER = 10f;//10秒的时间  超过10秒 下载失败

    private UpdateVersionStatus thisStatus;

    /// <summary>
    /// Filled by DownloadVersionData, pruned by DownLoadVersionData_Check to entries that need
    /// updating, then walked by resourcesIdex in list order.
    /// </summary>
    private List<UpdateResources> UpdateResourcesList = new List<UpdateResources>();

    /// <summary>
    /// Holds the request in flight so its progress and result can be read after the coroutine
    /// yields. ClearDownload drops it.
    /// </summary>
    private WWW downloadWWW;

    /// <summary>
    /// When false, SetUpdateVersionBegin requests an empty URL instead of the version list.
    /// </summary>
    public bool IsActive = true;

    /// <summary>
    /// Handshake with the coroutines: 0 means ready to start the next download, 1 means running, 2
    /// means finished. Coroutines set 2 on error as well, so the flow always advances.
    /// </summary>
    private int downloadStatus;

    private float downloadTimer;

    public GameObject Teaching;

    /// <summary>
    /// 升级版本设置开始
    /// </summary>
    public void SetUpdateVersionBegin()
    {

        // Entry point of the flow, reached from Start, PlayMovie or StartDownload. The status must
        // be DownLoad before the coroutine runs so that Update begins polling downloadStatus.
        if (!this.IsActive)
        {
            downloadVersionUrl = string.Empty;
        }
        else
        {
            UpdateVersionUrl();
        }
        thisStatus = UpdateVersionStatus.DownLoad;
        StartCoroutine(DownloadVersionData());
    }

    /// <summary>
    /// 升级版本设置结束
    /// </summary>
    private void SetUpdateVersionOver()
    {
        // Runs from the Over branch of Update, but it resets thisStatus to None at the end, so it
        // acts only once.
        SetVersionUpdateTips("整装待发！");
        if (Teaching)
        {
            Teaching.SetActive(true);
        }
        if (Application.loadedLevelName=="StartGame")
        {
            Application.LoadLevel("InitGame");
        }
        thisStatus = UpdateVersionStatus.None;

    }


    private void Start()
    {
        // In the editor the flow starts at once. On other platforms PlayMovie decides whether to
        // delay it.
        if (Application.platform==RuntimePlatform.WindowsEditor)
        {
            SetUpdateVersionBegin();
        }
        else
        {
            PlayMovie();
        }
    }

    private void Update()
    {
        // Each frame performs at most one step of the current stage. The Check case does nothing
        // because that stage is left in the same frame it is entered.
        switch (thisStatus)
        {
            case UpdateVersionStatus.DownLoad:
                DownLoadVersionData_Update();
                break;
            case UpdateVersionStatus.Check:
                break;
            case UpdateVersionStatus.Update:
                DownloadAllResourcesData_Update();
                break;
            case UpdateVersionStatus.Init:
                InitResourcesData_Update();
                break;
            case UpdateVersionStatus.Over:
                // Forces the bar to 100% before finishing, since the last download may have
                // reported less.
                SetVersionUpdateProgress(1);
                SetUpdateVersionOver();
                break;
        }
    }

    public void PlayMovie()
    {
        //临时
        if (!PlayerPrefs.HasKey("首次启动已播放"))
        {
            // On the first launch the key is stored and the flow starts 17 seconds later. Later
            // launches start immediately.
            PlayerPrefs.SetString("首次启动已播放", "对的");
            // Invoke finds the method by its name string, so renaming StartDownload would quietly
            // stop the delayed start.
            Invoke("StartDownload", 17);
        }
        else
        {
            UpdateVersionUrl();
            SetUpdateVersionBegin();
        }
    }

    public void StartDownload()
    {
        UpdateVersionUrl();
        SetUpdateVersionBegin();
    }

    private void UpdateVersionUrl()
    {
        // Random.Range with int arguments excludes the upper bound, so the query value is 1..999
        // (for example ?a=537). This varies the request URL.
        int i = UnityEngine.Random.Range(1, 1000);
        downloadVersionUrl = string.Format("http://cdn.example/android/res/update/version1.0.xml?a={0}", i);

    }
    //=========检查版本文件更新==========
    /// <summary>
    /// 获得服务器上的版本文件对象
    /// </summary>
    private IEnumerator DownloadVersionData()
    {
        // Yields every frame until the request is done, reporting progress. On error nothing is
        // parsed, the list stays empty, and the status of 2 makes DownLoadVersionData_Update end
        // the flow.
        SetVersionUpdateTips("开始读取核心机密");
        downloadWWW = new WWW(downloadVersionUrl);
        downloadStatus = 1;
        while (!downloadWWW.isDone)
        {
            SetVersionUpdateProgress(downloadWWW.progress);
            yield return 1;
        }

        if (!string.IsNullOrEmpty(downloadWWW.error))
        {
            SetVersionUpdateTips("报告长官：我们断网了！");
        }
        else
        {
            string textstr = downloadWWW.text;
            SetVersionUpdateTips(textstr);
            XmlDocument XmlDoc = new XmlDocument();
            // With a null resolver, XmlDocument does not fetch external DTDs or entities
            // referenced by the text.
            XmlDoc.XmlResolver = null;
            XmlDoc.Load(new StringReader(downloadWWW.text));
            // If the VERSIONS root is missing, a grandchild is not an element (the cast), or
            // resourcesType is not an integer, an exception ends the coroutine before
            // downloadStatus becomes 2. The flow then stays in DownLoad. Unknown element names are
            // ignored.
            XmlNode ActionsRoot = XmlDoc.SelectSingleNode("VERSIONS");

            //一级子节点
            foreach (XmlNode actionschild in ActionsRoot.ChildNodes)
            {
                UpdateResources resources = new UpdateResources();
                //二级子节点
                foreach (XmlNode tempnode in actionschild.ChildNodes)
                {
                    XmlElement tempele = (XmlElement)tempnode;
                    switch (tempele.Name)
                    {
                        case "resourcesName":
                            resources.ResourcesName = tempele.InnerText;
                            break;
                        case "resourcesPath":
                            resources.ResourcesPath = tempele.InnerText;
                            break;
                        case "resourcesType":
                            resources.ResourcesType = int.Parse(tempele.InnerText);
                            break;
                        case "resourcesCode":
                            resources.ResourcesCode = tempele.InnerText;
                            break;
                    }
                }
                UpdateResourcesList.Add(resources);
            }
            SetVersionUpdateTips("核心机密读取成功");
        }
        downloadStatus = 2;
    }

    /// <summary>
    /// 下载成功之后 开始检查
    /// </summary>
    private void DownLoadVersionData_Update()
    {
        // Waits for the version coroutine. An empty list ends the flow. Otherwise ClearDownload
        // sets downloadStatus to 0, which the download stage reads as "start item resourcesIdex",
        // and the check runs in this same frame.
        if (downloadStatus == 2)
        {
            //下载数据是空的 则更新结束
            if (UpdateResourcesList == null || this.UpdateResourcesList.Count == 0)
            {
                thisStatus = UpdateVersionStatus.Over;
                return;
            }
            ClearDownload();
            thisStatus = UpdateVersionStatus.Check;
            DownLoadVersionData_Check();
        }
    }

    /// <summary>
    /// 检查服务端和本地端的更新资源
    /// </summary>
    private void DownLoadVersionData_Check()
    {
        // Marks each entry by comparing ResourcesCode with the SHA-1 of the local file.
        // BitConverter gives "0A-1B-…" and dash removal gives "0A1B…", so the server code must be
        // uppercase hex, because the string comparison is case-sensitive. A missing local file
        // always needs an update.
        bool HasGameDB = false;
        System.Security.Cryptography.HashAlgorithm algorithm;
        for (int i = 0; i < UpdateResourcesList.Count; i++)
        {
            if (UpdateResourcesList[i].ResourcesType == (int)ResourcesType.GameDB)
                HasGameDB = true;

            string resourcesPath = string.Empty;

            if (UpdateResourcesList[i].ResourcesType != (int)ResourcesType.SQL)
            {
                resourcesPath = GetSavePathByPlatform(UpdateResourcesList[i].ResourcesName);

                if (!File.Exists(resourcesPath))
                {
                    UpdateResourcesList[i].NeedUpdate = true;
                }
                else
                {
                    FileStream fs = new FileStream(resourcesPath, FileMode.Open);
                    if (fs != null)
                    {
                        algorithm = SHA1.Create();
                        byte[] codes = algorithm.ComputeHash(fs);

                        string str = BitConverter.ToString(codes).Replace("-", string.Empty);
                        if (UpdateResourcesList[i].ResourcesCode == str)
                        {
                            UpdateResourcesList[i].NeedUpdate = false;
                        }
                        else
                        {
                            UpdateResourcesList[i].NeedUpdate = true;
                        }
                        fs.Close();
                    }
                }

            }
            else
            {
                // SQL entries are checked against the local game.db rather than against their own
                // name. If game.db is absent, it is first copied from StreamingAssets. If neither
                // exists, no stream is opened and NeedUpdate keeps its earlier value.
                resourcesPath = GetSavePathByPlatform("game.db");
                if (!File.Exists(resourcesPath))
                {
                    Debug.LogError(string.Format("首次登陆 沙盒不存在game.db 从默认文件夹转移一个过来！"));
                    //固化文件夹里固化一个数据库 存储主数据
                    string streamingassetsfilepath = Path.Combine(Application.streamingAssetsPath, "game.db");
                    if (File.Exists(streamingassetsfilepath))
                    {
                        File.Copy(streamingassetsfilepath, resourcesPath, true);
                    }
                    else
                    {
                        Debug.LogError(string.Format("严重错误 客户端缺少重要文件！！！"));
                    }
                }

                FileStream fs = File.Exists(resourcesPath) ? new FileStream(resourcesPath, FileMode.Open) : null;
                if (fs != null)
                {
                    algorithm = SHA1.Create();
                    byte[] codes = algorithm.ComputeHash(fs);

                    string str = BitConverter.ToString(codes).Replace("-", string.Empty);
                    if (UpdateResourcesList[i].ResourcesCode == str)
                    {
                        UpdateResourcesList[i].NeedUpdate = false;
                    }
                    else
                    {
                        UpdateResourcesList[i].NeedUpdate = true;
                    }
                    fs.Close();
                }
            }
        }

        //没下载数据库 本地的数据库作为检查条件
        if (HasGameDB)
        {
            for (int i = 0; i < UpdateResourcesList.Count; i++)
            {
                if (UpdateResourcesList[i].ResourcesType == (int)ResourcesType.SQL)
                    UpdateResourcesList[i].NeedUpdate = false;
            }
        }
        else
        {
            GameBaseDal.GetSqliteDatabase();
        }


        // Only entries that need updating survive. RemoveAll keeps their relative order, which
        // becomes the download order.
        UpdateResourcesList.RemoveAll((UpdateResources r) =>
        {
            return !r.NeedUpdate;
        });
        thisStatus = UpdateVersionStatus.Update;
    }
    //=========更新资源文件==========
    /// <summary>
    /// 依次下载列表中的更新文件  游戏数据 模型数据 图片
    /// </summary>
    private void DownloadAllResourcesData_Update()
    {
        // One item per cycle: state 0 starts it, state 1 waits, state 2 clears and advances the
        // index. For example, with two items the index runs 0, 1, then 2 fails the bounds test and
        // the Init stage begins.
        if (resourcesIdex >= 0 && resourcesIdex < UpdateResourcesList.Count)
        {
            switch (downloadStatus)
            {
                //初始化
                case 0:
                    UpdateResources res = UpdateResourcesList[resourcesIdex];
                    // Set before DownloadOneResources_Begin because its default branch sets 2
                    // synchronously. The reverse order would overwrite that 2 with 1 and stall on
                    // an unknown type.
                    downloadStatus = 1;
                    DownloadOneResources_Begin(res);
                    break;
                //下载中
                case 1:
                    break;
                //下载完成
                case 2:
                    ClearDownload();
                    resourcesIdex += 1;
                    break;
            }
        }
        else
        {
            // After the last item, texture loading starts and Init waits for isTextureReady.
            ClearDownload();
            InitVersionResources();
            thisStatus = UpdateVersionStatus.Init;
        }
    }

    /// <summary>
    /// 依次下载列表中的更新文件  游戏数据 模型数据 图片
    /// </summary>
    private void DownloadOneResources_Begin(UpdateResources res)
    {
        // Types outside these three finish at once without any download.
        switch ((ResourcesType)res.ResourcesType)
        {
            case ResourcesType.GameDB:
                StartCoroutine(UpdateGameDB(res));
                break;
            case ResourcesType.Texture:
                StartCoroutine(UpdateTexture(res));
                break;
            case ResourcesType.SQL:
                StartCoroutine(UpdateGameSQL(res));
                break;
            default:
                downloadStatus = 2;
                break;
        }
        
    }

    /// <summary>
    /// 更新图片资源
    /// </summary>
    /// <param name="res"></param>
    /// <returns></returns>
    private IEnumerator UpdateTexture(UpdateResources res)
    {
        // The bytes are saved under ResourcesName before the hash comparison, so the file is
        // stored whether or not it matches ResourcesCode. On a request error nothing is written.
        string path = res.ResourcesPath;
        string name = res.ResourcesName;
        SetVersionUpdateTips("正在搬运战略物资");
        downloadWWW = new WWW(path);
        while (!downloadWWW.isDone)
        {
            SetVersionUpdateProgress(downloadWWW.progress);
            yield return 1;
        }
        if (!string.IsNullOrEmpty(downloadWWW.error))
        {
            SetVersionUpdateTips("报告长官，不明信号干扰，通讯失败了");
        }
        else
        {
            string pathDB = GetSavePathByPlatform(name);
            byte[] fileData = downloadWWW.bytes;

            System.Security.Cryptography.HashAlgorithm algorithm;
            algorithm = SHA1.Create();
            byte[] codes = algorithm.ComputeHash(fileData);

            string code = BitConverter.ToString(codes).Replace("-", string.Empty);
            File.WriteAllBytes(pathDB, fileData);
            if (code == res.ResourcesCode)
            {
                File.WriteAllBytes(pathDB, fileData);
                SetVersionUpdateTips("所有的物资全部准备完毕");
            }
            else
            {
                SetVersionUpdateTips("所有的物资全部准备完毕");
            }
           
            
        }
        downloadStatus = 2;
    }

    IEnumerator UpdateGameDB(UpdateResources res)
    {
        // Here the file is written only when its SHA-1 matches ResourcesCode. On a mismatch the
        // old file stays, and the next run's check will flag it again.
        string path = res.ResourcesPath;
        string name = res.ResourcesName;
        SetVersionUpdateTips("正在下载核心数据文件" + path);
        downloadWWW = new WWW(path);
        while (!downloadWWW.isDone)
        {
            //..更新进度
            SetVersionUpdateProgress(downloadWWW.progress);
            yield return 1;
        }
        if (!string.IsNullOrEmpty(downloadWWW.error))
        {
            SetVersionUpdateTips("核心数据文件下载失败"+downloadWWW.error);
        }
        else
        {
            string pathDB = GetSavePathByPlatform(name);
            //验证下载内容是否正确
            System.Security.Cryptography.HashAlgorithm algorithm;
            algorithm = SHA1.Create();
            byte[] codes = algorithm.ComputeHash(downloadWWW.bytes);
            string code = BitConverter.ToString(codes).Replace("-", string.Empty);


            if (code == res.ResourcesCode)
            {
                File.WriteAllBytes(pathDB, downloadWWW.bytes);
                SetVersionUpdateTips("核心数据文件下载完成");
            }
            else
            {
                SetVersionUpdateTips("所有的物资全部准备完毕");
            }
        }
        downloadStatus = 2;
    }

    /// <summary>
    /// The downloaded text is not compared against ResourcesCode. It is passed straight to
    /// ExecuteScript on GameBaseDal's database.
    /// </summary>
    IEnumerator UpdateGameSQL(UpdateResources res)
    {
        string path = res.ResourcesPath;
        string name = res.ResourcesName;
        SetVersionUpdateTips("正在搬运战略物资");
        downloadWWW = new WWW(path);

        while (!downloadWWW.isDone)
        {
            SetVersionUpdateProgress(downloadWWW.progress);
            yield return 1;
        }
        if (!string.IsNullOrEmpty(downloadWWW.error))
        {
            SetVersionUpdateTips("报告长官，不明信号干扰，通讯失败了");
        }
        else
        {
            //更新数据库
            GameBaseDal.GetSqliteDatabase().ExecuteScript(downloadWWW.text);
            
            SetVersionUpdateTips("所有的物资全部准备完毕");
        }
        downloadStatus = 2;
    }

    //=========初始化资源数据===========

    /// <summary>
    /// 欢迎更新页面 游戏内部初始化
    /// </summary>
    private void InitVersionResources()
    {
        //更新图片
        StartCoroutine(InitTexture());
    }

    /// <summary>
    /// Set by InitTexture once its folder scan ends. InitResourcesData_Update polls it to move to
    /// Over.
    /// </summary>
    bool isTextureReady = false;
    private void InitResourcesData_Update()
    {
        if (isTextureReady)
        {
            thisStatus = UpdateVersionStatus.Over;
        }
    }

    /// <summary>
    /// Position in the pruned UpdateResourcesList during the Update stage. It starts at 0.
    /// </summary>
    private int resourcesIdex = 0;

    private IEnumerator InitTexture()
    {

        string path = GetSavePathByPlatform(string.Empty);
        DirectoryInfo thefolder = new DirectoryInfo(path);

        foreach (FileInfo fi in thefolder.GetFiles())
        {
            if (!fi.Name.Contains("meta"))
            {
                //获得纹理图片
                if (fi.Name.Contains("png")||fi.Name.Contains("jpg"))
                {
                    string texurl = GetUrlPathByPlatform(fi.Name);
                    SetVersionUpdateTips("正在布置迷彩陷阱");
                    WWW www = new WWW(texurl);
                    while (!www.isDone)
                    {
                        SetVersionUpdateProgress(www.progress);
                        yield return 1;
                    }

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        SetVersionUpdateTips("迷彩陷阱被敌人发现啦");
                    }
                    else
                    {
                        // Keyed by file name. A name already present has its texture replaced
                        // rather than added twice.
                        if (Singleton<VersionResources>.Instance.AllUpdateTextureDic.ContainsKey(fi.Name))
                        {
                            Singleton<VersionResources>.Instance.AllUpdateTextureDic[fi.Name] =www.texture;
                        }
                        else
                        {
                            Singleton<VersionResources>.Instance.AllUpdateTextureDic.Add(fi.Name, www.texture);
                        }
                        SetVersionUpdateTips("迷彩陷阱已经布置完毕");
                    }

                }
                
            }

           
            
        }
        isTextureReady = true;
    }
    /// <summary>
    /// Last reported progress as a whole percent, 0..100.
    /// </summary>
    private int lastprogress;

    /// <summary>
    /// Resets the handshake to "ready for next" and releases the finished request.
    /// </summary>
    private void ClearDownload()
    {
        downloadStatus = 0;
        downloadWWW = null;
    }

    private void UpdateTimerOut()
    {
        // Adds frame time to downloadTimer and shows a tip once the total reaches
        // DOWNLOAD_LIMIT_TIMER.
        downloadTimer += Time.deltaTime;
        if (downloadTimer >= DOWNLOAD_LIMIT_TIMER)
        {
            //发送超时的Alert
            SetVersionUpdateTips("网络太差啦，下载失败");
        }
    }

    private string GetSavePathByPlatform(string name)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return Path.Combine(Application.persistentDataPath, name);
            case RuntimePlatform.WindowsEditor:
                Debug.LogError(string.Format("{0}/StreamingAssets/{1}", Application.dataPath, name));
                return string.Format("{0}/StreamingAssets/{1}", Application.dataPath, name);
            case RuntimePlatform.Android:
                return Path.Combine(Application.persistentDataPath, name);
            default:
                return string.Format("{0}/StreamingAssets/{1}", Application.dataPath, name);
        }
    }

    private string GetUrlPathByPlatform(string name)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return string.Format("file://{0}/{1}", Application.persistentDataPath, name);
            case RuntimePlatform.WindowsEditor:
                return string.Format("file://{0}/StreamingAssets/{1}", Application.dataPath, name);
            case RuntimePlatform.IPhonePlayer:
                return string.Format("file://{0}/{1}", Application.persistentDataPath, name);
            default:
                return string.Format("file://{0}/StreamingAssets/{1}", Application.dataPath, name);
        }
    }

    void SetVersionUpdateTips(string tips)
    {
        if (VersionUpdateTipsAction != null)
        {
            VersionUpdateTipsAction(tips);
        }
    }

    void SetVersionUpdateProgress(float progress)
    {
        {
                                // Truncates to a whole percent and calls back only when that
                                // percent changes. For example, 0.423 and 0.428 both give 42, so
                                // only the first one is sent (as 0.42), and 0.43 then sends 0.43.
                                if (lastprogress != (int)(progress * 100f))
                                {
                                    lastprogress = (int)(progress * 100f);
                                    if (VersionUpdateProgressAction != null)
                                    {
                                        VersionUpdateProgressAction(lastprogress * 0.01f);
                                    }
                                }
        }
    }
}
