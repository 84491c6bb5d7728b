/*
 * Has the commander mark bomb points. On the first Summon call it takes the points of the first
 * path in role path data 1 and drops the one farthest from the target. It spawns a projector
 * prefab eight units above each remaining point for three seconds and hands those points to
 * AI_Attack.GrenadeList. After more than one second of accumulated time it plays Call, waits until
 * the animator is back in IdleStand, then flags IsBehaviorOver. StateStart rewinds to WaitBehavior
 * so each run picks points afresh.
 */
using System.Collections.Generic;
using MelvaLio.Commom;
using UnityEngine;
public class SummonBehaivorCommander : SummonBehaivor
{
    private SummonState state;
    private AIGetFunction getFunction;
    private float dtime;

    public SummonBehaivorCommander(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = SummonState.WaitBehavior;
    }

    public void Summon()
    {
        switch (state)
        {
            case SummonState.WaitBehavior:
                RolePathData data = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetRolePathDataByStancd(1);
                List<Vector3> pointPostion = new List<Vector3>();
                for (int i = 0;i < data.PathDataList[0].PointList.Count;i++)
                {
                    pointPostion.Add(data.PathDataList[0].PointList[i].PointPosition);
                }
                Transform targetPos = getFunction.AI_Data.GetTarget().transform;
                float maxDistance = 0;
                int selectFlag = 0;
                // Strict greater-than keeps the first of equal distances, so points 3, 7 and 5
                // units away give selectFlag 1. A path with no points makes RemoveAt throw.
                for (int i = 0; i < pointPostion.Count; i++)
                {
                    if (Vector3.Distance(targetPos.position, pointPostion[i]) > maxDistance)
                    {
                        maxDistance = Vector3.Distance(targetPos.position, pointPostion[i]);
                        selectFlag = i;
                    }
                }
                //删除dst点
                pointPostion.RemoveAt(selectFlag);
                string path = "Prefabs/Props/Projector_Bomb_AI";
                UnityEngine.Object pj = UnityEngine.Resources.Load(path, typeof (GameObject));
                foreach (Vector3 t in pointPostion)
                {
                    // When at least one point remains and the prefab is missing, the call returns
                    // before GrenadeList is set or the state changes, so this step repeats on the
                    // next call.
                    if (pj == null)
                    {
                        return;
                    }
                    Vector3 pos = t + Vector3.up * 8f;
                    GameObject g = Object.Instantiate(pj) as GameObject;
                    g.transform.position = pos;
                    Object.Destroy(g, 3f);
                }
                MusicManager.Instance.PlayAudio("78_1",false, 10);
                getFunction.AI_Attack.GrenadeList = pointPostion;
                state = SummonState.InitBehavior;
                break;
            case SummonState.InitBehavior:
                // Nothing here zeroes dtime, so the one-second wait counts from its current value.
                dtime += Time.deltaTime;
                if (dtime > 1)
                {
                    getFunction.AI_Animator.Play("Call");
                    state = SummonState.UpdateBehavior;
                }
                break;
            case SummonState.UpdateBehavior:
                if (getFunction.AI_Animator.IsPlayState("IdleStand"))
                {
                    state = SummonState.OverBehavior;
                }
                break;
            case SummonState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }

    }

    public enum SummonState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }

    public void StateStart()
    {
        state = SummonState.WaitBehavior;
    }
}
