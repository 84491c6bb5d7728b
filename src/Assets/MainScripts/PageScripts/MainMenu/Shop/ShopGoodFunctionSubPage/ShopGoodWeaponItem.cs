/*
 * Shows one weapon offer in the shop list. InitData takes a store record and hides the cell if its
 * per-period purchase limit is used up. Otherwise it fills the fields inherited from
 * ShopGoodBasicItem (name, sale type, price, limits, icon) and the weapon's stats, each as a
 * current and a full-level value. Clicking opens the detail page through values left on
 * UICommonPageData. Buying registers a network handler, calls WeaponStoreBll, then refreshes
 * either this cell's remaining count or the whole shop control; the server's BuyShopWeapon reply
 * then records spending statistics and opens the success or error page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Bll;
using MelvaLio.Scripts.NetScript;

public class ShopGoodWeaponItem : ShopGoodBasicItem
{

    [Serializable]
    public class UIShopGoodWeaponItem
    {
        public Text Text_Power;
        public Text Text_Grade;
        public Text Text_Type;
        public Image Image_Quality;

        public Text Text_Damage;
        public Text Text_Damage_Top;
        public Text Text_Penetrate;
        public Text Text_Penetrate_Top;
        public Text Text_CriticalProbably;
        public Text Text_CriticalProbably_Top;
        public Text Text_RateOfFire;
        public Text Text_RateOfFire_Top;

        public Text Text_ClipSize;
        public Text Text_ClipSize_Top;
        public Text Text_ReloadTime;
        public Text Text_ReloadTime_Top;
        public Text Text_Precision;
        public Text Text_Precision_Top;

        public Text Text_Recoil;
        public Text Text_Recoil_Top;

        public Text Text_Fire;
        public Text Text_Fire_Top;

        public Image Image_WeaponType;
        public Slider Slider_StarRate_Now;
        public Slider Slider_StarRate_Top;
    }

    public UIShopGoodWeaponItem uiShopGoodWeaponItem;

    /// <summary>
    /// Store record from the last InitData. The click, buy and UpdateData paths all read it, so
    /// InitData must run before any of them.
    /// </summary>
    private WeaponStoreModel currentStoreWeapon;

    /// <summary>
    /// Local count of purchases this period. It starts from the record's PlayerBuyNum and
    /// UpdateData raises it after each buy.
    /// </summary>
    private int buyNumber;

    /// <summary>
    /// Chooses how a successful purchase refreshes. False updates only this cell; true asks the
    /// Shop_Control object to reload the weapon by goods id.
    /// </summary>
    public bool IsShowDetail;

    public int WeaponId;
    public int GoodsId;

    /// <summary>
    /// Optional second cell that shows full details; it is used for hire offers, see the DepthInfo
    /// switch in InitData.
    /// </summary>
    public ShopGoodWeaponItem MaxGoodsWeaponItem;

    public GameObject DepthInfo;

    /// <summary>
    /// 界面中初始化方法
    /// </summary>
    /// <param name="storeWeapon"></param>
    public void InitData(WeaponStoreModel storeWeapon)
    {
        currentStoreWeapon = storeWeapon;
        WeaponId = currentStoreWeapon.WeaponId;
        GoodsId = currentStoreWeapon.GoodsId;     

        buyNumber = currentStoreWeapon.PlayerBuyNum;
        // A limit of 0 means unlimited and never hides the cell. Otherwise a player who has bought
        // the limit, e.g. 3 of 3, gets the cell hidden, and the rest of the setup is skipped,
        // base.InitData included.
        if (currentStoreWeapon.PrePeriodCanBuyNum!=0 && buyNumber == currentStoreWeapon.PrePeriodCanBuyNum)
        {
            gameObject.SetActive(false);
            return;
        }

        base.InitData();

        // Full-level stats feed the "_Top" texts and the store record looked up by goods id feeds
        // the current stats. propDic holds this weapon type's initial values, which several stats
        // are formatted against.
        Dictionary<string, double> fullLevelDataDic = WeaponStoreBll.GetWeaponFullLevelProp(WeaponId);
        WeaponStoreModel storeWeaponData = WeaponStoreBll.GetStroeWeaponInfo(GoodsId);

        Dictionary<string,double> propDic = MelvaLio.Bll.WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic((int)storeWeaponData.WeaponBaseInfo.WeaponType);

        //武器名
        if (uiShopGoodBasicItem.Text_Name)
        {
            // Colour level 1 shows the name in brackets; any other level appends that level's name
            // in parentheses.
            if (storeWeapon.BuyInitColorLevel == 1)
                uiShopGoodBasicItem.Text_Name.text = string.Format("[{0}]", storeWeapon.WeaponBaseInfo.Name);
            else
                uiShopGoodBasicItem.Text_Name.text = string.Format("{0}({1})", storeWeapon.WeaponBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(storeWeapon.BuyInitColorLevel));

        }

        //描述
        if (uiShopGoodBasicItem.Text_Description)
        {         
            uiShopGoodBasicItem.Text_Description.text = storeWeapon.WeaponBaseInfo.Descript;
        }

        //购买类型
        if (uiShopGoodBasicItem.Text_BuyType)
        {
            // Hire offers show the rental length in days; permanent offers hide the timer text.
            if(storeWeapon.SaleType == StoreWeaponBuyType.LimitHire)
            {
                uiShopGoodBasicItem.Text_BuyType.text = "出租";
                if(uiShopGoodBasicItem.Text_UsedTimer)
                {
                    uiShopGoodBasicItem.Text_UsedTimer.gameObject.SetActive(true);
                    uiShopGoodBasicItem.Text_UsedTimer.text = string.Format("{0}天", storeWeapon.HireWeaponUseDays);
                }
            }
            else
            {
                uiShopGoodBasicItem.Text_BuyType.text = "永久";
                if(uiShopGoodBasicItem.Text_UsedTimer)
                {
                    uiShopGoodBasicItem.Text_UsedTimer.gameObject.SetActive(false);
                }
            }
            
        }

        //租赁枪械详情
        if (MaxGoodsWeaponItem)
        {
            // For a hire, the detail cell is turned on and filled with the same record, and this
            // cell's own DepthInfo is hidden. Otherwise the detail cell is hidden and this cell's
            // DepthInfo is shown.
            if (storeWeapon.SaleType == StoreWeaponBuyType.LimitHire)
            {
                MaxGoodsWeaponItem.DepthInfo.SetActive(true);
                MaxGoodsWeaponItem.InitData(storeWeapon);
                if (DepthInfo)
                {
                    DepthInfo.SetActive(false);
                }
            }
            else
            {
                MaxGoodsWeaponItem.DepthInfo.SetActive(false);
                if (DepthInfo)
                {
                    DepthInfo.SetActive(true);
                }
            }
        }

        //货币类型
        if (uiShopGoodBasicItem.Image_MoneyTyp)
        {
            uiShopGoodBasicItem.Image_MoneyTyp.sprite = UICommonUtils.GetCostType((int)storeWeapon.ResourceId);
        }

        //购买价格
        if (uiShopGoodBasicItem.Text_Price)
        {
            uiShopGoodBasicItem.Text_Price.text = storeWeapon.Price.ToString();
        }

        //购买折扣
        if (uiShopGoodBasicItem.Text_Discount)
        {
            uiShopGoodBasicItem.Text_Discount.text = storeWeapon.Discount.ToString();
        }

        // A limit of 0 reads as unlimited. Otherwise the count shows remaining/limit, e.g. a limit
        // of 3 with 1 bought reads "2/3次".
        if (storeWeapon.PrePeriodCanBuyNum == 0)
        {
            if (uiShopGoodBasicItem.Obj_CountLimit)
            {
                uiShopGoodBasicItem.Text_ByTimerRate.text = string.Format("无限制");
            }
        }
        else
            {
                if (uiShopGoodBasicItem.Obj_CountLimit)
                {
                    uiShopGoodBasicItem.Obj_CountLimit.SetActive(true);
                }

                if (uiShopGoodBasicItem.Text_ByTimerRate)
                {
                    uiShopGoodBasicItem.Text_ByTimerRate.text = string.Format("{0}/{1}次", currentStoreWeapon.PrePeriodCanBuyNum - storeWeapon.PlayerBuyNum, storeWeapon.PrePeriodCanBuyNum);
                }
            }

        // A null residue time means the offer has no time limit. Otherwise the remaining time is
        // formatted; if the offer has already expired this cell is hidden, but the text is still
        // written.
        if (storeWeapon.ResidueTime==null)
        {
            if (uiShopGoodBasicItem.Obj_TimerLimit)
            {
                uiShopGoodBasicItem.Text_FreshRemainDay.text = "无限制";
            }
        }
        else
            {
                if (uiShopGoodBasicItem.Obj_TimerLimit)
                {                    
                    uiShopGoodBasicItem.Obj_TimerLimit.SetActive(true);
                }

                if (uiShopGoodBasicItem.Text_FreshRemainDay)
                {
                    
                    bool ifOutTime;
                    string leftTime = string.Format("{0}", UICommonUtils.GetTimerByDateTime((DateTime)storeWeapon.ResidueTime, out ifOutTime));
                    
                    if (ifOutTime)
                    {
                        gameObject.SetActive(false);
                    }

                    uiShopGoodBasicItem.Text_FreshRemainDay.text = string.Format("{0}", leftTime);
                }
            }

        //图片
        if (uiShopGoodBasicItem.Image_Icon)
        {
            uiShopGoodBasicItem.Image_Icon.sprite = UICommonUtils.LoadSprite(storeWeapon.WeaponBaseInfo.Image);
        }

        //评分
        if (uiShopGoodWeaponItem.Text_Power)
        {
            // The rating is the fire power computed from the weapon's full-level stats, the same
            // value later shown in Text_Fire_Top.
            Dictionary<string, double> fullPropDic = MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.GetWeaonFullLevelPropDic(storeWeapon.WeaponId);
            double firePower = MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.CalcWeaponFirePower(fullPropDic);
            uiShopGoodWeaponItem.Text_Power.text = string.Format("{0}", firePower);
        }

        //类型
        if (uiShopGoodWeaponItem.Text_Type)
        {
            uiShopGoodWeaponItem.Text_Type.text = UICommonUtils.GetWeaponTypeNameByType((int)storeWeapon.WeaponBaseInfo.WeaponType); 
        }

        //星级
        if (uiShopGoodWeaponItem.Text_Grade)
        {
            uiShopGoodWeaponItem.Text_Grade.text = storeWeapon.WeaponBaseInfo.StarLevel.ToString();
        }

        //枪械品质
        if (uiShopGoodWeaponItem.Image_Quality)
        {
            uiShopGoodWeaponItem.Image_Quality.color = UICommonUtils.GetColorByQuality(storeWeapon.BuyInitColorLevel);
        }

        //攻击力
        if (uiShopGoodWeaponItem.Text_Damage)
        {
            // Stats that pass propDic are formatted against the weapon type's initial values, for
            // both the current and the full-level figure.
            uiShopGoodWeaponItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "atk", propDic);
        }

        //攻击力最大值
        if (uiShopGoodWeaponItem.Text_Damage_Top)
        {
            uiShopGoodWeaponItem.Text_Damage_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "atk", propDic);
        }

        //穿透力
        if (uiShopGoodWeaponItem.Text_Penetrate)
        {
            // Penetration and critical chance use the overload without propDic and get a percent
            // sign appended here.
            uiShopGoodWeaponItem.Text_Penetrate.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "per") + "%";
        }

        //穿透力最大值
        if (uiShopGoodWeaponItem.Text_Penetrate_Top)
        {
            uiShopGoodWeaponItem.Text_Penetrate_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "per") + "%";
        }

        //暴击概率
        if (uiShopGoodWeaponItem.Text_CriticalProbably)
        {
            uiShopGoodWeaponItem.Text_CriticalProbably.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "crit") + "%";
        }

        //暴击概率最大值
        if(uiShopGoodWeaponItem.Text_CriticalProbably_Top)
        {
            uiShopGoodWeaponItem.Text_CriticalProbably_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "crit") + "%";
        }

        //射速
        if (uiShopGoodWeaponItem.Text_RateOfFire)
        {
            uiShopGoodWeaponItem.Text_RateOfFire.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "speed", propDic);
        }
        //射速最大值
        if (uiShopGoodWeaponItem.Text_RateOfFire_Top)
        {
            uiShopGoodWeaponItem.Text_RateOfFire_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "speed", propDic);
        }

        //弹夹容量
        if (uiShopGoodWeaponItem.Text_ClipSize)
        {
            uiShopGoodWeaponItem.Text_ClipSize.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "clip", propDic);
        }

        //弹夹容量最大值
        if(uiShopGoodWeaponItem.Text_ClipSize_Top)
        {
            uiShopGoodWeaponItem.Text_ClipSize_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "clip", propDic);
        }

        //换弹速度
            if (uiShopGoodWeaponItem.Text_ReloadTime)
        {
            uiShopGoodWeaponItem.Text_ReloadTime.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "res", propDic);
        }
        //换弹速度最大值
        if (uiShopGoodWeaponItem.Text_ReloadTime_Top)
        {
            uiShopGoodWeaponItem.Text_ReloadTime_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "res", propDic);
        }

        //匀称
        if (uiShopGoodWeaponItem.Text_Precision)
        {
            uiShopGoodWeaponItem.Text_Precision.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "hit", propDic);
        }

        //匀称最大值
        if (uiShopGoodWeaponItem.Text_Precision_Top)
        {
            uiShopGoodWeaponItem.Text_Precision_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "hit",propDic);
        }

        //后坐力
        if (uiShopGoodWeaponItem.Text_Recoil)
        {
            uiShopGoodWeaponItem.Text_Recoil.text = UICommonPageData.Instance.GetPropPercent(storeWeaponData.WeaponPropDic, "str", propDic);
        }

        //后坐力
        if (uiShopGoodWeaponItem.Text_Recoil_Top)
        {
            uiShopGoodWeaponItem.Text_Recoil_Top.text = UICommonPageData.Instance.GetPropPercent(fullLevelDataDic, "str", propDic);
        }

        //火力
        if (uiShopGoodWeaponItem.Text_Fire)
        {
            // Current fire comes straight from the store record, while the maximum is computed
            // from full-level stats.
            uiShopGoodWeaponItem.Text_Fire.text = storeWeapon.WeaponFire.ToString();
        }

        //最大火力
        if (uiShopGoodWeaponItem.Text_Fire_Top)
        {
            Dictionary<string, double> fullPropDic = MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.GetWeaonFullLevelPropDic(storeWeapon.WeaponId);
            double firePower = MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.CalcWeaponFirePower(fullPropDic);
            uiShopGoodWeaponItem.Text_Fire_Top.text = firePower.ToString();
        }

        //设置类型图片
        if (uiShopGoodWeaponItem.Image_WeaponType)
        {
            uiShopGoodWeaponItem.Image_WeaponType.sprite = UICommonUtils.GetWeaponTypeIcon((int)storeWeapon.WeaponBaseInfo.WeaponType);
        }

        //设置当前的星级进度
        if(uiShopGoodWeaponItem.Slider_StarRate_Now)
        {
            // The star level is written directly as the slider value. The top slider is instead
            // set through UpdateStarSliderDataByLevel with the fixed level 3.
            uiShopGoodWeaponItem.Slider_StarRate_Now.value = (float)storeWeapon.WeaponBaseInfo.StarLevel;
        }

        //最高星
        if(uiShopGoodWeaponItem.Slider_StarRate_Top)
        {
            UICommonUtils.UpdateStarSliderDataByLevel(uiShopGoodWeaponItem.Slider_StarRate_Top, 3);
        }
        
    }

    /// <summary>
    /// 进入商品详细信息页
    /// </summary>
    public void OnClick_GoToShopGoodInfo()
    {
        //播放按钮音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // The detail page reads the selected offer and the focus type from UICommonPageData, so
        // both are set before it opens.
        UICommonPageData.Instance.CurrentStoreWeapon = currentStoreWeapon;
        UICommonPageData.Instance.CurrentShopOnfocusType = UICommonPageData.ShopOnfocusType.StoreWeapon;
        CommonToolPageManager.Instance.OpenToolPageWithName("MainShopGoodInfoPage");
    }

    private void Test(object oldData, DataMonitor nowData, string reson)
    {

    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    public void OnClick_Buy()
    {
        //播放按钮音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // The handler is registered before the request so that the server's BuyShopWeapon reply
        // reaches BuyShopWeaponResult. If the request fails at once, the handler is removed again
        // so it does not stay registered.
        MelvaLio.Scripts.NetScript.NetSupplement.RegisterHandler("BuyShopWeapon", BuyShopWeaponResult);

        ResultActionDataModel<long> res = MelvaLio.Bll.WeaponStoreBll.BuyStroeWeapon(currentStoreWeapon.GoodsId, (int)currentStoreWeapon.SaleType);
        if (!res.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = res.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");

            MelvaLio.Scripts.NetScript.NetSupplement.UnregisterHandler("BuyShopWeapon", BuyShopWeaponResult);
            return;
        }
        //赋值新获得枪械ID，用于下个页面公共弹窗路由判断显示
        UICommonPageData.NewWeaponnewId = res.ResultData;

        // The cell refresh runs as soon as BuyStroeWeapon reports success, without waiting for the
        // BuyShopWeapon reply.
        if(!IsShowDetail)
        {
            UpdateData();
        }
        else
        {
            GameObject.Find("Shop_Control").GetComponent<ShopPageControl>().Update_WeaponData_ById(currentStoreWeapon.GoodsId);
        }

        //数据统计
        Singleton<DataMonitorManager>.Instance.Reson = "pve.buyWeapon";
        Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.buyWeapon.num", 1);
        Singleton<DataMonitorManager>.Instance.Reson = string.Empty;

    }

    private void BuyShopWeaponResult(object result)
    {
        // Unregistering first means each registration serves a single reply.
        MelvaLio.Scripts.NetScript.NetSupplement.UnregisterHandler("BuyShopWeapon", BuyShopWeaponResult);
        // The reply payload is cast straight to bool.
        bool res = (bool)result;
        if (res)
        {
            //数据统计
            switch (currentStoreWeapon.ResourceId)
            {
                case ResourceTypeEnum.HardMoney:
                    Singleton<DataMonitorManager>.Instance.RecordJewelPurchase("枪械", string.Format("购买{0}", currentStoreWeapon.WeaponBaseInfo.Name), currentStoreWeapon.RealCost, 1);
                    break;
                case ResourceTypeEnum.SoftMoney:
                    Singleton<DataMonitorManager>.Instance.RecordGoldPurchase("枪械", string.Format("购买{0}", currentStoreWeapon.WeaponBaseInfo.Name), currentStoreWeapon.RealCost, 1);
                    break;
            }
            Singleton<DataMonitorManager>.Instance.RecordIncrment(string.Format("Pve.buyWeapon.cost{0}",currentStoreWeapon.ResourceId),currentStoreWeapon.RealCost);
            Singleton<DataMonitorManager>.Instance.RecordIncrment(string.Format("Pve.buyWeapon.cost"), currentStoreWeapon.RealCost);


            CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.WeaponGetNew;
            CommonToolPageManager.Instance.OpenToolPageWithName("AdvanceSuccessPage");
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "购买失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }

    public void UpdateData()
    {
        // Counts the purchase just made. When it reaches the limit, e.g. the 3rd of 3, the cell
        // hides and the shop grid is rebuilt.
        buyNumber++;
        if (buyNumber == currentStoreWeapon.PrePeriodCanBuyNum) {
            gameObject.SetActive(false);
            GameObject.Find("Shop_Control").GetComponent<ShopPageControl>().Update_WeaponParentGrid();
        } else {
            if ( uiShopGoodBasicItem.Text_ByTimerRate) {
                uiShopGoodBasicItem.Text_ByTimerRate.text = string.Format("{0}/{1}次", currentStoreWeapon.PrePeriodCanBuyNum - buyNumber, currentStoreWeapon.PrePeriodCanBuyNum);
            }

            // With a limit of 0 the count never matches it, so the remaining-count text is written
            // first and then replaced by the unlimited text.
            if(currentStoreWeapon.PrePeriodCanBuyNum==0)
            {
                uiShopGoodBasicItem.Text_ByTimerRate.text = "无限制";
            }
        }

        
    }

}
