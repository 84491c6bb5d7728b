/*
 * Runs a grenade attack as a four-state machine that advances one step per Grenade call. It stays
 * idle until SetStart, then arms three grenades, faces the target and plays "Grenade". It holds
 * "CanBomb" true while grenades remain, then sets IsBehaviorOver.
 */
using UnityEngine;

public class CrazyGrenadeBehaviorCommon : GrenadeBehavior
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

	private CrazyGrenadeBehaviorCommon.GrenadeState state;

	public CrazyGrenadeBehaviorCommon(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = CrazyGrenadeBehaviorCommon.GrenadeState.WaitBehavior;
		this.dtime = 0f;
	}

	public void Grenade()
	{
		switch (this.state)
		{
		case CrazyGrenadeBehaviorCommon.GrenadeState.WaitBehavior:
			break;
		case CrazyGrenadeBehaviorCommon.GrenadeState.InitBehavior:
			// The count is reset to 3 on each start, so every run throws the same number before
			// the wind-down begins.
			this.getFunction.AI_Attack.GrenadeNum = 3;
			this.getFunction.AI_Attack.gameObject.transform.LookAt(this.getFunction.AI_Data.GetTarget(false).transform);
			this.state = CrazyGrenadeBehaviorCommon.GrenadeState.UpdateBehavior;
			this.getFunction.AI_Animator.Play("Grenade");
			break;
		case CrazyGrenadeBehaviorCommon.GrenadeState.UpdateBehavior:
			if (this.getFunction.AI_Attack.GrenadeNumIsNull())
			{
				// The timer runs only once the grenade count reports empty. At 60 frames per
				// second it takes roughly 120 calls to pass 2 seconds, and then it resets for the
				// next run.
				this.dtime += Time.deltaTime;
				this.getFunction.AI_Animator.SetBool("CanBomb", false);
				if (this.dtime > 2f)
				{
					this.dtime = 0f;
					this.state = CrazyGrenadeBehaviorCommon.GrenadeState.OverBehavior;
				}
			}
			else
			{
				this.getFunction.AI_Animator.SetBool("CanBomb", true);
			}
			break;
		case CrazyGrenadeBehaviorCommon.GrenadeState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = CrazyGrenadeBehaviorCommon.GrenadeState.InitBehavior;
	}
}
