/*
 * Drives the first-charge gift page: on activation it rebuilds the reward item list from
 * PlayerFirstChargeGiftBll and sets the single button to top up, claim or claimed according to the
 * gift state. Claiming sends a request, and the reply arrives through ShowTake, which is
 * registered on the takePlayerFirstChargeGift event while the page is active. A successful reply
 * marks the button as claimed, hides the first-charge button on the main UI and opens the mission
 * reward page; a failed reply allows another claim.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class FristPageControl : BasicPageControl
{

    public UICreateChildren CreateGameObject;
    public Text Text_ButtonName;
    public Image Image_ButtonTake;
    public Button Button_Take;

    /// <summary>
    /// Set when a claim request is sent and reset only on a failed reply, so repeated clicks while
    /// waiting send a single request.
    /// </summary>
    public bool HaveTake = false;
  
    public List<CommonItemModel> GiftList = new List<CommonItemModel>();
    /// <summary>
    /// Item objects created by Init; they are destroyed and cleared at the start of the next Init
    /// so that reopening the page does not duplicate them.
    /// </summary>
    public List<GameObject> GameList = new List<GameObject>();

    void Start()
    {
        
    }

    void Update()
    {
      
    }

    #region 继承函数

    public override void SetPageActive()
    {
        // Init runs before the handler is registered and before the base activation.
        Init();
        
        Singleton<PlayerFirstChargeGiftBll>.Instance.RegisterHandler("takePlayerFirstChargeGift", ShowTake);


        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        Singleton<PlayerFirstChargeGiftBll>.Instance.UnregisterHandler("takePlayerFirstChargeGift", ShowTake);
        base.SetPageDeactive();
    }

    #endregion

    /// <summary>
    /// IsCanTake false means the gift cannot be claimed yet, so the page closes and the VIP page
    /// opens on its charge tab. True sends the claim request unless one is already pending.
    /// </summary>
    public void OnClick_GotoPay(bool IsCanTake )
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        if (!IsCanTake)
        {
            CommonToolPageManager.Instance.CloseCurrentPage("FristPage");
            UICommonPageData.Instance.VIPPageType = UICommonPageData.VIPPageEnum.Charge;
            AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false); 
        }
        else if (!HaveTake)
        {
            // Only the request is sent here; the outcome is handled in ShowTake.
            ResultActionModel result = Singleton<PlayerFirstChargeGiftBll>.Instance.RequestTakePlayerFirstChargeGift();
            HaveTake = true;
        }
    }

    public void OnClick_Close()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        CommonToolPageManager.Instance.CloseCurrentPage("FristPage");
    }

    /// <summary>
    /// 初始化开启界面时，首充奖励的信息
    /// </summary>
    public void Init()
    {
        //销毁物体
        DeleteGameObject();
        //奖励列表
        GiftList = Singleton<PlayerFirstChargeGiftBll>.Instance.GiftList;
     
        for (int i = 0; i < GiftList.Count; i++)
        {
            GameObject TempObject = CreateGameObject.CreateOneItem();
            // Each reward item is filled with the gift's type, ID, count and quality.
            TempObject.GetComponent<PVEGiftItem>().Init(GiftList[i].ItemType, GiftList[i].ItemID, GiftList[i].ItemNumber, GiftList[i].ItemQuality);
            GameList.Add(TempObject);
        }

        // The claimed marker is hidden first and shown again only for a gift that is already
        // claimed.
        if (Image_ButtonTake)
        {
            Image_ButtonTake.gameObject.SetActive(false);
        }
        if (Text_ButtonName)
        {
            
            // Three states: claimable and claimed shows 已领取 with the marker; claimable and
            // unclaimed shows 领取 and claims on click; not claimable shows 充值 and goes to top up.
            if (Singleton<PlayerFirstChargeGiftBll>.Instance.GiftCanTake)
            {
                if (Singleton<PlayerFirstChargeGiftBll>.Instance.GiftIsTaked)
                {
                    Text_ButtonName.text = string.Format("{0}", "已领取");
                    if (Image_ButtonTake)
                    {
                        Image_ButtonTake.gameObject.SetActive(true);
                    }
                }
                else
                {
                    Text_ButtonName.text = string.Format("{0}", "领取");
                    if (Button_Take)
                    {
                        // Listeners are cleared before adding, so repeated Init calls leave a
                        // single click action.
                        Button_Take.onClick.RemoveAllListeners();
                        Button_Take.onClick.AddListener(() => { OnClick_GotoPay(true); });
                    }

                }
            }
            else
            {
                Text_ButtonName.text = string.Format("{0}", "充值");
                Button_Take.onClick.RemoveAllListeners();
                Button_Take.onClick.AddListener(() => { OnClick_GotoPay(false); });
            }

        }
    }

    /// <summary>
    /// 删除奖励物体
    /// </summary>
    public void DeleteGameObject()
    {
        for (int i = 0; i < GameList.Count; i++)
        {
            Destroy(GameList[i]);
        }
        GameList.Clear();
    }

    public void ShowTake( object obj )
    {
        // obj is expected to be a ResultActionModel.
        ResultActionModel result = obj as ResultActionModel;
        if (result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "领取成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");

            if (Text_ButtonName)
            {
                Text_ButtonName.text = string.Format("{0}", "已领取");
            }
            if (Image_ButtonTake)
            {
                Image_ButtonTake.gameObject.SetActive(true);
            }

            //首冲按钮不存在
            GameObject TempMainControl = GameObject.Find("MainUI_Control");
            if (TempMainControl && TempMainControl.GetComponent<MainUIPageControl>() != null)
            {
                TempMainControl.GetComponent<MainUIPageControl>().Image_FristButton.gameObject.SetActive(false);
            }


            // Opens the mission reward page with InitData(0, 3) and activates it directly.
            PlayerMissionRewardPageControl tempPageControl = CommonToolPageManager.Instance.GetControl("ShowMissionRewardPage") as PlayerMissionRewardPageControl;
            tempPageControl.InitData(0, 3);
            tempPageControl.SetPageActive();


        }
        else
        {
            // Clears the pending flag so the player can try claiming again.
            HaveTake = false;
            CommonToolPageManager.Instance.Current_Tips = "领取失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }



}
