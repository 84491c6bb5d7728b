/*
 * Moves a role between the bunker points of a stance's path, one neighbouring point per roll.
 * CurrentBunkerNumber records where the role is, and a .5 value means it stopped between two
 * points. ExpectBunkerNumber is the point the role is heading to or standing on, and it drives
 * CurrentBunkerAngle and CurrentStatus. ChangeMovementStatus checks a transition, picks the target
 * point, aims MoveDir at it and, for a local non-AI role, limits the camera between the two
 * points' yaws. UpdateMovement then calls SimpleMove each frame until the target is within reach.
 * UpdateData reloads the path and unwraps upward yaw jumps larger than 180 degrees before placing
 * the role.
 */
using UnityEngine;

public class RoleMovementMode2 : MonoBehaviour  
{
	// 摔倒时可以滚动的最大距离
	[SerializeField] private float rollOverDistance = 0.8f;

	private Transform tran;
	private CharacterController characterController;

	// Local此角色
	private bool isLocal;
	// 当前的姿态
	private int thisStance;

	// 角色当前的速度
	public float Speed ;

	/// <summary>
	/// 当前碉堡的序号
	/// </summary>
	public float CurrentBunkerNumber;


	/// <summary>
	/// 期望的碉堡序号
	/// </summary>
	public int ExpectBunkerNumber;

	/// <summary>
	/// 移动路程的碉堡坐标
	/// </summary>
	private Vector3 EndPos;

	/// <summary>
	/// 移动的方向
	/// </summary>
	[SerializeField]
	private Vector3 MoveDir;

	/// <summary>
	/// 当前碉堡的角度
	/// </summary>
	public Vector3 CurrentBunkerAngle
	{
		// Uses the target point, so this changes as soon as a roll starts.
		get{return ThisPathData.PointList[ExpectBunkerNumber].PointAngle;}
	}

	/// <summary>
	/// 当前的移动类型状态
	/// </summary>
	public int CurrentStatus
	{
		get{return ThisPathData.PointList[ExpectBunkerNumber].Status;}
	}

	/// <summary>
	/// 角色碉堡的轨迹数据信息
	/// </summary>
	public PathData ThisPathData = new PathData();

	#region PUBLIC_METHOD

	/// <summary>
	/// 初始化角色的移动方式
	/// </summary>
	/// <param name="roledata">Roledata.</param>
	public void InitializeMovement(SimplePlayerData roledata)
	{
		tran = transform;
		characterController = transform.GetComponent<CharacterController>();

		isLocal=roledata.IsLocal;

		thisStance=roledata.Stance;
		// The final value counts only local, non-AI roles; only those drive the camera limits.
		isLocal=roledata.IsLocal && !roledata.IsAI;
		UpdateData();
	}

	/// <summary>
	/// 更新角色的数据信息
	/// </summary>
	public void UpdateData()
	{
		ThisPathData=MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(thisStance);
		
		if (ThisPathData.PointList.Count!=0)
		{
			// The first yaw is moved below 180, so 270 becomes -90.
			if (ThisPathData.PointList[0].PointAngle.y>180f)
			{
				ThisPathData.PointList[0].PointAngle-=new Vector3(0,360f,0);
			}
		}
		
		for (int i=1;i<ThisPathData.PointList.Count;i++)
		{
			// If the previous yaw is 10 and this one is 350, the difference of 340 turns 350 into
			// -10. The camera then turns 20 degrees instead of 340.
			if (ThisPathData.PointList[i].PointAngle.y-ThisPathData.PointList[i-1].PointAngle.y>180f)
			{
				ThisPathData.PointList[i].PointAngle -= new Vector3(0,360f,0);
			}
		}
		
		// Places the role exactly on the path's stored current point.
		InitCurrentBunker(ThisPathData.CurrentBunkerNumber);
	}

	/// <summary>
	/// 发送角色的数据信息
	/// </summary>
	public void TransmitData()
	{

	}
	
	/// <summary>
	/// 设置角色的初试位置  ， 随机分配初始位置
	/// </summary>
	public int ResumeMovement()
	{
		// The integer Random.Range excludes its upper bound, so the result is a valid index from 0
		// to Count-1.
		int num=Random.Range(0,ThisPathData.PointList.Count);
		InitCurrentBunker(num);

		return num; 
	}

	/// <summary>
	/// 角色复活在所选的碉堡上
	/// </summary>
	/// <param name="bunkernumber">Bunkernumber.</param>
	public void ReviveInChooseBunker(int bunkernumber)
	{
		InitCurrentBunker(bunkernumber);
	}

	/// <summary>
	/// 获取角色复活的碉堡序号
	/// </summary>
	/// <returns>The revive bunker number.</returns>
	public int GetReviveBunkerNumber()
	{
		// 获取复活后所滚动到碉堡的序号 
		int num=Random.Range(0,ThisPathData.PointList.Count);
		return num;
	}

