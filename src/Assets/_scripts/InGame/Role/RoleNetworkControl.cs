/*
 * Routes a role's network traffic by the game mode cached in InitializeData, which has to run
 * before any other method. It registers and, in OnDisable, unregisters mode-specific handlers on
 * the health, input and movement components. Incoming position updates correct a remote role that
 * has drifted more than SYNCHRONIZED_DISTANCE while moving. For the local role, they resend a
 * move-start when the bunker numbers disagree. The Send methods forward commands to
 * PVPMatchManager or GVEMatchManager, and most of them send nothing in other modes.
 */
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using UnityEngine;

///<summary>
///玩家网络同步控制
///</summary>
public class RoleNetworkControl : MonoBehaviour
{
    //网络同步阀值
    const float SYNCHRONIZED_DISTANCE = 2f;

    //当前游戏模式
    MainGameMode currentGameMode;

    //引用
    RoleStatusManager roleStatusManager;

    /// <summary>
    /// Like the other cached references, this is filled only in InitializeData; until then it is
    /// null.
    /// </summary>
    RoleHealthControl roleHealthControl;

    RoleInputManager roleInputManager;

    RoleMovementControl roleMovementControl;

    ///<summary>
    ///初始化数据
    ///</summary>
    public void InitializeData()
    {
        //获取当前游戏模式
        currentGameMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;

        //角色状态
        roleStatusManager = transform.GetComponent<RoleStatusManager>();

        //角色移动控制
        roleMovementControl = transform.GetComponent<RoleMovementControl>();

        // Movement registers a handler only in PVP. OnDisable mirrors this by unregistering
        // movement only in PVP.
        if (currentGameMode == MainGameMode.PVP)
        {
            roleMovementControl.RegisterPvpHandler();
        }

        //角色血量控制
        roleHealthControl = transform.GetComponent<RoleHealthControl>();

        // Health and input register per mode, and PVC or PVE register nothing.
        if (currentGameMode == MainGameMode.PVP)
        {
            roleHealthControl.RegisterPvpHandler();
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            roleHealthControl.RegisterGveHandler();
        }

        //输入控制管理
        roleInputManager = transform.GetComponent<RoleInputManager>();

        if (currentGameMode == MainGameMode.PVP)
        {
            roleInputManager.RegisterPvpHandler();
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            roleInputManager.RegisterGveHandler();
        }
    }

    //反注册
    void OnDisable()
    {
        // Unregistering uses the mode cached at initialization, so it matches what was registered.
        // The null checks skip components that were never looked up.
        if (roleHealthControl)
        {
            if (currentGameMode == MainGameMode.PVP)
            {
                roleHealthControl.UnregisterPvpHandler();
            }
            else if (currentGameMode == MainGameMode.GVE)
            {
                roleHealthControl.UnregisterGveHandler();
            }
        }

        if (roleInputManager)
        {
            if (currentGameMode == MainGameMode.PVP)
            {
                roleInputManager.UnregisterPvpHandler();
            }
            else if (currentGameMode == MainGameMode.GVE)
            {
                roleInputManager.UnregisterGveHandler();
            }
        }

        if (roleMovementControl && currentGameMode == MainGameMode.PVP)
        {
            roleMovementControl.UnregisterPvpHandler();
        }
    }

    #region 同步血量
    /// <summary>
    /// 同步角色血量
    /// </summary>
    /// <param name="id">玩家ID</param>
    /// <param name="health">血量</param>
    public void SynchronizedRoleHealth(int id, int health)
    {
        // In modes other than PVP and GVE the health update is ignored.
        if (currentGameMode == MainGameMode.PVP)
        {
            roleHealthControl.UpdateBloodToNetworkPvp(id, health);
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            roleHealthControl.UpdateBloodToNetworkGve(id, health);
        }
    }
    #endregion

    #region 同步位置
    /// <summary>
    /// 同步角色位置
    /// </summary>
    /// <param name="pos">玩家的位置</param>
    /// <param name="bunkernumber">玩家位置编码</param>
    public void SynchronizedRoleTransform(Vector3 pos,float bunkernumber)
    {
        // The role's IsLocal flag decides whether the update corrects this role or checks the
        // local player's bunker.
        if (!roleStatusManager.RoleData.IsLocal)
        {
            SynchronizedDeLocalRoleTransform(pos,bunkernumber);
        }
        else
        {
            SynchronizedLocalRoleTransform(pos,bunkernumber);
        }
    }

