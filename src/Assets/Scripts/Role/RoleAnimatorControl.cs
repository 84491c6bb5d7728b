/*
 * Drives the role's Animator and relays a set of no-argument calls to the RoleStatusManager on the
 * root object. InitializePlayerData caches the Animator, both root components and the game mode.
 * SetDirection and SetStatus use the cached Animator, while the play methods fetch it again if it
 * is still null. Plays of any state except "Shoot" snap the local position back to zero, and in
 * PVP mode Update does the same every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RoleAnimatorControl : MonoBehaviour {

    /// <summary>
    /// Filled only by InitializePlayerData or by the null checks in the play methods, so
    /// SetDirection and SetStatus need InitializePlayerData to have run first.
    /// </summary>
    Animator animator;
    /// <summary>
    /// Direction and status are kept as ints but sent to the Animator as float parameters, so blend
    /// trees see whole numbers such as 0, 1 or 2.
    /// </summary>
    int aniDirection = 0;
    int aniStatus = 0;

    RolePropsControl playerPropsControl;
    RoleStatusManager roleStatusManager;
    MelvaLio.InGame.Data.MainGameMode mainGameMode;

    //初始化动画控制器数据
    public void InitializePlayerData()
    {
        animator = GetComponent<Animator>();
        playerPropsControl = transform.root.GetComponent<RolePropsControl>();
        roleStatusManager = transform.root.GetComponent<RoleStatusManager>();
        // Read once here; Update compares against this cached value, so it must be set before the
        // first frame that should pin the position.
        mainGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }
    //设置方向
    public void SetDirection(int direction)
    {
        aniDirection = direction;
        animator.SetFloat("direction", aniDirection);
    }
    //设置状态
    public void SetStatus(int status)
    {
        aniStatus = status;
        animator.SetFloat("status", aniStatus);
    }
    //播放动画
    public void PlayAnimation(string animationname)
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // Resets playback speed because PlayAnimationWithTimer may have left it scaled by a reload
        // time.
        animator.speed = 1;
        animator.Play(animationname);
        // "Shoot" keeps whatever local offset it has, while every other state returns the model to
        // its parent's origin.
        if(animationname != "Shoot")
        {
            this.transform.localPosition = Vector3.zero;
        }
    }
    void Update()
    {
        if(mainGameMode == MelvaLio.InGame.Data.MainGameMode.PVP)//PVP会让角色动画偏移 我们将他的偏移固定下来
        {
            this.transform.localPosition = Vector3.zero; 
        }
    }
    //播放动画_装弹计时
    public void PlayAnimationWithTimer(string animationname, float timer)
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // Speed is 2/timer, so a state that lasts 2 seconds at normal speed ends in exactly timer
        // seconds; timer 4 gives speed 0.5, and timer 1 gives speed 2.
        animator.speed = 2 / timer;
        animator.Play(animationname);
    }
    //播放动画_道具_火箭
    public void UseProp_Rocket()
    {
        // The Unity object check skips the call when the root has no RoleStatusManager; the other
        // relay methods below follow the same pattern.
        if(roleStatusManager)
        {
            roleStatusManager.UseProp_Rocket();
        }
    }
    //播放动画_道具_手雷
    public void UseProp_Grende()
    {
        if (roleStatusManager)
        {
            roleStatusManager.UseProp_Grende();
        }
    }
    //播放动画_道具_结束
    public void UseProp_Over()
    {
        if (roleStatusManager)
        {
            roleStatusManager.UseProp_Over();
        }
    }
    //射击完毕
    public void SetRollingOver()
    {
        if (roleStatusManager)
        {
            roleStatusManager.SetRollingOver();
        }
    }

    //换枪完毕
    public void SetToReadyToAttack()
    {
        if (roleStatusManager)
        {
            roleStatusManager.SetToReadyToAttack();
        }
    }
    //换枪开始
    public void SetChangeWeapon()
    {
        if (roleStatusManager)
        {
            roleStatusManager.SetChangeWeapon();
        }
    }
    //换枪完成
    public void SetChangeWeaponOver()
    {
        if (roleStatusManager)
        {
            roleStatusManager.SetChangeWeaponOver();
        }
    }

    //设置待机状态
    public void SetAttackToHidden()
    {
        if (roleStatusManager)
        {
            roleStatusManager.SetAttackToHidden();
        }
    }

    //aniDirection
    public int AniDirection
    {
        get { return aniDirection; }
    }

    //aniStatus
    public int AniStatus
    {
        get { return aniStatus; }
    }
}
