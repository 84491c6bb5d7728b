/*
 * Turns input for one role into status changes on its RoleStatusManager and, in PVP and GVE modes,
 * into match commands. It also applies commands received from the match managers to other players'
 * copies of the role. Each frame, Update chooses a path: a paused game or a non-local role does
 * nothing here, a local human reads InputInGameManager buttons, and a local AI reads the
 * inputButton field. Rolls and weapon changes start a one-shot MonoTimer that holds a cooldown
 * flag until it fires. Network handlers act only after RegisterPvpHandler or RegisterGveHandler,
 * and Awake must run first because it caches the status manager and game mode.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Timer;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using UnityEngine;

public class RoleInputManager : MonoBehaviour
{
    /// <summary>
    /// Every method forwards to this status owner. Although it is public, Awake overwrites it with
    /// the RoleStatusManager component on the same GameObject, so a value assigned beforehand is
    /// replaced.
    /// </summary>
    public RoleStatusManager roleStatusManager;

    /// <summary>
    /// Set when a roll starts and cleared by ClearCDCountEvent about 200 ms later. While it is set,
    /// both left and right roll requests are ignored, from keys and from the AI alike.
    /// </summary>
    private bool moveInCD;

    /// <summary>
    /// Set when StartChangeWeapon runs and cleared by ClearChangeWeaponCDCountEvent about 1000 ms
    /// later. While it is set, weapon change requests are ignored.
    /// </summary>
    private bool changeweaponInCD;

    /// <summary>
    /// Read once in Awake, so a later change to the game data's mode is not seen here. It decides
    /// which match manager receives outgoing commands; in any mode other than PVP or GVE, no
    /// command is sent.
    /// </summary>
    private MainGameMode currentGameMode;

    /// <summary>
    /// The AI's current button, read every frame by AIUpdatePlayerInput. Nothing here clears it
    /// after handling, so a value that stays set is acted on again each frame. The one exception is
    /// MoveLeft or MoveRight, which AIUpdate resets to None while the role is without control.
    /// </summary>
    public AIPlayer.InputButton inputButton;

    /// <summary>
    /// The "AIAim" child, found lazily in AIChangeScope. It only serves to compute a yaw through
    /// LookAt.
    /// </summary>
    private Transform AimTrans;

    /// <summary>
    /// The "RoleCenter" child, cached on the first AIChangeScope call. ResumeAIPlayerRotation does
    /// nothing until that call has happened.
    /// </summary>
    private Transform RoleCenter;

    public RoleInputManager()
    {
    }

    /// <summary>
    /// Turns the role's center toward the target using yaw only. The AIAim child is pointed at the
    /// target, and its world yaw plus fixAngle becomes RoleCenter's world rotation, with pitch and
    /// roll set to zero.
    /// </summary>
    public void AIChangeScope(Transform target, int fixAngle)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        if (this.AimTrans == null)
        {
            this.AimTrans = base.transform.FindChild("AIAim").transform;
        }
        if (this.RoleCenter == null)
        {
            this.RoleCenter = base.transform.FindChild("RoleCenter").transform;
        }
        this.AimTrans.LookAt(target);
        // Example: if the aim yaw is 30 and fixAngle is -10, RoleCenter gets euler angles (0, 20,
        // 0).
        Vector3 angle = new Vector3(0f, this.AimTrans.eulerAngles.y + fixAngle, 0f);
        this.RoleCenter.eulerAngles = angle;
    }

    /// <summary>
    /// Sets CHANGEWEAPON directly. Unlike StartChangeWeapon, it neither sends a match command nor
    /// starts the weapon cooldown timer.
    /// </summary>
    public void AIChangeWeapon()
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        this.roleStatusManager.ChangePlayerStatus(PlayerStatus.CHANGEWEAPON);
    }

    /// <summary>
    /// Stores the shot ray first and then passes the firing value on. This is the same order used
    /// by the network fire handlers.
    /// </summary>
    public void AIFire(int fireing, Vector3 orgion, Vector3 direction)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        this.AIProcessScope(orgion, direction, 1);
        this.roleStatusManager.UpdatePlayerFireInPvp(fireing);
    }

    /// <summary>
    /// Hides only from MODE2_ATTACK or MODE2_READYTOATTACK and ignores every other state. Rotation
    /// is resumed before the switch to HIDDEN, the same sequence the network hidden handlers use.
    /// </summary>
    public void AIHidden(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        if (this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_ATTACK || this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_READYTOATTACK)
        {
            this.roleStatusManager.ResumePlayerRotationInPvp();
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.HIDDEN);
        }
    }

    /// <summary>
    /// The way codes match the network move handlers: 0 is a left roll, 1 a right roll, and 2 calls
    /// SetRollingOver. Any other value only resumes rotation. No cooldown is started and no command
    /// is sent.
    /// </summary>
    public void AIMove(int way, int pos)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        this.roleStatusManager.ResumePlayerRotationInPvp();
        if (way == 0)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_LEFT);
            return;
        }
        if (way == 1)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_RIGHT);
            return;
        }
        if (way == 2)
        {
            this.roleStatusManager.SetRollingOver();
        }
    }

    /// <summary>
    /// Mode 1 stores a ray from origin along direction. Mode 2 stores origin as the prop position
    /// and ignores direction. Other modes change nothing. Unlike the other AI entry points, this
    /// method has no control check of its own.
    /// </summary>
    public void AIProcessScope(Vector3 orgion, Vector3 direction, int scopeMode)
    {
        if (scopeMode == 1)
        {
            this.roleStatusManager.PVPShootRay = new Ray(orgion, direction);
            return;
        }
        if (scopeMode == 2)
        {
            this.roleStatusManager.PropPosInNet = orgion;
        }
    }

    /// <summary>
    /// Calls SetPlayerReloadInPvp directly, skipping the status checks that TryReload applies to
    /// local input.
    /// </summary>
    public void AIReload()
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        this.roleStatusManager.SetPlayerReloadInPvp();
    }

    /// <summary>
    /// Reached only from Update on a local AI role. When the role is without control, only a
    /// pending MoveLeft or MoveRight is dropped, so the roll is not attempted once control returns.
    /// Other buttons stay pending.
    /// </summary>
    private void AIUpdate()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }
        if (this.roleStatusManager.IsWithoutControl)
        {
            if (this.inputButton == AIPlayer.InputButton.MoveLeft || this.inputButton == AIPlayer.InputButton.MoveRight)
            {
                this.inputButton = AIPlayer.InputButton.None;
            }
            return;
        }
        this.AIUpdatePlayerInput();
    }

    /// <summary>
    /// Acts on a single button per frame, mirroring UpdatePlayerInput. There are two differences:
    /// prop use is blocked only during ROLLING_OVER, and a fire press passes the "RoleCenter" child
    /// without the null check.
    /// </summary>
    private void AIUpdatePlayerInput()
    {
        PlayerStatus status = this.roleStatusManager.ThisPlayerStatus;
        switch (this.inputButton)
        {
            case AIPlayer.InputButton.UseProp0:
            case AIPlayer.InputButton.UseProp1:
            case AIPlayer.InputButton.UseProp2:
            case AIPlayer.InputButton.UseProp3:
            {
                // Maps the button to a prop slot; for example, UseProp2 gives index 2 and UseProp3
                // gives index 3.
                int propIndex = this.inputButton == AIPlayer.InputButton.UseProp0 ? 0 : (this.inputButton == AIPlayer.InputButton.UseProp1 ? 1 : (this.inputButton == AIPlayer.InputButton.UseProp2 ? 2 : 3));
                if (status != PlayerStatus.ROLLING_OVER)
                {
                    this.roleStatusManager.TryToUsePropByFightCaseIdex(propIndex);
                }
                break;
            }
            case AIPlayer.InputButton.MoveLeft:
            {
                // A left roll needs the roll cooldown to be clear and the role not already rolling
                // left, dead or rolling over.
                if (!this.moveInCD && status != PlayerStatus.ROLLING_LEFT && status != PlayerStatus.DEATH && status != PlayerStatus.ROLLING_OVER)
                {
                    this.StartRoll(PlayerStatus.ROLLING_LEFT, 0);
                }
                break;
            }
            case AIPlayer.InputButton.MoveRight:
            {
                if (!this.moveInCD && status != PlayerStatus.ROLLING_RIGHT && status != PlayerStatus.DEATH && status != PlayerStatus.ROLLING_OVER)
                {
                    this.StartRoll(PlayerStatus.ROLLING_RIGHT, 1);
                }
                break;
            }
            case AIPlayer.InputButton.ChangeWeapon:
            {
                // A weapon change is refused during a sideways roll or while a prop is being
                // readied or used, and also while the weapon cooldown is running.
                if (!this.changeweaponInCD && status != PlayerStatus.ROLLING_LEFT && status != PlayerStatus.ROLLING_RIGHT && status != PlayerStatus.READYTOUSEPROP && status != PlayerStatus.USEPROP)
                {
                    this.StartChangeWeapon();
                }
                break;
            }
            case AIPlayer.InputButton.FireButtonDown:
            {
                // The child is looked up again on each press. Passing false makes BeginFire send
                // the scope command without testing the transform for null.
                this.BeginFire(base.transform.FindChild("RoleCenter").transform, false);
                break;
            }
            case AIPlayer.InputButton.FireButton:
            {
                // Holding fire only keeps an attack going when the role is already in an attack
                // state. Leaving hiding is the job of FireButtonDown.
                if (status == PlayerStatus.MODE2_READYTOATTACK || status == PlayerStatus.MODE2_ATTACK)
                {
                    this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_ATTACK);
                }
                break;
            }
            case AIPlayer.InputButton.FireButtonUp:
            {
                if (status == PlayerStatus.MODE2_ATTACK)
                {
                    this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_READYTOATTACK);
                }
                break;
            }
            case AIPlayer.InputButton.Hidden:
            {
                this.TryHide();
                break;
            }
            case AIPlayer.InputButton.Reload:
            {
                this.TryReload();
                break;
            }
            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Sets the prop position before using the prop, the same order the network prop handlers
    /// follow.
    /// </summary>
    public void AIUseProp(int type, Vector3 scope)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        this.roleStatusManager.PropPosInNet = scope;
        this.roleStatusManager.UsePropInPvp(type);
    }

    /// <summary>
    /// Caches the status manager and the game mode. Update and every handler depend on both, so
    /// nothing else here works before Awake.
    /// </summary>
    private void Awake()
    {
        this.roleStatusManager = base.transform.GetComponent<RoleStatusManager>();
        this.currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }

    /// <summary>
    /// Moves the role toward attacking. HIDDEN, LOADING and READYTOUSEPROP switch to
    /// MODE2_HIDDENTOREADYTOATTACK, and MODE2_READYTOATTACK is set again. Outside PVP and GVE the
    /// method stops there. Otherwise a sideways roll is also switched to
    /// MODE2_HIDDENTOREADYTOATTACK, and a scope command carrying scopeCenter goes to the active
    /// match manager.
    /// </summary>
    private void BeginFire(Transform scopeCenter, bool checkCenter)
    {
        PlayerStatus status = this.roleStatusManager.ThisPlayerStatus;
        if (status == PlayerStatus.HIDDEN || status == PlayerStatus.LOADING || status == PlayerStatus.READYTOUSEPROP)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_HIDDENTOREADYTOATTACK);
        }
        else if (status == PlayerStatus.MODE2_READYTOATTACK)
        {
            // Re-applies the status the role already has instead of leaving it untouched.
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_READYTOATTACK);
        }
        if (this.currentGameMode != MainGameMode.PVP && this.currentGameMode != MainGameMode.GVE)
        {
            return;
        }
        // The status is read again after the first change, so a role that was just moved out of
        // hiding does not match here.
        if (this.roleStatusManager.ThisPlayerStatus == PlayerStatus.ROLLING_LEFT || this.roleStatusManager.ThisPlayerStatus == PlayerStatus.ROLLING_RIGHT)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_HIDDENTOREADYTOATTACK);
        }
        // With checkCenter set, a null center skips only the scope command; the status changes
        // above have already happened.
        if (checkCenter && scopeCenter == null)
        {
            return;
        }
        if (this.currentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<PVPMatchManager>.Instance.SendScopeCommand(scopeCenter);
        }
        else
        {
            MonoSingleton<GVEMatchManager>.Instance.SendScopeCommand(scopeCenter);
        }
    }

    /// <summary>
    /// Fires once when the roll cooldown ends. It calls ResumeData for both roll buttons before
    /// clearing the flag that blocks rolls.
    /// </summary>
    private void ClearCDCountEvent(object source, MelvaLio.Base.Timer.ElapsedEventArgs e)
    {
        InputInGameManager.ResumeData("MoveLeft");
        InputInGameManager.ResumeData("MoveRight");
        this.moveInCD = false;
    }

    /// <summary>
    /// Fires once when the weapon cooldown ends. It calls ResumeData for the "ChangeWeapon" button,
    /// then clears the cooldown flag.
    /// </summary>
    private void ClearChangeWeaponCDCountEvent(object source, MelvaLio.Base.Timer.ElapsedEventArgs e)
    {
        InputInGameManager.ResumeData("ChangeWeapon");
        this.changeweaponInCD = false;
    }

    /// <summary>
    /// Creates a new one-shot timer with AutoReset off and a 200 ms interval for each roll, and
    /// keeps no reference to it. The cooldown flag is raised at the end.
    /// </summary>
    private void CreateCDCountTimer()
    {
        MonoTimer monoTimer = new MonoTimer(0.2f)
        {
            AutoReset = false,
            IgnoreTimeScale = false,
            Interval = 200L
        };
        monoTimer.Start();
        monoTimer.Elapsed += new ElapsedEventHandler(this.ClearCDCountEvent);
        monoTimer.Enabled = true;
        this.moveInCD = true;
    }

    /// <summary>
    /// Creates a new one-shot timer with a 1000 ms interval for each weapon change. The weapon
    /// cooldown flag is raised at the end.
    /// </summary>
    private void CreateChangeWeaponCDTimer()
    {
        MonoTimer monoTimer = new MonoTimer(1f)
        {
            AutoReset = false,
            IgnoreTimeScale = false,
            Interval = 1000L
        };
        monoTimer.Start();
        monoTimer.Elapsed += new ElapsedEventHandler(this.ClearChangeWeaponCDCountEvent);
        monoTimer.Enabled = true;
        this.changeweaponInCD = true;
    }

    /// <summary>
    /// GVE handlers identify the role by its seat position and skip the local player, whose own
    /// action already changed its status when it was sent. Unlike the PVP handlers, they do not
    /// check IsWithoutControl.
    /// </summary>
    private void OnChangeWeaponCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.CHANGEWEAPON);
        }
    }

    /// <summary>
    /// PVP handlers match the command's owner id against this role's PlayerID and skip the id of
    /// the local account. They return early while the role is without control.
    /// </summary>
    private void OnChangeWeaponCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.CHANGEWEAPON);
        }
    }

    /// <summary>
    /// The scope array is optional. Only a six-float array (origin xyz, then direction xyz)
    /// replaces the shot ray; otherwise the previous ray stays before the firing value is applied.
    /// </summary>
    private void OnFireCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        int firing = parameter.GetInt(GVEConst.FIRE_IS_FIRE);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            if (parameter.ContainsKey(GVEConst.FIRE_SCOPE))
            {
                this.ProcessScopeGve(parameter.GetFloatArray(GVEConst.FIRE_SCOPE), 1);
            }
            this.roleStatusManager.UpdatePlayerFireInPvp(firing);
        }
    }

    /// <summary>
    /// The PVP counterpart of the GVE fire handler: the optional six-float scope sets the shot ray
    /// before the firing value is applied.
    /// </summary>
    private void OnFireCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        int firing = parameter.GetInt(PVPConst.FIRE_IS_FIRE);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            if (parameter.ContainsKey(PVPConst.FIRE_SCOPE))
            {
                this.ProcessScopePvp(parameter.GetFloatArray(PVPConst.FIRE_SCOPE), 1);
            }
            this.roleStatusManager.UpdatePlayerFireInPvp(firing);
        }
    }

    /// <summary>
    /// A remote role hides only from an attack state. It goes straight to HIDDEN, while the local
    /// TryHide passes through MODE2_ATTACKTOHIDDEN.
    /// </summary>
    private void OnHiddenCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position) && (this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_ATTACK || this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_READYTOATTACK))
        {
            this.roleStatusManager.ResumePlayerRotationInPvp();
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.HIDDEN);
        }
    }

    private void OnHiddenCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId && (this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_ATTACK || this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_READYTOATTACK))
        {
            this.roleStatusManager.ResumePlayerRotationInPvp();
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.HIDDEN);
        }
    }

    /// <summary>
    /// Applies the same way codes as AIMove to a remote GVE role: 0 rolls left, 1 rolls right, 2
    /// rolls over. No roll cooldown is used for remote roles.
    /// </summary>
    private void OnMoveCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        int moveWay = parameter.GetInt(GVEConst.MOVE_WAY);
        int movePos = parameter.GetInt(GVEConst.MOVE_POS);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            this.roleStatusManager.ResumePlayerRotationInPvp();
            if (moveWay == 0)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_LEFT);
                return;
            }
            if (moveWay == 1)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_RIGHT);
                return;
            }
            if (moveWay == 2)
            {
                this.roleStatusManager.SetRollingOver();
            }
        }
    }

    /// <summary>
    /// The PVP counterpart of OnMoveCommandHandlerGve, matched by owner id, with the same way
    /// codes.
    /// </summary>
    private void OnMoveCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        int moveWay = parameter.GetInt(PVPConst.MOVE_WAY);
        int movePos = parameter.GetInt(PVPConst.MOVE_POS);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            this.roleStatusManager.ResumePlayerRotationInPvp();
            if (moveWay == 0)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_LEFT);
                return;
            }
            if (moveWay == 1)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.ROLLING_RIGHT);
                return;
            }
            if (moveWay == 2)
            {
                this.roleStatusManager.SetRollingOver();
            }
        }
    }

    /// <summary>
    /// Logs the prop type and, when present, the position through Debug.LogError. Only a
    /// three-float scope replaces PropPosInNet; otherwise the previous position is kept when the
    /// prop is used.
    /// </summary>
    private void OnPropCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        int propType = parameter.GetInt(GVEConst.PROP_TYPE);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            Debug.LogError(string.Concat(base.name, "使用到道具", propType));
            if (parameter.ContainsKey(GVEConst.PROP_SCOPE))
            {
                float[] floatArray = parameter.GetFloatArray(GVEConst.PROP_SCOPE);
                if (floatArray != null && floatArray.Length == 3)
                {
                    this.roleStatusManager.PropPosInNet = new Vector3(floatArray[0], floatArray[1], floatArray[2]);
                    Debug.LogError(string.Concat("道具坐标为：", this.roleStatusManager.PropPosInNet));
                }
            }
            this.roleStatusManager.UsePropInPvp(propType);
        }
    }

    /// <summary>
    /// The same flow as the GVE prop handler without the logging: an optional three-float position,
    /// then UsePropInPvp.
    /// </summary>
    private void OnPropCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        int propType = parameter.GetInt(PVPConst.PROP_TYPE);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            if (parameter.ContainsKey(PVPConst.PROP_SCOPE))
            {
                float[] floatArray = parameter.GetFloatArray(PVPConst.PROP_SCOPE);
                if (floatArray != null && floatArray.Length == 3)
                {
                    this.roleStatusManager.PropPosInNet = new Vector3(floatArray[0], floatArray[1], floatArray[2]);
                }
            }
            this.roleStatusManager.UsePropInPvp(propType);
        }
    }

    /// <summary>
    /// Reloads a remote role without the status checks that TryReload applies locally.
    /// </summary>
    private void OnReloadCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            this.roleStatusManager.SetPlayerReloadInPvp();
        }
    }

    private void OnReloadCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            this.roleStatusManager.SetPlayerReloadInPvp();
        }
    }

    /// <summary>
    /// Only the second float, the yaw, is used. For example, [5, 90, 2] rotates the role to (0, 90,
    /// 0). Arrays not of length three are ignored.
    /// </summary>
    private void OnScopeCommandHandlerGve(ISFSObject parameter)
    {
        int position = parameter.GetInt(GVEConst.GVE_POSITION);
        if (this.roleStatusManager.IsThisRole(position) && !GamePlayerManager.Instance.IsLocalPlayer(position))
        {
            float[] floatArray = parameter.GetFloatArray(GVEConst.SCOPE_SCOPE);
            if (floatArray.Length != 3)
            {
                return;
            }
            Vector3 angle = new Vector3(0f, floatArray[1], 0f);
            this.roleStatusManager.UpdatePlayerRotationInPvp(angle);
        }
    }

    /// <summary>
    /// The PVP version of the scope handler: yaw from a three-float array, other lengths ignored.
    /// </summary>
    private void OnScopeCommandHandlerPvp(ISFSObject parameter)
    {
        if (this.roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (this.roleStatusManager.RoleData.PlayerID == ownerId && ownerId != Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId)
        {
            float[] floatArray = parameter.GetFloatArray(PVPConst.SCOPE_SCOPE);
            if (floatArray.Length != 3)
            {
                return;
            }
            Vector3 angle = new Vector3(0f, floatArray[1], 0f);
            this.roleStatusManager.UpdatePlayerRotationInPvp(angle);
        }
    }

    /// <summary>
    /// Decodes a float array received over the network. Mode 1 needs exactly six floats and builds
    /// a ray, so [0,1,0, 0,0,1] gives a ray from (0,1,0) along +z. Mode 2 needs exactly three
    /// floats and sets the prop position. A null array, a wrong length or another mode changes
    /// nothing.
    /// </summary>
    private void ProcessScopeGve(float[] scope, int scopeMode)
    {
        if (scope == null)
        {
            return;
        }
        if (scopeMode == 1)
        {
            if (scope.Length != 6)
            {
                return;
            }
            Vector3 origin = new Vector3(scope[0], scope[1], scope[2]);
            Vector3 direction = new Vector3(scope[3], scope[4], scope[5]);
            this.roleStatusManager.PVPShootRay = new Ray(origin, direction);
            return;
        }
        if (scopeMode != 2)
        {
            return;
        }
        if (scope.Length != 3)
        {
            return;
        }
        this.roleStatusManager.PropPosInNet = new Vector3(scope[0], scope[1], scope[2]);
    }

    /// <summary>
    /// Same decoding as ProcessScopeGve, used by the PVP fire handler with mode 1.
    /// </summary>
    private void ProcessScopePvp(float[] scope, int scopeMode)
    {
        if (scope == null)
        {
            return;
        }
        if (scopeMode == 1)
        {
            if (scope.Length != 6)
            {
                return;
            }
            Vector3 origin = new Vector3(scope[0], scope[1], scope[2]);
            Vector3 direction = new Vector3(scope[3], scope[4], scope[5]);
            this.roleStatusManager.PVPShootRay = new Ray(origin, direction);
            return;
        }
        if (scopeMode != 2)
        {
            return;
        }
        if (scope.Length != 3)
        {
            return;
        }
        this.roleStatusManager.PropPosInNet = new Vector3(scope[0], scope[1], scope[2]);
    }

    /// <summary>
    /// Removes this instance's seven GVE handlers first, so repeated calls do not stack them. A new
    /// delegate for the same method on the same instance is equal to the one added earlier.
    /// </summary>
    public void RegisterGveHandler()
    {
        this.UnregisterGveHandler();
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.MOVE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnMoveCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.FIRE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnFireCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.PROP_ACTION, new GVEMatchManager.GveCommandHandler(this.OnPropCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.SCOPE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnScopeCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.CHANGE_WEAPON_ACTION, new GVEMatchManager.GveCommandHandler(this.OnChangeWeaponCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.RELOAD_ACTION, new GVEMatchManager.GveCommandHandler(this.OnReloadCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.HIDDEN_ACTION, new GVEMatchManager.GveCommandHandler(this.OnHiddenCommandHandlerGve));
    }

    /// <summary>
    /// Removes this instance's seven PVP handlers first, then adds one for each action: move, fire,
    /// prop, scope, weapon change, reload and hidden.
    /// </summary>
    public void RegisterPvpHandler()
    {
        this.UnregisterPvpHandler();
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.MOVE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnMoveCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.FIRE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnFireCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.PROP_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnPropCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.SCOPE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnScopeCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.CHANGE_WEAPON_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnChangeWeaponCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.RELOAD_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnReloadCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.HIDDEN_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnHiddenCommandHandlerPvp));
    }

    /// <summary>
    /// Clears the local rotation that AIChangeScope gave RoleCenter.
    /// </summary>
    public void ResumeAIPlayerRotation()
    {
        if (this.RoleCenter != null)
        {
            this.RoleCenter.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Changes the local status first, then tells the active match manager, then starts the
    /// one-second cooldown. Outside PVP and GVE, the status change and the cooldown still happen.
    /// </summary>
    private void StartChangeWeapon()
    {
        this.roleStatusManager.ChangePlayerStatus(PlayerStatus.CHANGEWEAPON);
        if (this.currentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<PVPMatchManager>.Instance.SendChangeWeaponCommand();
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            MonoSingleton<GVEMatchManager>.Instance.SendChangeWeaponCommand();
        }
        this.CreateChangeWeaponCDTimer();
    }

    /// <summary>
    /// The way argument uses the codes the move handlers decode: 0 for left, 1 for right. The
    /// second argument sent is always 0. The 200 ms cooldown starts after the command.
    /// </summary>
    private void StartRoll(PlayerStatus rollStatus, int way)
    {
        this.roleStatusManager.ChangePlayerStatus(rollStatus);
        if (this.currentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<PVPMatchManager>.Instance.SendMoveCommand(way, 0);
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            MonoSingleton<GVEMatchManager>.Instance.SendMoveCommand(way, 0);
        }
        this.CreateCDCountTimer();
    }

    /// <summary>
    /// Works only from MODE2_ATTACK or MODE2_READYTOATTACK. The local role passes through
    /// MODE2_ATTACKTOHIDDEN and then sends the hidden command in PVP or GVE.
    /// </summary>
    private void TryHide()
    {
        if (this.roleStatusManager.ThisPlayerStatus != PlayerStatus.MODE2_ATTACK && this.roleStatusManager.ThisPlayerStatus != PlayerStatus.MODE2_READYTOATTACK)
        {
            return;
        }
        this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_ATTACKTOHIDDEN);
        if (this.currentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<PVPMatchManager>.Instance.SetHiddenCommand();
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            MonoSingleton<GVEMatchManager>.Instance.SetHiddenCommand();
        }
    }

    /// <summary>
    /// Requests READYLOADING unless the role is changing weapon, rolling in any direction, already
    /// loading, or readying or using a prop.
    /// </summary>
    private void TryReload()
    {
        PlayerStatus status = this.roleStatusManager.ThisPlayerStatus;
        if (status != PlayerStatus.CHANGEWEAPON && status != PlayerStatus.ROLLING_LEFT && status != PlayerStatus.ROLLING_RIGHT && status != PlayerStatus.ROLLING_OVER && status != PlayerStatus.LOADING && status != PlayerStatus.READYTOUSEPROP && status != PlayerStatus.USEPROP)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.READYLOADING);
        }
    }

    /// <summary>
    /// Does nothing when no GVEMatchManager exists. Otherwise it removes the same seven handlers
    /// that RegisterGveHandler adds.
    /// </summary>
    public void UnregisterGveHandler()
    {
        if (MonoSingleton<GVEMatchManager>.Exists)
        {
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.MOVE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnMoveCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.FIRE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnFireCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.PROP_ACTION, new GVEMatchManager.GveCommandHandler(this.OnPropCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.SCOPE_ACTION, new GVEMatchManager.GveCommandHandler(this.OnScopeCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.CHANGE_WEAPON_ACTION, new GVEMatchManager.GveCommandHandler(this.OnChangeWeaponCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.RELOAD_ACTION, new GVEMatchManager.GveCommandHandler(this.OnReloadCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.HIDDEN_ACTION, new GVEMatchManager.GveCommandHandler(this.OnHiddenCommandHandlerGve));
        }
    }

    /// <summary>
    /// Does nothing when no PVPMatchManager exists. Otherwise it removes the seven PVP handlers.
    /// </summary>
    public void UnregisterPvpHandler()
    {
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.MOVE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnMoveCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.FIRE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnFireCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.PROP_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnPropCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.SCOPE_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnScopeCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.CHANGE_WEAPON_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnChangeWeaponCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.RELOAD_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnReloadCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.HIDDEN_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnHiddenCommandHandlerPvp));
        }
    }

    /// <summary>
    /// The order of checks sets priority: pause first, then non-local roles (driven only by network
    /// handlers), then loss of control, then AI, then the human path chosen by game mode.
    /// </summary>
    private void Update()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }
        if (!this.roleStatusManager.RoleData.IsLocal)
        {
            return;
        }
        if (this.roleStatusManager.IsWithoutControl)
        {
            // Each frame without control, ResumeData is called for both roll buttons, just as when
            // the roll cooldown ends.
            InputInGameManager.ResumeData("MoveLeft");
            InputInGameManager.ResumeData("MoveRight");
            return;
        }
        if (this.roleStatusManager.RoleData.IsAI)
        {
            this.AIUpdate();
            return;
        }
        if (this.currentGameMode == MainGameMode.PVP || this.currentGameMode == MainGameMode.GVE)
        {
            this.UpdatePlayerInput_Special();
            return;
        }
        this.UpdatePlayerInput_Common();
    }

    /// <summary>
    /// Handles at most one prop use, roll or weapon change per frame, because each returns early.
    /// Fire, hide and reload can all act in the same frame. Prop slots 0 to 3 are checked in order,
    /// and the first released slot ends the method even when its use is blocked. ROLLING_OVER
    /// always blocks props, and blockPropWhileRolling also blocks them during left or right rolls.
    /// </summary>
    private void UpdatePlayerInput(bool blockPropWhileRolling)
    {
        for (int i = 0; i < 4; i++)
        {
            if (InputInGameManager.GetButtonUp("UseProp" + i))
            {
                PlayerStatus current = this.roleStatusManager.ThisPlayerStatus;
                bool rollingSideways = current == PlayerStatus.ROLLING_LEFT || current == PlayerStatus.ROLLING_RIGHT;
                if (current != PlayerStatus.ROLLING_OVER && !(blockPropWhileRolling && rollingSideways))
                {
                    this.roleStatusManager.TryToUsePropByFightCaseIdex(i);
                }
                return;
            }
        }
        // This status snapshot drives the roll and weapon checks. The fire checks below read the
        // status fresh.
        PlayerStatus status = this.roleStatusManager.ThisPlayerStatus;
        // Rolls trigger on button release. Left is tested first, so if both are released in one
        // frame, only the left roll happens.
        if (!this.moveInCD && InputInGameManager.GetButtonUp("MoveLeft") && status != PlayerStatus.ROLLING_LEFT && status != PlayerStatus.DEATH && status != PlayerStatus.ROLLING_OVER)
        {
            this.StartRoll(PlayerStatus.ROLLING_LEFT, 0);
            return;
        }
        if (!this.moveInCD && InputInGameManager.GetButtonUp("MoveRight") && status != PlayerStatus.ROLLING_RIGHT && status != PlayerStatus.DEATH && status != PlayerStatus.ROLLING_OVER)
        {
            this.StartRoll(PlayerStatus.ROLLING_RIGHT, 1);
            return;
        }
        // Unlike rolls, a weapon change triggers on button press.
        if (!this.changeweaponInCD && InputInGameManager.GetButtonDown("ChangeWeapon") && status != PlayerStatus.ROLLING_LEFT && status != PlayerStatus.ROLLING_RIGHT && status != PlayerStatus.READYTOUSEPROP && status != PlayerStatus.USEPROP)
        {
            this.StartChangeWeapon();
            return;
        }
        // The three fire branches are exclusive within a frame: the press branch wins, then hold,
        // then release.
        if (InputInGameManager.GetButtonDown("Fire"))
        {
            // Passes the status manager's RoleCenter with checkCenter true, so a null center still
            // changes status but sends no scope command.
            this.BeginFire(this.roleStatusManager.RoleCenter, true);
        }
        else if (InputInGameManager.GetButton("Fire"))
        {
            if (this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_READYTOATTACK || this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_ATTACK)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_ATTACK);
            }
        }
        else if (InputInGameManager.GetButtonUp("Fire") && this.roleStatusManager.ThisPlayerStatus == PlayerStatus.MODE2_ATTACK)
        {
            this.roleStatusManager.ChangePlayerStatus(PlayerStatus.MODE2_READYTOATTACK);
        }
        if (InputInGameManager.GetButtonUp("Hidden"))
        {
            this.TryHide();
        }
        if (InputInGameManager.GetButtonUp("Reload"))
        {
            this.TryReload();
        }
    }

    /// <summary>
    /// Used outside PVP and GVE, where props are blocked during a sideways roll.
    /// </summary>
    private void UpdatePlayerInput_Common()
    {
        this.UpdatePlayerInput(true);
    }

    /// <summary>
    /// Used in PVP and GVE, where props stay usable during a sideways roll but not while rolling
    /// over.
    /// </summary>
    private void UpdatePlayerInput_Special()
    {
        this.UpdatePlayerInput(false);
    }
}
