/*
 * Aims an armoured car's turret at the target and fires repeated single shots. The turret
 * transform and target direction are looked up on the first InitBehavior pass. They are kept until
 * the attack component reports shooting over, when the turret reference is cleared so the next run
 * looks them up again. Between shots UpdateBehavior waits 0.4 s and returns to InitBehavior, which
 * fires only when the turret's forward roughly matches the stored direction and otherwise turns
 * the turret.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

/// <summary>
/// 轮式装甲车车炮右边射击默认近视 先设定缓慢转向后发射  
/// </summary>
public class ShootBehaviorArmouredCar : ShootBehavior
{
    private AIGetFunction getFunction;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum ShootState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    //射击计时
    private float time = 0f;

    //炮塔
    private Transform PosBattery;

    private Vector3 position;
    private GameObject tempObject;


    ShootState state;
    /// <summary>
    /// 设定AI 相关的 方法
    /// </summary>
    /// <param name="function"></param>
    /// <param name="ai"></param>
    public ShootBehaviorArmouredCar(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = ShootBehaviorArmouredCar.ShootState.WaitBehavior;
    }

    /// <summary>
    /// 模型可以沿着 车的身体进行转向 
    /// </summary>
    public void Shoot()
    {
        switch (state)
        {
            case ShootState.WaitBehavior:
                getFunction.AI_Animator.Play("IdleStand");
                state = ShootState.InitBehavior;
                break;

            case ShootState.InitBehavior:
                // 每次都赋值是为了存储，因为出现队列循环 需要进行 刷新
                if (PosBattery == null)
                {
                    PosBattery = getFunction.transform.FindChild("ZJC_T/body/PosBattery");
                    tempObject = getFunction.AI_Data.GetTarget(false);
                    // The direction is captured once per run, so target movement between shots is
                    // not followed.
                    position = tempObject.transform.position - getFunction.transform.position;
                }
                // Only x and z of forward are compared, each within 0.2 of the normalized
                // direction; y is ignored.
                if (Mathf.Abs(PosBattery.forward.x - position.normalized.x) <= 0.2 && Mathf.Abs(PosBattery.forward.z - position.normalized.z) <= 0.2)
                {
                    getFunction.AI_Attack.Fire(tempObject);
                    getFunction.AI_Attack.DecBullet(1);
                    state = ShootState.UpdateBehavior;
                }
                else
                {
                    // Turns at 30 degrees a second about local up, always the same way, so an
                    // error of 90 degrees takes about 3 s to close.
                    PosBattery.Rotate(Vector3.up, 30 * Time.deltaTime, Space.Self);
                }

                break;

            case ShootState.UpdateBehavior:


                if (getFunction.AI_Attack.IsShootOver(false))
                {
                    state = ShootState.OverBehavior;
                    // Clearing the turret makes the next run re-read the target and direction.
                    PosBattery = null;
                    getFunction.AI_Animator.Play("IdleStand");
                }
                else
                {
                    // At 60 frames a second, about 24 frames pass before the next shot check.
                    time = time + Time.deltaTime;
                    //每0.4s一次射击
                    if (time >= 0.4)
                    {
                        time = 0;
                        state = ShootState.InitBehavior;
                    }
                }
                break;

            case ShootState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }
    public void StateStart()
    {
        state = ShootState.WaitBehavior;
    }

}
