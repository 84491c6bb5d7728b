using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingAnimationTurnsItsImagesEachFrameUntilStopped()
        {
            EngineRun.NewScene();
            var wheel = new GameObject("wheel");
            var page = new GameObject("LoadingPage");
            var control = page.AddComponent<LoadingAnimationControl>();
            control.Page = page;
            control.Anima = new List<LoadingAnimationControl.RotateAnimation>
            {
                new LoadingAnimationControl.RotateAnimation { tex = wheel, Speed = 0.25f, IsLeftRotate = true }
            };

            Engine.RunSeconds(0.5f);
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);

            control.StopPlay();
            Engine.RunSeconds(0.5f);
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);
            Assert.False(page.activeSelf);
        }

        [Fact]
        public void DownloadPageShowsTheStartsProgressOnlyWhileOpen()
        {
            EngineRun.NewScene();
            GameObject control = new GameObject("Download_Control");
            DownloadPageControl download = control.AddComponent<DownloadPageControl>();
            download.sliderDownloadProgress = new GameObject("Slider").AddComponent<Slider>();
            download.textDownloadProgress = new GameObject("Text").AddComponent<Text>();
            Engine.RunFrame();
            Assert.Equal("0%", download.textDownloadProgress.text);

            MelvaLio.Scripts.Init.DownLoadManager.SetProgress(0.75f);
            Assert.Equal("75%", download.textDownloadProgress.text);
            Assert.Equal(0.75f, download.sliderDownloadProgress.value);

            control.SetActive(false);
            MelvaLio.Scripts.Init.DownLoadManager.SetProgress(1f);
            Assert.Equal("75%", download.textDownloadProgress.text);
        }

        [Fact]
        public void ResourcePageDownloadsALevelsBundlesFromTheDistributorAndCloses()
        {
            EngineRun.NewScene();
            string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "streaming/AssetBundles"));
            File.WriteAllText(Path.Combine(dir, "streaming/AssetBundles/resources.txt"), "0 common\n3 level3\n4 level4\n");
            HttpListener web = Serve(new Dictionary<string, string> { { "/AssetBundles/common", "c" }, { "/AssetBundles/level3", "l3" } });
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dir, "streaming"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dir, "persistent"));
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", new List<string>(web.Prefixes)[0].Substring(7).TrimEnd('/'));
            try
            {
                new GameObject("Canvas");
                GameObject prefab = new GameObject("GameResourcesSystem");
                GameObject page = Child(prefab, "GameResources_Page");
                Child(prefab, "GameResources_Page/SmallPage_Download/Download_Page/Slider").AddComponent<Slider>();
                Text tips = Child(prefab, "GameResources_Page/SmallPage_Download/Text_Tips").AddComponent<Text>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Text_Warmmings").AddComponent<Text>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Option/Button_Cancle").AddComponent<Button>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Option/Button_Download").AddComponent<Button>();
                Resources.Register("Prefabs/UI/GameResourcesSystem", prefab);

                UIGameResourcesSystem.Instance.DownLoadResources(3);
                Transform ui = UIGameResourcesSystem.Instance.transform;
                Assert.True(ui.Find("GameResources_Page").gameObject.activeSelf);
                Assert.False(GameResourcesSystem.Instance.IsLevelResourcesReady(3));

                ui.Find("GameResources_Page/SmallPage_Download/Option/Button_Download").GetComponent<Button>().onClick.Invoke();
                for (int i = 0; i < 200 && GameResourcesSystem.Instance.IsDownloading(); i++)
                {
                    Engine.RunFrame();
                    Thread.Sleep(5);
                }

                Assert.True(GameResourcesSystem.Instance.IsLevelResourcesReady(3));
                Assert.False(GameResourcesSystem.Instance.IsAllResourcesReady());
                Assert.Equal("l3", File.ReadAllText(Path.Combine(dir, "persistent/AssetBundles/level3")));
                Assert.False(ui.Find("GameResources_Page").gameObject.activeSelf);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
                web.Stop();
            }
        }

        static GameObject Child(GameObject parent, string path)
        {
            GameObject obj = parent;
            foreach (string name in path.Split('/'))
            {
                Transform found = obj.transform.Find(name);
                if (found == null)
                {
                    found = new GameObject(name).transform;
                    found.SetParent(obj.transform);
                }
                obj = found.gameObject;
            }
            return obj;
        }

        // A local web server answering the given paths with the given texts (and 404 otherwise).
        static HttpListener Serve(Dictionary<string, string> files)
        {
            HttpListener web = new HttpListener();
            web.Prefixes.Add("http://127.0.0.1:" + (19000 + Environment.ProcessId % 1000) + "/");
            web.Start();
            new Thread(() =>
            {
                while (web.IsListening)
                {
                    HttpListenerContext context;
                    try { context = web.GetContext(); } catch (Exception) { return; }
                    string text;
                    context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out text) ? 200 : 404;
                    if (text != null)
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return web;
        }
    }
}
