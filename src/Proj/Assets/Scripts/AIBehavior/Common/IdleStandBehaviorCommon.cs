/*
 * Holds a standing idle for 1 second. SetStart arms it, and the first IdleStand call plays
 * "IdleStand", or "IdleStand 0" after a crouch. Later calls add frame time, and once more than 1
 * second has passed IsBehaviorOver is set on every call until the next start.
 */
using UnityEngine;

public class IdleStandBehaviorCommom : IdleStandBehavior
{
	public enum IdleStandState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private float dtime;

	private IdleStandBehaviorCommom.IdleStandState state;

	public IdleStandBehaviorCommom(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = IdleStandBehaviorCommom.IdleStandState.WaitBehavior;
	}

	public void IdleStand()
	{
		switch (this.state)
		{
		case IdleStandBehaviorCommom.IdleStandState.WaitBehavior:
			break;
		case IdleStandBehaviorCommom.IdleStandState.InitBehavior:
			// The timer is cleared here as well as on timeout, so each run measures its second
			// from the init call.
			this.dtime = 0f;
			this.state = IdleStandBehaviorCommom.IdleStandState.UpdateBehavior;
			if (!this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("IdleStand");
			}
			else
			{
				this.getFunction.AI_Animator.Play("IdleStand 0");
			}
			break;
		case IdleStandBehaviorCommom.IdleStandState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > 1f)
			{
				this.dtime = 0f;
				this.state = IdleStandBehaviorCommom.IdleStandState.OverBehavior;
			}
			break;
		case IdleStandBehaviorCommom.IdleStandState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = IdleStandBehaviorCommom.IdleStandState.InitBehavior;
	}
}
