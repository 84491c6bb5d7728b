/*
 * Shows download progress on a slider and a percentage label. It receives updates through
 * DownLoadManager's static callback only while the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Scripts.Init;

public class DownloadPageControl : BasicPageControl {

    public Slider sliderDownloadProgress;
    public Text textDownloadProgress;
    
    void Start()
    {
        UpdateDownloadProgress(0);
    }

    void OnEnable()
    {
        // The assignment replaces any previous handler instead of adding to it.
        DownLoadManager.GetDownloadProgassChangeAction = UpdateDownloadProgress;
    }

    void OnDisable()
    {
        DownLoadManager.GetDownloadProgassChangeAction = null;
    }

    public void UpdateDownloadProgress(float progress)
    {
        if (sliderDownloadProgress)
        {
            sliderDownloadProgress.value = progress;
        }

        if (textDownloadProgress)
        {
            // Progress runs from 0 to 1 and is truncated, so 0.457 shows "45%".
            textDownloadProgress.text = string.Format("{0}%", (int)(progress * 100));
        }
    }
}
