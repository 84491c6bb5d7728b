/*
 * Pause sub-page for PVE levels. SetPageActive stores the current level and writes its mission
 * descriptions into MissionTexts. UpdatePageData then works out from this run's statistics which
 * stars are currently earned and turns those star images on or off. UpdatePageData depends on
 * thisLevel, so SetPageActive has to run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;

public class InGamePausePageControlPve : BasicPageControl
{
    private PVELevelBasicData thisLevel;
    //五个任务目标
    public Text[] MissionTexts;
    //三个星星
    public Image[] ImageStars;
    public override void SetPageActive()
    {
        InitPageData();
        base.SetPageActive();
    }

    private void InitPageData()
    {
        thisLevel = InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData;
        List<Parameters> list = PVEManager.Instance.GetPVEMissionInfo(thisLevel.Chapter, thisLevel.Section, thisLevel.IsSpecial);
        // Missions beyond the number of text slots are skipped, as are null slots, so a longer
        // list never goes out of range.
        for(int i=0;i< list.Count; i++)
        {
            if (i < MissionTexts.Length&& MissionTexts[i]!= null)
            {
                MissionTexts[i].text = list[i].GetUtfString("description");
            }
        }
    }

    public override void UpdatePageData()
    {
        base.UpdatePageData();
        GameStatisticsData data = InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData;
        // Each dictionary key is a star number and its value is whether that star is currently
        // earned.
        Dictionary<int, bool> Dic = PveTaskBll.Instance.CalculatePveTempStarNum(thisLevel.Chapter, thisLevel.Section, thisLevel.IsSpecial, data);
        foreach(KeyValuePair<int,bool> KV in Dic)
        {
            // The keys are 1-based, so star 1 maps to ImageStars[0].
            int index = KV.Key - 1;
            if (index < ImageStars.Length && ImageStars[index] != null)
            {
                ImageStars[index].enabled = KV.Value;
            }
        }    
    }

}
