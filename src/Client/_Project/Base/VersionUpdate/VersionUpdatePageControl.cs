/*
 * Drives the update screen. While enabled, it registers its own handlers as VersionUpdateManager's
 * static tip and progress callbacks, and clears them when disabled. At start it hides the
 * advertisement panel and loads Tex_Advertisement{i}.jpg into each Image_Advertisement slot,
 * falling back to a Resources prefab when loading fails. Once every slot has reported, it shows
 * the panel and each second moves the next image to sibling index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MelvaLio.Base.Utils;
using System.IO;




public class VersionUpdatePageControl : MonoBehaviour
{
    public Text Text_UpdateTips;
    public Slider Slider_UpdateProgress;
    public GameObject Obj_Advertisement;
    public Image[] Image_Advertisement;

    private int FocusAdvIndex;

    /// <summary>
    /// Counts slot loads that have finished, whether they succeeded or failed. Update compares it
    /// with the number of slots.
    /// </summary>
    private int readyImage = 0;

    private void OnEnable()
    {
        VersionUpdateManager.VersionUpdateProgressAction = VersionUpdateProgress;
        VersionUpdateManager.VersionUpdateTipsAction = VersionUpdateTips;
    }

    private void OnDisable()
    {
        VersionUpdateManager.VersionUpdateProgressAction =null;
        VersionUpdateManager.VersionUpdateTipsAction = null;
        CancelInvoke("AutoChangeAdvertisement");
    }

    private void Start()
    {
        if (Obj_Advertisement)
        {
            Obj_Advertisement.SetActive(false);
        }
        InitAdvertisementImagesAuto();

    }

    void Update()
    {
        // Starts the rotation once all slots have reported. Resetting readyImage to 0 keeps it
        // from being started again on later frames.
        if (readyImage==Image_Advertisement.Length)
        {
            // Starting at -1 makes the first AutoChangeAdvertisement call focus slot 0.
            FocusAdvIndex = -1;
            InvokeRepeating("AutoChangeAdvertisement", 0, 1f);
            if (Obj_Advertisement)
            {
                Obj_Advertisement.SetActive(true);
            }
            readyImage = 0;
        }
    }

    /// <summary>
    /// 初始化广告页面
    /// </summary>
    private void InitAdvertisementImages()
    {
        // Fills each assigned slot from VersionResources by the same Tex_Advertisement{i}.jpg
        // name, leaving the slot unchanged when no sprite is returned.
        for (int i = 0; i < Image_Advertisement.Length; i++)
        {
            if (Image_Advertisement[i]&&Singleton<VersionResources>.Instance!=null)
            {
                string adName = string.Format("Tex_Advertisement{0}.jpg", i);
                Sprite image = Singleton<VersionResources>.Instance.LoadTextureByName(adName);
                if (image != null)
                {
                    Image_Advertisement[i].sprite = image;
                }
            }
        }
    }
    /// <summary>
    /// 通用方法初始化
    /// </summary>
    private void InitAdvertisementImagesAuto()
    {
        for (int i = 0; i < Image_Advertisement.Length; i++)
        {
            string adName = string.Format("Tex_Advertisement{0}.jpg", i);
            StartCoroutine(InitTexture(Image_Advertisement[i], adName));
        }
    }

    private void AutoChangeAdvertisement()
    {
        FocusAdvIndex++;
        // Wraps around, so with 3 slots the focus runs 0, 1, 2, 0, …
        if (FocusAdvIndex >= Image_Advertisement.Length)
        {
            FocusAdvIndex = 0;
        }
        Image_Advertisement[FocusAdvIndex].transform.SetSiblingIndex(1);
    }

    private IEnumerator InitTexture(Image image, string name)
    {
        string texurl =GetUrlPathByPlatform(name);
        WWW www = new WWW(texurl);
        // Yielding the WWW resumes the coroutine only once the request has finished.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            // Fallback for names with exactly one dot. For example, Tex_Advertisement0.jpg loads
            // the prefab Sprite/Tex_Advertisement0 and takes its SpriteRenderer's sprite.
            if (name.Split('.').Length == 2)
            {
                string resourcename = name.Split('.')[0];
                if (Resources.Load<GameObject>("Sprite/" + resourcename))
                {
                    image.sprite = Resources.Load<GameObject>("Sprite/" + resourcename).GetComponent<SpriteRenderer>().sprite;

                }
            }
        }
        else
        {
            // The sprite covers the whole texture with a centred pivot.
            Sprite sprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width,www.texture.height), new Vector2(0.5f,0.5f));
            image.sprite = sprite;
        }
        // Counted on both outcomes so that Update can start the rotation even when some loads
        // fail.
        readyImage++;
    }

    /// <summary>
    /// 更新文字
    /// </summary>
    /// <param name="tips"></param>
    public void VersionUpdateTips(string tips)
    {
        if (Text_UpdateTips)
        {
            Text_UpdateTips.text = tips;
        }
    }

    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="prograss"></param>
    public void VersionUpdateProgress(float prograss)
    {
        if (Slider_UpdateProgress)
        {
            Slider_UpdateProgress.value = prograss;
        }
    }

    /// <summary>
    /// 获得WWW地址根据平台
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string GetUrlPathByPlatform(string name)
    {
        // On iOS this reads from dataPath/Raw. VersionUpdateManager instead uses
        // persistentDataPath there.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return string.Format("file://{0}/{1}", Application.persistentDataPath, name);
            case RuntimePlatform.WindowsEditor:
                return string.Format("file://{0}/StreamingAssets/{1}", Application.dataPath, name);
            case RuntimePlatform.IPhonePlayer:
                return string.Format("file://{0}/Raw/{1}", Application.dataPath, name);
            default:
                return string.Format("file://{0}/StreamingAssets/{1}", Application.dataPath, name);
        }
    }
}