	/// <summary>
	/// 刷新角色的移动数据
	/// </summary>
	/// <returns>移动位置是否到了碉堡上</returns>
	/// <param name="status">移动的状态</param>
	public bool UpdateMovement(MoveStatus status)
	{
		bool isright = false;
		switch (status)
		{
		case MoveStatus.NONE:
			isright=true;
			break;
		case MoveStatus.ROLL_LEFT:
			// Rolls end at rollOverDistance. SimpleMove takes a speed, adds gravity and ignores
			// the vertical part of the vector.
			isright=IsMoveChangeStatus();
			if (!isright)
			{
				characterController.SimpleMove(MoveDir*Speed);
			}
			break;
		case MoveStatus.ROLL_RIGHT:
			isright=IsMoveChangeStatus();
			if (!isright)
			{
				characterController.SimpleMove(MoveDir*Speed);
			}
			break;
		case MoveStatus.OVER:
			// OVER keeps moving until the role is within 0.2 of the target; IsMoveEnd then commits
			// the bunker number.
			isright=IsMoveEnd();
			if (!isright)
			{
				characterController.SimpleMove(MoveDir*Speed);
			}
			break;
		}

		return isright;
	}

	/// <summary>
	/// 改变角色移动时的状态
	/// </summary>
	/// <returns>状态是否已经触发 ， 用来返回</returns>
	/// <param name="currentstatus">Currentstatus.</param>
	/// <param name="newstatus">Newstatus.</param>
	public bool ChangeMovementStatus(MoveStatus currentstatus,MoveStatus newstatus)
	{
		bool isright = false;
		switch (newstatus)
		{
		case MoveStatus.NONE:
			if (currentstatus!=MoveStatus.NONE)
			{
				isright=true;
				
				// Stopping mid-roll fixes the number first, then faces the role along the target
				// point's angle.
				CorrectCurrentBunker(currentstatus);
				tran.localEulerAngles=ThisPathData.PointList[ExpectBunkerNumber].PointAngle;
			}
			break;
		case MoveStatus.ROLL_LEFT:
			// A left roll is allowed from idle when the role is not at point 0, or while rolling
			// right before arriving, to turn back.
			if ((currentstatus==MoveStatus.NONE && CurrentBunkerNumber>0)
			    || (currentstatus == MoveStatus.ROLL_RIGHT && CurrentBunkerNumber<ExpectBunkerNumber)
			    )
			{
				isright=true;

				// From 2.5 the target becomes point 2, and the camera is limited between points 3
				// and 2. Otherwise a whole number steps back one point; for example, reversing a
				// 2-to-3 roll targets 2 again.
				if (IsBetweenBunker(CurrentBunkerNumber))
				{
					if (isLocal)
					{
						CameraFollowControl.Instance.ApplyCameraRotationLimitBegin(ThisPathData.PointList[(int)(CurrentBunkerNumber+0.5f)].PointAngle.y+180,ThisPathData.PointList[(int)(CurrentBunkerNumber-0.5f)].PointAngle.y+180);
					}

					ExpectBunkerNumber=(int)(CurrentBunkerNumber-0.5f);
				}
				else
				{
					if (isLocal)
					{
						CameraFollowControl.Instance.ApplyCameraRotationLimitBegin(ThisPathData.PointList[ExpectBunkerNumber].PointAngle.y+180,ThisPathData.PointList[ExpectBunkerNumber-1].PointAngle.y+180);
					}

					ExpectBunkerNumber--;
				}

				EndPos=ThisPathData.PointList[ExpectBunkerNumber].PointPosition;
				
				// The direction is taken from the current position, so it also works from a
				// mid-roll stop.
				MoveDir=(EndPos-tran.position).normalized;
			}
			
			break;
		case MoveStatus.ROLL_RIGHT:
			// A right roll is allowed from idle unless the role is on the last point, or while
			// rolling left before arriving.
			if ((currentstatus==MoveStatus.NONE && CurrentBunkerNumber<ThisPathData.PointList.Count-1)
			    || (currentstatus == MoveStatus.ROLL_LEFT && CurrentBunkerNumber>ExpectBunkerNumber)
			    )
			{
				isright=true;

				if (IsBetweenBunker(CurrentBunkerNumber))
				{
					if (isLocal)
					{
						CameraFollowControl.Instance.ApplyCameraRotationLimitBegin(ThisPathData.PointList[(int)(CurrentBunkerNumber-0.5f)].PointAngle.y+180,ThisPathData.PointList[(int)(CurrentBunkerNumber+0.5f)].PointAngle.y+180);
					}
					
					// (int)(2.5+0.5) = 3, the point on the right.
					ExpectBunkerNumber=(int)(CurrentBunkerNumber+0.5f);
				}
				else
				{
					if (isLocal)
					{
						CameraFollowControl.Instance.ApplyCameraRotationLimitBegin(ThisPathData.PointList[ExpectBunkerNumber].PointAngle.y+180,ThisPathData.PointList[ExpectBunkerNumber+1].PointAngle.y+180);
					}
					
					ExpectBunkerNumber++;
				}
				
				EndPos=ThisPathData.PointList[ExpectBunkerNumber].PointPosition;
				
				MoveDir=(EndPos-tran.position).normalized;
			}
			break;
		case MoveStatus.OVER:
			// OVER is accepted only from a roll in progress.
			if (currentstatus == MoveStatus.ROLL_LEFT || currentstatus == MoveStatus.ROLL_RIGHT)
			{
				isright = true;
			}
			break;
		}
		
		return isright;
	}

