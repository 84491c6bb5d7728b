/*
 * Builds the PVP result page when it is shown. It reports the match outcome to PVPManager using
 * the win flag and the local player's kill count, and toggles the win and defeat panels. It then
 * fills the team info and both teams' kill totals, and finally clears PVPManager's data. The
 * buttons go back to the main UI after writing the BackPage key and an AutoPVP flag for this
 * player.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;

public class PVPResultPageControl : BasicPageControl
{

    public GameObject WinPage;
    public GameObject DefeatPage;

    public BasicPageControl PVPMoreThing;//团队页面

    public Text Text_Team1KillNumber;
    public Text Text_Team2KillNumber;

    public GameTeamInfoItem gameTeamInfoItem;

    /// <summary>
    /// Holds what PvpMatchOver returns; it keeps its previous value after a loss or a win in a
    /// friend 1v1 room.
    /// </summary>
    public Parameters PvpResultInfo = new Parameters();
    public override void SetPageActive()
    {
        if (InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin)
        {
            if (InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic.ContainsKey(PlayerData.Instance.BaseData.PlayerId))
            {
                // In a friend 1v1 room a win is not sent through PvpMatchOver, but it is still
                // counted below.
                if (RoomManager.Instance.RoomType != RoomEnumType.Room1v1_HasFriend)
                {
                    PvpResultInfo = PVPManager.Instance.PvpMatchOver(InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].KillCount,0, (int)RoomManager.Instance.RoomType);
                }
                // The first argument is 1 for a win here and 0 for a loss below, each with the
                // player's kill count.
                PVPManager.Instance.AddWinCountKillCount(1, InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].KillCount);
            }
            else
            {
                // A winner with no statistics entry is reported with 0 kills and is not added to
                // the win count.
                PvpResultInfo = PVPManager.Instance.PvpMatchOver(0, 0,(int)RoomManager.Instance.RoomType);
            }
            if (WinPage)
            {
                WinPage.SetActive(true);
            }
            if (DefeatPage)
            {
                DefeatPage.SetActive(false);
            }
            
        }
        else
        {
            if (InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic.ContainsKey(PlayerData.Instance.BaseData.PlayerId))
            {
                PVPManager.Instance.PVPFihgtFail(InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].KillCount, (int)RoomManager.Instance.RoomType);
                PVPManager.Instance.AddWinCountKillCount(0, InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].KillCount);
            }
            else
            {
                PVPManager.Instance.PVPFihgtFail(0, (int)RoomManager.Instance.RoomType);
            }
            if (WinPage)
            {
                WinPage.SetActive(false);
            }
            if (DefeatPage)
            {
                DefeatPage.SetActive(true);
            }
        }

        if (gameTeamInfoItem)
        {
            // The count passed is PlayerInfoList's size plus one; for example, 3 entries give 4.
            gameTeamInfoItem.InitData(PVPManager.Instance.PlayerInfoList.Count+1);
            gameTeamInfoItem.UpdateData();
        }

        if (Text_Team1KillNumber)
        {
            Text_Team1KillNumber.text = InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.KillCount.ToString();
        }

        if (Text_Team2KillNumber)
        {
            Text_Team2KillNumber.text = InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.KillCount.ToString();
        }
        base.SetPageActive();

        // The data is cleared last, after every read of PlayerInfoList and of the match results
        // above.
        PVPManager.Instance.ClearData();
    }

    public void OnClick_ReturnToMainUI()
    {
        PlayerPrefs.SetString("BackPage", "PVPGame_Page");
        MainGameControl.Instance.ReturnToMainUI();
        PlayerPrefs.SetInt(string.Format("AutoPVP{0}", PlayerData.Instance.BaseData.PlayerId), 0);
    }
    public void OnClick_ReturnToAgain()
    {
        PlayerPrefs.SetString("BackPage", "PVPGame_Page");
        int playerMode = InGameDataSingleton.Instance.GameDataMan.CurrentPVPMode;
        // PVP modes 2 and 4 set the AutoPVP flag to 1 and every other mode sets it to 0, before
        // the return to the main UI.
        if(playerMode== 2 || playerMode == 4)
        {
            PlayerPrefs.SetInt(string.Format("AutoPVP{0}", PlayerData.Instance.BaseData.PlayerId), 1);
        }
        else
        {
            PlayerPrefs.SetInt(string.Format("AutoPVP{0}", PlayerData.Instance.BaseData.PlayerId), 0);
        }
        MainGameControl.Instance.ReturnToMainUI();
        
    }

    public void OnClick_PVPMoreThingPage()
    {
        if (PVPMoreThing)
        {
            PVPMoreThing.SetPageActive();
        }
    }
}
