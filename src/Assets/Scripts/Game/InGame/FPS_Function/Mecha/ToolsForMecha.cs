/*
 * Ties the mecha's animations, HUD and attack state together. InitToolsForMecha caches the gun and
 * cannon animators, the mecha and on-foot HUD objects and the mecha icons. After that, the
 * battle-type-specific ShowMechaUI event swaps between the two HUD sets. Callers use
 * PlayAnimation, MechaAttack and MechaDown, which read and set flags on
 * Mecha.Instance.GetDataSystem. On each unpaused frame, Update drives Mecha.Instance.UpdateMecha
 * and, while the player uses the mecha, hides the mecha HUD once the player has won or lost.
 */
using UnityEngine;
using MelvaLio.InGame.Data;
using UnityEngine.UI;

public class ToolsForMecha : MonoBehaviour {

    private static ToolsForMecha instance;
    public static ToolsForMecha Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject Option_Mecha;
    public GameObject Obj_Shooting_Mecha;

    public GameObject Obj_Shooting;
    public GameObject Option;

    private Image MechaIcon;

    [SerializeField]
    private Animator animatorMachineGunBase;
    [SerializeField]
    private Animator animatorMachineCannonBase;
    [SerializeField]
    private Animator animatorMachineGun;
    [SerializeField]
    private Animator animatorMachineCannon;
    //武器的Model名字
    private string animStr = string.Empty;

    private Image MechaSkillIcon;

    private GameObject mainPlayer;
    private RoleStatusManager playerStatus;

    public void InitToolsForMecha()
    {
        instance = this;
        //设置动画信息
        mainPlayer = GamePlayerManager.Instance.GetPlayer;
        playerStatus = mainPlayer.GetComponent<RoleStatusManager>();
        // Types 0 and 1 in PlayAnimation drive these two base animators, and types 2 to 4 drive
        // the child animators found below; a play is skipped when its animator is null.
        animatorMachineGunBase = GameObject.Find("R_GunOld/boneBase").GetComponent<Animator>();
        animatorMachineCannonBase = GameObject.Find("L_cannonOld/boneBase").GetComponent<Animator>();
        animatorMachineGun = GameObject.Find("R_GunOld/boneBase/BaseRoot/").GetComponentInChildren<Animator>();
        animatorMachineCannon = GameObject.Find("L_cannon").GetComponentInChildren<Animator>();
        //获取界面UI
        if(GameObject.Find("Page_InGame")) Option_Mecha =GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha").gameObject;
        if (GameObject.Find("CrossHair")) Obj_Shooting_Mecha = GameObject.Find("CrossHair").transform.FindChild("Obj_Shooting_Mecha").gameObject;
        if (GameObject.Find("Obj_Shooting")) Obj_Shooting = GameObject.Find("Obj_Shooting");
        if (GameObject.Find("Option")) Option = GameObject.Find("Option");

        //机甲变身按钮显示，最初初始化一次
        if(DataSystem.BattleType == 1)
        {
            if (GameObject.Find("Option"))
            {
                GameObject.Find("Option").transform.FindChild("Button_ChangeMecha").gameObject.SetActive(true);           
                MechaIcon = GameObject.Find("Option").transform.FindChild("Button_ChangeMecha/Button_MechaIcon").GetComponent<Image>();
                // With MechaID 0 the icon keeps its current sprite; otherwise the sprite name is
                // built from the ID, so ID 3 loads MechaIcon_3.
                if (MechaPageModel.Instance.MechaID != 0)
                    MechaIcon.sprite = UICommonUtils.LoadSprite("MechaIcon_" + MechaPageModel.Instance.MechaID);
            }
        }

        if (GameObject.Find("Page_InGame"))
        {
            MechaSkillIcon = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Skill/Button_Hidden/Mask/MechaSkillIcon").GetComponent<Image>();
            // The skill icon's sprite name comes from MechaSkillImage, not from the ID.
            if (MechaPageModel.Instance.MechaID != 0)
                MechaSkillIcon.sprite = UICommonUtils.LoadSprite(MechaPageModel.Instance.MechaSkillImage);
        }
    }
    #region 侦听
    private void OnEnable()
    {
        // Subscribes only for battle types 0 and 1, and OnDisable unsubscribes using the same type
        // test.
        if (DataSystem.BattleType == 0)
        {
            ControlSystemZero.ShowMechaUI += new ControlSystemZero.ShowUIEven(PlayerMechaUIShow);
        }
        else if (DataSystem.BattleType == 1)
        {
            ControlSystemOne.ShowMechaUI += new ControlSystemOne.ShowUIEven(PlayerMechaUIShow);
        }
    }
	//取消侦听
	private void OnDisable()
	{
        if (DataSystem.BattleType == 0)
        {
            ControlSystemZero.ShowMechaUI -= new ControlSystemZero.ShowUIEven(PlayerMechaUIShow);
        }
        else if (DataSystem.BattleType == 1)
        {
            ControlSystemOne.ShowMechaUI -= new ControlSystemOne.ShowUIEven(PlayerMechaUIShow);
        }
    }
    #endregion

