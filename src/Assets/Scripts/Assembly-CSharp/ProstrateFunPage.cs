/*
 * Lets a player salute a legion member in one of three ways. SetProstrateId stores the target's
 * player id and clears the chosen way. Each of the three buttons records its way as 1, 2 or 3 and
 * sends that same number as the salute type. The reply callback shows a success tip or the
 * server's error, and the close button shuts the LegionOtherPage tool page.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class ProstrateFunPage : BasicPageControl
{
    private int m_ProstrateId;//膜拜对象Id
    private int ProstrateIndex;//膜拜按钮索引
    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public void SetProstrateId(LegionMemberModel model)
    {
        // 0 means no way has been chosen yet; Prostrate shows a choose-a-way tip for it.
        ProstrateIndex = 0;
        this.m_ProstrateId = model.playerId;
    }
    public void OnClick_FreeProstrate()
    {
        ProstrateIndex = 1;
        SandRequestSalute(m_ProstrateId, 1);
    }
    public void OnClick_GoldProstrate()
    {
        ProstrateIndex = 2;
        SandRequestSalute(m_ProstrateId, 2);
    }
    public void OnClick_DiamonProstrate()
    {
        ProstrateIndex = 3;
        SandRequestSalute(m_ProstrateId, 3);
    }
    private void Prostrate()
    {
        // Cases 1–3 do nothing. Only an unset or other index shows the choose-a-way tip.
        switch (ProstrateIndex)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            default:
                CommonToolPageManager.Instance.Current_Tips = "请选择膜拜方式？";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
                break;
        }

    }
    public void OnClick_Desk()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }
    //请求膜拜方式
    public void SandRequestSalute(int worshipID, int type)
    {
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.Salute, ActionRequestSalute);
        LegionSystemManager.Instance.RequestSalute(worshipID, type);
    }
    public void ActionRequestSalute(object Result)
    {
        // Unregistered first, so each request gets one callback.
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.Salute, ActionRequestSalute);
        // 膜拜信息返回
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess == true)
        {
            Prostrate();
            CommonToolPageManager.Instance.Current_Tips = "膜拜成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
}
