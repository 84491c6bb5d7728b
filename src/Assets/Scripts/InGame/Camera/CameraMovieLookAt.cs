/*
 * Starts two timed phases. SetMovieLookAt schedules the angle flag and the position flag through
 * Invoke, each after its own delay. Update then runs the per-frame step of each phase whose flag
 * is set. The position step counts elapsed time and restarts its timer every PositionDuration
 * seconds.
 */
using UnityEngine;

public class CameraMovieLookAt : MonoBehaviour {

    public float Distance = 10f;
    public bool IsActive = false;
    private bool IsAnglePlaying = false;
    private bool IsPositionPlaying = false;

    public float AngleStartDelay;
    public float AngleDuration;

    public float PositionStartDelay;
    public float PositionDuration;
    private float PositionPastTimer;

    public float Duration;
    public bool IsFollowTarget;
    public float ReturnRate;

    void Start()
    {

    }

    public void SetMovieLookAt(GameObject target)
    {
        PositionPastTimer = 0;

        // Invoke waits in scaled time and calls the methods by name, so renaming them breaks this
        // schedule.
        Invoke("SetIsAngleActive", AngleStartDelay);
        Invoke("SetIsPositionActive", PositionStartDelay);
    }

    void Update()
    {
        if (IsAnglePlaying)
        {
            UpdateAngle();
        }
        if (IsPositionPlaying)
        {
            UpdatePosition();
        }
    }

    private void UpdateAngle()
    {

    }

    private void UpdatePosition()
    {
        PositionPastTimer += Time.deltaTime;

        if (PositionPastTimer >= PositionDuration)
        {
            PositionPastTimer = 0;
            
        }

    }

    private void SetIsAngleActive()
    {
        IsAnglePlaying = true;
    }

    private void SetIsPositionActive()
    {
        IsPositionPlaying = true;
    }
}
