/*
 * Writes the player's account id, game server and level to the Unity debug log as one formatted
 * line.
 */
using UnityEngine;

/// <summary>
/// TalkingData统计: 记录玩家账号
/// </summary>
public class TalkingData : MelvaLio.Commom.MonoSingleton<TalkingData>
{
    public void RecordAccount(string accountId, string gameServer, int level)
    {
        Debug.Log(string.Format("TalkingData account:{0} server:{1} level:{2}", accountId, gameServer, level));
    }
}
