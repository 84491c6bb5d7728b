/*
 * Handles the redeem-key page. OnClick_Confirm rejects blank input, registers ActionExchange for
 * the exchange result on RedeemKeyBll and then requests the key. ActionExchange unregisters
 * itself, shows a success or localized error tip and closes the page. waitResponse blocks repeated
 * submissions while a request is pending.
 */
using UnityEngine;

public class KeyPageControl : BasicPageControl
{
    public UnityEngine.UI.Text inputText;
    /// <summary>
    /// Set when a key is sent, and cleared on an immediate failure or when ActionExchange runs.
    /// </summary>
    private bool waitResponse;

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Returns early if the page is already hidden, so ExchangePage is not closed a second time
        // when several paths call this.
        if (PageObj.gameObject.activeSelf == false)
        {
            return;
        }

        base.SetPageDeactive();

        CommonToolPageManager.Instance.CloseCurrentPage("ExchangePage");
    }

    public void OnClick_Confirm()
    {
        if (waitResponse)
            return;

        var key = inputText.text;
        // Whitespace-only input counts as empty and only shows the prompt tip; nothing is sent.
        if (key.Trim() == string.Empty)
        {
            CommonToolPageManager.Instance.Current_Tips = "请输入兑换码";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // The handler is registered before the request, so a reply that arrives during
        // GetActiveKeyItem is still caught.
        MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.RedeemKeyBll>.Instance.RegisterHandler(MelvaLio.Bll.RedeemKeyBll.Instance.GetRedeemKeyExchangeItem, ActionExchange);
        waitResponse = true;
        var res = MelvaLio.Bll.RedeemKeyBll.Instance.GetActiveKeyItem(key);
        // An immediate failure shows the returned message and closes the page without waiting for
        // a callback.
        if (!res.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = res.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            waitResponse = false;
            SetPageDeactive();
        }
    }

    void ActionExchange(object Result)
    {
        // Unregistering first means each registration handles one reply.
        MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.RedeemKeyBll>.Instance.UnregisterHandler(MelvaLio.Bll.RedeemKeyBll.Instance.GetRedeemKeyExchangeItem, ActionExchange);
        var result = Result as MelvaLio.Model.ResultActionModel;
        if (result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "兑换成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            waitResponse = false;
            SetPageDeactive();

            // On success the item display page opens after this page has closed.
            CommonToolPageManager.Instance.OpenToolPageWithName("ShowRedeemItemPage", true);
        }
        else
        {
            // A failed result's ErrorCode is turned into tip text through LocalizationBll.
            CommonToolPageManager.Instance.Current_Tips = MelvaLio.Bll.LocalizationBll.Instance.GetContentByCode(result.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            waitResponse = false;
            SetPageDeactive();
        }
    }
}
