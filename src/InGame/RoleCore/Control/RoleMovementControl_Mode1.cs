/*
 * Moves a role along a path of points in fixed-length rolls. Each pair of neighbouring points
 * forms one bunker segment with a left and a right end. InitializeMovement loads the path for a
 * stance and places the role at the midpoint of the starting segment. ChangeMovementStatus starts
 * or stops a roll and faces the role toward the end it is rolling to. UpdateMovement runs each
 * frame: it checks whether the roll has covered 3 units or reached the outermost segment end, then
 * applies gravity and speed scaling before calling CharacterController.Move. Passing a segment end
 * steps to the neighbouring segment, and the edge flags block further rolls in that direction.
 */
using UnityEngine;

public class RoleMovementMode1 : MonoBehaviour  
{
	/// <summary>
	/// Length of one roll in world units, measured from RollBeginPosition.
	/// </summary>
	private const float ONE_ROLL_DISTANCE = 3;
	/// <summary>
	/// Horizontal distance from a segment end that counts as having reached it.
	/// </summary>
	private const float SIDE_DISTANCE = 0.5f;

	private Transform tran;
	private CharacterController characterControl;

	public PathData ThisPathData = new PathData();
	
	public int CurrentBunkerNumber=0;
	public Vector3 CurrentBunkerLeftPoint;
	public Vector3 CurrentBunkerRightPoint;
	public Vector3 CurrentBunkerAngle=Vector3.zero;
	
	/// <summary>
	/// ApplyMovementLimit uses the speed fields to recompute MoveSpeed each frame.
	/// </summary>
	public float ForwardSpeed = 15.0f;
	public float BackwardSpeed=0.5f;
	public float SideWaySpeed = 1.0f;
	public float MoveSpeed=5f;
	
	private Vector3 RollBeginPosition;
	private float DirctionY;
	private float DirctionZ;
	private Vector3 Direction;

	private bool isLeftTop=false;
	private bool isRightTop=false;

	#region PUBLIC_METHOD

	/// <summary>
	/// 初始化角色的移动方式
	/// </summary>
	/// <param name="stance">Stance.</param>
	public void InitializeMovement(int stance)
	{
		tran=transform;
		characterControl=transform.GetComponent<CharacterController>();

		ThisPathData=MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(stance);

		CurrentBunkerNumber=ThisPathData.CurrentBunkerNumber;

		InitCurrentBunker(CurrentBunkerNumber);
		// Raised 0.05 above the midpoint of the segment's two ends.
		tran.position=(CurrentBunkerLeftPoint+CurrentBunkerRightPoint)/2+new  Vector3(0,0.05f,0);
		tran.localEulerAngles=CurrentBunkerAngle;
	}

	/// <summary>
	/// 刷新角色的移动
	/// </summary>
	/// <returns><c>true</c>, if movement was updated, <c>false</c> otherwise.</returns>
	/// <param name="status">Status.</param>
	public bool UpdateMovement(MoveStatus status)
	{
		bool isright = false;
		switch (status)
		{
		case MoveStatus.NONE:
			isright=true;
			// While idle, DirctionZ is 0 (set when switching to NONE), so only the vertical
			// component moves the role.
			Direction=new Vector3(0,DirctionY,DirctionZ);
			break;
		case MoveStatus.ROLL_LEFT:
			// True tells the caller the roll is over. The movement below is still applied on this
			// frame.
			isright=(CheckStopMovementByDistance() || CheckStopMovementByEdge(status));
			Direction=new Vector3(0,DirctionY,DirctionZ);
			break;
		case MoveStatus.ROLL_RIGHT:
			isright=(CheckStopMovementByDistance() || CheckStopMovementByEdge(status));
			Direction=new Vector3(0,DirctionY,DirctionZ);
			break;
		}
		
		// Direction was already built from last frame's DirctionY, so a gravity change takes
		// effect on the next frame.
		ApplyGravity();
		ApplyMovementLimit();
		
		characterControl.Move(Direction*Time.deltaTime);

		return isright;
	}

	/// <summary>
	/// 更改角色的移动状态
	/// </summary>
	/// <returns><c>true</c>, if movement status was changed, <c>false</c> otherwise.</returns>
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

