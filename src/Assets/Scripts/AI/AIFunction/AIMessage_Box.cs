// The health box shown over an enemy's head.
using UnityEngine;

public class AIMessage_Box : MonoBehaviour
{
    public int MaxHp;
    public int Hp;
    public string Name;
    public bool IsShow = true;

    public void InitData(AIWaveData data)
    {
        // The default places the box 2.2 units above the enemy's origin.
        InitData(data, new Vector3(0, 2.2f, 0));
    }

    public void InitData(AIWaveData data, Vector3 position)
    {
        transform.localPosition = position;
        Name = data.Property.Name;
        MaxHp = data.Property.Health;
        Hp = MaxHp;
    }

    /// <summary>
    /// Unlike the wave overload, this one leaves the position as it is, and takes its health from
    /// the "hp" level value.
    /// </summary>
    public void InitData(MelvaLio.Model.PlayerEmployeeModel data)
    {
        Name = data.EmployeeBaseProp.EmployeeName;
        MaxHp = (int)data.EmployeeLevelPropValDic["hp"];
        Hp = MaxHp;
    }

    public void SetBoold(float damage)
    {
        // The damage is truncated to an int and the result clamped to 0..MaxHp; e.g. Hp 50 with
        // damage 70.9 gives 50 - 70 = -20, so 0.
        Hp = Mathf.Clamp(Hp - (int)damage, 0, MaxHp);
    }

    public void AddHealthy(int hp)
    {
        // Healing is negative damage, so it caps at MaxHp: Hp 90 healed by 20 gives 100.
        SetBoold(-hp);
    }

    public void IsShowBox(bool show)
    {
        IsShow = show;
    }
}
