/*
 * Serves as the role's movement front end on top of RoleMovementMode2. It keeps the current
 * MoveStatus and forwards status changes and per-frame updates to that component.
 * InitializePlayerData must run first: it caches the transform and role data and initializes the
 * mode component that every other member relies on. For a local, non-AI player, bunker changes
 * also turn the camera to the bunker angle plus 180 degrees and raise OnPlayerMoveToTopAction with
 * the path-edge flags. In PVP, RegisterPvpHandler listens for portal commands and hands those
 * meant for this remote role to RoleStatusManager.
 */
using UnityEngine;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

/// <summary>
/// RoleMovementMode2 moves the role through this CharacterController.
/// </summary>
[RequireComponent (typeof(CharacterController))]
public class RoleMovementControl : MonoBehaviour  
{
	private Transform tran;

	/// <summary>
	/// 角色的数据信息
	/// </summary>
	private SimplePlayerData roleData;

	/// <summary>
	/// 角色的移动模式类
	/// </summary>
	private RoleMovementMode2 roleMovementMode2;
	
	/// <summary>
	/// 角色状态的管理类
	/// </summary>
	private RoleStatusManager roleStatusManager;

	/// <summary>
	/// 角色移动的状态
	/// </summary>
	public MoveStatus ThisMoveStatus;

	/// <summary>
	/// 角色的旋转是否到达最左端
	/// </summary>
	private bool isLeftTop=false;

	/// <summary>
	/// 角色的旋转是否到达最右端
	/// </summary>
	private bool isRightTop=false;

	/// <summary>
	/// 角色移动到最左或最右时的委托回调
	/// </summary>
	public System.Action<bool,bool> OnPlayerMoveToTopAction;

	/// <summary>
	/// 改变角色的位置会调用的委托
	/// </summary>
	public System.Action<Vector3> OnPlayerPositionChangeAction;

	/// <summary>
	/// 当前的移动类型状态
	/// </summary>
	public int CurrentMoveStatus
	{
		get{return roleMovementMode2.CurrentStatus;}
	}

	public float CurrentBunkerNumber
	{
		get{return roleMovementMode2.CurrentBunkerNumber;}
	}

	/// <summary>
	/// -1 means no revive bunker has been picked yet. GetReviveBunkerNumber fills it and
	/// SetRoleRevive resets it.
	/// </summary>
	private int reviveBunkerNumber = -1;

	#region PUBLIC_METHOD
	/// <summary>
	/// 初始化角色数据
	/// </summary>
	/// <param name="roledata">Roledata.</param>
	public void InitializePlayerData(SimplePlayerData roledata)
	{
		tran=transform;
		roleData=roledata;
		
		ThisMoveStatus=MoveStatus.NONE;
		roleMovementMode2=transform.GetComponent<RoleMovementMode2>();
		roleMovementMode2.InitializeMovement(roledata);

		if (roledata.IsLocal && !roledata.IsAI)
		{
			// The camera is set 180 degrees around y from the bunker's facing.
			CameraFollowControl.Instance.InitializeCameraRotation(roleMovementMode2.CurrentBunkerAngle+new Vector3(0,180,0));

			UpdateMoveEdgeShow();
		}
	}

	/// <summary>
	/// 刷新角色的移动数据
	/// </summary>
	public void UpdatePlayerData()
	{
		roleMovementMode2.UpdateData();

		if (roleData.IsLocal && !roleData.IsAI)
		{
			CameraFollowControl.Instance.InitializeCameraRotation(roleMovementMode2.CurrentBunkerAngle+new Vector3(0,180,0));
			
			UpdateMoveEdgeShow();
		}
	}

	/// <summary>
	/// 更新角色的移动位置
	/// </summary>
	public bool UpdatePlayerMovement()
	{
		// True when idle or when the current roll has come close enough to its target. The
		// position callback fires on every call either way.
		bool isright=roleMovementMode2.UpdateMovement(ThisMoveStatus);

		if (OnPlayerPositionChangeAction!=null)
		{
			OnPlayerPositionChangeAction(tran.position);
		}

		if (isright)
		{
			if (ThisMoveStatus==MoveStatus.ROLL_LEFT || ThisMoveStatus==MoveStatus.ROLL_RIGHT)
			{
				if (roleData.IsLocal && !roleData.IsAI)
				{
					UpdateMoveEdgeShow();
				}
			}
		}
		return isright;
	}

	/// <summary>
	/// 改变角色的移动状态
	/// </summary>
	public bool ChangeMovementStatus(MoveStatus status)
	{
		// RoleMovementMode2 checks the transition against the current status. ThisMoveStatus
		// changes only if it is accepted, so a rejected request leaves the old state in place.
		bool isright=roleMovementMode2.ChangeMovementStatus(ThisMoveStatus,status);

		if (isright)
		{
			ThisMoveStatus=status;

			if (roleData.IsLocal && !roleData.IsAI)
			{
				UpdateMoveEdgeShow();
			}
		}

		return isright;
	}