    ///<summary>
    ///收到碉堡系其他玩家的同步指令
    ///<para>pos:角色当前位置</para>
    ///<para>bunkernumber:角色当前碉堡位置</para>
    ///</summary>
    void SynchronizedDeLocalRoleTransform(Vector3 pos,float bunkernumber)
    {
        //如果玩家已失败退出
        if (roleStatusManager.ThisPlayerStatus == PlayerStatus.ENTRANCE || roleStatusManager.ThisPlayerStatus == PlayerStatus.NONE)
        {
            // A role in ENTRANCE or NONE status is not placed at all.
            return;
        }

        //重启后，角色到达指定的隧道口
        if (roleHealthControl.AutoChangePosition)
        {
            // The AutoChangePosition flag is consumed once: the role snaps to the position nearest
            // the server's and the flag is cleared. This happens before the distance check, so
            // even a small offset snaps.
            roleMovementControl.SetToNearestPosition(pos);
            roleHealthControl.AutoChangePosition = false;
            return;
        }

        //判断角色当前坐标与服务器坐标是否在允许误差之间，不处理
        float rolepositiondistance = Vector3.Distance(pos, transform.position);

        // Drift within 2 units is tolerated. For example, local (0,0,0) against server (1,0,1) is
        // about 1.41 and is ignored, while (1.5,0,1.5) is about 2.12 and goes on.
        if (rolepositiondistance <= SYNCHRONIZED_DISTANCE)
        {
            return;
        }

        //判断移动状态为非移动时不纠正
        if (roleMovementControl.ThisMoveStatus == MoveStatus.NONE)
        {
            // A role that is not moving is never corrected, however far it is off.
            return;
        }

        // The correction carries the server's bunker number along with the position.
        roleMovementControl.CorrectPositionToNetwork(pos,bunkernumber);
    }

    ///<summary>
    ///实时同步玩家的坐标位置
    ///</summary>
    ///<param name="pos">角色当前位置</param>
    ///<param name="bunkernumber">角色当前碉堡位置</param>
    void SynchronizedLocalRoleTransform(Vector3 pos,float bunkernumber)
    {
        //判断角色当前坐标与服务器坐标是否在允许误差之间，不处理
        float rolepositiondistance = Vector3.Distance(pos, transform.position);

        // The same 2-unit tolerance applies to the local player.
        if (rolepositiondistance <= SYNCHRONIZED_DISTANCE)
        {
            return;
        }

        //判断移动状态为非移动时不纠正
        if (roleMovementControl.ThisMoveStatus == MoveStatus.NONE)
        {
            return;
        }

        //如果已经统一碉堡位置则不纠正
        if (bunkernumber == roleMovementControl.CurrentBunkerNumber)
        {
            // The float bunker number from the server is compared exactly with the local one, and
            // an equal number means no action.
            return;
        }

        // On a mismatch, this does not move the role; it resends a move-start with the local
        // bunker number.
        PVPMatchManager.Instance.SendMoveStartCommand(transform,roleMovementControl.CurrentBunkerNumber);
    }

    #endregion

    #region 发送命令
    ///<summary>
    ///发送准心方向
    ///</summary>
    public void SendScope()
    {
        // PVP uses the PVP manager. Every other mode, including PVC and PVE, uses the GVE manager,
        // and nothing is sent while RoleCenter is null.
        if (currentGameMode == MainGameMode.PVP)
        {
            if (roleStatusManager.RoleCenter != null)
            {
                PVPMatchManager.Instance.SendScopeCommand(roleStatusManager.RoleCenter);
            }
        }
        else
        {
            if (roleStatusManager.RoleCenter != null)
            {
                GVEMatchManager.Instance.SendScopeCommand(roleStatusManager.RoleCenter);
            }
        }
    }

