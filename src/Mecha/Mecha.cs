/*
 * Builds the mecha runtime and drives it frame by frame. The constructor publishes itself as
 * Instance first, because every subsystem constructor reaches back through
 * Mecha.Instance.GetDataSystem. It then creates the DataSystem and picks a matching set of mode,
 * control, attack, power and move systems by battle type. UpdateMecha hands each frame to the
 * chosen mode state, which decides which subsystems run.
 */
using UnityEngine;

/// <summary>
/// 机甲脚本类
/// </summary>
public class Mecha
{
    private DataSystem datasystem;
    private ControlSystem controlsystem;
    private AttackSystem attacksystem;
    private PowerSystem powersystem;
    private MoveSystem movesystem;
    private ModeState modestate;

    private static Mecha instance;

    public Mecha()
    {

        Debug.Log("开始初始化机甲");

        instance = this;

        //初始化数据系统
        datasystem = new DataSystem();
        //初始化模式状态操作系统
        InitState(DataSystem.BattleType);

        // This runs only after InitState, because the ToolsForMecha component is added to the
        // mecha GameObject by the control system's model setup.
        ToolsForMecha.Instance.SetMechaUI(false);

        Debug.Log("机甲初始化完毕");
    }

    /// <summary>
    /// 获取数据系统属性
    /// </summary>
    public DataSystem GetDataSystem
    {
        get
        {
            return datasystem;
        }
    }

    /// <summary>
    /// 获取控制系统属性
    /// </summary>
    public ControlSystem GetControlSystem
    {
        get
        {
            return controlsystem;
        }
    }

    /// <summary>
    /// 获取攻击系统
    /// </summary>
    public AttackSystem GetAttackSystem
    {
        get
        {
            return attacksystem;
        }
    }

    /// <summary>
    /// 获取能量系统
    /// </summary>
    public PowerSystem GetPowerSystem
    {
        get
        {
            return powersystem;
        }
    }

    public MoveSystem GetMoveSystem
    {
        get
        {
            return movesystem;
        }
    }

    /// <summary>
    /// 获取模式状态
    /// </summary>
    public ModeState GetModeState
    {
        get
        {
            return modestate;
        }
    }

    public static Mecha Instance
    {
        get
        {
            return instance;
        }
    }

    public void UpdateMecha()
    {
        modestate.UpdateState();
    }

    /// <summary>
    /// A battle type other than 0 or 1 creates nothing here, so modestate stays null for
    /// UpdateMecha.
    /// </summary>
    private void InitState(int type) 
    {
        if (type == 0)
        {
            modestate = new ModeZero();
            // The control system is built before the others because its constructor instantiates
            // the mecha GameObject that the attack, power and move constructors add components to.
            controlsystem = new ControlSystemZero();
            attacksystem = new AttackSystemZero();
            powersystem = new PowerSystemZero();
            movesystem = new MoveSystemZero();
        }
        else if (type == 1)
        {
            // This branch creates no move system, and ModeOne never calls GetMoveSystem.
            modestate = new ModeOne();
            controlsystem = new ControlSystemOne();
            attacksystem = new AttackSystemOne();
            powersystem = new PowerSystemOne();
        }
    }
}
