// The reward for downloading all resources (SPA): its items and whether the player took it, from the login data and the take reply.
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

public class SPARewardBll : Singleton<SPARewardBll>
{
    /// <summary>
    /// One key serves both for the reply handler and for passing the result on through
    /// ProcessHandler.
    /// </summary>
    public readonly string GetSPAReward = "GetSPAReward";

    public List<CommonItemModel> RewardList { get; private set; }

    public bool IsTaked { get; private set; }

    /// <summary>
    /// Replaces RewardList with one CommonItemModel per element of the mat array, e.g. three
    /// elements give three items; isTake sets IsTaked.
    /// </summary>
    public void InitData(ISFSObject sfsObj)
    {
        IsTaked = sfsObj.GetBool("isTake");
        RewardList = new List<CommonItemModel>();
        ISFSArray items = sfsObj.GetSFSArray("mat");
        for (int i = 0; i < items.Size(); i++)
        {
            RewardList.Add(new CommonItemModel(items.GetSFSObject(i)));
        }
    }

    /// <summary>
    /// Already taken fails at once without a request; otherwise the handler is registered before
    /// sending, and IsSuccess true only means the request went out.
    /// </summary>
    public ResultActionModel RequestGetSPAReward()
    {
        ResultActionModel result = new ResultActionModel();
        if (IsTaked)
        {
            result.IsSuccess = false;
            return result;
        }
        NetSupplement.RegisterHandler(GetSPAReward, HandleGetSPAReward);
        NetMessageHandle.Instance.RequestGetSPAReward();
        result.IsSuccess = true;
        return result;
    }

    private void HandleGetSPAReward(object parameter)
    {
        // Unregistering first makes each request get a single callback.
        NetSupplement.UnregisterHandler(GetSPAReward, HandleGetSPAReward);
        ISFSObject sfsObj = parameter as ISFSObject;
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = sfsObj.GetBool("success");
        if (result.IsSuccess)
        {
            // Only a successful reply marks the reward taken; a failure keeps errCode and leaves
            // IsTaked unchanged.
            IsTaked = true;
        }
        else
        {
            result.ErrorCode = sfsObj.GetInt("errCode");
        }
        ProcessHandler(GetSPAReward, result);
    }
}