    ///<summary>
    ///发送移动指令
    ///</summary>
    ///<param name="movestatus">0.开始移动 1.正在移动 2.停止移动</param>
    public void SendMove(int movestatus)
    {
        // Only movestatus 0, 1 and 2 send anything. Every command carries the current bunker
        // number.
        if (currentGameMode == MainGameMode.PVP)
        {
            if (movestatus == 0)
            {
                PVPMatchManager.Instance.SendMoveStartCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
            else if (movestatus == 1)
            {
                PVPMatchManager.Instance.SendMovingCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
            else if (movestatus == 2)
            {
                PVPMatchManager.Instance.SendMoveStopCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            if (movestatus == 0)
            {
                GVEMatchManager.Instance.SendMoveStartCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
            else if (movestatus == 1)
            {
                GVEMatchManager.Instance.SendMovingCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
            else if (movestatus == 2)
            {
                GVEMatchManager.Instance.SendMoveStopCommand(transform,roleMovementControl.CurrentBunkerNumber);
            }
        }
    }

    ///<summary>
    ///发送移动方向指令
    ///</summary>
    public void SendMoveDirection(int direction)
    {
        if (currentGameMode == MainGameMode.PVP)
        {
            // The second argument is always 0 here.
            PVPMatchManager.Instance.SendMoveCommand(direction, 0);
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            GVEMatchManager.Instance.SendMoveCommand(direction,0);
        }
    }

    ///<summary>
    ///角色重生
    ///</summary>
    public void SendRevive()
    {
        // Revive is only sent in PVP; the GVE branch sends nothing.
        if (currentGameMode == MainGameMode.PVP)
        {
            PVPMatchManager.Instance.SendReviveCommand(transform,roleMovementControl.GetReviveBunkerNumber(),roleStatusManager.RoleData.PlayerID);
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
        }
    }

    ///<summary>
    ///发送角色射击
    ///<para>firestatus:0.开始射击 1.结束射击</para>
    ///<para>fireray:射击射线</para>
    ///</summary>
    public void SendFire(int firestatus,Ray fireray)
    {
        if (currentGameMode == MainGameMode.PVP)
        {
            PVPMatchManager.Instance.SendFireCommand(firestatus,fireray);
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            GVEMatchManager.Instance.SendFireCommand(firestatus,fireray);
        }
    }

    ///<summary>
    ///发送角色换弹
    ///</summary>
    public void SendReload()
    {
        if (currentGameMode == MainGameMode.PVP)
        {
            PVPMatchManager.Instance.SendReloadCommand();
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            GVEMatchManager.Instance.SendReloadCommand();
        }
    }

    ///<summary>
    ///发送角色使用道具
    ///</summary>
    public void SendUseProp(int type,Vector3 useposition)
    {
        if (currentGameMode == MainGameMode.PVP)
        {
            PVPMatchManager.Instance.SendUsePropCommand(type, useposition);
        }
        else if (currentGameMode == MainGameMode.GVE)
        {
            GVEMatchManager.Instance.SendUsePropCommand(type,useposition);
        }
    }

    ///<summary>
    ///发送穿越指令到传送门-X:道路编号,Y:点位编号
    ///</summary>
    public void SendProtal(int pathnumber,int pointnumber)
    {
        // Portal commands exist only in PVP.
        if (currentGameMode == MainGameMode.PVP)
        {
            PVPMatchManager.Instance.SendPoralCommand(pathnumber,pointnumber);
        }
    }

    #endregion

    ///<summary>
    ///同步角色加入-joined:是否加入
    ///</summary>
    public void SynchronizedRoleJoined(bool joined)
    {
        // A leaving role is deactivated with both flags false.
        if (!joined)
        {
            //当角色离开时
            roleStatusManager.SetActive(false, false);
        }
        else
        {
            //当角色加入时
            //显示回到战场
            ErrorNoticeControl.Instance.SetFudongTips(string.Format("队友{0}回到战场",roleStatusManager.RoleData.NickName));

            // A rejoining role is reactivated first, and then ResumeData restores its data.
            roleStatusManager.SetActive(true,true);
            roleStatusManager.ResumeData();
        }
    }


    #region TeamWin专用
    ///<summary>
    ///TeamWin专用,获取当前玩家碉堡位置编码
    ///</summary>
    public int CurrentBunkerNumber()
    {
        // The cast drops any fraction of the bunker number, so 3.0 gives 3.
        return (int)roleMovementControl.CurrentBunkerNumber;
    }

    ///<summary>
    ///TeamWin专用，同步玩家拖尾编码
    ///</summary>
    public void SynchronizedRoleBunkerNumber(int bunkernumber)
    {
        // Vector3.zero goes in as the position, so from this caller only the bunker number carries
        // information.
        roleMovementControl.CorrectPositionToNetwork(Vector3.zero, bunkernumber);
    }
    #endregion

}
