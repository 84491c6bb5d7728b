/*
 * Runs a sniper shot as repeated aim-and-fire cycles driven by Shoot calls. The first call creates
 * the red aim line once and moves to aiming. For 1.5 seconds the AI faces its target while the
 * line sweeps from a random offset point toward it; then "Shoot" plays and Firedirection receives
 * the last ray. The behavior then waits for IsShootOver(true): if that takes over 2 seconds it
 * goes back to aiming for another shot, otherwise it plays "IdleStand" and sets IsBehaviorOver.
 */
using System;
using UnityEngine;

public class ShootBehaviorSniper : ShootBehavior
{
	public enum ShootState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private Vector3 position = Vector3.zero;

	private Ray ShootRay;

	private RaycastHit ShootHit;

	private float readTime;

	private float idleTime;

	private GameObject RedObject;

	private LineRenderer redLine;

	private float distance;

	private Vector3 centerPosition;

	private GameObject tempObject;

	private ShootBehaviorSniper.ShootState state;

	public ShootBehaviorSniper(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = ShootBehaviorSniper.ShootState.WaitBehavior;
	}

	public void Shoot()
	{
		switch (this.state)
		{
		case ShootBehaviorSniper.ShootState.WaitBehavior:
			this.state = ShootBehaviorSniper.ShootState.InitBehavior;
			if (this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("IdleStand 0");
			}
			if (this.RedObject && this.redLine)
			{
				// This early return happens once the line exists. The state change above has
				// already taken place, so aiming starts on the next call.
				return;
			}
			this.RedObject = (Resources.Load("Prefabs/EnvironmentPar/LineObject") as GameObject);
			this.RedObject = (GameObject)UnityEngine.Object.Instantiate(this.RedObject);
			this.RedObject.name = "LineObject";
			this.RedObject.transform.SetParent(this.getFunction.transform);
			this.redLine = this.RedObject.GetComponent<LineRenderer>();
			break;
		case ShootBehaviorSniper.ShootState.InitBehavior:
			if (this.tempObject == null)
			{
				// The target is picked once per aim cycle and cleared after firing, so a retry may
				// pick a new one.
				this.tempObject = this.getFunction.AI_Data.GetTarget(false);
			}
			if (this.readTime < 1.5f)
			{
				this.getFunction.transform.LookAt(this.tempObject.transform.position);
				this.readTime += Time.deltaTime;
				if (this.position == Vector3.zero)
				{
					// The spread radius is (100 - HitRate) * 0.8 / 100, so HitRate 60 allows 0.32
					// units around a point 1.1 above the target's origin.
					this.ShootRay = new Ray(this.getFunction.AI_Attack.GunPosPosition, this.tempObject.transform.position + new Vector3(0f, 1.1f, 0f) + UnityEngine.Random.onUnitSphere * (100f - this.getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100f - this.getFunction.AI_Attack.GunPosPosition);
					this.position = this.tempObject.transform.position + new Vector3(0f, 1.1f, 0f) + UnityEngine.Random.onUnitSphere * (100f - this.getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100f;
					this.centerPosition = this.tempObject.transform.position + new Vector3(0f, 1.1f, 0f) - this.position;
					if (this.redLine)
					{
				        this.redLine.enabled = true;
					}
				}
				else
				{
					// The aim point reaches the target point when readTime hits 1.5 seconds, which
					// is also when firing happens.
					Vector3 a = this.position + this.centerPosition * this.readTime / 1.5f;
					this.ShootRay = new Ray(this.getFunction.AI_Attack.GunPosPosition, a - this.getFunction.AI_Attack.GunPosPosition);
				}
				if (Physics.Raycast(this.ShootRay, out this.ShootHit, 200f, (int)this.getFunction.AI_Attack.ShootLay))
				{
					if (this.redLine == null)
					{
						this.state = ShootBehaviorSniper.ShootState.WaitBehavior;
					}
					this.redLine.SetPosition(0, this.ShootRay.origin);
					this.redLine.SetPosition(1, this.ShootHit.point);
				}
				else
				{
					this.redLine.SetPosition(0, this.ShootRay.origin);
					this.redLine.SetPosition(1, this.position + this.centerPosition * this.readTime / 1.5f);
				}
			}
			else
			{
				this.readTime = 0f;
				this.getFunction.AI_Animator.Play("Shoot");
				// The ray fired is the one from the last aiming frame, not a fresh one.
				this.getFunction.AI_Attack.Firedirection(this.ShootRay);
				if (this.redLine)
				{
				    this.redLine.enabled = false;
				}
				this.state = ShootBehaviorSniper.ShootState.UpdateBehavior;
				this.tempObject = null;
				this.position = Vector3.zero;
			}
			break;
		case ShootBehaviorSniper.ShootState.UpdateBehavior:
			if (this.getFunction.AI_Attack.IsShootOver(true))
			{
				this.state = ShootBehaviorSniper.ShootState.OverBehavior;
				this.getFunction.AI_Animator.Play("IdleStand");
			}
			else if (this.idleTime < 2f)
			{
				this.idleTime += Time.deltaTime;
			}
			else
			{
				this.idleTime = 0f;
				this.getFunction.AI_Animator.Play("IdleStand");
				if (this.redLine)
				{
				    this.redLine.enabled = true;
				}
				this.state = ShootBehaviorSniper.ShootState.InitBehavior;
			}
			break;
		case ShootBehaviorSniper.ShootState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void StateStart()
	{
		this.state = ShootBehaviorSniper.ShootState.WaitBehavior;
	}
}
