/// <summary>
/// Default player settings; HP regenerates 50 per second.
/// </summary>
public class GamePlayerData
{
    public int HPinPVP = 300;
    /// <summary>
    /// 复活等待时间
    /// </summary>
	public int ReviveWaitTimer=3;
    /// <summary>
    /// 无敌保护时间
    /// </summary>
    public int InvincibleKeepTimer = 5;
    /// <summary>
    /// 每秒增加的生命值
    /// </summary>
	public int AddHPPerSecond=50;
	public GamePlayerData ()
	{
	}
}
