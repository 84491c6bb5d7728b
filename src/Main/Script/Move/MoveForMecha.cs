/*
 * Moves the mecha along path data taken from the role data for stance 1, in two modes.
 * UpdateAutoMove is a two-state machine. While waiting, it checks whether the current path's
 * change condition matches the AI death count. Once it does, it builds a waypoint list and
 * advances through it segment by segment at constant speed until the last point, where it restores
 * DefaultAngle. In battle type 0, MoveSystemZero.DoMove drives MechaDoMove, which steps one bunker
 * point left or right and lets UpdateMove lerp there over one second. Both update methods must be
 * called each frame by their owner, after InitMoveForMecha has set the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveForMecha : MonoBehaviour
{
    private static MoveForMecha instance;

    /// <summary>
    /// Index in posList of the current segment's start point; it is -1 before the first
    /// ChangePointNumber call.
    /// </summary>
    private float advancePastTimer;
    private int advancePointNumber;
    public Action<bool, bool> OnMachaMoveToTopAction;//动作，bool值true标识前进

    private MoveForMecha.MoveState movestate;
    private List<Vector3> posList = new List<Vector3>();

    /// <summary>
    /// Seconds to cross the current segment; ChangePointNumber recomputes it for each segment from
    /// the segment's length and advanceSpeed.
    /// </summary>
    private float advanceTimer = 3f;
    private float advanceSpeed = 4f;
    public Dictionary<int, RolePathData> RolePathDataDic = new Dictionary<int, RolePathData>();

    //移动记录
    private float moveTimer = 1f;

    private float movePastTimer;
    private Vector3 oldPosition;
    private Vector3 newPosition;
    private bool isMoveActive;

    private enum MoveState
    {
        WaitMove,
        Moving,
    }

    public static MoveForMecha Instance
    {
        get { return instance; }
    }

    public void InitMoveForMecha()
    {
        instance = this;
    }

    /// <summary>
    /// Only battle type 0 listens for step moves; OnDisable removes the handler under the same
    /// check.
    /// </summary>
    void OnEnable()
    {
        if (DataSystem.BattleType == 0)
        {
            MoveSystemZero.DoMove += MechaDoMove;
        }
    }

    void OnDisable()
    {
        if (DataSystem.BattleType == 0)
        {
            MoveSystemZero.DoMove -= MechaDoMove;
        }
    }

    /// <summary>
    /// 更新方法
    /// </summary>
    public void UpdateAutoMove()
    {
        switch(movestate)
        {
            case MoveState.WaitMove:
                // Change type 1 fires when ChangeValue equals the number of dead AI. The path
                // number is advanced here, and MoveOnce then reads the path after this change and
                // moves the number on once more.
                if (Mecha.Instance.GetDataSystem.GetCurrentPathData.ChangeType == 1 &&
                    Mecha.Instance.GetDataSystem.GetCurrentPathData.ChangeValue == AIFactory.Instance.AIDeadCount)
                {
                    bool isChanged = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.ChangePathNumberByStance(1);
                    if (isChanged)
                    {
                        MoveOnce();

                        movestate = MoveState.Moving;
                    }
                }
                break;
            case MoveState.Moving:
                // UpdateAdvance returns true only after snapping to the final point, which puts
                // the machine back to checking the change condition.
                if (UpdateAdvance())
                {
                    movestate = MoveState.WaitMove;
                }
                break;
        }
    }

    public void UpdateMove()
    {
        if (!isMoveActive)
        {
            return;
        }

        // Once movePastTimer reaches moveTimer, the position is set exactly to the target and the
        // move ends. Until then the lerp factor is movePastTimer / moveTimer, for example 0.5
        // after half a second.
        if (movePastTimer >= moveTimer)
        {
            transform.position = newPosition;
            isMoveActive = false;
        }
        else
        {
            movePastTimer += Time.deltaTime;
            transform.position = Vector3.Lerp(oldPosition, newPosition, movePastTimer / moveTimer);
        }
    }

    public void UpdateData(string levelid)
    {
        Mecha.Instance.GetDataSystem.GetCurrentPathData=InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(1);
    }

    private void ResumeAdvanceData()
    {
        advancePastTimer = 0f;
        // Starting at -1 means the ChangePointNumber call at the end of MoveOnce lands on segment
        // 0.
        advancePointNumber = -1;
    }

    private void MoveOnce()
    {
        PathData pathData = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(1);

        // posList starts at the current position, so the first segment runs from where the mecha
        // stands to the path's first point.
        posList.Clear();
        posList.Add(transform.position);

        for (int i = 0; i < pathData.PointList.Count; i++)
        {
            posList.Add(pathData.PointList[i].PointPosition);
        }

        // If the path number advances, the next path's point is appended as a final waypoint, and
        // its angle becomes the facing applied on arrival.
        bool haveChangePath= InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.ChangePathNumberByStance(1);

        if (haveChangePath)
        {
            Mecha.Instance.GetDataSystem.GetCurrentPathData = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(1);
            PointData pd = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPointDataByStance(1);

            posList.Add(pd.PointPosition);

            Mecha.Instance.GetDataSystem.DefaultAngle = pd.PointAngle;
        }

        ResumeAdvanceData();
        ChangePointNumber();
    }

    private bool UpdateAdvance()
    {
        // An index at or past Count - 1 means no segment is left, so the mecha snaps to the last
        // waypoint and takes DefaultAngle.
        if (advancePointNumber >= posList.Count - 1)
        {
            transform.position = posList[posList.Count - 1];

            transform.eulerAngles = Mecha.Instance.GetDataSystem.DefaultAngle;
            return true;
        }

        advancePastTimer += Time.deltaTime;

        if (advancePastTimer < advanceTimer)
        {
            // When the timer passes advanceTimer, the next segment lerps from posList[index], so
            // intermediate waypoints need no separate snap.
            transform.position = Vector3.Lerp(posList[advancePointNumber], posList[advancePointNumber + 1], advancePastTimer / advanceTimer);
        }
        else
        {
            ChangePointNumber();
        }

        return false;
    }

    private void ChangePointNumber()
    {
        advancePointNumber++;
        advancePastTimer = 0;

        if (advancePointNumber < posList.Count - 1)
        {
            // Time is distance divided by speed, which keeps the speed constant: a 12-unit segment
            // at speed 4 takes 3 seconds. A zero-length segment gets 0 seconds and is passed on
            // the next frame.
            advanceTimer = (Vector3.Distance(posList[advancePointNumber], posList[advancePointNumber + 1]) / advanceSpeed);
            // The mecha turns to face the end of each segment as it starts it.
            transform.LookAt(posList[advancePointNumber + 1]);
        }
    }

    /// <summary>
    /// 机甲向左或向右移动一回合
    /// </summary>
    /// <param name="dir"></param>
    private void MechaDoMove(int dir)
    {
        int current = Mecha.Instance.GetDataSystem.GetCurrentPathData.CurrentBunkerNumber; 
        // Direction 0 steps left unless the mecha is at index 0, and direction 1 steps right
        // unless it is at the last point. Any other value, or a blocked step, does nothing.
        if (dir==0&& current>0)
        {
            Debug.Log("成功向左移动一次");
            Mecha.Instance.GetDataSystem.GetCurrentPathData.CurrentBunkerNumber = current - 1;
            MechaDoMoveOnce(current,current-1);
        }
        else if (dir==1&& current<Mecha.Instance.GetDataSystem.GetCurrentPathData.PointList.Count - 1)
        {
            Debug.Log("成功向右移动一次");
            Mecha.Instance.GetDataSystem.GetCurrentPathData.CurrentBunkerNumber = current + 1;
            MechaDoMoveOnce(current, current+1);
        }
    }

    /// <summary>
    /// Both endpoints are read from the current path's points. Resetting movePastTimer restarts the
    /// one-second lerp even mid-move, starting from the old point rather than the current position.
    /// </summary>
    private void MechaDoMoveOnce(int currentnumber,int nextnumber)
    {
        movePastTimer = 0f;
        oldPosition = Mecha.Instance.GetDataSystem.GetCurrentPathData.PointList[currentnumber].PointPosition;
        newPosition = Mecha.Instance.GetDataSystem.GetCurrentPathData.PointList[nextnumber].PointPosition;
        isMoveActive = true;
    }
}
