/*
 * Shows the level-up popup when the player levels up. OnLoad subscribes InitData to
 * PlayerGameDataInfoBll's static level-upgrade action, and OnDestroy removes it again. InitData
 * opens the page and fills the before and after texts from the event's Parameters. It then checks
 * player-level missions, may fire a SystemControl trigger, and on iOS or Android records the
 * account for analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Commom;

/// <summary>
/// 玩家升级提示界面控制。
/// </summary>
public class LevelUpPage : BasicPageControl 
{
    /// <summary>
    /// Serializable so the Text and Button references can be assigned in the Unity inspector; each
    /// Text is optional because InitData skips any that is unassigned.
    /// </summary>
    [System.Serializable]
    public class UILevelUpMember
    {
        public Text text_NowLevel;           //当前等级
        public Text text_UpLevel;           //提升后等级
        public Text text_NowHp;                 //当前生命值
        public Text text_UpHp;                 //提升后生命值
        public Text text_NowPower;           //当前攻击力
        public Text text_UpPower;           //提升后攻击力
        public Text text_NowEmployeeLevel;      //当前员工标准值
        /// <summary>
        /// Filled from the same beforelevel and upgradetolevel values as the level texts.
        /// </summary>
        public Text text_UpEmployeeLevel;
        public Button Button_Close;            //关闭按钮
    }
    public UILevelUpMember uiLevelUpMember;

    void Start()
    {
        // Runs OnLoad only if the page has not already been loaded, so a page loaded earlier does
        // not subscribe or add the close listener a second time from here.
        if (!Loaded) OnLoad();
    }

    void OnDestroy()
    {
        // The action is static, so this removal stops it from calling InitData on a destroyed
        // page.
        PlayerGameDataInfoBll.OnPlayerLevelUpgradeAction -= InitData;
    }

    public override void OnLoad()
    {
        PlayerGameDataInfoBll.OnPlayerLevelUpgradeAction -= InitData;//实例化时重复增加监听，报重复错误
        PlayerGameDataInfoBll.OnPlayerLevelUpgradeAction += InitData;
        uiLevelUpMember.Button_Close.onClick.AddListener(() => { OnClick_Close(); });
        base.OnLoad();
    }

    public override void SetPageActive()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_juese");
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// Makes the page visible before writing the texts. The hp values arrive as doubles and are
    /// truncated by the cast, so 120.7 shows as 120.
    /// </summary>
    public void InitData(Parameters list)
    {
        SetPageActive();
        if (uiLevelUpMember.text_NowLevel)
            uiLevelUpMember.text_NowLevel.text = list.GetInt("beforelevel").ToString();
        if (uiLevelUpMember.text_UpLevel)
            uiLevelUpMember.text_UpLevel.text = list.GetInt("upgradetolevel").ToString();
        if (uiLevelUpMember.text_NowHp)
        {
            int _before_hp = (int)list.GetDouble("beforehp");
            uiLevelUpMember.text_NowHp.text = _before_hp.ToString();
        }
        if (uiLevelUpMember.text_UpHp)
        {
            int _after_hp = (int)list.GetDouble("afterhp");
            uiLevelUpMember.text_UpHp.text = _after_hp.ToString();
        }
        if (uiLevelUpMember.text_NowPower)
            uiLevelUpMember.text_NowPower.text = list.GetInt("beforebattery").ToString();
        if (uiLevelUpMember.text_UpPower)
            uiLevelUpMember.text_UpPower.text = list.GetInt("afterbattery").ToString();
        if (uiLevelUpMember.text_NowEmployeeLevel)
            uiLevelUpMember.text_NowEmployeeLevel.text = list.GetInt("beforelevel").ToString();
        if (uiLevelUpMember.text_UpEmployeeLevel)
            uiLevelUpMember.text_UpEmployeeLevel.text = list.GetInt("upgradetolevel").ToString();

        // The mission check takes the level from PlayerData, not from the event payload.
        Singleton<PlayerMissionBll>.Instance.CheckMissionIsComplete(MissionCompleteEnum.PlayerLevel, Singleton<PlayerData>.Instance.BaseData.UserLevel);
        if (SystemControl.Instance.Data)
            SystemControl.Instance.TriggerType3(list.GetInt("upgradetolevel"));
        // The account is recorded only in iOS and Android players, with the player id, current
        // server id and user level.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        MonoSingleton<TalkingData>.Instance.RecordAccount((PlayerGameDataInfoBll.GetPlayerInfo().PlayerId).ToString(), 
        (MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer.ServerId).ToString(), PlayerGameDataInfoBll.GetPlayerInfo().UserLevel);
    }

    public void OnClick_Close()
    {
        SetPageDeactive();
    }
}
