/*
 * Turns a vehicle turret toward the target, then aims and fires a rocket over a sequence of Rocket
 * calls. Once the turret is aligned, a warning is shown and the aim line is created or re-enabled.
 * For 2 seconds the line sweeps toward the target and is drawn to whatever a raycast hits. The
 * last hit point then goes to AI_Attack.Rocket, and after a 0.5 second pause IsBehaviorOver is
 * set.
 */
using System;
using UnityEngine;

public class RocketBehaviorArmouredCar : RocketBehavior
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

	private Transform PosBattery;

	private Vector3 PosBatteryPosition;

	private GameObject tempObject;

	private GrenadeState state;

	private GameObject Target;

	public RocketBehaviorArmouredCar(AIGetFunction function, AI ai)
	{
		this.getFunction = function;
		this.state = GrenadeState.WaitBehavior;
	}

	public void Rocket()
	{
		switch (this.state)
		{
		case GrenadeState.WaitBehavior:
			if (this.PosBattery == null)
			{
				this.PosBattery = this.getFunction.transform.FindChild("ZJC_T/body/PosBattery");
				this.tempObject = this.getFunction.AI_Data.GetTarget(false);
				this.PosBatteryPosition = this.tempObject.transform.position - this.getFunction.transform.position;
			}
			// Only x and z of the unit vectors are compared. For example, forward (1,0,0) against
			// direction (0.9,0,0.44) differs by 0.44 on z, so the turret keeps turning at 30
			// degrees per second, always the same way.
			if (Mathf.Abs(this.PosBattery.forward.x - this.PosBatteryPosition.normalized.x) > 0.2f || Mathf.Abs(this.PosBattery.forward.z - this.PosBatteryPosition.normalized.z) > 0.2f)
			{
				this.PosBattery.Rotate(Vector3.up, 30f * Time.deltaTime, Space.Self);
			}
			else
			{
                UIWarmming.Instance.ShowUIWarmming(PropType.Rocket);
				this.state = GrenadeState.InitBehavior;
				// The line prefab is instantiated on the first run only and kept as a child of
				// this object. Later runs just re-enable its LineRenderer.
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
			}
			break;
		case GrenadeState.InitBehavior:
            if(dtime < 2.0f)
            {
                dtime += Time.deltaTime;
                if (position == Vector3.zero)
                {
                    // The first frame picks a random miss offset: a unit-sphere point scaled by
                    // (100 - HitRate) * 0.8 / 100. HitRate 100 gives no offset, and HitRate 50
                    // gives up to 0.4 units. centerPosition points from that offset point back to
                    // the target.
                    ShootRay = new Ray(getFunction.AI_Attack.GunPosPosition, GetShootTarget().transform.position + new Vector3(0, 1.2f, 0) + UnityEngine.Random.onUnitSphere * (100 - getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100 - getFunction.AI_Attack.GunPosPosition);
                    position = GetShootTarget().transform.position + new Vector3(0, 0.3f, 0) + UnityEngine.Random.onUnitSphere * (100 - getFunction.AI_Data.waveData.Property.HitRate) * 0.8f / 100;
                    centerPosition = GetShootTarget().transform.position + new Vector3(0, 0.3f, 0) - position;
                }
                else
                {
                    // Later frames slide the aim point from the offset toward the target, reaching
                    // it at dtime 1.5 and passing it after that.
                    Vector3 tt = position + centerPosition * dtime / 1.5f;
                    ShootRay = new Ray(getFunction.AI_Attack.GunPosPosition, tt - getFunction.AI_Attack.GunPosPosition);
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
                    // On a miss, the line end and stored hit point advance at dtime / 2 instead,
                    // so they reach the target point only at the 2 second limit.
                    lineScript.SetPosition(0, ShootRay.origin);
                    lineScript.SetPosition(1, position + centerPosition * dtime / 2f);
                    ShootHit.point = position + centerPosition * dtime / 2f;
                }
            }
            else
            {
                position = Vector3.zero;
                lineScript.enabled = false;
                // The rocket lands at the last hit point's x and z but at the target's current
                // height.
                getFunction.AI_Attack.rocketPosition = new Vector3(ShootHit.point.x, GetShootTarget().transform.position.y, ShootHit.point.z);
                getFunction.AI_Attack.Rocket(null);
                dtime = 0f;
                state = GrenadeState.UpdateBehavior;
            }
			break;
		case GrenadeState.UpdateBehavior:
			this.dtime += Time.deltaTime;
			if (this.dtime > 0.5f)
			{
				this.lineScript.enabled = false;
				this.dtime = 0f;
				this.PosBattery = null;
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
		this.state = GrenadeState.WaitBehavior;
	}
    private GameObject GetShootTarget()
    {
        Target = getFunction.AI_Data.GetTarget(false);
        return Target;
    }
}
