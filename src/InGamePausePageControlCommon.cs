/*
 * Fills the mission title and progress on the pause page for the non-PVE modes. SetPageActive and
 * UpdatePageData both run InitData, which asks for the current game's mission. With no mission,
 * both texts are hidden. Otherwise GetMissionRate works out live progress from this match's
 * statistics by mission type, and InitData formats the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;

public class InGamePausePageControlCommon : BasicPageControl
{
    //任务完成进度
    public InGameStatisticsManager InGameManager;
    public Text Text_Title;
    public Text Text_Description;

    public override void SetPageActive()
    {
      
        // The statistics manager is fetched again on every activation. InitData also fetches it
        // when it is null, because UpdatePageData can run without SetPageActive.
        InGameManager = InGameDataSingleton.Instance.GameStatisticsManager;
        InitData();
        base.SetPageActive();
    }

    public override void UpdatePageData()
    {
        base.UpdatePageData();
        InitData();
    }

    private void InitData()
    {
        if (InGameManager == null)
        {
            InGameManager = InGameDataSingleton.Instance.GameStatisticsManager;
        }
        PlayerMissionModel model = PlayerMissionBll.Instance.GetCurrentGameMissionInfo();
        if (model != null)
        {
            int rate = GetMissionRate(model);
            // The output is the request text followed directly by progress and target: with a rate
            // of 3 and a FinishNum of 5, it reads "(<request>3/5)".
            Text_Description.text = string.Format("({0}{1}/{2})", model.MissionInfo.MissionRequest, rate, model.MissionInfo.FinishNum);
            Text_Title.text = UICommonUtils.GetMissionTitle(model);
            Text_Description.gameObject.SetActive(true);
            Text_Title.gameObject.SetActive(true);
            // The green colour depends on the stored MissionRate being exactly FinishNum, while
            // the number shown comes from GetMissionRate.
            if(model.MissionRate==model.MissionInfo.FinishNum)
			{
				Text_Description.color = Color.green;
			}
			else{
				Text_Description.color =Color.white;
			}
        }
        else
        {
            Text_Description.gameObject.SetActive(false);
            Text_Title.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns progress for the mission's deep type; types not listed give 0.
    /// </summary>
    private int GetMissionRate(PlayerMissionModel model)
    {
        int rate = 0;
        switch (model.MissionInfo.MissionDeepType)
        {
            case MissionCompleteEnum.UseItemInPVCGame:
                // PVC item missions read from the PVE statistics and add up every item's use
                // count; for example, {1:2, 4:3} gives 5.
                Dictionary<int, int> usePropDic = InGameManager.StatisticsDataInPVE.MainPlayerData.UsePropDic;
                foreach(int key in usePropDic.Keys)
                {
                    rate += usePropDic[key];
                }
                break;
            case MissionCompleteEnum.KillingSpreeInPVC:
                rate = InGameManager.StatisticsDataInPVE.MainPlayerData.MaxComboNumber;
                break;
            case MissionCompleteEnum.UseItemInPVPGame:
                 rate = Singleton<PVPManager>.Instance.UseConsumeNum;
 
                break;
            case MissionCompleteEnum.KillingInPVP:
                // The indexer requires the local player's id to be in PlayerDataDic, or it throws
                // KeyNotFoundException.
                rate = InGameManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].MaxCommonKillCount;
                break;
            // These types show the progress already stored on the mission rather than a live
            // count.
            case MissionCompleteEnum.PlayPVCGame:
            case MissionCompleteEnum.PlayPVPGame:
            case MissionCompleteEnum.PlayGVEGame:
            case MissionCompleteEnum.PassHardGVEGame:
            case MissionCompleteEnum.KillBossInGVE:
                rate = model.MissionRate;
                break;
            default: 
                break;
        } 
        return rate;
    }
}
