/// <summary>
/// These rates are multipliers; the default 1 leaves values unchanged.
/// </summary>
public class GameBuffData
{
    /// <summary>
    /// 普通攻击倍数
    /// </summary>
	public float AttackRate=1f;
    /// <summary>
    /// 暴击倍数
    /// </summary>
    public float CriticleRate = 1f;
    /// <summary>
    /// 防御倍数
    /// </summary>
    public float DeffentRate = 1f;


	public GameBuffData ()
	{

	}
}
