// The seven-day (total login) activity: each day's reward and state, from the activity reply and the reward reply (asked for the first day not taken).
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PlayerTotalLoginActivityBll : Singleton<PlayerTotalLoginActivityBll>
    {
        //登录天数数据返回
        public readonly string TakeDataReturn = "TakeDataReturn";
        //领取奖励返回
        public readonly string TakeDataRewardReturn = "TakeDataRewardReturn";

        private const string HandlerGetTotalLoginDays = "HandlerGetTotalLoginDays";
        private const string HandlerGetTotalLoginDaysReward = "HandlerGetTotalLoginDaysReward";

        /// <summary>
        /// Stays null until the first successful activity reply. Null marks the data as not
        /// fetched.
        /// </summary>
        private List<TotalLoginModel> totalLoginList;

        //活动时间
        public string sevenrole;

        //今天是否已领取
        public bool TodayIsTakeIn { get; private set; }

        /// <summary>
        /// Unregistering before registering keeps a single handler for each reply name.
        /// </summary>
        public override void Start()
        {
            NetSupplement.UnregisterHandler(HandlerGetTotalLoginDays, HandleTotalLoginDays);
            NetSupplement.RegisterHandler(HandlerGetTotalLoginDays, HandleTotalLoginDays);
            NetSupplement.UnregisterHandler(HandlerGetTotalLoginDaysReward, HandleTotalLoginDaysReward);
            NetSupplement.RegisterHandler(HandlerGetTotalLoginDaysReward, HandleTotalLoginDaysReward);
        }

        /// <summary>
        /// 七天的登录奖励,未取到时向服务器请求并返回null
        /// </summary>
        public List<TotalLoginModel> GetTotalLoginDaysTakeList()
        {
            // The first call registers the handlers and asks the server, then returns null. The
            // page has to wait for TakeDataReturn and ask again.
            if (totalLoginList == null)
            {
                Start();
                NetMessageHandle.Instance.RequestPlayerTotalLoginActivity();
            }
            return totalLoginList;
        }

        /// <summary>
        /// 领取第一个未领取的天的奖励,结果由TakeDataRewardReturn通知(bool)
        /// </summary>
        public void TakeTotalLoginReward()
        {
            // A list that was never fetched, or one where every day is taken, sends nothing.
            TotalLoginModel day = totalLoginList == null ? null : totalLoginList.Find(model => !model.IsTake);
            if (day == null)
            {
                return;
            }
            // Asks for the chosen day only; local state changes when the reply arrives.
            NetMessageHandle.Instance.RequestPlayerTotalLoginActivityReward(day.Days);
        }

        private void HandleTotalLoginDays(object parameter)
        {
            ISFSObject response = parameter as ISFSObject;
            bool success = response.GetBool("success");
            if (success)
            {
                // The list is replaced only on a successful reply, so a failed refresh keeps the
                // previous data.
                totalLoginList = new List<TotalLoginModel>();
                ISFSArray days = response.GetSFSArray("tla");
                for (int i = 0; i < days.Size(); i++)
                {
                    totalLoginList.Add(new TotalLoginModel(days.GetSFSObject(i)));
                }
                totalLoginList.Sort();
                TodayIsTakeIn = response.GetBool("todayTake");
                sevenrole = response.GetUtfString("time");
            }
            ProcessHandler(TakeDataReturn, success);
        }

        private void HandleTotalLoginDaysReward(object parameter)
        {
            ISFSObject response = parameter as ISFSObject;
            bool success = response.GetBool("success");
            TotalLoginModel day = null;
            if (success)
            {
                // Finds the day by the day number in the reply and moves its items into storage.
                day = totalLoginList.Find(model => model.Days == response.GetInt("day"));
                Singleton<PlayerData>.Instance.AddItemListToStorage(day.ItemList);
                TodayIsTakeIn = true;
            }
            // the page marks the first day not yet taken, so the day is set taken after it is told
            ProcessHandler(TakeDataRewardReturn, success);
            if (day != null)
            {
                // A failed reply leaves every day untouched.
                day.SetTake();
            }
        }
    }
}
