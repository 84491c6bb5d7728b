/*
 * Dispatches a role's five prop effects and keeps the shared state between their stages.
 * InitializePlayerData has to run first. Rocket and Grenade run in four steps: SetReadyToUseProp,
 * then SetUseProp for the throw animation, then SetUseRealProp to aim and spawn, and finally
 * SetPropUseOver. Medikit and PointFire finish inside SetUseProp and call SetPropUseOver at once,
 * while Invincible ends on its own timer. Only the local role plays sounds and reports uses to
 * GamePropManager; for remote roles, aim points in PVP and GVE come from the server.
 */
using UnityEngine;

/// <summary>
/// 角色道具控制类
/// </summary>
public class RolePropsControl : MonoBehaviour
{
    /// <summary>
    /// Set in Start and used to show the weapon again when a prop ends.
    /// </summary>
    RoleAttackControl playerAttackControl;
    /// <summary>
    /// Set false when a prop is readied and true in SetPropUseOver; exposed as UsePropOver.
    /// </summary>
    bool usePropOver = false;
    /// <summary>
    /// Layers hit by the aiming raycasts.
    /// </summary>
    public LayerMask PropLayer;
    MelvaLio.InGame.Data.MainGameMode currentGameMode;

    bool isLocal;

    /// <summary>
    /// Recorded by SetReadyToUseProp so that SetPropUseOver knows whether a grenade or rocket
    /// effect needs ending.
    /// </summary>
    PropType currentPropType;

    /// <summary>
    /// The Medikit effect typed as MedikitPropEffect, so its EffectPar can be shown directly.
    /// </summary>
    MedikitPropEffect PulsBloodEffect;

    public RoleBasicPropEffect InvincibleProp;
    public RoleBasicPropEffect MedikitProp;
    public RoleBasicPropEffect RocketProp;
    public RoleBasicPropEffect GrenadeProp;
    public RoleBasicPropEffect PointFireProp;

    public bool UsePropOver { get { return usePropOver; } }

    void Start()
    {
        playerAttackControl = transform.GetComponent<RoleAttackControl>();
    }
    #region 准备道具使用
    public void InitializePlayerData(SimplePlayerData roledata)
    {
        isLocal = roledata.IsLocal;
        currentGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        // All five prop fields are used without null checks here, so each has to be assigned.
        InvincibleProp.InitializeData(roledata);
        MedikitProp.InitializeData(roledata);
        RocketProp.InitializeData(roledata);
        GrenadeProp.InitializeData(roledata);
        PointFireProp.InitializeData(roledata);
        // Looked up on the object that holds MedikitProp.
        PulsBloodEffect = MedikitProp.transform.GetComponent<MedikitPropEffect>();
    }


    /// <summary>
    /// 设置准备使用道具
    /// </summary>
    /// <param name="type">道具类型</param>
    public void SetReadyToUseProp(PropType type)
    {
        currentPropType = type;


        // Only Rocket and Grenade have a ready stage; other types just record the type and reset
        // the flag.
        switch (type)
        {
            case PropType.Rocket:
                if (RocketProp)
                {
                    RocketProp.SetPropReadyToUse();
                }
                break;
            case PropType.Grenade:
                if (GrenadeProp)
                {
                    GrenadeProp.SetPropReadyToUse();
                }
                break;
        }

        usePropOver = false;
    }

    public void ShowPlusBloodEffect()
    {
        // The effect turned on here is hidden again by MedikitPropEffect.SetPropOver when its
        // 2-second timer ends.
        PulsBloodEffect.EffectPar.gameObject.SetActive(true);
    }


    /// <summary>
    /// 停止当前道具使用
    /// </summary>
    public void SetCurrentPropStop()
    {
        // GamePropManager.StopCurrentProp is also called inside SetPropUseOver, so it runs twice
        // on this path.
        GamePropManager.Instance.StopCurrentProp();
        SetPropUseOver();
    }

