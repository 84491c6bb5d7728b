/*
 * Drives the rename page. The player's info is cached on load. When the page opens, the input is
 * filled with the current nickname and the rename cost is shown. A confirm runs local checks
 * before asking PlayerNickNameBll to change the name. The server's answer comes back through a
 * handler that is registered only after the local request succeeds, and that handler unregisters
 * itself on its first call. Errors and confirmations all go out through the shared tips text and
 * the SimpleErrorTipsPage.
 */
using System.Text.RegularExpressions;
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.Model;
using MelvaLio;

using MelvaLio.Base.Utils;


public class ChangePlayerNameControl : BasicPageControl
{
	public InputField InputName;
	public Text TextName;
	public Text TextCost;
	public Image Image_Photo;

    /// <summary>
    /// Set in OnLoad. SetPageActive reads its NickName, so OnLoad must have run before the page is
    /// shown.
    /// </summary>
    private PlayerGameDataInfoModel playerMessage;

	public override void OnLoad()
    {
        playerMessage = PlayerGameDataInfoBll.GetPlayerInfo();
		
        if (Image_Photo)
        {
            Image_Photo.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(playerMessage.SkinId));
        }
        base.OnLoad();
    }

    void Start()
    {
        if (!Loaded)
        {
            OnLoad();
        }
    }
		
    public override void SetPageActive()
    {
		InputName.text = string.Format("{0}",playerMessage.NickName);
        UpdateUI();

		base.SetPageActive();
	}

	public override void SetPageDeactive()
	{
        // Returns early when the page is already hidden, so a second call neither clears the page
        // name nor closes the page again.
        if (!PageObj.gameObject.activeSelf)
        {
            return;
        }
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("ChangePlayerNamePage");
	}

    private void UpdateUI()
    {
        TextCost.text = Singleton<PlayerNickNameBll>.Instance.GetModifyNameCost().ToString();
    }



    public void OnClick_CloseItself()
    {
        GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        // Calls the base directly, so unlike SetPageDeactive it neither clears CurrentPageName nor
        // asks the manager to close the page.
        base.SetPageDeactive();
    }

    //随机名字
    public void Onclick_GetRandomName()
    {
        GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        InputName.text = string.Format("{0}", Singleton<PlayerNickNameBll>.Instance.GetRandomNickName());
        // A random name that is empty or longer than seven characters is discarded and another is
        // drawn by recursing, so the field only keeps names of one to seven characters.
        if (string.IsNullOrEmpty(InputName.text) || InputName.text.ToString().Length < 1 || InputName.text.ToString().Length > 7)
        {
            Onclick_GetRandomName();
        }
    }

    //确定名字
    public void Onclick_Sure()
    {
        // Accepts only the middle dot, ASCII letters, digits and CJK ideographs U+4E00 to U+9FA5.
        // The + makes empty input fail here too, so an empty field gets the illegal-character tip.
        string expression = "^[·A-Za-z0-9一-龥]+$";
        Regex r = new Regex(expression);
        if (!r.IsMatch(InputName.text))
        {
            CommonToolPageManager.Instance.Current_Tips = "名字有非法字符";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        // Length counts UTF-16 characters, so an eight-character name such as abcdefgh is rejected
        // while a seven-character one passes.
        if (InputName.text.ToString().Length > 7)
        {
            CommonToolPageManager.Instance.Current_Tips = "名字长度超过七个字";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
		// Compares with PlayerData's current name rather than the cached playerMessage. An
		// unchanged name shows the tip and also closes the page.
		if (InputName.text == Singleton<PlayerData>.Instance.BaseData.NickName)
		{
			CommonToolPageManager.Instance.Current_Tips = "新名字与旧名字相同";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            SetPageDeactive();
			return;
		}
        GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);

		var results = Singleton<PlayerNickNameBll>.Instance.ModifyNickName(InputName.text, 2);

		if (!results.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = results.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
			return;
		}

		// The handler is hooked only after the local request succeeded, so a locally rejected
		// rename leaves nothing registered.
		Singleton<PlayerNickNameBll>.Instance.RegisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifyNickNameResult, ServerReturnModifyNickNameResult);
    }

	public void ServerReturnModifyNickNameResult(object paramters)
	{
		// Unregisters first, so each registration handles one server reply.
		Singleton<PlayerNickNameBll>.Instance.UnregisterHandler(Singleton<PlayerNickNameBll>.Instance.ServerReturnModifyNickNameResult, ServerReturnModifyNickNameResult);
		ResultActionModel result = paramters as ResultActionModel;
		if (result.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = "改名成功！";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
			// Refreshes the cost label, which is read again from PlayerNickNameBll, and tells the
			// MessageControl page to reload its data.
			UpdateUI();
			GameObject.Find("MessageControl").GetComponent<MessagePageControl>().UpdataData();

		}
		else
		{
			CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
		}
	}	
}
