// How far LoadingGameManager's start has come, as its TestStatus shows it (from TEST_PVP on the player has signed in).
using MelvaLio.Scripts.Init;

public static class TestStatus
{
    public const CheckClientVersionManager.InitStatusEnum TEST_PVP = CheckClientVersionManager.InitStatusEnum.GetServerList;
}