				DirctionZ=0;
				tran.localEulerAngles=CurrentBunkerAngle;
			}
			break;
		case MoveStatus.ROLL_LEFT:
			if (currentstatus==MoveStatus.NONE && !isLeftTop)
			{
				isright=true;
				isRightTop=false;

				ResumeMovementData();

				tran.LookAt(CurrentBunkerLeftPoint);
			}
			break;
		case MoveStatus.ROLL_RIGHT:
			if (currentstatus==MoveStatus.NONE && !isRightTop)
			{
				isright=true;
				isLeftTop=false;

				ResumeMovementData();

				tran.LookAt(CurrentBunkerRightPoint);
			}
			break;
		}

		return isright;
	}
	#endregion

	#region PRIVATE_METHOD
	/// <summary>
	/// 初始化当前的碉堡
	/// </summary>
	/// <param name="number">Number.</param>
	private void InitCurrentBunker(int number)
	{
		CurrentBunkerAngle=ThisPathData.PointList[number].PointAngle;
		CurrentBunkerLeftPoint=ThisPathData.PointList[number].PointPosition;
		// Needs the point at number+1, so number can be at most Count-2.
		CurrentBunkerRightPoint=ThisPathData.PointList[number+1].PointPosition;
	}
	
	/// <summary>
	/// 应用重力 ， 采用y方向的移动实现
	/// </summary>
	void ApplyGravity()
	{
		if (!characterControl.isGrounded)
		{
			DirctionY=-10f;
		}
		else
		{
			DirctionY=0f;
		}
	}

	void ApplyMovementLimit()
	{
		// With Direction.z = 1, the factor is 15/1 = 15 and newDir normalizes to (0,0,1), so
		// MoveSpeed = 15. With z = 0, newDir is zero and MoveSpeed is 0.
		float sideandbackfactor = ((Direction.z > 0) ? ForwardSpeed : BackwardSpeed) / SideWaySpeed;
		Vector3 newDir = new Vector3(Direction.x, 0, Direction.z / sideandbackfactor).normalized;
		MoveSpeed = new Vector3(newDir.x, 0, newDir.z * sideandbackfactor).magnitude * SideWaySpeed;
		
		// Converts local to world space, then scales only x and z, so the -10 fall speed is not
		// multiplied by MoveSpeed.
		Direction=tran.TransformDirection(Direction);
		Direction=new Vector3(Direction.x*MoveSpeed,Direction.y,Direction.z*MoveSpeed);
	}

	/// <summary>
	/// 恢复移动数据
	/// </summary>
	void ResumeMovementData()
	{
		// Keeps only the yaw, then starts forward motion and records the roll's start point.
		tran.localEulerAngles=new Vector3(0,tran.localEulerAngles.y,0);
		DirctionZ=1f;
		RollBeginPosition=tran.position;
	}

	/// <summary>
	/// 检测角色是否移动到所需的距离
	/// </summary>
	/// <returns><c>true</c>, if stop movement by distance was checked, <c>false</c> otherwise.</returns>
	bool CheckStopMovementByDistance()
	{
		if (Vector3.Distance(tran.position,RollBeginPosition)>=ONE_ROLL_DISTANCE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 检测角色是否已经到达边缘碉堡
	/// </summary>
	/// <returns><c>true</c>, if stop movement by edge was checked, <c>false</c> otherwise.</returns>
	/// <param name="currentstatus">Currentstatus.</param>
	bool CheckStopMovementByEdge(MoveStatus currentstatus)
	{
		switch (currentstatus)
		{
		case MoveStatus.ROLL_LEFT:
			// The left point's height is used, so only horizontal distance counts.
			if (Vector3.Distance(new Vector3(tran.position.x,CurrentBunkerLeftPoint.y,tran.position.z),CurrentBunkerLeftPoint)<=SIDE_DISTANCE)
			{
				// Moves to the previous segment and turns toward its left end. The roll continues
				// (false is returned), and the 3-unit distance is still measured from the original
				// start.
				if (CurrentBunkerNumber>0)
				{
					CurrentBunkerNumber--;
					InitCurrentBunker(CurrentBunkerNumber);
					
					tran.LookAt(CurrentBunkerLeftPoint);
					tran.localEulerAngles=new Vector3(0,tran.localEulerAngles.y,0);
				}
				else
				{
					isLeftTop=true;
					return true;
				}
				
			}
			break;
		case MoveStatus.ROLL_RIGHT:
			// This also uses the left point's height for the vertical coordinate.
			if (Vector3.Distance(new Vector3(tran.position.x,CurrentBunkerLeftPoint.y,tran.position.z),CurrentBunkerRightPoint)<=SIDE_DISTANCE)
			{
				// Count-2 is the last segment index; with 5 points, segments run from 0 to 3.
				if (CurrentBunkerNumber<ThisPathData.PointList.Count-2)
				{
					CurrentBunkerNumber++;
					InitCurrentBunker(CurrentBunkerNumber);
					
					tran.LookAt(CurrentBunkerRightPoint);
					tran.localEulerAngles=new Vector3(0,tran.localEulerAngles.y,0);
				}
				else
				{
					isRightTop=true;
					return true;
				}
			}
			break;
		}

		return false;
	}

	#endregion

}
