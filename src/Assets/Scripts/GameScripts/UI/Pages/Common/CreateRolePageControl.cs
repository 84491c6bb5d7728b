/*
 * Runs the create-role page, where the player picks a male or female portrait and a nickname, and
 * the name and skin are then sent to the server one after the other. Activation turns off the
 * task-bar particles, subscribes both server callbacks on the nickname service and rolls a random
 * name; deactivation removes those callbacks. Confirming checks the name locally and calls
 * ModifyNickName. The nickname callback, on success, requests the skin change for the chosen
 * portrait, and the skin callback turns the particles back on and starts the teaching flow.
 * playerPhotoID is the shared selection read by SetLight and by the skin request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

public class CreateRolePageControl : BasicPageControl
{
    public InputField InputName;
    public Text Text_Name;
    public Image Man;
    public Image ManName;
    public Image Women;
    public Image WomenName;
  
    /// <summary>
    /// Set true once a nickname request is accepted locally; it is static, so it can be read
    /// without a page instance.
    /// </summary>
    public static bool showGuide1 = false;
    /// <summary>
    /// Task bar found on activation; its particles are turned off there and turned back on only
    /// after a successful skin change.
    /// </summary>
    private GameObject tempTaskBar;
    /// <summary>
    /// Selected portrait: 1 highlights the male images and 2 the female ones; SetLight changes
    /// nothing for any other value.
    /// </summary>
    private int playerPhotoID = 2;//默认是女

    // Use this for initialization
    public void Start()
    {
        // Keeps a preset name of 1 to 7 characters and otherwise replaces it with a random one, so
        // an empty field gets a generated name.
        if (InputName.text.ToString().Length < 1 || InputName.text.ToString().Length > 7)
        {
            OnClick_RandonName();
        }
    }

    #region 基本函数

    #region 打开与关闭页面动画

    public override void SetPageActive()
    {
        tempTaskBar = GameObject.Find("0_TaskBar/TaskBar_Control");
        if (tempTaskBar != null)
        {
            tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleDeActive();
        }
        // Removing both handlers before adding them keeps a repeated activation from leaving the
        // page subscribed twice to the same result.
        Singleton<PlayerNickNameBll>.Instance.UnregisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifyNickNameResult, ServerReturnModifyNickNameResult);
        Singleton<PlayerNickNameBll>.Instance.UnregisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifySkinResult, ServerReturnModifySkinResult);
        Singleton<PlayerNickNameBll>.Instance.RegisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifyNickNameResult, ServerReturnModifyNickNameResult);
        Singleton<PlayerNickNameBll>.Instance.RegisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifySkinResult, ServerReturnModifySkinResult);
        PlayerPrefs.SetInt("FirstChou", 0);
        // Applies the highlight for the current selection, female by default, before the page is
        // shown.
        SetLight(playerPhotoID);
        base.SetPageActive();

        OnClick_RandonName();//选择形象的同时把名字也随机了
    }

    public override void SetPageDeactive()
    {

        Singleton<PlayerNickNameBll>.Instance.UnregisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifyNickNameResult, ServerReturnModifyNickNameResult);
        Singleton<PlayerNickNameBll>.Instance.UnregisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifySkinResult, ServerReturnModifySkinResult); 
        base.SetPageDeactive();
    }

    #endregion

    /// <summary>
    /// 服务器返回修改昵称结果
    /// </summary>
    /// <param name="temp"></param>
    public void ServerReturnModifyNickNameResult(object temp)
    {


        // Called with the nickname result; on failure only the error tip appears and no skin
        // request is sent.
        ResultActionModel result = temp as ResultActionModel;
        if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }

        // The skin change is requested only after the nickname succeeded, using whichever portrait
        // is selected at that moment; its outcome arrives later through
        // ServerReturnModifySkinResult.
        ResultActionModel skinRes = Singleton<PlayerNickNameBll>.Instance.ModifyPlayerSkin(playerPhotoID);
        if (!skinRes.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = skinRes.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
    }

    void Update()
    {
      
    }

    public void ServerReturnModifySkinResult(object temp)
    {
        // temp must be a bool; false shows a fixed skin-failure tip and leaves the task-bar
        // particles off.
        if (!(bool)temp)
        {
            CommonToolPageManager.Instance.Current_Tips = "皮肤修改失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }

        if (tempTaskBar != null)
        {
            tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleActive();
        }


        // Teaching starts only if a WaitTeach instance exists, so outside that flow the skin
        // callback ends here.
        if (WaitTeach.Instance != null)
        {
            WaitTeach.Instance.IsStartTeach = true;
        }

    }
    /// <summary>
    /// Highlights one portrait pair: the chosen image and its name label get scale 1 and full
    /// colour, and the other pair is shrunk to 0.9 and greyed to 0.567 on each colour channel. Case
    /// 1 selects the male pair and case 2 the female pair.
    /// </summary>
    public void SetLight(int playerPhoto)
    {
        switch (playerPhoto)
        {
            case 1:
                Man.gameObject.transform.localScale = new Vector3(1, 1, 1);
                Women.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                Women.color = new Color(0.567f, 0.567f, 0.567f, 255);
                Man.color = new Color(255, 255, 255, 255);

                ManName.gameObject.transform.localScale = new Vector3(1, 1, 1);
                WomenName.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                WomenName.color = new Color(0.567f, 0.567f, 0.567f, 255);
                ManName.color = new Color(255, 255, 255, 255);


                break;
            case 2:
                Man.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                Women.gameObject.transform.localScale = new Vector3(1, 1, 1);
                Man.color = new Color(0.567f, 0.567f, 0.567f, 255);
                Women.color = new Color(255, 255, 255, 255);


                WomenName.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ManName.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ManName.color = new Color(0.567f, 0.567f, 0.567f, 255);
                WomenName.color = new Color(255, 255, 255, 255);
                break;


        }
    }


    public void SetObjectTop(Transform Object)
    {
        if (Object)
        {
            Object.SetParent(Object.parent);
        }
    }

    /// <summary>
    /// Selects the male portrait and refreshes the highlight; the choice reaches the server only
    /// after a successful nickname change.
    /// </summary>
    public void OnClick_Man()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        playerPhotoID = 1;
        SetLight(playerPhotoID);
    }

    /// <summary>
    /// Selects the female portrait, the same as the default value of playerPhotoID.
    /// </summary>
    public void OnClick_Famale()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        playerPhotoID = 2;
        SetLight(playerPhotoID);
    }

    /// <summary>
    /// 随机名称
    /// </summary>
    public void OnClick_RandonName()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Each roll asks the nickname service for a random name and also plays the click sound.
        InputName.text = string.Format("{0}", Singleton<PlayerNickNameBll>.Instance.GetRandomNickName());
        // Rolls again by calling itself while the label text is empty or the new name is not 1 to
        // 7 characters long.
        if (string.IsNullOrEmpty(Text_Name.text) || InputName.text.ToString().Length < 1 || InputName.text.ToString().Length > 7 )
        {
            OnClick_RandonName();
        }
     
    }


    /// <summary>
    /// 创建人物
    /// </summary>
    public void OnClick_CreateNickName()
    {
        // Allows one or more middle dots, Latin letters, digits and CJK ideographs from 一 to 龥; an
        // empty name fails because of the +, and spaces or other punctuation are rejected.
        string Pattern = "^[·A-Za-z0-9一-龥]+$";
        Regex r = new Regex(Pattern);
        if (!r.IsMatch(InputName.text))
        {
            CommonToolPageManager.Instance.Current_Tips = "名字有非法字符";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        // Length is checked after the character test, so a name of 8 valid characters gets this
        // tip.
        if (InputName.text.ToString().Length > 7)
        {
            CommonToolPageManager.Instance.Current_Tips = "名字长度超过七个字";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // Sends the name with a second argument of 1. IsSuccess here only means the request was
        // accepted; the server result comes later through ServerReturnModifyNickNameResult.
        var result = Singleton<PlayerNickNameBll>.Instance.ModifyNickName(InputName.text, 1);
        if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        // Set while the nickname and skin results are still pending.
        showGuide1 = true;
    }

    void OnGUI()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }

      
    }
    #endregion


}
