// The player's daily sign-in and accumulated sign-in rewards, from the login data, the refresh replies and the take reply.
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

        private List<AccumulateSignModel> accumulateSignList = new List<AccumulateSignModel>();

        private AccumulateSignModel takingSign;

        //今天是否已签到
        public bool TodayIsSignIn { get; private set; }

        //累计签到天数
        public int PlayerAccumulateSignNum { get; private set; }

        public override void Start()
        {
            NetSupplement.UnregisterHandler("HandlerGetEveryDaySign", HandleRefreshEveryDaySign);
            NetSupplement.RegisterHandler("HandlerGetEveryDaySign", HandleRefreshEveryDaySign);
            NetSupplement.UnregisterHandler("HandlerGetAccumulateSign", HandleRefreshAccumulateSign);
            NetSupplement.RegisterHandler("HandlerGetAccumulateSign", HandleRefreshAccumulateSign);
        }

        public void HandlerGetEveryDaySign(ISFSObject sfsObj)
        {
            TodayIsSignIn = sfsObj.GetBool("todaySign");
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
            takingSign = sign;
            NetSupplement.RegisterHandler("AccumulateSignServerResponse", HandleTakeAccumulateSign);
            NetMessageHandle.Instance.RequestPlayerGetAccumulativeSignInMaterials(days);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        private void HandleTakeAccumulateSign(object parameter)
        {
            NetSupplement.UnregisterHandler("AccumulateSignServerResponse", HandleTakeAccumulateSign);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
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
            ProcessHandler(ServerHandleAccumulateSignResult, success);
        }
    }
}
