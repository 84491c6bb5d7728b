/*
 * Control system for battle type 1. Its constructor builds the mecha's scene objects from
 * Resources prefabs chosen by the static mecha and cannon IDs, attaches the UI and tools
 * components, and stores the bullet, skill and cannon anchors in the DataSystem. ModeOne runs
 * UpdateTransformation while the state is Transformation; it is a two-phase timer that switches
 * the state and raises ShowMechaUI. UpdateControlSystem does nothing.
 */
using UnityEngine;

/// <summary>
/// 正式控制系统类
/// </summary>
public class ControlSystemOne : ControlSystem
{
    /// <summary>
    /// Seconds accumulated in the current transformation phase, set back to 0 when a phase ends.
    /// </summary>
    private float dtime;

    /// <summary>
    /// False during the first phase, which ends by switching to Attack, and true during the second,
    /// which ends by switching back to WaitAttack.
    /// </summary>
    private bool transformationType;

    public delegate void ShowUIEven(bool showMechaUI);

    /// <summary>
    /// This is a static event; raising it with no subscriber throws NullReferenceException.
    /// </summary>
    public static event ShowUIEven ShowMechaUI;

    public ControlSystemOne()
    {
        InitModel();
    }

    /// <summary>
    /// 更新控制系统
    /// </summary>
    public void UpdateControlSystem() 
    {
      
    }

    public void UpdateTransformation() 
    {
        if (!transformationType)
        {
            // An exact zero marks the first frame of a phase, so the "Enter" animation is
            // requested with 0 and 1 only once per phase.
            if (dtime == 0)
            {
                ToolsForMecha.Instance.PlayAnimation("Enter", 0);
                ToolsForMecha.Instance.PlayAnimation("Enter", 1);
            }
            dtime += Time.deltaTime;
            // At 60 frames per second, deltaTime is about 0.0167, so this passes on about the 61st
            // frame, just over one second in.
            if (dtime > 1f) 
            {
                dtime = 0f;
                Mecha.Instance.GetDataSystem.state = DataSystem.MechaState.Attack;
                ShowMechaUI(true);
                transformationType = true;
            }
        }
        else if (transformationType) 
        {
            dtime += Time.deltaTime;
            if (dtime > 0.5f)
            {
                dtime = 0f;
                Mecha.Instance.GetDataSystem.state = DataSystem.MechaState.WaitAttack;
                Debug.Log("发送UI变回请求");
                ShowMechaUI(false);
                transformationType = false;
            }
        }
    }

    //初始化模型  目前为下面目录写死了
    private void InitModel() 
    {
        // When ID is 1 this loads "Prefabs/Mecha/Mech_1", and the instance is then parked at
        // (-100,-100,-100).
        Mecha.Instance.GetDataSystem.mecha = Object.Instantiate(Resources.Load("Prefabs/Mecha/Mech_" + DataSystem.ID), Vector3.zero, Quaternion.identity) as GameObject;
        Mecha.Instance.GetDataSystem.mecha.name = "Mech_" + DataSystem.ID;
        Mecha.Instance.GetDataSystem.mecha.transform.position = new Vector3(-100, -100, -100);
        Mecha.Instance.GetDataSystem.mecha.AddComponent<UIForMecha>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<UIForMecha>().InitUIForMecha();

        Mecha.Instance.GetDataSystem.mechaFPS = Object.Instantiate(Resources.Load("Prefabs/Mecha/MechaFPS_" + DataSystem.ID), Vector3.zero, Quaternion.identity) as GameObject;
        Mecha.Instance.GetDataSystem.mechaFPS.name = "MechaFPS_" + DataSystem.ID;
        // GameObject.Find returns null when no active object named RealCamera exists, and reading
        // its transform would then throw; the same holds for L_cannon below.
        Mecha.Instance.GetDataSystem.mechaFPS.transform.parent = GameObject.Find("RealCamera").transform;
        Mecha.Instance.GetDataSystem.mechaFPS.transform.position = new Vector3(-100, -100, -100);

        Mecha.Instance.GetDataSystem.mechaFPSCannon = Object.Instantiate(Resources.Load("Prefabs/Mecha/Cannon_" + DataSystem.Cannonid), Vector3.zero, Quaternion.identity) as GameObject;
        Mecha.Instance.GetDataSystem.mechaFPSCannon.name = "Cannon_" + DataSystem.Cannonid;
        Mecha.Instance.GetDataSystem.mechaFPSCannon.transform.parent = GameObject.Find("L_cannon").transform;
        // Resetting the local position, rotation and scale seats the cannon exactly on the
        // L_cannon socket.
        Mecha.Instance.GetDataSystem.mechaFPSCannon.transform.localPosition = Vector3.zero;
        Mecha.Instance.GetDataSystem.mechaFPSCannon.transform.localRotation = Quaternion.identity;
        Mecha.Instance.GetDataSystem.mechaFPSCannon.transform.localScale = new Vector3(1, 1, 1);


        Mecha.Instance.GetDataSystem.mecha.AddComponent<ToolsForMecha>();
        Mecha.Instance.GetDataSystem.mecha.GetComponent<ToolsForMecha>().InitToolsForMecha();

        GamePlayerManager.Instance.MainMecha = Mecha.Instance.GetDataSystem.mecha;

        // GetComponentsInChildren includes the root and skips inactive objects by default. If
        // several children share an anchor name, the last one visited is kept.
        Transform[] childs = Mecha.Instance.GetDataSystem.mechaFPS.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs) 
        {
            if (child.gameObject.name == "BulletCreateTargetPos") 
            {
                Mecha.Instance.GetDataSystem.BulletCreateTarget = child;
                Debug.Log("BulletCreateTargetPos :" + Mecha.Instance.GetDataSystem.SkillCreateTarget);
            }
            if (child.gameObject.name == "MechaSkill_Transform") 
            {
                Mecha.Instance.GetDataSystem.SkillCreateTarget = child;
            }
        }
        Transform[] childscannon = Mecha.Instance.GetDataSystem.mechaFPSCannon.GetComponentsInChildren<Transform>();
        foreach (Transform child in childscannon)
        {
            if (child.gameObject.name == "CannonCreateTargetPos")
            {
                Mecha.Instance.GetDataSystem.CannonCreateTarget = child;
                Debug.Log("CannonCreateTargetPos :" + Mecha.Instance.GetDataSystem.CannonCreateTarget);
            }

        }

    }
}
