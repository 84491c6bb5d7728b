/*
 * Serializable record of one weapon's settings and its live state, so both can be edited in the
 * Unity inspector: name, type, range and bullet speed, ammo counts, fire and reload timers, spread
 * and sight correction values, and normal, head and critical damage. PreciseRange is the only
 * field with a default (100); the rest start at zero, false or null.
 */
using UnityEngine;
using MelvaLio.Model;

[System.Serializable]
public class WeaponBaseData
{
    public string Name;

    public WeaponTypeEnum Type;

    public float Range;

    public float BulletSpeed;

    public bool IsZoomAim;

    //最大攻击NPC数量
    public int MaxShootAINumber;

    //目前弹药量
    public int CurrentBulletNumber;

    //弹夹弹药量
    public int BulletNumber;

    //一次开火子弹数量
    public int OneShootNumber;

    //射击间隔时间
    public float RateOfFire;

    //射击间隔计时器
    public float CDTimer;

    //换弹夹计时器
    public float LoadingTimer;


    //散射 产生准心变化
    public float Recoil;

    //散射纠正
    public float Recoil_correction;

    //准星
    public float Sight_correction;

    public float Sight_maxvalue;

    public float Sight_back_speed;

    //精度
    public float Precise;

    //正常伤害
    public int Damage;

    //爆头伤害
    public int HeadDamage;

    //暴击概率
    public float CriticalProbability;

    //暴击倍数
    public float CriticalMultipier;

    public float PreciseRange = 100f;
}
