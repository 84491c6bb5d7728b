// The battle's shared state: the chosen mode's data, the statistics and whether the game is paused.
using MelvaLio.Commom;

public class InGameDataSingleton : MonoSingleton<InGameDataSingleton>
{
    public InGameSettingDataManager GameDataMan = new InGameSettingDataManager();

    public InGameStatisticsManager GameStatisticsManager = new InGameStatisticsManager();

    public bool IsGamePause;

    protected override void Initialize()
    {
        GameStatisticsManager.InitializeData();
    }

    // A logout drops the battle's data: the next login starts from fresh settings and statistics.
    public void Logout()
    {
        IsGamePause = false;
        GameDataMan = new InGameSettingDataManager();
        GameStatisticsManager = new InGameStatisticsManager();
        GameStatisticsManager.InitializeData();
    }
}
