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
}