    #region 公共方法
    //播放动画
    //0 机关枪   1 火炮
    //2 机关枪开火动画   3 火炮开火动画
    //4 火炮有开火又发射动画
    public void PlayAnimation(string name, int type)
    {
        //0机关枪玩家 1火炮玩家
        if (type == 0)
        {
            if (animatorMachineGunBase != null)
            {
                // Plays on layer 0 from normalized time 0, so types 0, 1 and 3 restart their state
                // on every call, even when it is already playing.
                animatorMachineGunBase.Play(name, 0, 0f);
            }
        }
        else if (type == 1)
        {
            if (animatorMachineCannonBase != null)
            {
                animatorMachineCannonBase.Play(name, 0, 0f);
            }
        }
        //2机关枪开火  3火炮开火
        else if (type == 2)
        {
            // animStr is shared by types 2 and 4; a gun state is not restarted while its name is
            // the last one recorded, so repeated calls with the same name leave it running.
            if (animatorMachineGun != null && animStr != name)
            {
                animatorMachineGun.Play(name, 0, 0f);
                animStr = name;
            }
        }
        else if (type == 3)
        {
            if (animatorMachineCannon != null)
            {
                animatorMachineCannon.Play(name, 0, 0f);
            }
        }
        //4火炮在发射停火后，在摆正动画
        else if (type==4)
        {
            // Only types 2 and 4 set animStr, and type 4 needs it to be non-empty, so type 4 does
            // nothing until a type 2 call has played something; it also skips a repeat of the last
            // recorded name.
            if (animatorMachineCannon != null && animStr!=name && animStr != string.Empty)
            {
                animatorMachineCannon.Play(name, 0, 0f);
                animStr = name;
            }
        }
    }
    //机甲攻击
    public bool MechaAttack()
    {
        //模式0通些状态  模式1空在变状态
        if(DataSystem.BattleType == 0)
        {
            // Battle type 0 only toggles the attack flag: a second attack while one is already
            // active returns false.
            if(Mecha.Instance.GetDataSystem.IsAttack)
            {
                return false;
            }
            else
            {
                Mecha.Instance.GetDataSystem.IsAttack = true;
                return true;
            }
        }
        //模式1，变换攻击模式
        else if (DataSystem.BattleType == 1)
        {
            // In battle type 1, IsCD being true means the transformation is ready. It is cleared
            // here and not restored by MechaDown, and the state switches to Transformation. Any
            // other battle type returns false.
            if (!Mecha.Instance.GetDataSystem.IsCD)
            {
                Debug.Log("CD没到");
                return false;
            }
            if (Mecha.Instance.GetDataSystem.IsAttack)
            {
                Debug.Log("已经在攻击状态");
                return false;
            }
            else
            {
                Mecha.Instance.GetDataSystem.IsCD = false;
                Mecha.Instance.GetDataSystem.IsAttack = true;
                Debug.Log("开始变身");
                //开始变身
                Mecha.Instance.GetDataSystem.state = DataSystem.MechaState.Transformation;
                return true;
            }
        }
        return false;
    }
    //机甲放下武器
    public bool MechaDown()
    {
        //模式0通些状态  模式1空变状态
        if (DataSystem.BattleType == 0)
        {
            if (!Mecha.Instance.GetDataSystem.IsAttack)
            {
                Debug.Log("机甲不在攻击状态");
                return false;
            }
            else
            {
                Mecha.Instance.GetDataSystem.IsAttack = false;
                return true;
            }
        }
        //模式1，变换攻击模式
        else if (DataSystem.BattleType == 1)
        {
            // Both modes clear IsAttack; only type 1 also sets Transformation, so that one state
            // value covers changing into and out of the mecha.
            if (!Mecha.Instance.GetDataSystem.IsAttack)
            {
                Debug.Log("机甲不在攻击状态");
                return false;
            }
            else
            {
                Mecha.Instance.GetDataSystem.IsAttack = false;
                Debug.Log("开始变成玩家");
                //开始变身
                Mecha.Instance.GetDataSystem.state = DataSystem.MechaState.Transformation;
                return true;
            }
        }
        return false;
    }
    //机甲激活状态
    public void SetMechaModleActive(bool b)
    {
        // Shows or hides the mecha's first-person model object held by the data system.
        Mecha.Instance.GetDataSystem.mechaFPS.SetActive(b);
    }
    //设置机甲的UI
    public void SetMechaUI(bool show)
    {
        Option_Mecha.SetActive(show);
        Obj_Shooting_Mecha.SetActive(show);
    }

    #endregion

    #region 私有方法
    //update刷新机甲的计算
    void Update () {
        // While the game is paused, neither the mecha update nor the win/defeat check runs.
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.IsGamePause == true)
            return;
        //机甲控制系统
        Mecha.Instance.UpdateMecha();

        //最后在判断角色状态
        if (GamePlayerManager.Instance.CurrentPlayerMode == PlayerMode.USE_MECHA)
            RoleStatus();
	}
    //玩家进入机甲的UI显示事件
    private void PlayerMechaUIShow(bool isShowMechaUI)
    {
        // The mecha HUD and the on-foot HUD are always switched to opposite visibility.
        if (isShowMechaUI)
        {
            Option_Mecha.SetActive(true);
            Obj_Shooting_Mecha.SetActive(true);

            Obj_Shooting.SetActive(false);
            Option.SetActive(false);
        }
        else
        {
            Debug.Log("isShowMechaUI :" + isShowMechaUI);
            Option_Mecha.SetActive(false);
            Obj_Shooting_Mecha.SetActive(false);

            Obj_Shooting.SetActive(true);
            Option.SetActive(true);
        }
    }
    //角色状态判断
    private void RoleStatus()
    {
        // Runs every frame in mecha mode. WIN and DEFEAT hide the mecha HUD, and other statuses
        // leave it as it is. The on-foot HUD is not shown again here.
        switch (playerStatus.ThisPlayerStatus)
        {
            case PlayerStatus.WIN:
                SetMechaUI(false);
                break;
            case PlayerStatus.DEFEAT:
                SetMechaUI(false);
                break;
        }
    }
    #endregion
}
