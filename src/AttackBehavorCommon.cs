/*
 * Drives an enemy through a repeating reposition-and-attack loop. The first pass loads the
 * stance-1 path points. While the target keeps moving, at most every 0.4 seconds, it picks the
 * point nearest the target and a random stand spot offset from that point. The AI walks there,
 * faces the target and fires. It then waits until the attack component allows another attack
 * before choosing a spot again. Each Shoot call advances one step, and StateStart sends it back to
 * reload the points.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 扫射攻击   这个行为的表现涉及到玩家位置，地形等因素。
///  行为表现为较为全面的扫射过程 （行为表现需要巡逻车再去做）
///<summary>

using System;
using System.Collections.Generic;

public class AttackBehavorCommon : ShootBehavior
{
    private AIGetFunction getFunction;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum ShootState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    /// <summary>
    /// Selects the walking animation: 42, 14 and 15 play the targeted Move clip, 12 turns and plays
    /// a numbered Run clip, and other values play nothing.
    /// </summary>
    private int aiType;

    private bool isMoving;
    private float lastTime;
    private Vector3 lastPlayerPos = Vector3.zero;
    float CDTime = 0.4f;
    /// <summary>
    /// Starts equal to CDTime so the first check after entering may reposition at once.
    /// </summary>
    float timer = 0.4f;

    ShootState state;
    List<PointData> RoleDataScript;
    public AttackBehavorCommon(AIGetFunction function, AI ai, int aiType)
    {
        getFunction = function;
        state = ShootState.WaitBehavior;
        this.aiType = aiType;
    }

    public void Shoot()
    {
        switch (state)
        {
            case ShootState.WaitBehavior:
                PathData PathDataList = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(1);
                RoleDataScript = PathDataList.PointList;
                state = ShootState.InitBehavior;
                break;

            case ShootState.InitBehavior:

                Vector3 playerPos = getFunction.AI_Data.GetTarget(true).transform.position;
                // Adds real time since the previous call; calls at 10.0 s and 10.25 s add 0.25, so
                // a new spot is chosen no more often than every 0.4 s.
                timer += Time.time - lastTime;
                lastTime = Time.time;
                // A stationary target keeps the old spot, so the AI is not re-targeted on every
                // call.
                if (playerPos != lastPlayerPos && timer >= CDTime)
                {
                    timer = 0;
                    lastPlayerPos = playerPos;
                    // Points 1000 units or more from the target are ignored; if none is closer,
                    // the rotation and stand position stay zero.
                    float distanceMin = 1000;
                    Vector3 targerRotatePosition = new Vector3();
                    Vector3 targerStandPosition = new Vector3();
                    for (int i = 0; i < RoleDataScript.Count; i++)
                    {
                        if (Vector3.Distance(playerPos, RoleDataScript[i].PointPosition) < distanceMin)
                        {
                            distanceMin = Vector3.Distance(playerPos, RoleDataScript[i].PointPosition);
                            targerRotatePosition = RoleDataScript[i].PointAngle;
                            targerStandPosition = RoleDataScript[i].PointPosition;
                        }
                    }
                    Quaternion dir = Quaternion.Euler(targerRotatePosition);
                    // Rotates the random offset into the chosen point's frame and subtracts it,
                    // placing the AI about 3.5 units behind the point's facing; a 30 degree angle
                    // gives roughly (0.5, 0, 0.87) before rotation and scaling.
                    currentTargetPos = targerStandPosition - dir * RandomPos()*3.5f;
                }
                bool isNear = false;
                // Becomes true within 0.1 units; only then does the AI face the target and fire.
                isNear = getFunction.AI_Move.MoveToPlayerNear(currentTargetPos, 0.1f);
                if (isNear)
                {
                    getFunction.transform.LookAt(getFunction.AI_Data.GetTarget(true).transform);
                    getFunction.AI_Attack.AttackFun();
                    state = ShootState.UpdateBehavior;
                }
                else
                {
                    if (aiType == 42 || aiType == 15 || aiType == 14)
                    {
                        getFunction.AI_Animator.Play("Move", currentTargetPos);
                    }
                    else if (aiType == 12)
                    {
                        getFunction.transform.LookAt(currentTargetPos);
                        // The value returned by Play("Run", 3) is kept in ranIndex and used as a
                        // suffix, so later calls request the same Run clip by name.
                        if (ranIndex != -1)
                        {
                            getFunction.AI_Animator.Play("Run" + ranIndex);
                        }
                        else
                        {
                            ranIndex = getFunction.AI_Animator.Play("Run", 3);
                        }
                    }
                }

                break;

            case ShootState.UpdateBehavior:
                if (getFunction.AI_Attack.CanContinueAttack)
                {
                    state = ShootState.InitBehavior;
                }
                break;

            case ShootState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void StateStart()
    {
        state = ShootState.WaitBehavior;
    }

    private bool isMove = true;
    private Vector3 currentTargetPos;
    /// <summary>
    /// 三角计算的随机偏移
    /// </summary>
    /// <returns></returns>
    private Vector3 RandomPos()
    {
        Vector3 currentTargetPosition = Vector3.zero;

        // 三角
        float sina, cosa;
        // Integer Range excludes its upper bound, so the angle is a whole degree from -45 to 44,
        // converted to radians.
        float cur = UnityEngine.Random.Range(-45, 45) * Mathf.PI / 180;
        sina = Mathf.Sin(cur);
        cosa = Mathf.Cos(cur);
        // Integer Range(-1, 1) yields only -1 or 0, so x shifts by -0.2 or 0 and z by -0.1 or 0
        // from the unit direction (sin, 0, cos).
        currentTargetPosition = new Vector3(sina + UnityEngine.Random.Range(-1, 1) * 0.2f, 0, cosa + UnityEngine.Random.Range(-1, 1) * 0.1f);

        return currentTargetPosition;
    }

    private int ranIndex = -1;
}
