// The HUD's mercenaries: their list at the battle's start, blood changes, kills and skill cool-downs, by employee id.
using System;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Model;

public class UIMercenaryInfo : MonoBehaviour
{
    public static Action<List<PlayerEmployeeModel>> MercenaryInitAction;
    public static Action<long, int> MercenaryBloodChange;

    // Kills of each mercenary in this battle.
    public static Dictionary<long, int> KillCountDic = new Dictionary<long, int>();
    // When each mercenary's skill was last used (its cool-down start).
    public static Dictionary<long, float> SkillCdStartDic = new Dictionary<long, float>();

    public static void MercenaryKillAI(long id)
    {
        KillCountDic[id] = (KillCountDic.ContainsKey(id) ? KillCountDic[id] : 0) + 1;
    }

    public static void Mercenarycd(long id)
    {
        SkillCdStartDic[id] = Time.time;
    }

    private void OnEnable()
    {
        KillCountDic.Clear();
        SkillCdStartDic.Clear();
    }
}
