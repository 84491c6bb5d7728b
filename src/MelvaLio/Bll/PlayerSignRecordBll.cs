// The player's daily sign-in and accumulated sign-in rewards, from the login data, the refresh replies, the sign-in reply and the take reply.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PlayerSignRecordBll : Singleton<PlayerSignRecordBll>
    {
        //领取累计签到材料的结果通知
        public readonly string ServerHandleAccumulateSignResult = "ServerHandleAccumulateSignResult";
        //每日签到的结果通知
        public readonly string ServerHandleEveryDaySignResult = "ServerHandleEveryDaySignResult";

        /// <summary>
        /// Sorted after each refresh, so lookups by day count search the ordered list.
        /// </summary>
        private List<AccumulateSignModel> accumulateSignList = new List<AccumulateSignModel>();

        //每日签到的每一天
        public List<EveryDaySignModel> EveryDaySignList { get; private set; } = new List<EveryDaySignModel>();

        private EveryDaySignModel signingDay;

        private AccumulateSignModel takingSign;

        //今天是否已签到
        public bool TodayIsSignIn { get; private set; }

        //累计签到天数
        public int PlayerAccumulateSignNum { get; private set; }

        /// <summary>
        /// Registers the refresh handlers for both sign lists. Unregistering first keeps one
        /// registration when Start runs again.
        /// </summary>
        public override void Start()
        {
            NetSupplement.UnregisterHandler("HandlerGetEveryDaySign", HandleRefreshEveryDaySign);
            NetSupplement.RegisterHandler("HandlerGetEveryDaySign", HandleRefreshEveryDaySign);
            NetSupplement.UnregisterHandler("HandlerGetAccumulateSign", HandleRefreshAccumulateSign);
            NetSupplement.RegisterHandler("HandlerGetAccumulateSign", HandleRefreshAccumulateSign);
        }

        /// <summary>
        /// Used directly for the login data and through HandleRefreshEveryDaySign for refresh
        /// replies. Each call clears the list and rebuilds it from the array.
        /// </summary>
        public void HandlerGetEveryDaySign(ISFSObject sfsObj)
        {
            TodayIsSignIn = sfsObj.GetBool("todaySign");
            EveryDaySignList.Clear();
            ISFSArray everyArray = sfsObj.GetSFSArray("every");
            for (int i = 0; i < everyArray.Size(); i++)
            {
                EveryDaySignList.Add(new EveryDaySignModel(everyArray.GetSFSObject(i)));
            }
            // Sorting uses the model's own ordering, and PlayerEveryDaySignIn depends on it to
            // pick the next unsigned day.
            EveryDaySignList.Sort();
        }

        public void HandlerGetAccumulateSign(ISFSObject sfsObj)
        {
            accumulateSignList.Clear();
            ISFSArray accuArray = sfsObj.GetSFSArray("accu");
            for (int i = 0; i < accuArray.Size(); i++)
            {
                accumulateSignList.Add(new AccumulateSignModel(accuArray.GetSFSObject(i)));
            }
            accumulateSignList.Sort();
            // The accumulated day count decides which accumulate rewards can be taken.
            PlayerAccumulateSignNum = sfsObj.GetInt("signNum");
        }

        private void HandleRefreshEveryDaySign(object parameter)
        {
            HandlerGetEveryDaySign(parameter as ISFSObject);
        }

        private void HandleRefreshAccumulateSign(object parameter)
        {
            HandlerGetAccumulateSign(parameter as ISFSObject);
        }

        /// <summary>
        /// 领取累计签到的材料，结果由ServerHandleAccumulateSignResult通知(bool)
        /// </summary>
        public ResultActionModel PlayerTakeAccumulateSignMaterial(int days)
        {
            // The checks run in order: the reward for that day count exists, it is not already
            // taken, and the player has signed in at least that many days. For example, days 7
            // with 5 signed days returns the not-enough code.
            AccumulateSignModel sign = accumulateSignList.Find(model => model.AccumlateDays == days);
            if (sign == null)
            {
                return new ResultActionModel(LocalizetionKeyConstant.DontFindAccumulateSignData);
            }
            if (sign.PlayerIsSign)
            {
                return new ResultActionModel(LocalizetionKeyConstant.AccumulateSignMaterialIsTake);
            }
            if (days > PlayerAccumulateSignNum)
            {
                return new ResultActionModel(LocalizetionKeyConstant.EveryDaysSignNumIsNotEnough);
            }
            // Kept until the reply so the handler knows which reward to mark and grant.
            takingSign = sign;
            NetSupplement.RegisterHandler("AccumulateSignServerResponse", HandleTakeAccumulateSign);
            NetMessageHandle.Instance.RequestPlayerGetAccumulativeSignInMaterials(days);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        private void HandleTakeAccumulateSign(object parameter)
        {
            // The handler removes itself after one reply.
            NetSupplement.UnregisterHandler("AccumulateSignServerResponse", HandleTakeAccumulateSign);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
                // On success the reward is marked taken. Every material in its reward dictionary,
                // grouped by material type and then id, goes to PlayerData with its count.
                takingSign.SetIsSign();
                foreach (KeyValuePair<MaterialsTypeEnum, Dictionary<int, int>> mat in takingSign.RewardMaterialDic)
                {
                    foreach (KeyValuePair<int, int> item in mat.Value)
                    {
                        Parameters param = new Parameters();
                        param.PutInt("matType", (int)mat.Key);
                        param.PutInt("matId", item.Key);
                        param.PutInt("matCount", item.Value);
                        Singleton<PlayerData>.Instance.AddMaterial(param);
                    }
                }
            }
            // Listeners get the success flag whether or not anything was granted.
            ProcessHandler(ServerHandleAccumulateSignResult, success);
        }

        /// <summary>
        /// 每日签到(签下一个未签的天)，结果由ServerHandleEveryDaySignResult通知(bool)
        /// </summary>
        public ResultActionModel PlayerEveryDaySignIn()
        {
            // Only one sign-in per day; TodayIsSignIn comes from the server list or from the last
            // successful reply.
            if (TodayIsSignIn)
            {
                return new ResultActionModel(LocalizetionKeyConstant.PlayerTodayIsSign);
            }
            // Picks the first unsigned day in sorted order, and no such day returns an error code.
            signingDay = EveryDaySignList.Find(model => !model.PlayerIsSign);
            if (signingDay == null)
            {
                return new ResultActionModel(LocalizetionKeyConstant.DontFindEveryDaySignData);
            }
            NetSupplement.RegisterHandler("HandleEveryDaySign", HandleEveryDaySign);
            NetMessageHandle.Instance.RequestPlayerEveryDaySignIn();
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        private void HandleEveryDaySign(object parameter)
        {
            // The handler removes itself after one reply.
            NetSupplement.UnregisterHandler("HandleEveryDaySign", HandleEveryDaySign);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
                // Marks the day and today as signed before granting, so a second call in the same
                // session is refused.
                signingDay.SetSign();
                TodayIsSignIn = true;
                Parameters param = new Parameters();
                param.PutInt("matType", (int)signingDay.MaterialType);
                param.PutInt("matId", signingDay.MaterialId);
                param.PutInt("matCount", signingDay.MaterialNum);
                //达到vip等级的玩家得到倍数
                bool vipMultiple = signingDay.VipLevel != 0 && Singleton<PlayerData>.Instance.UserVipLevel >= signingDay.VipLevel;
                // The multiplier applies only when the day has a non-zero VIP level and the
                // player's VIP level reaches it. For example, day level 3 with player level 4 uses
                // VipMultiple; day level 0 always uses 1.
                Singleton<PlayerData>.Instance.AddMaterial(param, vipMultiple ? signingDay.VipMultiple : 1);
            }
            // Listeners get only the success flag.
            ProcessHandler(ServerHandleEveryDaySignResult, success);
        }
    }
}
