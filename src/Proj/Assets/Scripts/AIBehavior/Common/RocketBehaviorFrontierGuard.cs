/*
 * Plays the "RPK" clip once after SetStart and waits a fixed 4 seconds, counted from the next
 * Rocket call, before setting IsBehaviorOver on every later call. Between runs WaitBehavior does
 * nothing.
 */
using UnityEngine;

public class RocketBehaviorFrontierGuard : RocketBehavior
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

	private GrenadeState state;

	private GameObject Target;

	public RocketBehaviorFrontierGuard(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = GrenadeState.WaitBehavior;
	}

	public void Rocket()
	{
		switch (this.state)
		{
		case GrenadeState.WaitBehavior:
			break;
		case GrenadeState.InitBehavior:
			this.getFunction.AI_Animator.Play("RPK");
			this.state = GrenadeState.UpdateBehavior;
			break;
		case GrenadeState.UpdateBehavior:
			// dtime is reset only on timeout, so each run starts counting from zero.
			this.dtime += Time.deltaTime;
			if (this.dtime > 4f)
			{
				this.dtime = 0f;
				this.state = GrenadeState.OverBehavior;
			}
			break;
		case GrenadeState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = GrenadeState.InitBehavior;
	}
}
