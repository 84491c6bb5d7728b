// What the server said of the client's version: whether to upgrade, to which version, and where each main version is downloaded.
using System.Collections.Generic;
using UnityEngine;

namespace MelvaLio.Bll
{
    /// <summary>
    /// Holds the server's upgrade answer. StartDownLoad opens the URL mapped to the main version
    /// last passed to SetUpgradeVersion.
    /// </summary>
    public class VersionInfoManage
    {
        public bool NeedUpgrade;
        public bool SameSDK;
        public Dictionary<int, string> MapUrl = new Dictionary<int, string>();
        private int mainVersion;

        public void SetUpgradeVersion(int mainVersion, int childVersion)
        {
            this.mainVersion = mainVersion;
        }

        public void StartDownLoad()
        {
            string url;
            // If no URL is mapped for that main version, nothing is opened.
            if (MapUrl.TryGetValue(mainVersion, out url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
