/*
 * Aims and fires a soldier's rocket over a sequence of Rocket calls. The first call shows the
 * warning UI, stores the target's position once and swaps to the rocket weapon through the child
 * AIAnimationEven. It also plays "Rocket 0" when crouched or "ReRocket" otherwise, and creates or
 * re-enables the aim line. For 2 seconds the AI faces the stored point while the line sweeps from
 * the "pos" child toward it. The last hit point then becomes rocketPosition and "Rocket" plays; 1
 * second later the first weapon is shown, "IdleStand" plays and IsBehaviorOver is set.
 */
using System;
using UnityEngine;

public class RocketBehaviorCommon : RocketBehavior
{
	public enum GrenadeState
	{
		WaitBehavior,
		InitBehavior,
		UpdateBehavior,
		OverBehavior
	}

	private AIGetFunction getFunction;

	private GameObject RocketLine;

	private LineRenderer lineScript;

	private float dtime;

	private Vector3 position = Vector3.zero;

	private float distance;

	private Vector3 centerPosition;

	private Ray ShootRay;

	private RaycastHit ShootHit;

	private Vector3 p;

	private AIAnimationEven evenscript;

	private GrenadeState state;

	private GameObject Target;

	private Transform pos;
	public RocketBehaviorCommon(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = GrenadeState.WaitBehavior;
	}

	public void Rocket()
	{
		switch (this.state)
		{
		case GrenadeState.WaitBehavior:
            UIWarmming.Instance.SetUIWarmingShow(true, PropType.Rocket);
			// The target position is sampled once here, so a target that moves during the 2 second
			// aim is not followed.
			this.p = this.getFunction.AI_Data.GetTarget(false).transform.position;
			this.evenscript = this.getFunction.gameObject.GetComponentInChildren<AIAnimationEven>();
			this.evenscript.HideWeaponShowRocket();
			this.state = GrenadeState.InitBehavior;
			if (this.getFunction.AI_Data.LastStateIsCrouch())
			{
				this.getFunction.AI_Animator.Play("Rocket 0");
			}
			else
			{
				this.getFunction.AI_Animator.Play("ReRocket");
			}
            if (evenscript.SecondWeapon)
            {
                // pos is reassigned only when a second weapon exists; otherwise the value from an
                // earlier run is kept.
                pos = evenscript.SecondWeapon.transform.FindChild("pos");
            }
			if (this.RocketLine)
			{
				if (!this.lineScript.enabled)
				{
					this.lineScript.enabled = true;
				}
				break;
			}
			this.RocketLine = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/EnvironmentPar/RocketLineObject")) as GameObject);
			this.lineScript = this.RocketLine.GetComponent<LineRenderer>();
			this.RocketLine.name = "LineObject";
			this.RocketLine.transform.SetParent(this.getFunction.transform);
			break;
		case GrenadeState.InitBehavior:
            if (dtime < 2)
            {

                dtime += Time.deltaTime;
                getFunction.transform.LookAt(p);
                if (position == Vector3.zero)
                {
                    // The miss spread is a random unit-sphere point scaled by (100 - HitRate) *
                    // 0.8 / 100, so HitRate 75 gives at most 0.2 units. The ray starts at the pos
                    // child.
                    ShootRay = new Ray(pos.position, p + new Vector3(0, 1.2f, 0) + UnityEngine.Random.onUnitSphere * (100 - getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100 - pos.position);
                    position = p + new Vector3(0, 0.3f, 0) + UnityEngine.Random.onUnitSphere * (100 - getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100;
                    centerPosition = p + new Vector3(0, 0.3f, 0) - position;
                }
                else
                {
                    // The aim point moves along centerPosition at dtime / 1.5, reaching the stored
                    // target point at 1.5 seconds.
                    Vector3 tt = position + centerPosition * dtime / 1.5f;
                    ShootRay = new Ray(pos.position, tt - pos.position);
                }

                if (Physics.Raycast(ShootRay, out ShootHit, 200, (int)getFunction.AI_Attack.ShootLay))
                {
                    if (lineScript == null)
                    {
                        state = GrenadeState.WaitBehavior;
                    }
                    lineScript.SetPosition(0, ShootRay.origin);
                    lineScript.SetPosition(1, ShootHit.point);
                }
                else
                {
                    // Without a hit, the line end and stored point advance at dtime / 2, so the
                    // last value before firing is close to the target.
                    lineScript.SetPosition(0, ShootRay.origin);
                    lineScript.SetPosition(1, position + centerPosition * dtime / 2f);
                    ShootHit.point = position + centerPosition * dtime / 2f;
                }
            }
            else
            {
                position = Vector3.zero;
                lineScript.enabled = false;
                getFunction.gameObject.transform.LookAt(p);
                // Only rocketPosition is set here, with x and z from the last hit and height from
                // the stored point. Unlike the vehicle variant, no AI_Attack.Rocket call is made;
                // the "Rocket" clip is played instead.
                getFunction.AI_Attack.rocketPosition = new Vector3(ShootHit.point.x, p.y, ShootHit.point.z);
                getFunction.AI_Animator.Play("Rocket");
                dtime = 0f;
                state = GrenadeState.UpdateBehavior;
            }
			break;
		case GrenadeState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > 1f)
            {
                if (evenscript)
                {
                    evenscript.ShowFristWeapon();
                }
                getFunction.AI_Animator.Play("IdleStand");
                dtime = 0f;
                state = GrenadeState.OverBehavior;
            }
			break;
		case GrenadeState.OverBehavior:
			this.getFunction.AI_Data.IsBehaviorOver = true;
			break;
		}
	}

	public void SetStart()
	{
		this.state = GrenadeState.WaitBehavior;
	}
    private GameObject GetShootTarget()
    {
        Target = getFunction.AI_Data.GetTarget(false);
        return Target;
    }
}
