// How far the start's preparation (server list, connection, version check) has gone, for the download page.
using System;

namespace MelvaLio.Scripts.Init
{
    public static class DownLoadManager
    {
        public static Action<float> GetDownloadProgassChangeAction;

        /// <summary>
        /// Expects a value from 0 to 1. With no listener the value is dropped.
        /// </summary>
        public static void SetProgress(float progress)
        {
            if (GetDownloadProgassChangeAction != null)
            {
                GetDownloadProgassChangeAction(progress);
            }
        }
    }
}
