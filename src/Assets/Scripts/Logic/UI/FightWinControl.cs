/*
 * PVE victory page. On activation it finds which level tasks were completed, reports the section
 * pass through PVEManager, and fills in score, money, level name and difficulty when the response
 * arrives. The level read in InitDate is kept in a field so that OnPassResponse can use it. In
 * other game modes nothing is sent and the texts keep their current values.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Common;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio;
using MelvaLio.Game.PVE;
using MelvaLio.InGame.Data;
using System.Collections.Generic;

public class FightWinControl : BasicPageControl
{
    public Text ScoreText;  //得分
    public Text SoftMoneyText;  //软妹币
    public Text FightMode;  //消息弹出菜单，出现的字体样式
    public Text FightDifficul;  //消息弹出菜单，出现的字体样式

    private PVELevelBasicData level;

    //PVE胜利:上报通关(本局达成的任务)
    private void InitDate()
    {
        if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode != MainGameMode.PVE)
        {
            return;
        }
        level = InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData;
        GameStatisticsData data = InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData;
        List<int> doneTaskIds = new List<int>();
        // CalculatePveTempStarNum maps each task ID to whether it was achieved in this run; only
        // the achieved IDs are sent.
        foreach (KeyValuePair<int, bool> task in PveTaskBll.Instance.CalculatePveTempStarNum(level.Chapter, level.Section, level.IsSpecial, data))
        {
            if (task.Value)
            {
                doneTaskIds.Add(task.Key);
            }
        }
        // Removing the handler before adding it means a second activation before the response does
        // not stack a second OnPassResponse, provided UnregisterHandler drops the matching
        // delegate.
        PVEManager.Instance.UnregisterHandler("PlayerSectionPassOverResponse", OnPassResponse);
        PVEManager.Instance.RegisterHandler("PlayerSectionPassOverResponse", OnPassResponse);
        PVEManager.Instance.PassPVESection(level.Chapter, level.Section, level.IsSpecial, level.HardLevel, doneTaskIds);
    }

    //通关结果:星级、获得金钱、关卡与难度
    private void OnPassResponse(object passed)
    {
        PVEManager.Instance.UnregisterHandler("PlayerSectionPassOverResponse", OnPassResponse);
        // passed must be a boxed bool. On false the handler is already removed and the texts stay
        // as they were.
        if (!(bool)passed)
        {
            return;
        }
        ScoreText.text = PVEManager.Instance.GetPVESectionRecord(level.Chapter, level.Section, level.IsSpecial, level.HardLevel).GetInt("starNum").ToString();
        SoftMoneyText.text = PVEManager.Instance.GetPVESectionLimit(level.Chapter, level.Section, level.IsSpecial, level.HardLevel).GetInt("moneyGain").ToString();
        FightMode.text = string.Format("{0}-{1} {2}", level.Chapter, level.Section, PVEManager.Instance.GetPVESectionInfo(level.Chapter, level.Section, level.IsSpecial).GetUtfString("name"));
        // HardLevel indexes this array: 1 to 3 pick a label, 0 gives empty text, and any other
        // value throws IndexOutOfRangeException.
        FightDifficul.text = new[] { "", "简单", "困难", "噩梦" }[level.HardLevel];
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
        InitDate();
    }

    //点击打开最高分界面
    public void OnClick_OpenHighScore()
    {
    }

    //返回到主菜单
    public void OnClick_Return()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }

    //再次挑战
    public void OnClick_PlayAgain()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }
}
