/*
 * Turns per-frame button input into static events for battle type 1. The constructor adds and
 * initialises the attack, prop, skill and object-pool components, so the control system must
 * already have created the mecha GameObject. UpdateAttackSystem runs on each Attack-state frame
 * from ModeOne. It polls InputInGameManager and raises DoFire, DoProp, DoCannon, DoSkill or
 * DoReload, passing the current damage where the event takes one.
 */
using UnityEngine;

/// <summary>
/// 正式攻击系统类（包括子弹道具和技能）
/// </summary>
public class AttackSystemOne : AttackSystem
{

    public delegate void FireEven(float dam);       //每帧开火
    public  delegate void PropEven(int num);           //使用道具
    public  delegate void CannonEven(float dam);       //更换子弹
    public  delegate void SkillEven();                 //使用技能
    public  delegate void ReloadEven();                //使用换弹


    /// <summary>
    /// These static events are distinct from the type 0 events of the same names. Each needs a
    /// handler before it is raised, because invoking a null event delegate throws
    /// NullReferenceException.
    /// </summary>
    public static event FireEven DoFire;        //子弹触发接口
    public static event PropEven DoProp;        //道具触发接口
    public static event CannonEven DoCannon;    //子弹切换触发接口
    public static event SkillEven DoSkill;      //技能触发接口
    public static event ReloadEven DoReload;    //换弹触发接口

    public AttackSystemOne()          
    {

        Mecha.Instance.GetDataSystem.mecha.AddComponent<AttackForMecha>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<AttackForMecha>().InitAttackForMecha();

        Mecha.Instance.GetDataSystem.mecha.AddComponent<PropForMecha>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<PropForMecha>().InitPropForMecha();

        Mecha.Instance.GetDataSystem.mecha.AddComponent<MechaSkills>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<MechaSkills>().InitMechaSkills();

        Mecha.Instance.GetDataSystem.mecha.AddComponent<ObjectPoolManager>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<ObjectPoolManager>().InitObjectPoolManager();
    }
    
    public void UpdateAttackSystem() 
    {
        // Props trigger on button release. Releasing several prop buttons in one frame raises
        // DoProp for each, in the order 0, 1, 2.
        if (InputInGameManager.GetButtonUp("UseProp0")) 
        {
            UseProp(0);
        }

        if (InputInGameManager.GetButtonUp("UseProp1"))
        {
            UseProp(1);
        }

        if (InputInGameManager.GetButtonUp("UseProp2"))
        {
            UseProp(2);
        }

        if (InputInGameManager.GetButtonDown("Skill"))
        {
            UseSkill();
        }

        // The press frame gives FireOnce, and the following held frames give FireUpdate. Any frame
        // without Fire requests the "End" animation with 2.
        if (InputInGameManager.GetButtonDown("Fire")) 
        {
            FireOnce();
        }
        else if (InputInGameManager.GetButton("Fire"))
        {
            FireUpdate();
        }
        else 
        {
           ToolsForMecha.Instance.PlayAnimation("End", 2);
        }

        // When ChangeWeapon and Reload are pressed in the same frame, only the weapon change is
        // raised.
        if (InputInGameManager.GetButtonDown("ChangeWeapon"))
        {
            UseCannon();
        }
        else if (InputInGameManager.GetButtonDown("Reload")) 
        {
            UseReload();
        }
    }

    //单次开火
    private void FireOnce()
    {
        DoFire(Mecha.Instance.GetDataSystem.Damage);
    }

    //持续开火
    private void FireUpdate()
    {
        DoFire(Mecha.Instance.GetDataSystem.Damage);
        Debug.Log("机枪 长按持续开火");
    }

    //使用道具
    private void UseProp(int num)
    {
        DoProp(num);
    }

    //切换子弹
    private void UseCannon() 
    {
        DoCannon(Mecha.Instance.GetDataSystem.Damage);
    }

    //使用个人技能
    private void UseSkill() 
    {
        DoSkill();
    }

    //使用换弹
    private void UseReload() 
    {
        DoReload();
    }
}
