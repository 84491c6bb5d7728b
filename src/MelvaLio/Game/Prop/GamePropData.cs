/*
 * Carries one prop's configured stats together with its per-match slot, charge and reload state.
 */
using System;
/// <summary>
/// 道具数据类
/// </summary>
[Serializable]
public class GamePropData
{
    /// <summary>
    /// GamePropData类的构造函数
    /// </summary>
    public GamePropData()
    {
    }

    public int Id;

    public int UICaseId;

    /// <summary>
    /// Slot 0-3 used by every UI callback; UICaseId keeps the loadout case index.
    /// </summary>
    public int FightCaseId;

    public string Name;

    public PropType Type;

    /// <summary>
    /// Owned charges brought into the match, capped at five.
    /// </summary>
    public int Number;

    /// <summary>
    /// Charges picked up in the match, spent before Number.
    /// </summary>
    public int TempNumber;

    public float ReloadTime;

    public float ReloadPastTimer;

    public bool IsReloading;

    public float SustainTime;

    public float ReleaseTime;

    public float TriggerTime;

    public float Damage;

    public float Rang;

    public float EnemyMultiple;

    public float PlayerMultiple;

    public float ZombieMultiple;

    public float BunkerMultiple;

    public float MachineMultiple;

    public float PVPMultiple;
}
