/*
 * Runs the seven-day cumulative login page. It fetches the per-day list from
 * PlayerTotalLoginActivityBll, passes each model to the SevenDayItem on its slot, and shows the
 * page only while today's reward is untaken. When the list is not ready, it waits for
 * TakeDataReturn. Claiming a reward sends TakeTotalLoginReward and waits for TakeDataRewardReturn,
 * and each callback unregisters its own handler. It also positions and opens a goods-info popup
 * for a tapped reward.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Game.DataAnalytics;

public class SevenDayControl : BasicPageControl
{
    private List<TotalLoginModel> totalLoginModelList;

    public List<GameObject> LoginModelItem;
    public List<GameObject> TakedImage;
    public Text TakeText;

    public Text sevenRole;

    public void InitSevenDayData()
    {
        // Registering before the fetch catches TakeDataReturn if the list is not ready yet. When
        // the list is already there, the handler is removed at once.
        Singleton<PlayerTotalLoginActivityBll>.Instance.RegisterHandler(Singleton<PlayerTotalLoginActivityBll>.Instance.TakeDataReturn, Action_ReturnSevenDayData);
        totalLoginModelList = Singleton<PlayerTotalLoginActivityBll>.Instance.GetTotalLoginDaysTakeList();
        if (totalLoginModelList != null)
        {
            Singleton<PlayerTotalLoginActivityBll>.Instance.UnregisterHandler(Singleton<PlayerTotalLoginActivityBll>.Instance.TakeDataReturn, Action_ReturnSevenDayData);
            UpdateSevenDayData();
            // The page is activated through the base class only while today's reward is untaken.
            if (!Singleton<PlayerTotalLoginActivityBll>.Instance.TodayIsTakeIn)
                base.SetPageActive();
        }
    }
    void Action_ReturnSevenDayData(object result)
    {
        Singleton<PlayerTotalLoginActivityBll>.Instance.UnregisterHandler(Singleton<PlayerTotalLoginActivityBll>.Instance.TakeDataReturn, Action_ReturnSevenDayData);
        bool bres = (bool)result;
        if (bres)
        {
            totalLoginModelList = Singleton<PlayerTotalLoginActivityBll>.Instance.GetTotalLoginDaysTakeList();
            UpdateSevenDayData();
            if (Singleton<PlayerTotalLoginActivityBll>.Instance.TodayIsTakeIn) return;
            base.SetPageActive();
        }
    }

    public override void SetPageActive()
    {
        // Skips the base call so that activation happens only through InitSevenDayData, once data
        // exists and today is unclaimed.
        InitSevenDayData();
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// 更新七天数据
    /// </summary>
    public void UpdateSevenDayData()
    {
        // Needs totalLoginModelList to be at least as long as LoginModelItem. Only the last slot
        // gets the true last-reward flag.
        for (int i = 0; i < LoginModelItem.Count; i++)
        {
            if (LoginModelItem[i].GetComponent<SevenDayItem>())
            {
                if (i != LoginModelItem.Count - 1)
                {
                    LoginModelItem[i].GetComponent<SevenDayItem>().InitData(totalLoginModelList[i],false);
                }
                else
                {
                    LoginModelItem[i].GetComponent<SevenDayItem>().InitData(totalLoginModelList[i], true);
                }
            }
        }
        if (TakeText)
        {
            TakeText.text = "领取";
        }

        if (sevenRole)
        {
            sevenRole.text = string.Format("活动时间：{0}\n活动期间累积登录到达指定天数即可获得相应奖励", Singleton<PlayerTotalLoginActivityBll>.Instance.sevenrole);
        }
    }

    #region 七天活动领取奖励
    public void TakeSevenDayReward()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The handler is registered before the request so the reward response is not missed.
        Singleton<PlayerTotalLoginActivityBll>.Instance.RegisterHandler(Singleton<PlayerTotalLoginActivityBll>.Instance.TakeDataRewardReturn, Action_TakeSevenDayReward);
        Singleton<PlayerTotalLoginActivityBll>.Instance.TakeTotalLoginReward();
    }
    public void Action_TakeSevenDayReward(object result)
    {
        Singleton<PlayerTotalLoginActivityBll>.Instance.UnregisterHandler(Singleton<PlayerTotalLoginActivityBll>.Instance.TakeDataRewardReturn, Action_TakeSevenDayReward);
        bool bres = (bool)result;
        if (bres)
        {
            int days = 0;
            for (int i = 0; i < totalLoginModelList.Count; i++)
            {
                if (!totalLoginModelList[i].IsTake)
                {
                    days += 1;
                    TakedImage[i].SetActive(true);
                    if (TakeText)
                    {
                        TakeText.text = "已领取";
                    }
                    // Invoke by method name hides the page after one second, which leaves the
                    // taken stamp visible briefly.
                    this.Invoke("SetPageDeactive", 1);
                    return;
                }
            }
            Singleton<DataMonitorManager>.Instance.RecordSevenDay(days);
        }
        // A failed claim also closes the page after one second.
        this.Invoke("SetPageDeactive", 1);
    }
    #endregion

    public void CheckSignInThing(int id, int type,Vector3 pt,int q)
    {
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        // The focus fields are filled before the page opens, and the popup is placed 15 units left
        // and 12 units up from the tapped point.
        GameObject obj = CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj;
        obj.transform.position = pt + new Vector3(-15, 12);
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage",true);
    }
}
