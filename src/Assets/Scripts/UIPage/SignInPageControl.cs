/*
 * Draws the daily sign-in items from the sign-in records, sends the sign-in request and redraws
 * when the server answers. The answer handler is registered before the request and removed either
 * on an immediate failure or by the first answer. The accumulated-reward frames are a separate
 * selection in which only one frame shows at a time.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;

//签到页面：每日签到的天与签到，累计签到奖励项的选中
public class SignInPageControl : BasicPageControl
{
    public List<SignInItems> SignInItemList = new List<SignInItems>();   //每日签到的天
    public List<GameObject> AccuItemSelect = new List<GameObject>();   //累计奖励项的选中框

    public override void SetPageActive()
    {
        // Items are filled before PageObj is shown, so the page appears with current values.
        ShowEveryDaySign();
        base.SetPageActive();
    }

    //显示每日签到的天，今天的天(要签的或今天签过的)高亮
    private void ShowEveryDaySign()
    {
        List<EveryDaySignModel> days = PlayerSignRecordBll.Instance.EveryDaySignList;
        // Index of today's item: the number of signed days, minus one if today is already signed.
        // Example: 3 signed with today not signed gives 3, the fourth item, still to sign. 4
        // signed including today also gives 3, the item just signed.
        int today = days.FindAll(day => day.PlayerIsSign).Count - (PlayerSignRecordBll.Instance.TodayIsSignIn ? 1 : 0);
        // Stops at the shorter of the two lists, so extra items keep their old contents.
        for (int i = 0; i < SignInItemList.Count && i < days.Count; i++)
        {
            Parameters material = Singleton<PrimaryData>.Instance.GetMaterialsInfo(days[i].MaterialType, days[i].MaterialId);
            SignInGoodsInfo info = new SignInGoodsInfo();
            info.VIPLv = days[i].VipLevel;
            info.Multips = days[i].VipMultiple;
            info.GoodsCount = days[i].MaterialNum;
            info.IsCheckOut = days[i].PlayerIsSign;
            info.IsNowTime = i == today;
            info.IconName = material.GetUtfString("iconName");
            info.Quality = (QualityEnum)material.GetInt("quality");
            // Weapon-component materials are drawn as fragments.
            info.Isfragment = days[i].MaterialType == MaterialsTypeEnum.WeaponComponent;
            SignInItemList[i].InitDate(info);
        }
    }

    //签到按钮
    public void OnClick_SignIn()
    {
        // Registering before sending means an answer that comes back quickly still finds the
        // handler.
        PlayerSignRecordBll.Instance.RegisterHandler(PlayerSignRecordBll.Instance.ServerHandleEveryDaySignResult, ActionEveryDaySign);
        ResultActionModel model = PlayerSignRecordBll.Instance.PlayerEveryDaySignIn();
        if (!model.IsSuccess)
        {
            PlayerSignRecordBll.Instance.UnregisterHandler(PlayerSignRecordBll.Instance.ServerHandleEveryDaySignResult, ActionEveryDaySign);
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    private void ActionEveryDaySign(object result)
    {
        // The handler unregisters itself first, so it runs once per click.
        PlayerSignRecordBll.Instance.UnregisterHandler(PlayerSignRecordBll.Instance.ServerHandleEveryDaySignResult, ActionEveryDaySign);
        ShowEveryDaySign();
    }

    public void OnClick_AccuItem(int index)
    {
        // An index outside the list hides every frame.
        for (int i = 0; i < AccuItemSelect.Count; i++)
        {
            AccuItemSelect[i].SetActive(i == index);
        }
    }
}
