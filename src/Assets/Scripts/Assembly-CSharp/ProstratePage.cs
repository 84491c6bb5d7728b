/*
 * Shows and claims the contribution reward built up from being saluted. Activation asks for the
 * count, and its callback shows that count times 500. The get button asks for the reward, and its
 * callback closes the page on success. Each request registers its callback before sending, and the
 * callback removes it again.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine.UI;

public class ProstratePage : BasicPageControl
{
    private int RewardCount;
    public Text RewardText;
    public override void SetPageActive()
    {
        base.SetPageActive();
        SandRequestGetAccumulateSalutedRewardCount();
    }
  
    public void OnClick_Get_Button()
    {
        SandRequestGetAccumulateSalutedReward();
    }
    public void OnClick_No_Button()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }


    //查询被膜拜数量
    public void SandRequestGetAccumulateSalutedRewardCount()
    {
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.GetAccSalutedRewardCount, ActionRequestGetAccumulateSalutedRewardCount);
        LegionSystemManager.Instance.RequestGetAccumulateSalutedRewardCount();
    }
    public void ActionRequestGetAccumulateSalutedRewardCount(object Result)
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.GetAccSalutedRewardCount, ActionRequestGetAccumulateSalutedRewardCount);
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess == true)
        {
            //查询被膜拜数量
            RewardCount = LegionSystemManager.Instance.SalutedAccRewardCount * 500;//500贡献度
            RewardText.text = RewardCount.ToString();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

    }
    //获取贡献奖励
    public void SandRequestGetAccumulateSalutedReward()
    {
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.GetAccSalutedReward, ActionRequestGetAccumulateSalutedReward);
        // This request also returns a result straight away. A failure there shows its message at
        // once, while the registered callback handles the later reply.
        ResultActionModel result = LegionSystemManager.Instance.RequestGetAccumulateSalutedReward();
        if (result.IsSuccess == false)
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    public void ActionRequestGetAccumulateSalutedReward(object Result)
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.GetAccSalutedReward, ActionRequestGetAccumulateSalutedReward);
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess == true)
        {
            CommonToolPageManager.Instance.Current_Tips = "领取成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // Success closes the page; failure leaves it open with the message.
            SetPageDeactive();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

    }
}
