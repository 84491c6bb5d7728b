/*
 * Shakes the transform it sits on by evaluating an animation curve over a set time. The value is
 * written either into local Y position or into local X rotation. A request starts only when no
 * shake is running. The position and angles are saved at start and restored when a non-looping
 * shake ends, while a looping one restarts its timer.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private bool IsActive;

	private float PastTimer;

	private float AllTimer;

	private float ShakeRate;

	private Vector3 OldPosition;

    private Vector3 OldAngles;

	private bool IsLoop;

	private Transform tran;

	public ShakeMode shakeMode;

	/// <summary>
	/// 调窗震动曲线
	/// </summary>
	public AnimationCurve Camerashake = new AnimationCurve(
		new Keyframe(0f, 0f),
		new Keyframe(1f, 0f) );
	
	public float MaxDistance = 15f;


	// Use this for initialization
	void Start () {
		// tran is cached here, so the Set methods rely on Start having run first.
		tran = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(!IsActive){
			return;
		}
		UpdateShake();
	}

	private void UpdateShake()
	{
		PastTimer += Time.deltaTime;
		if(PastTimer < AllTimer)
		{
			float tApp = Mathf.Lerp(0f, 1f, PastTimer / AllTimer);
			float fYD = Camerashake.Evaluate(tApp) * ShakeRate;
			switch(shakeMode)
			{
			case ShakeMode.POSITION_MODE:
				// The value replaces local Y outright instead of offsetting the saved position, so
				// curve values act as absolute heights.
				tran.localPosition = new Vector3(tran.localPosition.x, fYD, tran.localPosition.z);
				break;
			case ShakeMode.ROTAION_MODE:
				tran.localEulerAngles = new Vector3(fYD, tran.localEulerAngles.y, tran.localEulerAngles.z);
				break;
			}
		}else if(!IsLoop)
		{
			IsActive = false;
			switch(shakeMode)
			{
			case ShakeMode.POSITION_MODE:
				tran.localPosition = OldPosition;
				break;
			case ShakeMode.ROTAION_MODE:
                tran.localEulerAngles = OldAngles;
				break;
			}
		}else
		{
			PastTimer = 0;
		}
	}

	public void SetCameraShakeMode(ShakeMode mode)
	{
		this.shakeMode = mode;
	}

	private void SetCameraShake(float timer, float rate)
	{
		if(IsActive){
			return;
		}
		AllTimer = timer;
		PastTimer = 0;
		ShakeRate = rate;
		OldPosition = tran.localPosition;
        OldAngles = tran.localEulerAngles;
		IsActive = true;
	}

	public void SetCameraShakeByPosition(float timer, float rate, Vector3 pos)
	{
		if(IsActive){
			return;
		}
		SetCameraShakeMode(ShakeMode.POSITION_MODE);
		// Strength falls linearly with distance. Rate 2 at distance 6 with MaxDistance 15 gives
		// Lerp(2, 0, 0.4) = 1.2, and at 15 or more nothing starts. The mode is switched before
		// this check either way.
		float distance = Vector3.Distance(pos, tran.position);
		if(distance >= MaxDistance){
			return;
		}
		float newRate = Mathf.Lerp(rate, 0, distance / MaxDistance);
		SetCameraShake(timer, newRate);
	}

	public void SetCameraShakeByRotation(float timer, float rate)
	{
		if(IsActive){
			return;
		}
		SetCameraShakeMode(ShakeMode.ROTAION_MODE);
		SetCameraShake(timer, rate);
	}

}
