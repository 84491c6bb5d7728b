/*
 * Fires without the aiming pose. StateStart enters InitBehavior, which plays BlindShoot once, and
 * each NotReadShoot call then checks whether the attack component reports the shot over. At that
 * point it plays IdleDown and moves to OverBehavior, which sets IsBehaviorOver on the next call
 * without waiting for IdleDown to start.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
///没有瞄准状态的射击行为  和 瞄准射击基本一致  如果有单独的射击动画可以重做一个射击播出规则 
///</summary>
public class NotReadShootBehaivorCommon : NotReadShootBehaivor 
{
    private AIGetFunction getFunction;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum NotReadShootState  
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

	private GameObject HostageFemale;

NotReadShootState state;     

//构造函数
    public NotReadShootBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = NotReadShootState.WaitBehavior;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void NotReadShoot()
    {
		  switch (state)
		  {
				case NotReadShootState.WaitBehavior:

					break;
	
				case NotReadShootState.InitBehavior:
                    getFunction.AI_Animator.Play("BlindShoot");
                		  // Switching state right after starting the clip keeps BlindShoot from
                		  // being restarted on later calls.
                		  state = NotReadShootState.UpdateBehavior;
                    break;
           	  
                case NotReadShootState.UpdateBehavior:
                    if (getFunction.AI_Attack.IsShootOver(true))
                    {
                        state = NotReadShootState.OverBehavior;
                        getFunction.AI_Animator.Play("IdleDown");
                    }                
                    break;
			
				  case NotReadShootState.OverBehavior:

                // Set on every call in this state; only StateStart leaves it.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
		  }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        state = NotReadShootState.InitBehavior;
    }
}
