/*
 * Gets an AI back on its feet and holds it standing for a second. On the first run it records a
 * point 10 units from the AI, opposite the main camera's forward direction. While the animator is
 * not in "IdleStand", it keeps playing "UP" and facing that point. Once standing it plays
 * "IdleStand", waits more than 1 second, sets IsBehaviorOver and returns itself to WaitBehavior.
 */
using UnityEngine;

public class TargetIdleStandBehavior : IdleStandBehavior
{
    public enum IdleStandState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }

    private AIGetFunction getFunction;

    private Vector3? position;

    private float dtime;

    private bool isUp;

    private IdleStandState state;

    public TargetIdleStandBehavior(AIGetFunction function, AI ai)
    {
        this.getFunction = function;
        this.state = IdleStandState.WaitBehavior;
    }

    public void IdleStand()
    {
        switch (this.state)
        {
        case IdleStandState.WaitBehavior:
            if (!this.position.HasValue)
            {
                // The point is set only while position has no value, so it is kept for the
                // object's lifetime.
                this.position = new Vector3?(this.getFunction.transform.position + Camera.main.transform.forward * -10f);
            }
            this.state = IdleStandState.InitBehavior;
            break;
        case IdleStandState.InitBehavior:
            this.dtime = 0f;
            if (this.getFunction.AI_Animator.IsPlayState("IdleStand"))
            {
                // isUp is never cleared, so once standing has been seen, later runs skip "UP".
                this.isUp = true;
            }
            if (!this.isUp)
            {
                this.getFunction.AI_Animator.Play("UP");
                this.getFunction.transform.LookAt(this.position.Value);
            }
            else
            {
                this.state = IdleStandState.UpdateBehavior;
                this.getFunction.AI_Animator.Play("IdleStand");
            }
            break;
        case IdleStandState.UpdateBehavior:
            this.dtime += Time.deltaTime;
            if (this.dtime > 1f)
            {
                this.dtime = 0f;
                this.state = IdleStandState.OverBehavior;
            }
            break;
        case IdleStandState.OverBehavior:
            this.getFunction.AI_Data.IsBehaviorOver = true;
            this.state = IdleStandState.WaitBehavior;
            break;
        }
    }

    public void SetStart()
    {
        this.state = IdleStandState.WaitBehavior;
    }
}
