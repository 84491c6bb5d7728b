/*
 * Flies a grenade along a parabola from its position to a chosen point, spinning it randomly, and
 * signals detonation after a delay. Throw precomputes the curve's polynomial coefficients and the
 * timings. Update samples the curve by normalised time and counts the fuse down. At throw and at
 * detonation it sends messages to other components on the same GameObject.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public float detonateDelay	= 4.0f;
    public float detonateDelayAfterPlayerLeft = 0.5f;

    float _gravity	        = 9.81f;
    bool _thrown;
    Vector3 _A;
    Vector3 _angles;
    Vector3 _B;
    Vector3 _C;
    Vector3 _deltaAngles;
    float _detonateTime;
    float _flightDuration;
    float _flightTime;

    public ParticleSystem redLight;
	// Use this for initialization
	void Start () 
    {
	}

    public void Throw(Vector3 desiredPosition)
    {
        _thrown = true;

        Vector3 startPosition = transform.position;
        Vector3 d = desiredPosition - startPosition;
        d.y = 0f;
        // The apex height is a third of the horizontal distance, so a target 30 units away gives l
        // = 10.
        float l = d.magnitude / 3f;

        Vector3 P0 = startPosition;
        Vector3 P2 = desiredPosition;
        Vector3 P1 = 0.5f * (P0 + P2) + l * Vector3.up;

        // These are the coefficients of the parabola through P0 at t=0, P1 at t=0.5 and P2 at t=1
        // (A+B+C = P2). P1 is therefore a point on the path, not a control point.
        _A = 2.0f * (P0 + P2 - 2.0f * P1);
        _B = 4.0f * P1 - 3.0f * P0 - P2;
        _C = P0;
        // This is twice the time to fall height l. For l = 10 that is 2·sqrt(20/9.81) ≈ 2.86 s.
        // The fuse counts down during the flight, so with the default 4 s delay detonation comes
        // about 6.86 s after Throw.
        _flightDuration = Mathf.Sqrt(l * 2.0f / _gravity) * 2.0f;
        _detonateTime = detonateDelay + _flightDuration;
        _deltaAngles.x = Random.Range(-180f, 180f);
        _deltaAngles.y = Random.Range(-180f, 180f);
        _deltaAngles.z = Random.Range(-180f, 180f);
        SendMessage("CreateTarget", desiredPosition, SendMessageOptions.DontRequireReceiver);
    }

    Vector3 SamplePosition(float t)
    {
        return t * t * _A + t * _B + _C;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (_thrown)
        {
            // A zero horizontal distance gives zero duration, so this block is skipped and the
            // grenade stays where it is, never computing 0/0 for t.
            if (_flightTime < _flightDuration)
            {
                _flightTime += Time.deltaTime;
                if (_flightTime >= _flightDuration)
                    _flightTime = _flightDuration;
                float t = _flightTime / _flightDuration;
                transform.position = SamplePosition(t);

                _angles += _deltaAngles * Time.deltaTime;
                transform.localRotation = Quaternion.Euler(_angles);
            }

            if (_detonateTime > 0)
            {
                _detonateTime -= Time.deltaTime;
                if (_detonateTime <= 0)
                {
                    SendMessage("GrenadeToEndPosition", SendMessageOptions.DontRequireReceiver);
                    _thrown = false;
                }
            }
        }
	}
}
