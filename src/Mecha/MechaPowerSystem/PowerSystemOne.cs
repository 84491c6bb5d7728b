/*
 * Power system for battle type 1. The constructor copies the power settings from the DataSystem
 * over the field defaults and adds PowerForMecha. While waiting, ModeOne calls
 * UpdateWaitPowerSystem, which asks PowerForMecha to add power at addPower until NowPower reaches
 * the maximum. While attacking, it calls UpdatePowerSystem, which asks for falloff at
 * attenuationPower.
 */
using UnityEngine;

public class PowerSystemOne : PowerSystem
{

    private float maxPower = 100f;              //能量的最大值
    private float addPower = 0.5f;              //每秒的能量累加速度
    private float killPower = 2f;               //杀敌所增加的能量
    private float attenuationPower = 0.5f;      //能量的衰减速度
    private float damagePower = 0.1f;           //每被攻击所减少的能量

    public PowerSystemOne()
    {
        maxPower = Mecha.Instance.GetDataSystem.MaxPower;
        addPower = Mecha.Instance.GetDataSystem.AddPower;
        killPower = Mecha.Instance.GetDataSystem.KillPower;
        attenuationPower = Mecha.Instance.GetDataSystem.AttenuationPower;
        damagePower = Mecha.Instance.GetDataSystem.DamagePower;
        Mecha.Instance.GetDataSystem.mecha.AddComponent<PowerForMecha>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<PowerForMecha>().InitPowerForMecha();
    }

    public void UpdateWaitPowerSystem()
    {
        // At or above the maximum, for example 100 of 100, no power is added and the change-mecha
        // tip is opened instead, on every such frame.
        if (Mecha.Instance.GetDataSystem.NowPower >= maxPower) 
        {
            // 弹出提示
            UIOptionInfo.Instance.OpenChangeMechaTip(true);
            return;
        }
        PowerAutoAdd();
    }

    public void UpdatePowerSystem()
    {
        PowerAutoFalloff();
    }

    /// <summary>
    /// 能量自动增加
    /// </summary>
    private void PowerAutoAdd() 
    {
        PowerForMecha.Instance.StartPowerAutoAdd(addPower);
    }

    /// <summary>
    /// 能量自动衰减
    /// </summary>
    private void PowerAutoFalloff() 
    {
        PowerForMecha.Instance.StartPowerAutoFalloff(attenuationPower);
    }
}