	/// <summary>
	/// 获取角色滚动到最左或最右时的参数
	/// </summary>
	/// <param name="islefttop">最左.</param>
	/// <param name="isrighttop">最右.</param>
	public void GetIsMoveEdge(out bool islefttop,out bool isrighttop)
	{
		islefttop=isrighttop=false;
		// An edge flag is set only when the role stands on the end point and is not heading
		// elsewhere.
		if (CurrentBunkerNumber==0)
		{
			if (CurrentBunkerNumber != ExpectBunkerNumber)
			{
				islefttop=false;
			}
			else
			{
				islefttop = true;
			}
		}
		
		if (CurrentBunkerNumber==ThisPathData.PointList.Count-1)
		{
			if (CurrentBunkerNumber != ExpectBunkerNumber)
			{
				isrighttop=false;
			}
			else
			{
				isrighttop = true;
			}
		}
	}

	/// <summary>
	/// 角色初始化到给定序号的碉堡上
	/// </summary>
	/// <param name="number">Number.</param>
	public void InitCurrentBunker(int number)
	{
		ExpectBunkerNumber=number;
		CurrentBunkerNumber=number;
		// number must be a valid index; both bunker numbers are set equal so no roll is pending.
		tran.position=ThisPathData.PointList[number].PointPosition;
		tran.localEulerAngles=ThisPathData.PointList[number].PointAngle;
	}

	/// <summary>
	/// 角色初始化到滚动途中时的位置
	/// </summary>
	/// <param name="currentnumber">Currentnumber.</param>
	/// <param name="pos">Position.</param>
	public void InitCurrentBunker(float currentnumber,Vector3 pos)
	{
		// ExpectBunkerNumber is left unchanged here.
		CurrentBunkerNumber=currentnumber;
		tran.position=pos;
	}

	/// <summary>
	/// 网络命令用或过场后角色决定最近所在的碉堡序号
	/// </summary>
	/// <param name="pos">Position.</param>
	public void InitCurrentPosition(Vector3 pos)
	{
		// Starting at 1000 means points further away than that are never chosen; an empty list or
		// no nearer point leaves 0. With >=, a tie picks the later index.
		float leastdistance = 1000;
		int leastnumber=0;
		for (int i=0;i<ThisPathData.PointList.Count;i++)
		{
			float dis=Vector3.Distance(pos,ThisPathData.PointList[i].PointPosition);
			if (leastdistance>=dis)
			{
				leastdistance=dis;
				leastnumber=i;
			}
		}

		InitCurrentBunker(leastnumber);
	}
	#endregion

	#region PRIVATE_METHOD

	/// <summary>
	/// 修正角色的初始化碉堡的位置
	/// </summary>
	/// <param name="currentstatus">Currentstatus.</param>
	void CorrectCurrentBunker(MoveStatus currentstatus)
	{
		// If the target is still more than 0.2 away, a whole number shifts half a step in the roll
		// direction; for example, rolling left from 2 gives 1.5. A value that is already
		// fractional stays as it is.
		if (!IsMoveEnd())
		{
			if (currentstatus==MoveStatus.ROLL_LEFT)
			{
				if (!IsBetweenBunker(CurrentBunkerNumber))
				{
					CurrentBunkerNumber-=0.5f;
				}
			}
			else if (currentstatus==MoveStatus.ROLL_RIGHT)
			{
				if (!IsBetweenBunker(CurrentBunkerNumber))
				{
					CurrentBunkerNumber+=0.5f;
				}
			}
		}
	}

	/// <summary>
	/// 判断是否是小数
	/// </summary>
	/// <returns><c>true</c>is  <c>false</c> </returns>
	/// <param name="bunkernumber">碉堡序号．</param>
	public bool IsBetweenBunker(float bunkernumber)
	{
		// 1.5 gives true and 2 gives false.
		return (bunkernumber - Mathf.FloorToInt(bunkernumber) != 0) ? true : false;
	}

	/// <summary>
	/// 判断是否到了碉堡上的位置
	/// </summary>
	/// <returns><c>true</c> is  <c>false</c> .</returns>
	bool IsMoveEnd()
	{
		float dis=Vector3.Distance(tran.position,EndPos);
		if (dis<=0.2)
		{
			// Arriving makes the target the current bunker.
			CurrentBunkerNumber=ExpectBunkerNumber;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 判断是否已经摔落在碉堡上
	/// </summary>
	/// <returns><c>true</c> <c>false</c> .</returns>
	bool IsMoveChangeStatus()
	{
		float dis=Vector3.Distance(tran.position,EndPos);

		if (dis<=rollOverDistance)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 恢复移动数据
	/// </summary>
	void ResumeMovementData()
	{
		tran.localEulerAngles=new Vector3(0,tran.localEulerAngles.y,0);
	}	
	#endregion
}
