/*
 * Fills one recommended-player row from a RecommentFriendModel and sends a friend request for that
 * player. Init sets each assigned widget, stores the player id and binds the add button.
 * OnClick_ApplyToFriend rejects out-of-range ids with a tip. Otherwise it registers
 * ActionApplyTest for the bll's response, sends the request, and removes the handler if the send
 * fails locally.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

public class RecommendFriendItem :MonoBehaviour
{
    public UnityEngine.UI.Image Image_Head;
    public UnityEngine.UI.Text Text_LV;
    public UnityEngine.UI.Text Text_Name;
    public UnityEngine.UI.Text Text_Id;
    public UnityEngine.UI.Text Text_Power;
    public UnityEngine.UI.Text Text_Fire;
    public UnityEngine.UI.Button Button_AddFriend;
    /// <summary>
    /// Player id used for requests; it is set only when Text_Id is assigned, so without that label
    /// it stays 0 and every request is rejected.
    /// </summary>
    int id =0;
	// Use this for initialization
	void Start () {
	
	}

    public void Init(RecommentFriendModel model)
    {
        if (Image_Head)
        {
            this.Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.skinId));
        }
        if (Text_LV)
        {
            Text_LV.text = string.Format("Lv.{0}", model.level);
        }
        if (Text_Name)
        {
            Text_Name.text = string.Format("{0}", model.name);
        }
        if (Text_Id)
        {
            Text_Id.text = string.Format("ID:{0}", model.playerId);
            id = model.playerId;
        }
        if (Text_Power)
        {
            Text_Power.text = string.Format("{0}",model.fight);
        }
        if (Text_Fire)
        {
            Text_Fire.text = string.Format("{0}", model.fire);
        }
        if (Button_AddFriend)
        {
            // AddListener adds to any existing listeners, so each further Init on the same row
            // adds one more call per click.
            Button_AddFriend.onClick.AddListener(() => { OnClick_ApplyToFriend(); });
        }
    }

    public void OnClick_ApplyToFriend()
    {

        // Ids outside 1..999,999,999 show an error tip and send nothing.
        if (id >= 1000000000 || id <=0)
        {
            CommonToolPageManager.Instance.Current_Tips = "添加的好友不存在";
            CommonToolPageManager.Instance. OpenToolPageWithName("SimpleErrorTipsPage", true);

            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
            return;
        }
        // Registered before sending, so a response raised during SendMakeGameFriendApply is still
        // handled.
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);



        ResultActionModel result = Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApply(id);
        if (!result.IsSuccess)
        {

            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        }
    }
    private void ActionApplyTest(object Result)
    {
        // Unregisters first so each registration handles one response, then shows a success tip or
        // the returned error.
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        ResultActionModel result = Result as ResultActionModel;

        if (result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "申请成功！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);


        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }


    }
}
