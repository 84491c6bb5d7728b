/*
 * Loads a game scene and its environment as a chain of states driven by the configured environment
 * data. SetInitializeActive starts the chain, and ChangeGameSceneStatus stores each state and runs
 * its entry step at once, so scene creation and object pool startup happen inside that first call.
 * Update then polls the pool until it is ready; in that same frame world objects are created and
 * the environment is applied, ending at OVER, which IsGameSceneReady reports. Names of loaded
 * assets are cached in fields so unchanged assets are skipped on the next run, and Clear empties
 * that cache.
 */
using UnityEngine;
using System.Collections;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using System.Collections.Generic;
using MelvaLio.InGame;
/// <summary>
/// Game scene manager.情景管理器
/// </summary>
public class GameSceneManager : MonoBehaviour
{
    #region scene loading
    //加载场景状态
    public enum GameSceneStatus
    {
        /// <summary>
        /// The steps follow declaration order from INIT_SCENE to OVER, and INIT_SCENE is skipped
        /// when the configured scene is already loaded; NONE has no entry step.
        /// </summary>
        NONE,

        INIT_SCENE,  //初始化场景

        INIT_WORLD_OBJECTS_POOL,   //初始化世界物体池

        INIT_WORLD_OBJECTS, //初始化世界物体

        INIT_ENVIRONMENT,  //初始化环境

        OVER, //结束
    }
    /// <summary>
    /// Serialized so the current step shows in the inspector; only SetInitializeActive and
    /// ChangeGameSceneStatus write it.
    /// </summary>
    [SerializeField]
    GameSceneStatus gameSceneStatus = GameSceneStatus.NONE;   //加载场景状态
    public bool IsGameSceneReady { get { return (gameSceneStatus == GameSceneStatus.OVER); } } //场景是否结束  

    /// <summary>
    /// Download handle and bundle for the scene on the WWW path; the bundle is unloaded with
    /// Unload(false) once the environment is finished.
    /// </summary>
    WWW DownloadScene;
    AssetBundle sceneBundle;

    /// <summary>
    /// One handle is reused by each environment download in turn, since every stage waits for the
    /// one before it.
    /// </summary>
    WWW DownloadEnvironment;        // 下载天空盒
    AssetBundle environmentBundle;  //  天空盒    
    /// <summary>
    /// Instances are kept so that loading a new skybox or weather destroys the previous one first.
    /// </summary>
    GameObject lastBoxSky;          // 创建出来的天空盒 用来删除用
    GameObject lastWeather;            //天气系统
    