    #endregion
    #region 使用道具
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="isLive">无敌道具是否使用复活特效</param>
    public void SetUseProp(PropType type,bool isLive = false)
    {
        // For Rocket and Grenade this only plays the throw animation; the projectile comes later
        // from SetUseRealProp.
        switch (type)
        {
            case PropType.Rocket:
                if (RocketProp)
                {
                    RocketProp.SetPropUseShow();
                    if (isLocal)
                    {
                        MusicManager.Instance.PlayAudio("24_1",false,10,null,1);
                    }
                }
                break;
            case PropType.Grenade:
                if (GrenadeProp)
                {
                    GrenadeProp.SetPropUseShow();
                    if (isLocal)
                    {
                        MusicManager.Instance.PlayAudio("27_2", false, 10, null, 1f);
                    }
                }
                break;
            case PropType.Medikit:
                if (MedikitProp)
                {
                    MedikitProp.SetPropUse();
                    if (isLocal)
                    {
                        MusicManager.Instance.PlayAudio("23", false, 10, null, 1.0f);
                    }
                }
                if (isLocal)
                {
                    // Only the local role reports the use to GamePropManager.
                    GamePropManager.Instance.UsePropOnce(PropType.Medikit);
                }
                // Medikit ends at once, so the weapon is shown again and the flag set right away.
                SetPropUseOver();
                break;
            case PropType.Invincible:
                if(InvincibleProp)
                {
                    if (isLive)
                    {
                        // isLive switches the invincibility effect to its live variant before
                        // activation.
                        InvincibleProp.ChangePropEffectPar(1);
                    }
                    // No SetPropUseOver follows, because Invincible ends itself when its timer
                    // runs out.
                    InvincibleProp.SetPropUse();
                }
                break;
            case PropType.PointFire:
                if(PointFireProp)
                {
                    // The target comes from the centre-screen ray and is null unless an AI is hit,
                    // in which case the effect does not activate.
                    PointFireProp.EndTarget = Update_PropRay_Target();

                    PointFireProp.SetPropUse();
                    if (isLocal)
                    {
                        MusicManager.Instance.PlayAudio("30", false, 10, null, 1f);
                    }
                }
                if (isLocal)
                {
                    GamePropManager.Instance.UsePropOnce(PropType.PointFire);
                }
                SetPropUseOver();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Ends the current prop: shows the weapon, stops GamePropManager's current prop, ends the held
    /// grenade or rocket effect, and sets the flag.
    /// </summary>
    public void SetPropUseOver()
    {
        //播放道具结束的动画
        if (playerAttackControl)
        {
            playerAttackControl.SetCurrentWeaponShow(true);
        }

        if (GamePropManager.Instance)
        {
            GamePropManager.Instance.StopCurrentProp();
        }

        // Only the held grenade and rocket need ending here; the other effects end through their
        // own timers.
        if (currentPropType == PropType.Grenade)
        {
            if (GrenadeProp)
            {
                GrenadeProp.SetPropOver();
            }
        }
        else if (currentPropType == PropType.Rocket)
        {
            if (RocketProp)
            {
                RocketProp.SetPropOver();
            }
        }

        usePropOver = true;
    }
    /// <summary>
    /// Second stage for thrown props. EndPos is computed before SetPropUse, so the spawned
    /// projectile is sent toward it. The Medikit case repeats the SetUseProp path without the
    /// sound.
    /// </summary>
    public void SetUseRealProp(PropType type)
    {
        switch (type)
        {
            case PropType.Rocket:
                RocketProp.EndPos = Update_PropRay_Pos();
                if (RocketProp)
                {
                    RocketProp.SetPropUse();
                }
                if (isLocal)
                {
                    GamePropManager.Instance.UsePropOnce(PropType.Rocket);
                }
                break;
            case PropType.Grenade:
                GrenadeProp.EndPos = Update_PropRay_Pos();
                if (GrenadeProp)
                {
                    GrenadeProp.SetPropUse();
                }
                if (isLocal)
                {
                    GamePropManager.Instance.UsePropOnce(PropType.Grenade);
                }
                break;
            case PropType.Medikit:
                MedikitProp.SetPropUse();
                if (isLocal)
                {
                    GamePropManager.Instance.UsePropOnce(PropType.Medikit);
                }
                SetPropUseOver();
                break;
        }
    }


    /// <summary>
    /// 获取道具点位置
    /// </summary>
    /// <returns></returns>
    public Vector3 Update_PropRay_Pos()
    {
        // A remote role in PVP or GVE uses the prop position from the server. A remote role in any
        // other mode, and the local role, use the raycast below.
        if (!isLocal)
        {
            if(currentGameMode == MelvaLio.InGame.Data.MainGameMode.PVP || currentGameMode == MelvaLio.InGame.Data.MainGameMode.GVE)
            {
                //获取服务器道具点位置
                return transform.GetComponent<RoleStatusManager>().PropPosInNet;
            }
        }

        Vector3 endpos = Vector3.zero;
        RaycastHit hitInfo = new RaycastHit();
        // The ray goes through the screen centre, where the crosshair is.
        Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Ray ray = Camera.main.ScreenPointToRay(screenCenter);
        // The ray reaches 200 units and hits only PropLayer.
        Physics.Raycast(ray, out hitInfo, 200.0f, PropLayer);
        if (hitInfo.transform != null)
        {
            endpos = hitInfo.point;
        }
        else
        {
            // On a miss, a point 50 units along the ray is used; a camera at the origin facing +Z
            // gives (0,0,50).
            endpos = Camera.main.ScreenPointToRay(screenCenter).GetPoint(50.0f);
        }
        return endpos;
    }

    /// <summary>
    /// 指定敌人
    /// </summary>
    public GameObject Update_PropRay_Target()
    {
        RaycastHit hitInfo = new RaycastHit();
        Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Ray ray = Camera.main.ScreenPointToRay(screenCenter);
        Physics.Raycast(ray, out hitInfo, 200.0f, PropLayer);

        // A hit counts only when the root object is on the "AI" layer. The root is returned so
        // that the whole character becomes the target.
        if (hitInfo.transform != null && hitInfo.transform.root.gameObject.layer == LayerMask.NameToLayer("AI"))
        {
            return hitInfo.transform.root.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 检测测试下道具有没有使用
    /// </summary>
    /// <param name="type"></param>
    /// <param name="active"></param>
    public void SetTest_PropUse(PropType type, bool active)
    {
        // Only Invincible supports the test toggle; other types do nothing.
        switch (type)
        {
            case PropType.Invincible:
                InvincibleProp.SetTestUse(active);
                break;
        }
    }
    #endregion
}
