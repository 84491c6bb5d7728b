using UnityEngine;
namespace MelvaLio.Game.DataAnalytics
{
    /// <summary>
    /// Every method here has an empty body, so calls keep no state and have no effect. Callers may
    /// invoke them in any order or repeatedly.
    /// </summary>
    public static class GameAnalytics
    {
        /// <summary>
        /// OnStart and OnEnd hold no state, so calling one without the other changes nothing.
        /// </summary>
        public static void OnStart()
        {
        }

        public static void OnEnd()
        {
        }

        public static void Start()
        {
        }

        /// <summary>
        /// 设置账户信息
        /// </summary>
        public static void SetAccount(string accountId)
        {
        }

        /// <summary>
        /// 设置账户类型
        /// </summary>
        public static void SetAccountType(int accountType)
        {
        }

        /// <summary>
        /// 设置游戏角色名字
        /// </summary>
        public static void SetAccountName(string accountName)
        {
        }

        /// <summary>
        /// 设置游戏角色等级
        /// </summary>
        public static void SetLevel(int level)
        {
        }

        public static void SetGender(int gender)
        {
        }

        public static void SetAge(int age)
        {
        }

        public static void SetGameServer(string gameServer)
        {
        }

        /// <summary>
        /// 生成处于不同状态的充值订单
        /// 特别注意：
        /// 1、应该配置游戏中的充值套餐ID并唯一。 如这个id为前缀，拼上玩家角色ID，时间等，以保证属于该角色的订单ID唯一。
        /// 2、iapName可以以Json格式传过来， 也可以直接是商品名字符串。
        /// 3、currencytype单位: GB : 英镑 ,RMB ：人民币, USD : 美元 等 
        /// </summary>
        /// <param name="orderId">充值订单ID</param>
        /// <param name="iapId">充值套餐ID或者商品名(以Json格式传过来)</param>
        /// <param name="currencyAmount">充值的实际金额</param>
        /// <param name="currencyType">货币单位</param>
        /// <param name="virtualCurrencyAmount">实际金额转换为虚拟货币的金额(没设置按默认比例1:1转换)</param>
        /// <param name="paymentType">充值类型（Alipay、WeChat、WeChatQRCode、AndroidAli、Android91）</param>
        public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
        {
        }

        /// <summary>
        /// 输入充值订单ID。表示充值成功
        /// </summary>
        /// <param name="orderId">充值订单</param>
        public static void OnChargeSuccess(string orderId)
        {
        }

        /// <summary>
        /// 当玩家获得虚拟币时调用该接口， 包括游戏中通过玩法或者道具等获得虚拟货币的情况。
        /// </summary>
        public static void OnReward(double virtualCurrencyAmount, string reason)
        {
        }

        /// <summary>
        /// 玩家购买虚拟币买道具时， 统计道具购买数和总虚拟币消耗数。
        /// </summary>
        public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
        {
        }

        /// <summary>
        /// 当用户使用道具时调用该接口， 统计道具的使用数。
        /// </summary>
        public static void OnUse(string item, int itemNumber)
        {
        }

        /// <summary>
        /// 开始关卡或者任务时调用
        /// </summary>
        public static void OnBegin(string missionId)
        {
        }

        /// <summary>
        /// 完成关卡或者任务时调用
        /// </summary>
        public static void OnCompleted(string missionId)
        {
        }

        /// <summary>
        /// 关卡或者任务失败时调用
        /// </summary>
        public static void OnFailed(string missionId, string cause)
        {
        }
    }
}
