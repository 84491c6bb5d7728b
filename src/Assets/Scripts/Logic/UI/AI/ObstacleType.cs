// Kinds of obstacle and NPC an AI's type number stands for.
public enum ObstacleType
{
    MONSTER_NPC1 = 1,
    MONSTER_NPC2 = 2,
}
