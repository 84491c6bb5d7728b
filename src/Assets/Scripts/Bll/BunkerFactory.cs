/*
 * Turns BunkerData records into bunker GameObjects, each given a BunkerControl initialised with
 * its record. On the normal path, StartFactory takes the game's bunker list and CreateAllBunkers
 * builds every bunker from Resources prefabs, replacing any built earlier. On the test path, a
 * folder of bundle files is scanned and a coroutine loads them one at a time into BunkerDic and
 * BunkerParDic as inactive templates. IsBunkerReady tells a polling caller when creation may
 * begin. Each Create call remembers its prefab's base name, and CreateBunkerPar uses that name to
 * look up a 'Par_' template.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Commom;

public class BunkerFactory : MonoBehaviour {

    private static BunkerFactory instance;
    /// <summary>
    /// Assigned in Awake, so reads before this component wakes return null.
    /// </summary>
    public static BunkerFactory Instance
    {
        get
        {
            return instance;
        }
    }

    private string bunkerObjectsPath;

    /// <summary>
    /// A caller polling this flag is expected to clear it after reacting, as the test driver does.
    /// </summary>
    public bool IsBunkerReady;
    public List<BunkerControl> AllBunkerList = new List<BunkerControl>();


    /// <summary>
    /// Both dictionaries are keyed by the exact path string each template was loaded from.
    /// </summary>
    public Dictionary<string, GameObject> BunkerDic = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> BunkerParDic = new Dictionary<string, GameObject>();
    public List<BunkerData> BunkerDataList = new List<BunkerData>();
    public List<string> BunkerNameList = new List<string>();
    public List<string> BunkerParNameList = new List<string>();

    /// <summary>
    /// Holds the prefab's base name from the most recent Create call, and CreateBunkerPar depends
    /// on it.
    /// </summary>
    private string currentBunkerName;

    //Pack
    private WWW DownloadObject;

    private string loadingTips;
    public System.Action<string> LoadingTipsAction;

    private void Awake()
    {
        instance = this;
    }

    #region TestMethod

    public void StartFactoryTest()
    {
        bunkerObjectsPath = Application.dataPath + "/StreamingAssets/WorldObjects/TestWorldObjects/";
        InitWorldObjectsPoolTest();

        StartCoroutine("LoadingFromPackage");
    }

    //test
    private void InitWorldObjectsPoolTest()
    {
        DirectoryInfo thisDir = new DirectoryInfo(bunkerObjectsPath);
        for (int i = 0; i < thisDir.GetFiles().Length; i++)
        {
            if (thisDir.GetFiles()[i].Name.Contains("meta"))
            {
                continue;
            }
     
            if (!thisDir.GetFiles()[i].Name.Contains("Par_"))
            {
                string fullname = string.Format("file://{0}{1}", bunkerObjectsPath, thisDir.GetFiles()[i].Name);
                BunkerNameList.Add(fullname);
            }
            else
            {
                string fullname = string.Format("file://{0}{1}", bunkerObjectsPath, thisDir.GetFiles()[i].Name);
                BunkerParNameList.Add(fullname);
            }         
        }
    }

    public GameObject CreateBunkerByIndexInTest(BunkerData data)
    {
        if (!BunkerDic.ContainsKey(data.Name))
        {
            return null;
        }

        GameObject tempBunker = Instantiate(BunkerDic[data.Name]) as GameObject;
        // Every test bunker therefore gets the instance name "1".
        data.ID = 1;  //重复利用一般不会改变ID
        // Replace removes every "(Clone)", including the one added when the template itself was
        // instantiated on load.
        currentBunkerName = tempBunker.name.Replace("(Clone)", string.Empty);
        tempBunker.name = data.ID.ToString();
        tempBunker.SetActive(true);
        BunkerControl tempbunkercontrol = tempBunker.AddComponent<BunkerControl>();
        tempbunkercontrol.InitBunkerData(data);

        return tempBunker;
    }


    #endregion

    //normal
    public void StartFactory()
    {
        BunkerDataList = InGameDataSingleton.Instance.GameDataMan.ThisGameBunkerData.BunkerDataList;

        IsBunkerReady = true;  // 跳过加载测试
    }

    private void InitWorldObjectsPool()
    {
        // Adds each distinct prefab name once, paired with a "Par_" effect name. Repeated names
        // add nothing.
        for (int i = 0; i < BunkerDataList.Count;i++ )
        {
            if (!BunkerNameList.Contains(BunkerDataList[i].Name))
            {
                BunkerNameList.Add(BunkerDataList[i].Name);
                BunkerParNameList.Add(string.Format("Par_{0}", BunkerDataList[i].Name));
            }
        }
    }

    public void CreateAllBunkers()
    {
        // Old bunkers are deactivated first because Destroy only takes effect at the end of the
        // frame. Entries already destroyed are skipped.
        if (AllBunkerList.Count != 0)
        {
            foreach (var t in AllBunkerList)
            {
                if (t != null && t.gameObject != null)
                {
                    t.gameObject.SetActive(false);
                    Destroy(t.gameObject);
                }
            }
        }

        AllBunkerList.Clear();

        // A record whose prefab is missing produces no object and is left out of AllBunkerList.
        foreach (BunkerData t in BunkerDataList)
        {
            GameObject tempobj =  CreateBunkerFromPrefabsByData(t);
            if (tempobj != null)
            {
                BunkerControl tempbunkercontrol = tempobj.GetComponent<BunkerControl>();
                if (tempbunkercontrol)
                {
                    AllBunkerList.Add(tempbunkercontrol);
                }             
            }
        }
    }

    #region pack

    /// <summary>
    /// Loads all bunker bundles and then all effect bundles, one request at a time.
    /// </summary>
    private IEnumerator LoadingFromPackage()
    {
        foreach (string t in BunkerNameList)
        {
            string pathname = t;

            loadingTips = string.Format("正在载入：{0}", pathname);
            if (LoadingTipsAction != null)
            {
                LoadingTipsAction(loadingTips);
            }

            DownloadObject = new WWW(pathname);

            yield return DownloadObject;

            // When assetBundle is null, no template is stored for that name and loading moves on.
            // Unload(false) keeps the instantiated template usable.
            AssetBundle bundle = DownloadObject.assetBundle;
            if (bundle != null)
            {
                GameObject tempobj = Instantiate(bundle.mainAsset) as GameObject;
                tempobj.SetActive(false);
                tempobj.transform.SetParent(this.transform);
                // Dictionary.Add throws on a repeated key, so each URL may appear only once in the
                // list.
                BunkerDic.Add(t, tempobj);
                bundle.Unload(false);
                DownloadObject = null;
            }
        }

        foreach (string t in BunkerParNameList)
        {
            string pathname = t;

            loadingTips = string.Format("正在载入：{0}", pathname);
            if (LoadingTipsAction != null)
            {
                LoadingTipsAction(loadingTips);
            }


            DownloadObject = new WWW(pathname);

            yield return DownloadObject;

            AssetBundle bundle = DownloadObject.assetBundle;
            if (bundle != null)
            {
                GameObject tempobj = Instantiate(bundle.mainAsset) as GameObject;
                tempobj.SetActive(false);
                BunkerParDic.Add(t, tempobj);
                bundle.Unload(false);
                DownloadObject = null;
            }
        }



        // Set only after both loops finish, so a poller never starts with half-filled
        // dictionaries.
        IsBunkerReady = true;
    }

    public GameObject CreateBunkerByData(BunkerData data)
    {
        if (!BunkerDic.ContainsKey(data.Name))  //为null应该会返回
        {
            return null;
        }

        // Same as the test creation, except the instance is named by the record's real ID.
        GameObject tempBunker = Instantiate(BunkerDic[data.Name]) as GameObject;
        currentBunkerName = tempBunker.name.Replace("(Clone)", string.Empty);
        tempBunker.name = data.ID.ToString();
        tempBunker.SetActive(true);
        BunkerControl tempbunkercontrol = tempBunker.AddComponent<BunkerControl>();
        tempbunkercontrol.InitBunkerData(data);

        return tempBunker;
    }
     

    #endregion

    #region FromPrefabs

    public GameObject CreateBunkerFromPrefabsByData(BunkerData data)
    {
        // data.Name is a path under Resources/Prefabs/WorldObjects. A missing prefab returns null
        // rather than throwing.
        string path = string.Format("Prefabs/WorldObjects/{0}", data.Name);
        GameObject tempObj = Resources.Load(path) as GameObject;

        if (tempObj == null)
        {
            return null;
        }

        GameObject tempBunker = Instantiate(tempObj) as GameObject;
        currentBunkerName = tempBunker.name.Replace("(Clone)", string.Empty);
        tempBunker.name = data.ID.ToString();
        tempBunker.SetActive(true);
        BunkerControl tempbunkercontrol = tempBunker.AddComponent<BunkerControl>();
        tempbunkercontrol.InitBunkerData(data);

        return tempBunker;
    }

    #endregion

    public GameObject CreateBunkerPar()
    {
        // Returns the stored template itself, not a new instance, or null when no key matches.
        string path  = string.Format("Par_{0}(Clone)", currentBunkerName);
        if (BunkerParDic.ContainsKey(path))
        {
            return BunkerParDic[path];
        }
        return null;
    }


}
