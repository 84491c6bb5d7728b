/*
 * Power system for battle type 0; it only adds and initialises PowerForMecha, and both update
 * methods do nothing.
 */
using UnityEngine;

public class PowerSystemZero : PowerSystem
{
    public PowerSystemZero()
    {
        Mecha.Instance.GetDataSystem.mecha.AddComponent<PowerForMecha>(); 
        Mecha.Instance.GetDataSystem.mecha.GetComponent<PowerForMecha>().InitPowerForMecha();
    }

    //不做任何处理
    public void UpdatePowerSystem() 
    {

    }

    public void UpdateWaitPowerSystem() 
    {

    }
}