    /// <summary>
    /// Number of lightmaps present before this scene was added; new lightmaps are appended after
    /// these entries.
    /// </summary>
    int lastLightMappingLength = 0;    //lightmapingData长度初始化 
    /// <summary>
    /// Names of the assets that are currently loaded; a stage reloads only when the configured name
    /// differs from its cached name.
    /// </summary>
    string scenename = string.Empty;   // scene
    string scenelightname = string.Empty;  //scene.Light Probs
    string scenemappingname = string.Empty;  //scene.Light Mapping
    string sceneboxname = string.Empty;  //scene.Box
    #region initGame
    /// <summary>
    /// Sets the initialize active.
    /// </summary>
    public void SetInitializeActive()
    {
        gameSceneStatus = GameSceneStatus.NONE;


        // A different configured scene name means the scene must be created, while the same name
        // reuses the loaded scene and jumps straight to the object pool step.
        if (scenename != MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData.Scene)
        {
            ChangeGameSceneStatus(GameSceneStatus.INIT_SCENE);
        }
        else
        {
            ChangeGameSceneStatus(GameSceneStatus.INIT_WORLD_OBJECTS_POOL);
        }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
        // Emptying the cached names makes the next run reload the scene and every cached
        // environment asset.
        scenename = string.Empty;
        scenelightname = string.Empty;
        scenemappingname = string.Empty;
        sceneboxname = string.Empty;
        sceneBundle = null;
        DownloadScene = null;

        DownloadEnvironment = null;
        if (environmentBundle != null)
        {
            // Unload(true) also destroys the assets that were loaded from this bundle.
            environmentBundle.Unload(true);
            environmentBundle = null;
        }

        // Frees assets that are no longer referenced once the bundles and handles are dropped.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Changes the status of the game scene.初始化游戏场景
    /// </summary>
    /// <param name="status">Status.</param>
    private void ChangeGameSceneStatus(GameSceneStatus status)
    {
        // The status is stored before the entry step runs because several steps call back into
        // this method to advance, and the innermost call must leave the final state.
        gameSceneStatus = status;

        // Each case runs its entry step synchronously; NONE and OVER do nothing here.
        switch (gameSceneStatus)
        {
            case GameSceneStatus.INIT_SCENE:
                {
                    InitSceneByDataManager();  //从文件夹读取
                }
                break;

            case GameSceneStatus.INIT_WORLD_OBJECTS_POOL:
                {
                    InitWorldObjectsPool();
                }
                break;
            case GameSceneStatus.INIT_WORLD_OBJECTS:
                {
                    InitWorldObjects();
                }
                break;

            case GameSceneStatus.INIT_ENVIRONMENT:
                {
                    InitEnvironmentByDataManager();  //从文件夹读取
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Only the pool step needs polling each frame, because the factory reports readiness
        // later; every other step advances within its own entry call.
        switch (gameSceneStatus)
        {
            case GameSceneStatus.INIT_WORLD_OBJECTS_POOL:
                {
                    UpdateWorldObjectsPool();
                }
                break;
            default:
                break;
        }
    }
    #endregion
    #region 从热更新读取情景
    /// <summary>
    /// Inits the scene.初始化场景
    /// </summary>
    /// <returns>The scene.</returns>
    IEnumerator InitScene()
    {

        // Captured before the new scene is added, so the existing lightmaps can stay at the front
        // of the merged array in InitEnvironment.
        lastLightMappingLength = LightmapSettings.lightmaps.Length;


        // Any earlier root named Scene is destroyed before the new scene is loaded.
        GameObject tempScene = GameObject.Find("Scene");
        if (tempScene != null)
        {
            Destroy(tempScene);
        }
        scenename = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData.Scene;
        // The asset name is inserted into the path template, and the same template is used for
        // every environment asset below.
        string scenepath = string.Format(MainGameData.Path_Scene, scenename);

        DownloadScene = new WWW(scenepath);
        // Suspends the coroutine until the download finishes.
        yield return DownloadScene;
        // On a download error the status stays at INIT_SCENE and the chain goes no further.
        if (DownloadScene.error == null)
        {

            sceneBundle = DownloadScene.assetBundle;
            // Loaded additively, so current objects such as this manager remain; the bundle stays
            // referenced until the environment step unloads it.
            Application.LoadLevelAdditive(scenename);

            ChangeGameSceneStatus(GameSceneStatus.INIT_WORLD_OBJECTS_POOL);
        }
    }

    /// <summary>
    /// Inits the environment.初始化环境
    /// </summary>
    /// <returns>The environment.</returns>
    IEnumerator InitEnvironment()
    {
        // WWW version of the environment step: it has the same five stages as
        // InitEnvironmentByDataManager, but each asset is downloaded and its bundle is unloaded
        // right after the asset is taken.
        EnvironmentData DataTemp = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData;
        //1. Render Setting         
        RenderSettings.fog = DataTemp.IsFog;
        // The stored int is cast directly to Unity's FogMode, so it must use that enum's values.
        RenderSettings.fogMode = (FogMode)DataTemp.FogMode;
        RenderSettings.fogDensity = DataTemp.FogDensity;
        RenderSettings.fogColor = DataTemp.FogColor;
        RenderSettings.ambientLight = DataTemp.Light;


        //2. Light Probes  看不出来影响 也读取
        if (scenelightname != DataTemp.LightProbs)
        {
            scenelightname = DataTemp.LightProbs;
            string scenelightpath = string.Format(MainGameData.Path_Scene, DataTemp.LightProbs);
            DownloadEnvironment = new WWW(scenelightpath);
            yield return DownloadEnvironment;
            if (DownloadEnvironment.error == null)
            {
                environmentBundle = DownloadEnvironment.assetBundle;

                if (environmentBundle != null)
                {
                    LightProbes lightProbs = environmentBundle.mainAsset as LightProbes;
                    LightmapSettings.lightProbes = lightProbs;
                }

                // Unload(false) releases the bundle but keeps the light probes asset that was
                // already taken from it.
                if (environmentBundle)
                {
                    environmentBundle.Unload(false);
                }
            }
        }

        //3. Light Mapping 光照表
        if (DataTemp.LightMapping != string.Empty && scenemappingname != DataTemp.LightMapping)
        {
            scenemappingname = DataTemp.LightMapping;
            string scenelightmappath = string.Format(MainGameData.Path_Scene, DataTemp.LightMapping);
            DownloadEnvironment = new WWW(scenelightmappath);

            yield return DownloadEnvironment;


            if (DownloadEnvironment.error == null)
            {

                environmentBundle = DownloadEnvironment.assetBundle;

                if (environmentBundle != null)
                {
                    Object[] LightMaps = environmentBundle.LoadAll();
                    if (LightMaps.Length != 0)
                    {
                        // Kept lightmaps go first and the new ones after them, the same layout as
                        // the folder path below.
                        LightmapData[] DatasTemp = new LightmapData[LightMaps.Length + lastLightMappingLength];
                        //将全局光照表复原   lightmapData[0]---lightmap0
                        if (lastLightMappingLength != 0)
                        {
                            for (int i = 0; i < lastLightMappingLength; i++)
                            {
                                DatasTemp[i] = LightmapSettings.lightmaps[i];
                            }
                        }
                        //读入新的全局光照
                        for (int i = 0; i < LightMaps.Length; i++)
                        {
                            LightmapData a = new LightmapData();
                            // Each loaded object becomes a far lightmap texture, and an object
                            // that is not a Texture2D becomes null.
                            a.lightmapFar = LightMaps[i] as Texture2D;
                            DatasTemp[i + lastLightMappingLength] = a;
                        }
                        LightmapSettings.lightmaps = DatasTemp;

                        //光照批次  临时这样写
                        if (GameObject.Find("Scene"))
                        {
                            // Static batching runs after the lightmaps are assigned, over the
                            // Scene root and its children.
                            StaticBatchingUtility.Combine(GameObject.Find("Scene"));
                        }
                    }
                }
                if (environmentBundle)
                {
                    environmentBundle.Unload(false);
                }
            }
        }

        //4. Skybox 天空盒
        if (DataTemp.Skybox != string.Empty && sceneboxname != DataTemp.Skybox)
        {
            sceneboxname = DataTemp.Skybox;
            string sceneskyboxpath = string.Format(MainGameData.Path_Scene, DataTemp.Skybox);
            DownloadEnvironment = new WWW(sceneskyboxpath);

            yield return DownloadEnvironment;
            if (DownloadEnvironment.error == null)
            {
                environmentBundle = DownloadEnvironment.assetBundle;
                if (environmentBundle != null)
                {
                    // The previous skybox is destroyed only once a new bundle has loaded, so a
                    // failed download keeps the old one.
                    if (lastBoxSky != null)
                    {
                        Destroy(lastBoxSky);
                        lastBoxSky = null;
                    }
                    lastBoxSky = Instantiate(environmentBundle.mainAsset) as GameObject;
                    lastBoxSky.SetActive(true);
                    lastBoxSky.transform.position = DataTemp.SkyboxPosition;
                    lastBoxSky.transform.eulerAngles = DataTemp.SkyboxRotation;
                    // A zero scale in the data means the prefab keeps its own scale.
                    if (DataTemp.SkyboxScale != Vector3.zero)
                    {
                        lastBoxSky.transform.localScale = DataTemp.SkyboxScale;
                    }
                }
                if (environmentBundle)
                {
                    environmentBundle.Unload(false);
                }
            }
        }

        //5. weather 天气系统
        if (DataTemp.Weather != string.Empty)
        {
            // Weather has no cached name, so it is reloaded and replaced on every run where a name
            // is set.
            string sceneweatherpath = string.Format(MainGameData.Path_Scene, DataTemp.Weather);
            DownloadEnvironment = new WWW(sceneweatherpath);
            yield return DownloadEnvironment;
            if (DownloadEnvironment.error == null)
            {
                environmentBundle = DownloadEnvironment.assetBundle;
                if (environmentBundle != null)
                {
                    if (lastWeather != null)
                    {
                        Destroy(lastWeather);
                        lastWeather = null;
                    }
                    lastWeather = Instantiate(environmentBundle.mainAsset) as GameObject;
                    lastWeather.SetActive(true);
                    lastWeather.transform.position = DataTemp.WeatherPosition;
                    lastWeather.transform.eulerAngles = DataTemp.WeatherRotation;
                }
                if (environmentBundle)
                {
                    environmentBundle.Unload(false);
                }
            }
        }

        // Reaching OVER makes IsGameSceneReady true; the scene bundle is then unloaded, keeping
        // the objects already loaded from it.
        ChangeGameSceneStatus(GameSceneStatus.OVER);

        if (sceneBundle)
        {
            sceneBundle.Unload(false);
        }

        DownloadEnvironment = null;
    }
    #endregion
    #region 从文件夹读取情景
    /// <summary>
    /// Inits the scene.初始化场景
    /// </summary>
    void InitSceneByDataManager()
    {
        // Same capture and cleanup as InitScene, but GameResourcesSystem creates the scene by
        // level name and the chain advances within this call.
        lastLightMappingLength = LightmapSettings.lightmaps.Length;

        GameObject tempScene = GameObject.Find("Scene");
        if (tempScene != null)
        {
            Destroy(tempScene);
        }
        scenename = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData.Scene;
        MonoSingleton<GameResourcesSystem>.Instance.CreateSceneByLevelName(scenename);
        ChangeGameSceneStatus(GameSceneStatus.INIT_WORLD_OBJECTS_POOL);
    }

    /// <summary>
    /// Inits the world objects pool.
    /// </summary>
    void InitWorldObjectsPool()
    {
        // Starts building the pool; UpdateWorldObjectsPool checks each frame whether it is ready.
        BunkerFactory.Instance.StartFactory();
    }

    /// <summary>
    /// Updates the world objects pool.
    /// </summary>
    public void UpdateWorldObjectsPool()
    {
        // Advances only once the factory reports ready, and until then the status stays at
        // INIT_WORLD_OBJECTS_POOL.
        if (BunkerFactory.Instance.IsBunkerReady)
        {
            ChangeGameSceneStatus(GameSceneStatus.INIT_WORLD_OBJECTS);
        }
    }

    void InitWorldObjects()
    {
        // Places all world objects from the ready pool, then moves on to the environment.
        BunkerFactory.Instance.CreateAllBunkers();
        ChangeGameSceneStatus(GameSceneStatus.INIT_ENVIRONMENT);
    }

    /// <summary>
    /// Inits the environment by data manager.
    /// </summary>
    void InitEnvironmentByDataManager()
    {
        // Applies render settings, light probes, lightmaps, skybox and weather in that order, with
        // bundles from GameResourcesSystem; stages 2 to 4 run only when the configured name
        // differs from the cached one (3 and 4 also need a non-empty name), and weather runs
        // whenever a name is set.
        EnvironmentData DataTemp = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData;
        //1. Render Setting         
        RenderSettings.fog = DataTemp.IsFog;
        RenderSettings.fogMode = (FogMode)DataTemp.FogMode;
        RenderSettings.fogDensity = DataTemp.FogDensity;
        RenderSettings.fogColor = DataTemp.FogColor;
        RenderSettings.ambientLight = DataTemp.Light;


        //2. Light Probes  看不出来影响 也读取
        if (scenelightname != DataTemp.LightProbs)
        {
            scenelightname = DataTemp.LightProbs;
            AssetBundle TempEnviBundle = MonoSingleton<GameResourcesSystem>.Instance.CreateResourcesAssetBundleByName(scenelightname);

            if (TempEnviBundle != null)
            {
                LightProbes lightProbs = TempEnviBundle.mainAsset as LightProbes;
                LightmapSettings.lightProbes = lightProbs;
            }
        }

        //3. Light Mapping 光照表
        if (DataTemp.LightMapping != string.Empty && scenemappingname != DataTemp.LightMapping)
        {
            scenemappingname = DataTemp.LightMapping;

            environmentBundle = MonoSingleton<GameResourcesSystem>.Instance.CreateResourcesAssetBundleByName(scenemappingname);

            if (environmentBundle != null)
            {
                Object[] LightMaps = environmentBundle.LoadAll();
                if (LightMaps.Length != 0)
                {
                    // For example, with 2 lightmaps kept and 3 textures loaded the array has 5
                    // entries: indices 0 and 1 are copied from the current list and 2 to 4 hold
                    // the new textures.
                    LightmapData[] DatasTemp = new LightmapData[LightMaps.Length + lastLightMappingLength];
                    //将全局光照表复原   lightmapData[0]---lightmap0
                    if (lastLightMappingLength != 0)
                    {
                        for (int i = 0; i < lastLightMappingLength; i++)
                        {
                            DatasTemp[i] = LightmapSettings.lightmaps[i];
                        }
                    }
                    //读入新的全局光照
                    for (int i = 0; i < LightMaps.Length; i++)
                    {
                        LightmapData a = new LightmapData();
                        a.lightmapFar = LightMaps[i] as Texture2D;
                        DatasTemp[i + lastLightMappingLength] = a;
                    }
                    // Assigning the array replaces Unity's lightmap list in one step.
                    LightmapSettings.lightmaps = DatasTemp;


                    if (GameObject.Find("Scene"))
                    {
                        StaticBatchingUtility.Combine(GameObject.Find("Scene"));
                    }
                }
            }
        }

        //4. Skybox 天空盒
        if (DataTemp.Skybox != string.Empty && sceneboxname != DataTemp.Skybox)
        {
            sceneboxname = DataTemp.Skybox;

            environmentBundle = MonoSingleton<GameResourcesSystem>.Instance.CreateResourcesAssetBundleByName(sceneboxname);


            if (environmentBundle != null)
            {
                if (lastBoxSky != null)
                {
                    Destroy(lastBoxSky);
                    lastBoxSky = null;
                }
                lastBoxSky = Instantiate(environmentBundle.mainAsset) as GameObject;
                lastBoxSky.SetActive(true);
                lastBoxSky.transform.position = DataTemp.SkyboxPosition;
                lastBoxSky.transform.eulerAngles = DataTemp.SkyboxRotation;
                if (DataTemp.SkyboxScale != Vector3.zero)
                {
                    lastBoxSky.transform.localScale = DataTemp.SkyboxScale;
                }
            }


            // Unload(false) releases the bundle while the instantiated skybox stays in the scene.
            if (environmentBundle)
            {
                environmentBundle.Unload(false);
            }

        }

        //5. weather 天气系统
        if (DataTemp.Weather != string.Empty)
        {
            string sceneweatherpath = DataTemp.Weather;
            environmentBundle = MonoSingleton<GameResourcesSystem>.Instance.CreateResourcesAssetBundleByName(sceneweatherpath);
            if (environmentBundle != null)
            {
                if (lastWeather != null)
                {
                    Destroy(lastWeather);
                    lastWeather = null;
                }
                lastWeather = Instantiate(environmentBundle.mainAsset) as GameObject;
                lastWeather.SetActive(true);
                lastWeather.transform.position = DataTemp.WeatherPosition;
                lastWeather.transform.eulerAngles = DataTemp.WeatherRotation;
            }
        }

        // Ends the chain; sceneBundle is assigned only in InitScene, so this unload has an effect
        // only after that path has run.
        ChangeGameSceneStatus(GameSceneStatus.OVER);
        if (sceneBundle)
        {
            sceneBundle.Unload(false);
        }

        DownloadEnvironment = null;
    }
    /// <summary>
    /// Inits the environment simple.
    /// </summary>
    void InitEnvironmentSimple()
    {
        // Lighter environment step that applies only fog and ambient light, then finishes the
        // chain without loading any asset.
        EnvironmentData DataTemp = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameEnvironmentData.ThisEnvironmentData;
        //1. Render Setting         
        RenderSettings.fog = DataTemp.IsFog;
        RenderSettings.fogMode = (FogMode)DataTemp.FogMode;
        RenderSettings.fogDensity = DataTemp.FogDensity;
        RenderSettings.fogColor = DataTemp.FogColor;
        RenderSettings.ambientLight = DataTemp.Light;

        ChangeGameSceneStatus(GameSceneStatus.OVER);

        if (sceneBundle)
        {
            sceneBundle.Unload(false);
        }
    }

    #endregion

    #endregion
}
