/*
 * Fires a shot before reloading. The first call after StateStart triggers ShootAttack, and later
 * calls wait until IsShootOver(true) reports the shot finished. Then "Reload" plays and the
 * behavior waits ReloadTimer seconds from the AI's data before setting IsBehaviorOver.
 */
using UnityEngine;

public class ReloadBehaviorCommom : ReloadBehavior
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

	/// <summary>
	/// Marks that this run's shot has been fired. It is reset to false only by a call made while
	/// the state is WaitBehavior.
	/// </summary>
	private bool IsShoot;

	private ReloadBehaviorCommom.BurnState state;

	public ReloadBehaviorCommom(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = ReloadBehaviorCommom.BurnState.WaitBehavior;
	}

	public void Reload()
	{
		switch (this.state)
		{
		case ReloadBehaviorCommom.BurnState.WaitBehavior:
			this.IsShoot = false;
			break;
		case ReloadBehaviorCommom.BurnState.InitBehavior:
			if (!this.IsShoot)
			{
				this.getFunction.AI_Attack.ShootAttack();
				this.IsShoot = true;
			}
			else if (this.getFunction.AI_Attack.IsShootOver(true))
			{
				this.state = ReloadBehaviorCommom.BurnState.UpdateBehavior;
				this.getFunction.AI_Animator.Play("Reload");
			}
			break;
		case ReloadBehaviorCommom.BurnState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > this.getFunction.AI_Data.getData.ReloadTimer)
			{
				this.dtime = 0f;
				this.state = ReloadBehaviorCommom.BurnState.OverBehavior;
			}
			break;
		case ReloadBehaviorCommom.BurnState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void StateStart()
	{
		this.state = ReloadBehaviorCommom.BurnState.InitBehavior;
	}
}
