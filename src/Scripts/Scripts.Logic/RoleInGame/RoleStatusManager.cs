// The role's state: who it is, what it is doing (PlayerStatus), and the hand-over between its controls as the status changes.
using System;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using UnityEngine;

/// <summary>
/// State machine for one role. ChangePlayerStatus runs a status's entry action once, Update does
/// the per-frame work of the current status and moves on when it finishes, and listeners hear each
/// change through OnPlayerStatusChangeAction. Call CreateData first, then InitializeData, which
/// gathers the sibling controls. Until then the control fields are null and most calls do nothing.
/// </summary>
public class RoleStatusManager : MonoBehaviour
{
    public SimplePlayerData RoleData = new SimplePlayerData();
    public Transform RoleCenter;
    public Ray PVPShootRay;
    public Vector3 PropPosInNet;
    public RoleHealthControl playerHealthControl;
    /// <summary>
    /// Raised after the entry action of each real change; setting the status it already has raises
    /// nothing.
    /// </summary>
    public Action<PlayerStatus> OnPlayerStatusChangeAction;

    /// <summary>
    /// Starts as DEACTIVE, which IsWithoutControl counts as having no control.
    /// </summary>
    private PlayerStatus thisPlayerStatus = PlayerStatus.DEACTIVE;
    private RoleMovementControl movementControl;
    private RoleAttackControl attackControl;
    private RolePropsControl propsControl;
    private RoleEntranceControl entranceControl;
    private RoleAnimatorControl animatorControl;
    private RoleNetworkControl networkControl;

    public PlayerStatus ThisPlayerStatus
    {
        get { return thisPlayerStatus; }
    }

    // No input is taken while entering, dead, at the battle's end or not yet active.
    public bool IsWithoutControl
    {
        get
        {
            return thisPlayerStatus == PlayerStatus.DEACTIVE || thisPlayerStatus == PlayerStatus.ENTRANCE
                || thisPlayerStatus == PlayerStatus.DEATH || thisPlayerStatus == PlayerStatus.TempPVCDeath
                || thisPlayerStatus == PlayerStatus.WIN || thisPlayerStatus == PlayerStatus.DEFEAT
                || thisPlayerStatus == PlayerStatus.ADVANCE;
        }
    }

    public void CreateData(SimplePlayerData data)
    {
        // Replaces the data reference only; the controls keep the old data until InitializeData
        // runs again.
        RoleData = data;
    }

    public void InitializeData()
    {
        // Each control is optional: a missing one is skipped here and by every later call that
        // uses it. The last step enters ENTRANCE, which starts the entrance and lets Update move
        // on to HIDDEN when it ends.
        playerHealthControl = GetComponent<RoleHealthControl>();
        movementControl = GetComponent<RoleMovementControl>();
        attackControl = GetComponent<RoleAttackControl>();
        propsControl = GetComponent<RolePropsControl>();
        entranceControl = GetComponent<RoleEntranceControl>();
        animatorControl = GetComponentInChildren<RoleAnimatorControl>();
        // Falls back to the role's own transform when none is assigned.
        if (RoleCenter == null)
        {
            RoleCenter = transform;
        }
        if (playerHealthControl)
        {
            playerHealthControl.InitializePlayerData(RoleData);
        }
        if (movementControl)
        {
            movementControl.InitializePlayerData(RoleData);
        }
        if (propsControl)
        {
            propsControl.InitializePlayerData(RoleData);
        }
        if (attackControl)
        {
            // The attack control gets its fields one by one and always starts on the right hand.
            attackControl.InitializePlayerData(RoleData.PlayerID, RoleData.IsLocal, RoleData.Stance, WeaponHand.HAND_RIGHT);
        }
        if (entranceControl)
        {
            entranceControl.InitializePlayerData(RoleData.Stance);
        }
        networkControl = GetComponent<RoleNetworkControl>();
        if (networkControl)
        {
            networkControl.InitializeData();
        }
        if (animatorControl)
        {
            animatorControl.InitializePlayerData();
        }
        ChangePlayerStatus(PlayerStatus.ENTRANCE);
    }

