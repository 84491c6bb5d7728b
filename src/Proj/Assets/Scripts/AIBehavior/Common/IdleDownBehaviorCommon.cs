/*
 * Holds a crouched idle for 2 seconds. After SetStart it plays "IdleDown 0" when the previous
 * state was not a crouch and "IdleDown" when it was, and it lowers the message object to a local
 * height of 1.5. On completion it raises the message object back to 2.2 and sets IsBehaviorOver.
 */
using UnityEngine;

public class IdleDownBehaviorCommom : IdleDownBehavior
{
	public enum IdleState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private float dtime;

	private IdleDownBehaviorCommom.IdleState state;

	public IdleDownBehaviorCommom(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = IdleDownBehaviorCommom.IdleState.WaitBehavior;
	}

	public void IdleDown()
	{
		switch (this.state)
		{
		case IdleDownBehaviorCommom.IdleState.WaitBehavior:
			break;
		case IdleDownBehaviorCommom.IdleState.InitBehavior:
			// The timer is cleared at init, so every run waits the full 2 seconds no matter where
			// an earlier run stopped.
			this.dtime = 0f;
			if (!this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("IdleDown 0");
			}
			else
			{
				this.getFunction.AI_Animator.Play("IdleDown");
			}
			this.state = IdleDownBehaviorCommom.IdleState.UpdateBehavior;
			this.getFunction.AI_Message.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			break;
		case IdleDownBehaviorCommom.IdleState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > 2f)
			{
				this.dtime = 0f;
				this.state = IdleDownBehaviorCommom.IdleState.OverBehavior;
			}
			break;
		case IdleDownBehaviorCommom.IdleState.OverBehavior:
			this.getFunction.AI_Message.transform.localPosition = new Vector3(0f, 2.2f, 0f);
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = IdleDownBehaviorCommom.IdleState.InitBehavior;
	}
}
