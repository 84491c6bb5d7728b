using UnityEngine;
using MelvaLio.InGame;

/// <summary>
/// 分数计算方法统一管理器
/// </summary>
public class GameScoreRuleManager
{
    /// <summary>
    /// Created and initialised on first access through Instance.
    /// </summary>
    private static GameScoreRuleManager instance;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static GameScoreRuleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameScoreRuleManager();
                instance.Init();
            }
            return instance;
        }
    }
    /// <summary>
    /// Init 
    /// </summary>
    public void Init()
    {
    }
    /// <summary>
    /// Gets the enemy score in Gve.
    /// </summary>
    /// <returns>The enemy score in Gve.</returns>
    /// <param name="combonumber">Combonumber.</param>
    /// <param name="isheadkill">If set to <c>true</c> isheadkill.</param>
    /// <param name="enemytype">Enemytype.</param>
    public int GetEnemyScore_GVE(int combonumber, int isheadkill, AIMonsterType enemytype)
    {
        // Other enemy types score 0.
        int score = 0;
        switch (enemytype)
        {
            case AIMonsterType.COMMON:
                // isheadkill is a multiplier, so 1 adds 10. For example, combo 2 with a head kill
                // gives 0.8 × (10 + 10 + 30) = 40.
                score = (int)(0.8f * (combonumber * 5 + isheadkill * 10 + 30));
                break;
            case AIMonsterType.SPECIAL:
                score = (int)(1f * (combonumber * 5 + isheadkill * 10 + 40));
                break;
            case AIMonsterType.BOSS:
                // For example, combo 0 with no head kill gives 1.2 × 400 = 480.
                score = (int)(1.2f * (combonumber * 5 + isheadkill * 10 + 400));
                break;
            default:
                break;
        }
        return score;
    }
    /// <summary>
    /// Gets the damage score in gve.
    /// </summary>
    /// <returns>The damage score_GV.</returns>
    /// <param name="damage">Damage.</param>
    public int GetDamageScore_GVE(int damage)
    {
        // The cast truncates toward zero, so damage 7 gives 4.2, which becomes 4.
        return (int)(damage * 0.6f);
    }
}
