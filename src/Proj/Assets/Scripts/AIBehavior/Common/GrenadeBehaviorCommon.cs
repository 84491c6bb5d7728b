/*
 * Throws a single grenade as a state machine stepped by Grenade calls. After SetStart it stores
 * the target on the attack component, turns the whole object toward it and plays the standing or
 * crouched grenade clip. It then waits a fixed 3 seconds before raising IsBehaviorOver.
 */
using System;
using UnityEngine;

public class GrenadeBehaviorCommon : GrenadeBehavior
{
	public enum GrenadeState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private float dtime;

	private int count;

	private GrenadeBehaviorCommon.GrenadeState state;

	public GrenadeBehaviorCommon(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = GrenadeBehaviorCommon.GrenadeState.WaitBehavior;
		this.dtime = 0f;
	}

	public void Grenade()
	{
		switch (this.state)
		{
		case GrenadeBehaviorCommon.GrenadeState.WaitBehavior:
			break;
		case GrenadeBehaviorCommon.GrenadeState.InitBehavior:
			this.state = GrenadeBehaviorCommon.GrenadeState.UpdateBehavior;
			// This applies only when the wave property type is 28. The count rises on each start,
			// and the boss audio plays on the 1st, 4th, 7th start and so on, because count % 3 ==
			// 1 for those.
			if (this.getFunction.AI_Data.waveData.Property.Type == 28)
			{
				this.count++;
				if (this.count % 3 == 1)
				{
					MusicManager.Instance.PlayBossAudio("Boss_blk");
				}
			}
			this.getFunction.AI_Attack.TargetGrenade = this.getFunction.AI_Data.GetTarget(false);
			this.getFunction.gameObject.transform.LookAt(this.getFunction.AI_Attack.TargetGrenade.transform.position);
			if (this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("Grenade 0");
			}
			else
			{
				this.getFunction.AI_Animator.Play("Grenade");
			}
			break;
		case GrenadeBehaviorCommon.GrenadeState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > 3f)
			{
				this.dtime = 0f;
				this.state = GrenadeBehaviorCommon.GrenadeState.OverBehavior;
			}
			break;
		case GrenadeBehaviorCommon.GrenadeState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = GrenadeBehaviorCommon.GrenadeState.InitBehavior;
	}
}
