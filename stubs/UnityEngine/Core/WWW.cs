// Stand-in of UnityEngine.WWW: really reads http(s):// addresses (in the background) and file:// paths; the setting
// UNITY_WWW_HOST ("host:port") sends every http(s) address to that host instead, so a run can serve the game's addresses locally.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Task<byte[]> m_Task;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
                string address = string.IsNullOrEmpty(host) ? url : "http://" + host + new Uri(url).PathAndQuery;
                m_Task = s_Client.GetByteArrayAsync(address);
            }
            else
            {
                string path = url.StartsWith("file://") ? url.Substring(7) : url;
                m_Task = Task.FromResult(File.Exists(path) ? File.ReadAllBytes(path) : null);
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Task.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                if (m_Task.IsFaulted)
                {
                    return m_Task.Exception.GetBaseException().Message;
                }
                return m_Task.Result == null ? "Couldn't open file " + url : null;
            }
        }

        public byte[] bytes
        {
            get { return isDone && error == null ? m_Task.Result : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get { return new Texture2D(2, 2); }
        }

        public AssetBundle assetBundle
        {
            get { return m_Bundle ?? (m_Bundle = new AssetBundle { name = url }); }
        }
    }

    // An asset bundle read from a WWW: its main asset is a blank prefab (bundles are not opened here).
    public class AssetBundle : Object
    {
        Object m_Main;

        public Object mainAsset
        {
            get { return m_Main ?? (m_Main = Resources.Load(name)); }
        }

        public Object[] LoadAll()
        {
            return new[] { mainAsset };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
