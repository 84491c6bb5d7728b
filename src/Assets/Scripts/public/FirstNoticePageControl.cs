/*
 * Shows the opening notice page and closes it after lifeTime seconds, hiding the fish image once
 * FishTime has passed. On closing it deactivates itself, shows LoadingParticle and confirms the
 * network mode through TestChooseNetworkPageControl. If NorlaroSDKManager's Logout flag is set, as
 * CompellentOffLine.QuitGame does before reloading, it consumes the flag and closes without
 * confirming.
 */
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class FirstNoticePageControl : MonoBehaviour
{
    /// <summary>  公告界面</summary>
    public GameObject page;
    /// <summary>  显示时间</summary>
    public float lifeTime;
    /// <summary>  锦鲤图片</summary>
    public Image ImageFish;
    /// <summary>  锦鲤显示时间</summary>
    public float FishTime;
    public GameObject LoadingParticle;
    /// <summary>
    /// Seconds accumulated from Time.deltaTime, and only while this object is active.
    /// </summary>
    private float timer;

    void Start()
    {
        page.gameObject.SetActive(true);
    }

    void Update()
    {
        // The particle is forced off on every counting frame and turned on only in the two closing
        // branches.
        LoadingParticle.SetActive(false);
        if (NorlaroSDKManager.Instance().Logout)
        {
            NorlaroSDKManager.Instance().Logout = false;
            page.gameObject.SetActive(false);
            // Deactivating the object stops Update, so each closing branch runs at most once.
            gameObject.SetActive(false);
            LoadingParticle.SetActive(true);
            return;
        }
        timer += Time.deltaTime;
        // With FishTime 2 and lifeTime 5, the fish hides after 2 s and the page after 5 s. If
        // FishTime is not below lifeTime, the fish stays until the page closes.
        if (timer > FishTime)
        {
            ImageFish.gameObject.SetActive(false);
        }

        if (timer > lifeTime)
        {
            page.gameObject.SetActive(false);
            gameObject.SetActive(false);
            LoadingParticle.SetActive(true);
            TestChooseNetworkPageControl.Instance.Onclick_NetworkModeconfirm();
        }
    }
}