	/// <summary>
	/// 恢复移动数据
	/// </summary>
	public void ResumeMovementData()
	{
		// Mode2 rejects NONE while already idle, so this has no effect on an idle role.
		ChangeMovementStatus(MoveStatus.NONE);
	}

	/// <summary>
	/// 设置角色复活在某个碉堡上
	/// </summary>
	/// <param name="bunkernumber"></param>
	public void SetRoleRevive(int bunkernumber,bool islocal)
	{
		roleMovementMode2.ReviveInChooseBunker(bunkernumber);
		// Clearing the cache lets the next death pick a fresh bunker.
		reviveBunkerNumber = -1;
		if (islocal)
		{
			CameraFollowControl.Instance.InitializeCameraRotation (roleMovementMode2.CurrentBunkerAngle + new Vector3 (0, 180, 0));
			
			UpdateMoveEdgeShow ();

			// Input data is reset after revive, as the existing comment requires.
			InputInGameManager.ClearData(); //按钮与冲刺的数据必须销毁，不然导致复活后逻辑错乱
			//刷新道具提示状态
			GamePropManager.Instance.RefreshProp_Tips(bunkernumber);
		}
	}

	/// <summary>
	/// 角色提前复活可能在其他碉堡，确保只调用一次
	/// </summary>
	/// <returns>复活运算结果 ： 碉堡编号</returns>
	public int GetReviveBunkerNumber()
	{
		// The first call draws a random bunker; later calls return the same number until
		// SetRoleRevive clears it.
		if (reviveBunkerNumber == -1)
		{
			reviveBunkerNumber = roleMovementMode2.GetReviveBunkerNumber();
		}
		return reviveBunkerNumber;
	}

	/// <summary>
	/// 根据网络状态校正本地角色移动碉堡与否的移动状态
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="bunkernumber">Bunkernumber.</param>
	public void CorrectPositionToNetwork(Vector3 pos,float bunkernumber)
	{
		// Bunker numbers hold whole or .5 values, so an exact comparison matches an unchanged
		// state.
		if (bunkernumber==roleMovementMode2.CurrentBunkerNumber)
		{
			return;
		}

		// A fractional number such as 2.5 means the remote role stopped mid-roll, so the network
		// position is kept. A whole number snaps the role to that bunker's stored position and
		// angle.
		if (roleMovementMode2.IsBetweenBunker(bunkernumber) )
		{
			roleMovementMode2.InitCurrentBunker(bunkernumber,pos);
		}
		else
		{
			roleMovementMode2.InitCurrentBunker((int)bunkernumber);
		}
	}

	/// <summary>
	/// 过场动画结束的的校正当前位置所在的碉堡
	/// </summary>
	/// <param name="pos">Position.</param>
	public void SetToNearestPosition(Vector3 pos)
	{
			roleMovementMode2.InitCurrentPosition(pos);
	}

	/// <summary>
	/// 更新角色滚动到最左或最右端时的回调
	/// </summary>
	private void UpdateMoveEdgeShow()
	{
		// The flags are stored in fields and also passed to any listener.
		roleMovementMode2.GetIsMoveEdge(out isLeftTop,out isRightTop);
		if (OnPlayerMoveToTopAction!=null)
		{
			OnPlayerMoveToTopAction(isLeftTop,isRightTop);
		}
	}

	/// <summary>
	/// 注册PVP模式下对接收网络命令的委托 ， Portal技能
	/// </summary>
	public void RegisterPvpHandler()
	{
		roleStatusManager=transform.GetComponent<RoleStatusManager>();
		MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler (PVPConst.PORTAL_ACTION, OnPortalCommandHandlerPvp);
	}

	/// <summary>
	/// 取消注册PVP模式下对接收网络命令的委托 ， Portal技能
	/// </summary>
	public void UnregisterPvpHandler()
	{
		// Unregistering is skipped when no PVPMatchManager instance exists.
		if (MonoSingleton<PVPMatchManager>.Exists)
		{
			MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.PORTAL_ACTION, OnPortalCommandHandlerPvp);
		}

	}

	/// <summary>
	/// 接收网络命令的处理函数 ， Portal技能
	/// </summary>
	private void OnPortalCommandHandlerPvp(ISFSObject parameter)
	{
		int ownerid=parameter.GetInt(PVPConst.PVP_OWNER_ID);
		// Only the remote copy of the command's owner applies the portal; the local owner's own
		// portal is not reapplied. roleStatusManager is set in RegisterPvpHandler, which must run
		// before any command arrives.
		if (roleStatusManager.RoleData.PlayerID==ownerid && !roleStatusManager.RoleData.IsLocal)
		{
			int pathid=parameter.GetInt(PVPConst.PORTAL_PATHNUMBER);
			int bunkerid=parameter.GetInt(PVPConst.PORTAL_POINTNUMBER);
			
			roleStatusManager.SetPortal(pathid,bunkerid);
		}
	}

	#endregion

}
