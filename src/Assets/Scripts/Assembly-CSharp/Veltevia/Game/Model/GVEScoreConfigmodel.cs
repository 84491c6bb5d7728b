using MelvaLio.Bll;
using MelvaLio.Base.Utils;

/// <summary>
/// 统计分数数据模型
/// </summary>
public class GVEScoreConfigmodel
{
    /// <summary>
    /// 副本id
    /// </summary>
    public int bId;
    /// <summary>
    /// 命中率评分
    /// </summary>
    public double huntratio;
    /// <summary>
    /// 普通怪物分数
    /// </summary>
    public int ptmonster;
    /// <summary>
    /// 精英型怪物分数
    /// </summary>
    public int jymonster;
    /// <summary>
    /// boss怪物分数
    /// </summary>
    public int boss;
    /// <summary>
    /// 1到2到3连击分数
    /// </summary>
    public int combo;
    /// <summary>
    /// 爆头击杀分数
    /// </summary>
    public int headshot;
    /// <summary>
    /// 普通怪物加分奖励
    /// </summary>
    public int ptaddition;
    /// <summary>
    /// 精英怪物加分奖励
    /// </summary>
    public int jyaddition;
    /// <summary>
    /// Boss怪物加分奖励
    /// </summary>
    public int bossaddition;

    /// <summary>
    /// 怪物的伤害评分比例
    /// </summary>
    public double monsterratio;

    /// <summary>
    /// 治疗设备
    /// </summary>
    public int medical;

    /// <summary>
    /// 火箭道具
    /// </summary>
    public int rpg;

    /// <summary>
    /// 手雷
    /// </summary>
    public int grenade;

    /// <summary>
    /// 复仇次数消耗
    /// </summary>
    public int replayCost;
    

    /// <summary>
    /// Fills every score field from one Parameters object. Each key is a literal string equal to
    /// its field name, so renaming a field does not change which key is read.
    /// </summary>
    public GVEScoreConfigmodel(Parameters data)
    {
        bId = data.GetInt("bId");
        // huntratio and monsterratio are the only fields read as doubles. Every other field here
        // is read with GetInt.
        huntratio = data.GetDouble("huntratio");
        ptmonster = data.GetInt("ptmonster");
        jymonster = data.GetInt("jymonster");

        boss = data.GetInt("boss");

        combo = data.GetInt("combo");

        headshot = data.GetInt("headshot");

        ptaddition = data.GetInt("ptaddition");

        jyaddition = data.GetInt("jyaddition");

        bossaddition = data.GetInt("bossaddition");

        monsterratio = data.GetDouble("monsterratio");

        medical = data.GetInt("medical");

        rpg = data.GetInt("rpg");

        grenade = data.GetInt("grenade");

        // replayCost is read last, and no field depends on another, so the order of these reads
        // carries no meaning.
        replayCost = data.GetInt("replayCost");
        
    }

}
