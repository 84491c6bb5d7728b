// One player's record in a GVE battle: kills, damage, health and scores.
public class StatisticsBasicDataInGVE
{
    public int KillCount;
    public int MaxCommonKillCount;
    public int TotalDamage;
    public int Damage;
    public int DamageScore;
    public int Score;
    public int TotalScore;
    public int CurrentHealth;
    public int MaxHealth;
}
