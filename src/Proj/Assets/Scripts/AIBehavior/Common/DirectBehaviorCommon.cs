/*
 * Plays a one-shot "Direct" action, or the crouched "DownDirect" clip when the last state was a
 * crouch, and reports completion once the animator is back in either idle state. Reload is called
 * repeatedly and does nothing until StateStart arms it.
 */
using UnityEngine;

public class DirectBehaviorCommom : ReloadBehavior
{
	public enum BurnState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private float dtime;

	private DirectBehaviorCommom.BurnState state;

	public DirectBehaviorCommom(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = DirectBehaviorCommom.BurnState.WaitBehavior;
	}

	public void Reload()
	{
		switch (this.state)
		{
		case DirectBehaviorCommom.BurnState.WaitBehavior:
			break;
		case DirectBehaviorCommom.BurnState.InitBehavior:
			// The state moves to Update before the clip plays, so the next call starts polling the
			// animator for an idle state.
			this.state = DirectBehaviorCommom.BurnState.UpdateBehavior;
			if (this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("DownDirect");
			}
			else
			{
				this.getFunction.AI_Animator.Play("Direct");
			}
			break;
		case DirectBehaviorCommom.BurnState.UpdateBehavior:
			if (this.getFunction.AI_Animator.IsPlayState("IdleStand") || this.getFunction.AI_Animator.IsPlayState("IdleDown"))
			{
				this.state = DirectBehaviorCommom.BurnState.OverBehavior;
			}
			break;
		// It stays here and sets the flag on every call until StateStart is called again.
		case DirectBehaviorCommom.BurnState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void StateStart()
	{
		this.state = DirectBehaviorCommom.BurnState.InitBehavior;
	}
}
