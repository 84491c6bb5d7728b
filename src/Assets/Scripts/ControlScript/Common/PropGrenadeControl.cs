/*
 * Flies a thrown grenade along a parabola to a chosen point, then counts down and signals
 * detonation. Throw fixes a curve through the start, a raised midpoint and the target, and sets
 * the flight and fuse times. Update then moves and tumbles the object along that curve until the
 * flight ends, and counts the fuse down. When the fuse reaches zero it sends GrenadeToEndPosition
 * to the other components on the same GameObject.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class PropGrenadeControl : MonoBehaviour 
{

	public float detonateDelay = 4.0f;

	public float temph = 5f;
	public float tempx = 0.32f;
	
	private bool _thrown = false;
	private Vector3 _A,_angles, _B, _C,  _deltaAngles;
	private float _detonateTime, _flightDuration;
	private float _flightTime;
	private float _gravity =9.81f;

	public ParticleSystem redLight;
	void Start () 
	{
	
	}
	
	public void Throw(Vector3 desiredPosition)
	{
		_thrown = true;
		//手榴弹抛物线，手榴弹指定位置
		//直接指定起点和终点
		//中间再指定一个控制点生成曲线（a点）
		/*
		 x = t * t * A + t * B + C
		*/
		Vector3 startPos = transform.position;
		Vector3 delta = desiredPosition - startPos;
		float height1 =Vector3.Distance(desiredPosition,startPos);
		delta.y = 0;
		// Horizontal distance divided by temph times the straight-line distance. It can be at most
		// 1/temph (0.2 with defaults), so it is a small arc height rather than a speed.
		float angSpeed = delta.magnitude / ( temph * height1 );

		
		//合成控制点的三维向量
		//tempx为横向比例输入控制点
		Vector3 p1 = startPos;
		Vector3 p3 = desiredPosition;
		// The control point lies tempx of the way back from the target toward the start, lifted by
		// angSpeed. Example: start (0,0,0), target (10,0,0): angSpeed = 10/(5*10) = 0.2, so p2 =
		// (6.8,0.2,0).
		Vector3 p2 =  tempx * p1 +  (1- tempx) * p3 + angSpeed * Vector3.up ;

		// These coefficients make the curve pass through p1 at t=0, p2 at t=0.5 and p3 at t=1.
		// This is unlike a Bezier curve, where p2 would only pull the curve toward it.
		_A = 2 * (p1 + p3 - 2 * p2);
		_B = (4*p2 - 3*p1 - p3);
		_C = p1;
		
		 // Time for a fall of angSpeed under gravity, doubled for up and down. For angSpeed 0.2
		 // that is sqrt(0.4/9.81)*2, about 0.40 s.
		 _flightDuration = Mathf.Sqrt(angSpeed *2 / _gravity) * 2;
		
        // The fuse counts from the throw, so the flight time is added. With default values that is
        // about 4.4 s in total.
        _detonateTime = detonateDelay + _flightDuration;

        _deltaAngles.x = Random.Range(-180f, 180f);
        _deltaAngles.y = Random.Range(-180f, 180f);
        _deltaAngles.z = Random.Range(-180f, 180f);
		
	}

	Vector3 SamplePosition(float t)
	{		
		return t * t * _A + t * _B + _C;
	}
	
	void Update () 
	{
		if (_thrown)
        {
            if (_flightTime < _flightDuration)
            {
                _flightTime += Time.deltaTime;

                // Clamping makes the last sample land exactly at t = 1, the target, and stops
                // further movement.
                if (_flightTime >= _flightDuration)
                {
                    _flightTime = _flightDuration;
                }
				//求出t
                float t = _flightTime / _flightDuration;

                transform.position = SamplePosition(t);

                // Each axis turns at a fixed random rate of up to 180 degrees per second, set in
                // Throw.
                _angles += _deltaAngles * Time.deltaTime;

                transform.localRotation = Quaternion.Euler(_angles);
            }

            if (_detonateTime > 0.0f)
            {
                _detonateTime -= Time.deltaTime;

                if (_detonateTime <= 0.0f)
                {
					// The default SendMessage needs some component on this GameObject to define
					// GrenadeToEndPosition, such as PropBombControl.
					SendMessage("GrenadeToEndPosition");


                    _thrown = false;
                }
            }
        }
	}
}
