/*
 * Runs the activity page. On start it subscribes to the activity-notice business layer's
 * server-return event and loads the notice lists. It reloads those lists when the event reports
 * success, and unsubscribes when the page is disabled. Opening the page requests the game-notice
 * list and resets the two tabs. The close button plays a click sound, hides the page and clears
 * the tool page manager's current page name.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;
using MelvaLio.Scripts.NetScript;

/// <summary>
/// 活动界面控制脚本
/// </summary>
public class OnSalesPageControl : BasicPageControl
{
    public Toggle Toggle_ADD;
    public Toggle Toggle_Party;
    //活动集合
    private List<ActivityNoticeModel> Noticellist;
    void Start()
    {
        Singleton<ActivityNoticeBll>.Instance.RegisterHandler(Singleton<ActivityNoticeBll>.Instance.ActiveityNoticeListServerReturn, UpdateNoticeList);
        Noticellist = Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeListByType(ActivityNoticeTypeEnum.GameNotice);
        // Each call replaces the field, so after this pair it holds the SplendidActivity list.
        Noticellist = Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeListByType(ActivityNoticeTypeEnum.SplendidActivity);
    }
    void OnDisable()
    {
        Singleton<ActivityNoticeBll>.Instance.UnregisterHandler(Singleton<ActivityNoticeBll>.Instance.ActiveityNoticeListServerReturn, UpdateNoticeList);
    }
    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        //刷新活动内容
        Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeListByType(ActivityNoticeTypeEnum.GameNotice);


        //初始化按钮的状态
        Toggle_ADD.isOn = true;
        // Every opening selects Toggle_ADD and clears Toggle_Party, whichever tab was active
        // before.
        Toggle_Party.isOn = false;
    }
    void UpdateNoticeList(object parameter)
    {
        // Parsing the text form accepts a boxed bool or a "True"/"False" string; any other value
        // throws FormatException.
        bool isSuccess = bool.Parse(parameter.ToString());
        if (isSuccess)
        {
            //刷新活动内容
            Noticellist = Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeListByType(ActivityNoticeTypeEnum.GameNotice);
            Noticellist = Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeListByType(ActivityNoticeTypeEnum.SplendidActivity);
        }
        else
        {
        }
    }
    /// <summary>
    /// 关闭活动界面
    /// </summary>
    public void Onclick_ClosedButton()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }
}
