/*
 * Builds a sweeping area attack around the AI. The first pass derives a ring from the stance-1
 * path points and the target's position. It spawns a warning prop that lasts five seconds and
 * stores the ring's centre and size on the attack component for damage checks. It then waits two
 * seconds, plays the 77_2 sound and SaoFuAttack animation, waits two more seconds, returns to
 * IdleStand and reports done. The timing uses AI_Data.dtime, which lives on the AI data rather
 * than on this object.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;
using System.Collections.Generic;

///<summary>
/// 扫荡攻击   这个行为的表现涉及到玩家位置，地形等因素。
/// 行为表现为在自己周围发射出大量子弹(行为表现检测地形和位置) 来阻挡玩家路线
///<summary>
public class SweepAttackCommon : SweepAttack
{
    private AIGetFunction getFunction;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum SweepAttackState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private float dtime;

    SweepAttackState state; 
    public SweepAttackCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = SweepAttackState.WaitBehavior;
    }

    public void SweepAttack()
    {
        switch (state)
        {
            case SweepAttackState.WaitBehavior:
                //先设定火力范围
                RolePathData rolePathData = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetRolePathDataByStancd(1);
                List<Vector3> pointList = new List<Vector3>();
                // Only the first path is used; its point positions are copied into a new list so
                // one can be removed without altering the path data.
                for (int i = 0; i < rolePathData.PathDataList[0].PointList.Count; i++)
                {
                    pointList.Add(rolePathData.PathDataList[0].PointList[i].PointPosition);
                }
                Transform playerTransform = getFunction.AI_Data.GetTarget(false).transform;
                //先排除掉离玩家最远的顶点
                float distanceMax = 0;
                int index = 0;
                // The point farthest from the target is dropped, and on ties the first one found
                // stays chosen. An empty list makes RemoveAt(0) throw.
                for (int i = 0; i < pointList.Count; i++)
                {
                    if (Vector3.Distance(playerTransform.position, pointList[i]) > distanceMax)
                    {
                        distanceMax = Vector3.Distance(playerTransform.position, pointList[i]);
                        index = i;
                    }
                }
                pointList.RemoveAt(index);
                //再找出最远的两点，用于计算直径
                distanceMax = 0;
                Vector3 pointOne = new Vector3();
                Vector3 pointTwo = new Vector3();
                // Checks every remaining pair for the largest separation. Take corners (0,0,0),
                // (10,0,0), (0,0,10) and (10,0,10) with the target at (-5,0,0). This drops
                // (10,0,10) and leaves (10,0,0) and (0,0,10) 14.14 apart, so the centre is (5,0,5)
                // and maxScale is 16.14.
                for (int i = 0; i < pointList.Count - 1; i++)
                {
                    for (int j = i + 1; j < pointList.Count; j++)
                    {
                        if (Vector3.Distance(pointList[i], pointList[j]) > distanceMax)
                        {
                            distanceMax = Vector3.Distance(pointList[i], pointList[j]);
                            pointOne = pointList[i];
                            pointTwo = pointList[j];
                        }
                    }
                }
                //两点连线中点作为直径圆心
                Vector3 circleStandCenter = new Vector3((pointOne.x + pointTwo.x) / 2, (pointOne.y + pointTwo.y) / 2, (pointOne.z + pointTwo.z) / 2);
                // With the AI at (5,0,20) and the centre at (5,0,5), attectPosition is (5,0,12.5)
                // and heightScale is 15 + 5 = 20.
                Vector3 selfPosition = getFunction.transform.position;
                //子弹落下的点,人物与直径连线中点的中点
                Vector3 attectPosition = new Vector3((circleStandCenter.x + selfPosition.x) / 2, (circleStandCenter.y + selfPosition.y) / 2, (circleStandCenter.z + selfPosition.z) / 2);
                // Flattened after attectPosition is computed, so only the rotation, height scale
                // and stored damage centre use the AI's height.
                circleStandCenter.y = selfPosition.y;
                //扫荡范围的圆环半径比最大半径大2
                float maxScale = distanceMax + 2;
                //子弹落点圆环四分之一高度比人物与直径连线长5
                float heightScale = Vector3.Distance(circleStandCenter, selfPosition) + 5;
                string name = "Prefabs/Props/PropSaoFuWaing";
                GameObject Bullet = Object.Instantiate(Resources.Load(name, typeof(GameObject)), attectPosition, Quaternion.LookRotation(circleStandCenter - selfPosition)) as GameObject;
                // A y scale of 0 flattens the prop vertically; x spans the ring width and z the
                // distance-based length.
                Bullet.transform.localScale = new Vector3(maxScale, 0, heightScale);
                Object.Destroy(Bullet, 5);
                //用于实际伤害判定
                getFunction.AI_Attack.SaoFuAttackscale = maxScale;
                getFunction.AI_Attack.SaoFuAttackposition = circleStandCenter;
                state = SweepAttackState.InitBehavior;
               break;

            case SweepAttackState.InitBehavior:
                getFunction.AI_Data.dtime += Time.deltaTime;
                // dtime lives on AI_Data and is not cleared on entry, so time left over from
                // another behavior shortens this wait.
                if(getFunction.AI_Data.dtime >= 2)
                {
                    MusicManager.Instance.PlayAudio("77_2", false, 10, getFunction.gameObject, 0.5f);
                    getFunction.AI_Animator.Play("SaoFuAttack");
                    getFunction.AI_Data.dtime = 0;
                    state = SweepAttackState.UpdateBehavior;
                }
                break;

            case SweepAttackState.UpdateBehavior:
                getFunction.AI_Data.dtime += Time.deltaTime;
                if(getFunction.AI_Data.dtime >= 2)
                {
                    getFunction.AI_Data.dtime = 0;
                    getFunction.AI_Animator.Play("IdleStand");
                    state = SweepAttackCommon.SweepAttackState.OverBehavior;
                }
                    break;

            case SweepAttackState.OverBehavior:

                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        // Restarting at WaitBehavior recomputes the ring and spawns a new warning prop.
        state = SweepAttackState.WaitBehavior;
    }
}
