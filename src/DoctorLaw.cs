using MelvaLio.Commom;
using UnityEngine;

/// <summary>
/// 新增AI
/// AI中数据载入名、类型 AIType
/// 构造 赋值StateMove、StateShoot、StateIdleStand、State、GetFunction
/// </summary>
public class DoctorLaw : AI
{
    /// <summary>
    /// 1、构造 赋值StateMove、StateShoot、StateIdleStand、State、GetFunction
    /// 2、添加AI相关
    /// 3、数据载入名、AI类型 AIType，AI索引添加在 HUINTER 后面
    /// </summary>
    public DoctorLaw(AIGetFunction function)
    {
        // Every state gets the same 43. FrenzySnakeEye passes 45 in the same way.
        StateMove = new AIStateMove(function, this, 43);
        StateShoot = new AIStateShoot(function, this, 43);
        StateIdleStand = new AIStateIdleStand(function, this, 43);

        //火箭攻击
        StateRocket = new AIStateRocket(function, this, 43);
        
        // The AI starts idle. StateRocket is built but not made the current state.
        State = StateIdleStand;
        GetFunction = function;
    }
}
