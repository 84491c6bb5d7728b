// The game's downloadable resources: asset bundles listed by level, downloaded from the distributor, loaded and instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MelvaLio.Commom;
using UnityEngine;

/// <summary>
/// Manages asset bundles named in a list under StreamingAssets and grouped by level. The download
/// methods work out which bundles of the requested levels have no file yet under the persistent
/// data path. They fetch those bundles one by one from the distributor in a coroutine and write
/// them to disk, reporting progress, completion or the first error. The load methods then open the
/// local files as asset bundles, cache each one by name and instantiate its main asset. Only one
/// download handle is kept, so IsDownloading and UnDownload refer to the download started last.
/// </summary>
public class GameResourcesSystem : MonoSingleton<GameResourcesSystem>
{
    // level id -> bundle names, read from AssetBundles/resources.txt ("level name" a line); level 0 is shared by all
    private Dictionary<int, List<string>> levelResources = new Dictionary<int, List<string>>();
    /// <summary>
    /// Bundles opened so far, by name; each is opened at most once until UnLoaderAllResources
    /// unloads them and clears this cache.
    /// </summary>
    private Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// The running download coroutine, or null; the coroutine clears it when it finishes or stops
    /// on an error.
    /// </summary>
    private Coroutine downloading;

    /// <summary>
    /// With no list file there are no levels, so every readiness check passes and downloads fetch
    /// nothing. Lines that do not split into exactly two parts on a space are skipped, and a first
    /// part that is not a number makes int.Parse throw. For example, the line "3 b" adds bundle b
    /// to level 3.
    /// </summary>
    protected override void Initialize()
    {
        string list = Path.Combine(Application.streamingAssetsPath, "AssetBundles/resources.txt");
        if (!File.Exists(list))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(list))
        {
            string[] parts = line.Split(' ');
            if (parts.Length != 2)
            {
                continue;
            }
            int level = int.Parse(parts[0]);
            if (!levelResources.ContainsKey(level))
            {
                levelResources[level] = new List<string>();
            }
            levelResources[level].Add(parts[1]);
        }
    }

    private static string LocalPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, "AssetBundles", name);
    }

    /// <summary>
    /// Returns each bundle of the given levels whose file is not on disk yet, listed once even if
    /// several levels name it; levels missing from the list are skipped. Only the file's presence
    /// is checked.
    /// </summary>
    private List<string> Missing(IEnumerable<int> levels)
    {
        List<string> missing = new List<string>();
        foreach (int level in levels)
        {
            List<string> names;
            if (!levelResources.TryGetValue(level, out names))
            {
                continue;
            }
            foreach (string name in names)
            {
                if (!File.Exists(LocalPath(name)) && !missing.Contains(name))
                {
                    missing.Add(name);
                }
            }
        }
        return missing;
    }

    public bool IsDownloading()
    {
        return downloading != null;
    }

    public void UnDownload()
    {
        if (downloading != null)
        {
            StopCoroutine(downloading);
            downloading = null;
        }
    }

    public bool IsAllResourcesReady()
    {
        return Missing(levelResources.Keys).Count == 0;
    }

    /// <summary>
    /// A level is ready only when its own bundles and the shared level-0 bundles are all on disk.
    /// </summary>
    public bool IsLevelResourcesReady(int level)
    {
        return Missing(new[] { 0, level }).Count == 0;
    }

    public bool CheckGameResourcesIsReady()
    {
        return IsAllResourcesReady();
    }

    public void DownloadGameResources()
    {
        UIGameResourcesSystem.Instance.DownLoadResources(new List<int>(levelResources.Keys));
    }

    public int DownloadAllResources(Action<string, float, float> progress, Action complete, Action<string> error)
    {
        return Download(Missing(levelResources.Keys), progress, complete, error);
    }

    public int DownloadResourcesByLevel(int level, Action<string, float, float> progress, Action complete, Action<string> error)
    {
        return Download(Missing(new[] { 0, level }), progress, complete, error);
    }

    /// <summary>
    /// The caller's list is copied before level 0 is added, so it is left unchanged.
    /// </summary>
    public int DownloadResourcesByLevel(List<int> levels, Action<string, float, float> progress, Action complete, Action<string> error)
    {
        List<int> all = new List<int>(levels);
        all.Add(0);
        return Download(Missing(all), progress, complete, error);
    }

    private int Download(List<string> names, Action<string, float, float> progress, Action complete, Action<string> error)
    {
        // The count returned is how many bundles are missing and will be fetched.
        downloading = StartCoroutine(DownloadBundles(names, progress, complete, error));
        return names.Count;
    }

    /// <summary>
    /// Bundles are fetched in order, checking once per frame. The first error stops the rest,
    /// clears the handle and passes the message to error. After each bundle, progress gets its
    /// name, the number done and the total, for example 2 and 5 after the second of five.
    /// </summary>
    private IEnumerator DownloadBundles(List<string> names, Action<string, float, float> progress, Action complete, Action<string> error)
    {
        for (int i = 0; i < names.Count; i++)
        {
            WWW www = new WWW(SystemConfig.DistribtorUri + "AssetBundles/" + names[i]);
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                downloading = null;
                error(www.error);
                yield break;
            }
            // Creates the AssetBundles folder under the persistent data path if needed; an
            // existing file of the same name is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(LocalPath(names[i])));
            File.WriteAllBytes(LocalPath(names[i]), www.bytes);
            progress(names[i], i + 1, names.Count);
        }
        downloading = null;
        complete();
    }

    public void LoaderResourcesByLevel(int level, Action<string, float, float> progress, Action complete)
    {
        StartCoroutine(LoadBundles(level, progress, complete));
    }

    /// <summary>
    /// Opens the bundles of level 0 and then of the given level, one per frame, and reports
    /// progress as the download does; a bundle that is already open comes from the cache.
    /// </summary>
    private IEnumerator LoadBundles(int level, Action<string, float, float> progress, Action complete)
    {
        List<string> names = new List<string>();
        foreach (int key in new[] { 0, level })
        {
            if (levelResources.ContainsKey(key))
            {
                names.AddRange(levelResources[key]);
            }
        }
        for (int i = 0; i < names.Count; i++)
        {
            CreateResourcesAssetBundleByName(names[i]);
            progress(names[i], i + 1, names.Count);
            yield return null;
        }
        complete();
    }

    /// <summary>
    /// Opens the local file only on the first request for a name and caches the bundle; later calls
    /// return the cached bundle.
    /// </summary>
    public AssetBundle CreateResourcesAssetBundleByName(string name)
    {
        AssetBundle bundle;
        if (!loadedBundles.TryGetValue(name, out bundle))
        {
            bundle = new WWW("file://" + LocalPath(name)).assetBundle;
            bundle.name = name;
            loadedBundles[name] = bundle;
        }
        return bundle;
    }

    public GameObject CreateResourcesByName(string name)
    {
        // The cast gives null if the bundle's main asset is not a GameObject.
        return Instantiate(CreateResourcesAssetBundleByName(name).mainAsset) as GameObject;
    }

    public void CreateResourcesByLevel(int level)
    {
        if (levelResources.ContainsKey(level))
        {
            foreach (string name in levelResources[level])
            {
                CreateResourcesByName(name);
            }
        }
    }

    public void CreateSceneByLevelName(string sceneName)
    {
        // sceneName is a bundle name here: that bundle's main asset is instantiated and renamed,
        // not loaded as a Unity scene.
        GameObject scene = CreateResourcesByName(sceneName);
        scene.name = "Scene";
    }

    /// <summary>
    /// Unload(false) releases each bundle but keeps objects already made from it; the cache is
    /// emptied, so the next request reopens the file.
    /// </summary>
    public void UnLoaderAllResources()
    {
        foreach (AssetBundle bundle in loadedBundles.Values)
        {
            bundle.Unload(false);
        }
        loadedBundles.Clear();
    }
}
