// The mode a battle is played in and its level's data (player paths, environment, AI, bunkers, settings), read at its start.
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

public class InGameSettingDataManager
{
    // The one the battle uses, kept by InGameDataSingleton.
    public static InGameSettingDataManager Instance
    {
        get { return InGameDataSingleton.Instance.GameDataMan; }
    }

    public InGameSettingData SettingData = new InGameSettingData();

    public MainGameMode CurrentGameMode;
    public MainGameDifficulty CurrentDifficulty;
    public int CurrentPVPMode;
    public int CurrentGVEMode;
    public PVELevelBasicData CurrentPVELevelData;
    public int CurrentAllPower;
    public int CurrentAllFire;
    public string NetMatchRoom;
    public int[] NetRandomSeed;
    public bool NetSynchronizedPosition;

    public GameRoleData ThisGameRoleData = new GameRoleData();
    public GameEnvironmentData ThisGameEnvironmentData = new GameEnvironmentData();
    public GameAIData ThisGameAIData = new GameAIData();
    public GameBunkerData ThisGameBunkerData = new GameBunkerData();
    public GameCarrierPathData CarrierPathData = new GameCarrierPathData();
    public GameSettingModel ThisGameSettingData = new GameSettingModel();

    // count: the players of a PVP match, the kind of a GVE match; the statistics are kept for the chosen mode.
    public void SetGameData(MainGameMode mode, MainGameDifficulty difficulty, int count)
    {
        CurrentGameMode = mode;
        CurrentDifficulty = difficulty;
        if (mode == MainGameMode.PVP)
        {
            CurrentPVPMode = count;
        }
        else if (mode == MainGameMode.GVE)
        {
            CurrentGVEMode = count;
        }
        InGameDataSingleton.Instance.GameStatisticsManager.SetCurrentGameMode(mode, count);
    }

    // Reads the level's data; the level is chapter*100+section in PVE and PVC, the match kind in PVP and GVE.
    public int SetInitGameData()
    {
        int level;
        switch (CurrentGameMode)
        {
            case MainGameMode.PVP:
                level = CurrentPVPMode;
                break;
            case MainGameMode.GVE:
                level = CurrentGVEMode;
                break;
            default:
                level = CurrentPVELevelData.Chapter * 100 + CurrentPVELevelData.Section;
                break;
        }
        string levelid = level.ToString();
        ThisGameRoleData.ClearData();
        ThisGameRoleData.UpdateData(levelid);
        ThisGameEnvironmentData.UpdateData(levelid);
        ThisGameAIData.UpdateData(levelid);
        ThisGameBunkerData.UpdateData(levelid);
        List<GameSettingModel> settings = GameSettingDal.GetAllData();
        GameSettingModel setting = settings.Find(s => s.Id == (int)CurrentGameMode);
        ThisGameSettingData = setting ?? (settings.Count > 0 ? settings[0] : new GameSettingModel());
        return level;
    }

    public void SaveData()
    {
        SettingData.SaveData();
    }
}
