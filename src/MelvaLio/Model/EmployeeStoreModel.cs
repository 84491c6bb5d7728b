/*
 * Wraps one mercenary offer from the store, reading it from a SmartFox object in the constructor.
 * Besides price and discount it keeps the buy limits per refresh period, turns the server's
 * refresh start and day-difference values into local times, and computes the mercenary's stats at
 * its purchase level and star level once, at construction. The base mercenary info is looked up by
 * id on each read.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

namespace MelvaLio.Model
{
    public class EmployeeStoreModel
    {
        public EmployeeStoreModel(ISFSObject sfsObj)
        {
            EmployeeId = sfsObj.GetInt("empId");
            BuyInitLevel = sfsObj.GetInt("blevel");
            BuyInitStarLevel = (StarLevelEnum)sfsObj.GetInt("bslevel");
            ResourceId = (ResourceTypeEnum)sfsObj.GetInt("resourceId");
            Price = sfsObj.GetInt("price");
            Discount = sfsObj.GetDouble("discount");
            RefreshDays = sfsObj.GetInt("reDays");
            PrePeriodCanBuyNum = sfsObj.GetInt("canbuyNum");
            long refreshBeginDate = sfsObj.GetLong("reBTime");
            // A zero or negative start value leaves RefreshBeginTime null, so readers must check
            // HasValue before using it.
            if (refreshBeginDate > 0)
            {
                RefreshBeginTime = DateTimeUtils.GetJavalLongTimeToDateTime(refreshBeginDate);
            }
            RefreshDayDiff = sfsObj.GetInt("day");
            if (RefreshDayDiff > 0)
            {
                // The next refresh is measured from the local clock at construction time: a
                // difference of 3 gives now plus three days; zero or less leaves NextRefreshTime
                // null.
                NextRefreshTime = System.DateTime.Now.AddDays(RefreshDayDiff);
            }
            PlayerBuyNum = sfsObj.GetInt("buyNum");
            // Stats are computed once here from the purchase level and star level, with 0 passed
            // as the third argument, so later changes to those values do not update
            // EmployeePropDic.
            EmployeePropDic = EmployeePropBll.Instance.GetEmployeeProp(EmployeeId, BuyInitLevel, 0, BuyInitStarLevel);
        }

        //佣兵ID
        public int EmployeeId { get; private set; }
        //佣兵基础信息
        public EmployeePropModel EmployeeBaseInfo
        {
            get
            {
                return EmployeePropBll.Instance.GetEmployeePropModel(EmployeeId);
            }
        }
        //佣兵购买后的初始等级
        public int BuyInitLevel { get; private set; }
        //佣兵购买后的初始星级
        public StarLevelEnum BuyInitStarLevel { get; private set; }
        //佣兵购买后的计算属性
        public Dictionary<string, double> EmployeePropDic { get; private set; }
        //货币类型
        public ResourceTypeEnum ResourceId { get; private set; }
        //原价
        public int Price { get; private set; }
        //折扣
        public double Discount { get; private set; }
        //实际价格
        public int RealCost
        {
            get
            {
                // Truncates like the consumable offer: price 250 with discount 0.5 gives exactly
                // 125.
                return (int)(Price * Discount);
            }
        }
        //刷新天数
        public int RefreshDays { get; private set; } 
        //每个刷新周期可购买次数
        public int PrePeriodCanBuyNum { get; private set; }
        //刷新时间
        public System.DateTime? RefreshBeginTime { get; private set; }
        //刷新天数差
        public int RefreshDayDiff { get; private set; }
        //下次刷新时间
        public System.DateTime? NextRefreshTime { get; private set; }
        //当前已购买次数
        public int PlayerBuyNum { get; set; }
    }
}