    public void ResumeData()
    {
        // Resets movement and goes to HIDDEN, which also ends firing. If the role is already
        // HIDDEN, no entry action runs.
        if (movementControl)
        {
            movementControl.ResumeMovementData();
        }
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public bool IsThisRole(int playerid)
    {
        return RoleData.PlayerID == playerid;
    }

    public void SetActive(bool active, bool show)
    {
        // enabled starts or stops Update (the state machine), and show hides or shows the whole
        // object. The two are independent, so a role can stay visible yet frozen.
        enabled = active;
        gameObject.SetActive(show);
    }

    public void ChangePlayerStatus(PlayerStatus status)
    {
        // Same-status calls return here, so entry actions such as SetEntrance or SendReload run
        // once per change. The animator gets the status as an int before the entry action, and the
        // listeners get it after.
        if (thisPlayerStatus == status)
        {
            return;
        }
        thisPlayerStatus = status;
        if (animatorControl)
        {
            animatorControl.SetStatus((int)status);
        }
        switch (status)
        {
            case PlayerStatus.ENTRANCE:
                if (entranceControl)
                {
                    entranceControl.SetEntrance();
                }
                break;
            case PlayerStatus.READYLOADING:
                // PVP/GVE: the others see the reload through the server's reload message.
                if (networkControl)
                {
                    networkControl.SendReload();
                }
                break;
            case PlayerStatus.LOADING:
                if (attackControl)
                {
                    attackControl.SetLoadingBegin();
                }
                break;
            case PlayerStatus.MODE2_ATTACK:
                if (attackControl)
                {
                    attackControl.SetFireBegin();
                }
                break;
            case PlayerStatus.HIDDEN:
                if (attackControl)
                {
                    attackControl.SetFireOver();
                }
                break;
            case PlayerStatus.ROLLING_LEFT:
                if (movementControl)
                {
                    movementControl.ChangeMovementStatus(MoveStatus.ROLL_LEFT);
                }
                break;
            case PlayerStatus.ROLLING_RIGHT:
                if (movementControl)
                {
                    movementControl.ChangeMovementStatus(MoveStatus.ROLL_RIGHT);
                }
                break;
            case PlayerStatus.USEPROP:
                if (propsControl)
                {
                    propsControl.SetUseProp(GamePropManager.Instance.CurrentActivePropType);
                }
                break;
            case PlayerStatus.DEATH:
                if (attackControl)
                {
                    attackControl.SetFireOver();
                }
                // The player's death loses a battle that the servers do not end (PVC: waits on its revive).
                MainGameMode mode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
                // Only the local role ends the battle, and only outside PVP and GVE. The
                // MainGameControl check means a death with no game controller does nothing more.
                if (RoleData.IsLocal && MainGameControl.Instance && mode != MainGameMode.PVP && mode != MainGameMode.GVE)
                {
                    MainGameControl.Instance.SetGameOver(false);
                }
                break;
        }
        if (OnPlayerStatusChangeAction != null)
        {
            OnPlayerStatusChangeAction(status);
        }
    }

    public void SetPlayerStatus(PlayerStatus status)
    {
        ChangePlayerStatus(status);
    }

    private void Update()
    {
        // Runs the current status each frame. Statuses with no case here, such as HIDDEN or DEATH,
        // wait for an outside call.
        switch (thisPlayerStatus)
        {
            case PlayerStatus.ENTRANCE:
                // A role with no entrance control leaves ENTRANCE on its first frame.
                if (entranceControl == null || entranceControl.UpdateEntrance())
                {
                    ChangePlayerStatus(PlayerStatus.HIDDEN);
                }
                break;
            case PlayerStatus.READYLOADING:
                // READYLOADING lasts one frame: the reload message goes out on entry, and the
                // local reload begins on the next Update.
                ChangePlayerStatus(PlayerStatus.LOADING);
                break;
            case PlayerStatus.LOADING:
                // With no attack control, loading ends at once.
                if (attackControl == null || attackControl.UpdateLoading())
                {
                    ChangePlayerStatus(PlayerStatus.HIDDEN);
                }
                break;
            case PlayerStatus.MODE2_ATTACK:
                if (attackControl)
                {
                    attackControl.UpdateAllFireing();
                }
                break;
            case PlayerStatus.ROLLING_LEFT:
            case PlayerStatus.ROLLING_RIGHT:
                if (movementControl)
                {
                    movementControl.UpdatePlayerMovement();
                }
                break;
            case PlayerStatus.TempPVCDeath:
                UpdateRevive();
                break;
            case PlayerStatus.READYTOUSEPROP:
                // USEPROP is entered only once the prop manager reports the aim done. That entry
                // then uses the manager's current active prop type.
                if (GamePropManager.Instance.UpdateAudoActive())
                {
                    ChangePlayerStatus(PlayerStatus.USEPROP);
                }
                break;
        }
    }

    public void SetToReadyToAttack()
    {
        // This wrapper and the ones below only request a status, so each is ignored when the role
        // is already in it.
        ChangePlayerStatus(PlayerStatus.MODE2_ATTACK);
    }

    public void SetAttackToHidden()
    {
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public void StopToHidden()
    {
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public void SetChangeWeapon()
    {
        if (attackControl)
        {
            // Swaps the right-hand weapon without changing status; SetChangeWeaponOver returns to
            // HIDDEN afterwards.
            attackControl.ExChangeWeapon(WeaponHand.HAND_RIGHT);
        }
    }

    public void SetChangeWeaponOver()
    {
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public void SetRollingOver()
    {
        if (movementControl)
        {
            // Movement is reset before the change, so the roll stops even if the role was already
            // HIDDEN and the status change is skipped.
            movementControl.ChangeMovementStatus(MoveStatus.NONE);
        }
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public void SetPlayerReloadInPvp()
    {
        ChangePlayerStatus(PlayerStatus.LOADING);
    }

    public void UpdatePlayerFireInPvp(int fireing)
    {
        // 0 enters MODE2_ATTACK and starts firing; any other value enters MODE2_READYTOATTACK,
        // which has no entry action here.
        ChangePlayerStatus(fireing == 0 ? PlayerStatus.MODE2_ATTACK : PlayerStatus.MODE2_READYTOATTACK);
    }

    public void UpdatePlayerRotationInPvp(Vector3 angle)
    {
        // Sets world rotation, while ResumePlayerRotationInPvp zeroes local rotation; under a
        // rotated parent these two differ.
        transform.eulerAngles = angle;
    }

    public void ResumePlayerRotationInPvp()
    {
        transform.localEulerAngles = Vector3.zero;
    }

    // A prop button: the prop in that box, if it has one left and is not reloading; grenades and rockets are aimed first.
    public void TryToUsePropByFightCaseIdex(int index)
    {
        GamePropManager props = GamePropManager.Instance;
        // A role without a props control returns before the manager is asked anything else.
        if (!propsControl || !props.IsPropCanUse(index))
        {
            return;
        }
        PropType type = props.GetPropTypeByFightCaseIndex(index);
        // Grenades and rockets wait in READYTOUSEPROP until Update sees the aim finish. Any other
        // prop is used at once without a status change.
        if (type == PropType.Grenade || type == PropType.Rocket)
        {
            props.SetReadyToUsePropByFightCaseIndex(index);
            propsControl.SetReadyToUseProp(type);
            ChangePlayerStatus(PlayerStatus.READYTOUSEPROP);
        }
        else
        {
            propsControl.SetUseProp(type);
        }
    }

    public void UsePropInPvp(int type)
    {
        if (propsControl)
        {
            // The int from the network is cast straight to PropType, so it must match the enum's
            // values.
            propsControl.SetUseProp((PropType)type, true);
        }
    }

    public void UseProp_Rocket()
    {
        if (propsControl)
        {
            propsControl.SetUseRealProp(PropType.Rocket);
        }
    }

    public void UseProp_Grende()
    {
        if (propsControl)
        {
            propsControl.SetUseRealProp(PropType.Grenade);
        }
    }

    public void UseProp_Over()
    {
        // The props control finishes first, so its use is over before listeners hear HIDDEN.
        if (propsControl)
        {
            propsControl.SetPropUseOver();
        }
        ChangePlayerStatus(PlayerStatus.HIDDEN);
    }

    public void SetBloodchange(float value)
    {
        if (playerHealthControl)
        {
            playerHealthControl.ChangePlayerBloodByValue(value);
        }
    }

    public bool SetPortal(int pathnumber, int pointnumber)
    {
        // False when there is no entrance control; otherwise whatever the entrance control
        // returns.
        return entranceControl && entranceControl.SetPortal(pathnumber, pointnumber);
    }

    public void UpdateRevive()
    {
        // Polled each frame in TempPVCDeath. Once the health control reports the revive done,
        // health is refilled and the role goes to HIDDEN. Without a health control, the role stays
        // in that status.
        if (playerHealthControl && playerHealthControl.UpdateRevive())
        {
            playerHealthControl.AddPlayerBloodToFull();
            ChangePlayerStatus(PlayerStatus.HIDDEN);
        }
    }

    public void ReviveInPvp(int fortid)
    {
        if (movementControl)
        {
            // Moves the role to its revive point, then checks the revive once. If it is not done
            // yet, it is polled again only while the status is TempPVCDeath.
            movementControl.SetRoleRevive(fortid, RoleData.IsLocal);
        }
        UpdateRevive();
    }
}
