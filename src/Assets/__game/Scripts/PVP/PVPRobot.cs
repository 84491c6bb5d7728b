/*
 * Models a robot player as one action state changed through ChangeState, with threat and damage
 * events that nothing in the class raises; its init, destroy and think steps do no work.
 */
using UnityEngine;

public class PVPRobot 
{
    enum RobotState {
        IDLE,
        MOVE,
        FIRE,
        RELOAD,
        CHANGE_WEAPON,
        USE_PROP,
        TALK
    };

    public delegate void RobotEventHandler(params object[] paramter);
    public event RobotEventHandler OnThreatHandler;
    public event RobotEventHandler OnDamageHandler;

    private RobotState state;

    public PVPRobot()
    {

    }
    
    private void ChangeState(RobotState state)
    {
        this.state = state;
    }

    private void OnInit()
    {
        
    }

    private void OnDestory()
    {

    }
    /// <summary>
    /// 机器人思考
    /// </summary>
    private void Think()
    {

    }

}
