/*
 * Moves a role along positions taken per stance from the game role data. InitializePlayerData
 * places the role 4 units ahead of its default point along that point's facing. SetEntrance
 * followed by per-frame UpdateEntrance then slides it onto the point in one second. For advancing,
 * CheckAdvance compares the kill count with the path's change value. SetAdvance builds a position
 * list from the current spot through the next path's points, and UpdateAdvance walks it segment by
 * segment at a fixed speed, returning true at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;

public class RoleEntranceControl : MonoBehaviour {

    //人物入场控制类

    int thisStance;

    float entranceTimer = 1f;//入场时间
    Vector3 BornPosition;//出生点
    Vector3 DefaultPosition;//默认位置
    Vector3 DefaultAngle;//默认朝向
    PathData currentPathData;
    float entrancePastTimer;//入场经过的时间
    /// <summary>
    /// Cleared by SetEntrance and set again only by InitializePlayerData, so entrance runs once per
    /// initialisation.
    /// </summary>
    bool isEntranceOnce = true;//是否为角色只正常只可入场一次
    List<Vector3> posList = new List<Vector3>();

    float advanceSpeed = 4f;//前进速度
    /// <summary>
    /// Overwritten for each segment by ChangePointNumber as distance divided by advanceSpeed.
    /// </summary>
    float advanceTimer = 3f;//行走时间(由路程/速度得到的行走时间)
    float advancePastTimer;//行走经过时间
    /// <summary>
    /// Index of the segment's start in posList; -1 after a reset, so the first ChangePointNumber
    /// moves it to 0.
    /// </summary>
    int advancePointNumber;//当前在路线上行走的点

    //初始化路线控制信息
    public void InitializePlayerData(int stance)
    {
        thisStance = stance;

        currentPathData = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(stance);
        PointData pointdata = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPointDataByStance(stance);
        DefaultPosition = pointdata.PointPosition;
        DefaultAngle = pointdata.PointAngle;

        Quaternion angle = Quaternion.Euler(DefaultAngle);
        // With default angle (0,0,0) and default position (0,0,0), the born position is (0,0,4),
        // four units along the point's forward.
        BornPosition = DefaultPosition + angle * Vector3.forward * 4;
        isEntranceOnce = true;
        transform.position = BornPosition;
    }

    //开始入场
    public bool SetEntrance()
    {
        if (isEntranceOnce)
        {
            transform.position = BornPosition;
            transform.LookAt(DefaultPosition);
            entrancePastTimer = 0;
            isEntranceOnce = false;
            return true;
        }
        return false;
    }
    //正在入场
    public bool UpdateEntrance()
    {
        entrancePastTimer += Time.deltaTime;
        if (entrancePastTimer < entranceTimer)
        {
            // Linear over entranceTimer; at 0.5 seconds the role is halfway between born and
            // default positions.
            transform.position = Vector3.Lerp(BornPosition, DefaultPosition, entrancePastTimer / entranceTimer);
            return false;
        }
        else
        {
            transform.position = DefaultPosition;
            transform.localEulerAngles = DefaultAngle;
            return true;
        }
    }

    //重置前进数据
    void ResumeAdvanceData()
    {
        advancePastTimer = 0;
        advancePointNumber = -1;
    }

    //可以开始前进(检查)
    public bool CheckAdvance()
    {
        // Only change type 1 is handled, and the kill count must equal ChangeValue exactly, so a
        // count that skips past it never matches.
        if (currentPathData.ChangeType == 1 && currentPathData.ChangeValue == AIFactory.Instance.AIDeadCount)//击败某量则可前进
        {
            return true;
        }
        return false;
    }
    //设置前进数据
    public bool SetAdvance()
    {
        // The first ChangePathNumberByStance result decides whether anything happens. Its true
        // result is also what SetAdvance returns.
        bool isChange = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.ChangePathNumberByStance(thisStance);
        if(isChange) 
        {
            PathData thispathdata = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(thisStance);
            posList.Clear();
            // The list starts at the current position so the first segment begins where the role
            // already stands.
            posList.Add(transform.position);
            for (int a = 0; a < thispathdata.PointList.Count; a++)
            {
                posList.Add(thispathdata.PointList[a].PointPosition);
            }
            // A second ChangePathNumberByStance call follows. When it returns true,
            // currentPathData is refreshed, the stance's point is appended as the final target,
            // and its angle becomes the end facing.
            bool isend = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.ChangePathNumberByStance(thisStance);
            if (isend)
            {
                currentPathData = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(thisStance);
                PointData finalpoint = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPointDataByStance(thisStance);
                posList.Add(finalpoint.PointPosition);
                DefaultAngle = finalpoint.PointAngle;
            }
            ResumeAdvanceData();
            // After the reset to -1 this sets index 0, computes the first segment's duration and
            // turns the role toward the next point.
            ChangePointNumber();
            if (GamePlayerManager.Instance)
            {
                GamePlayerManager.Instance.AdvanceMercenaryPosition();
            }
        }
        return isChange;
    }
    //前进控制
    public bool UpdateAdvance()
    {
        //更新前进
        if (advancePointNumber >= posList.Count - 1)
        {
            transform.position = posList[posList.Count - 1];
            transform.eulerAngles = DefaultAngle;
            return true;
        }

        advancePastTimer += Time.deltaTime;

        // A segment 8 units long at speed 4 takes 2 seconds, so after 1 second the role is at its
        // midpoint.
        if (advancePastTimer < advanceTimer)
        {
            transform.position = Vector3.Lerp(posList[advancePointNumber], posList[advancePointNumber+1], advancePastTimer / advanceTimer);
        }
        else
        {
            // The frame that overruns a segment does not move the role; the next frame starts the
            // following segment.
            ChangePointNumber();
        }
        return false;
    }

    //改变当前行走点
    void ChangePointNumber()
    {
        advancePointNumber++;
        advancePastTimer = 0f;
        // Duration and facing are computed only while another segment remains, so the final
        // increment leaves them unchanged.
        if (advancePointNumber < posList.Count-1)
        {
            advanceTimer = Vector3.Distance(posList[advancePointNumber], posList[advancePointNumber + 1]) / advanceSpeed;
            transform.LookAt(posList[advancePointNumber + 1]);
        }
    }

    //传送
    public bool SetPortal(int pathnumber, int pointnumber)
    {
        bool isOk = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.ChangeChoosePathByStance(thisStance, pathnumber, pointnumber);
        if (isOk)
        {
            // The path is refreshed only if the data layer accepted the new path and point
            // numbers.
            currentPathData = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(thisStance);
        }
        return isOk;
    }
}
