/*
 * Moves the AI's transform toward a point at the speed held in AI_Data.getData.Runspeed. Each call
 * takes one frame's step, so callers repeat it each frame until it returns true. InitData must run
 * first to cache the AIGetFunction component. Each method returns whether the AI is within its
 * arrival distance after the step.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

//AI控制的方法
public class AIFunction_Move : MonoBehaviour
{
    //AI功能类
    AIGetFunction getFunction;

    public void InitData()
    {
        //获取功能类的脚本
        getFunction = base.GetComponent<AIGetFunction>();
    }


    public bool MoveToPoint(Vector3 pos)
    {
        // The step is Runspeed × deltaTime, and MoveTowards never overshoots. For example, speed 4
        // at 0.02 s moves 0.08 units. Arrival means within 0.2 units.
        base.transform.position = Vector3.MoveTowards(this.transform.position, pos, Time.deltaTime * getFunction.AI_Data.getData.Runspeed);

        if (Vector3.Distance(this.transform.position, pos) > 0.2f)
        {
            return false;
        }

        return true;
    }

    public bool RunToPoint(Vector3 pos)
    {
        // Same as MoveToPoint but 1.5 times faster.
        base.transform.position = Vector3.MoveTowards(this.transform.position, pos, Time.deltaTime * getFunction.AI_Data.getData.Runspeed * 1.5f);

        if (Vector3.Distance(this.transform.position, pos) > 0.2f)
        {
            return false;
        }

        return true;
    }

    public bool MoveToPointForTarget(Vector3 pos,Vector3 Target)
    {
        base.transform.position = Vector3.MoveTowards(this.transform.position, pos, Time.deltaTime * getFunction.AI_Data.getData.Runspeed);

        if (Vector3.Distance(this.transform.position, pos) > 0.2f)
        {
            return false;
        }

        return true;
    }

    public bool MoveToPlayerNear(Vector3 pos, float dis = 3)
    {
        base.transform.position = Vector3.MoveTowards(this.transform.position, pos, Time.deltaTime * getFunction.AI_Data.getData.Runspeed);
        // Turns to face pos. Arrival here means within dis (default 3) rather than 0.2.
        this.transform.LookAt(pos);

        if (Vector3.Distance(this.transform.position, pos) > dis)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 设置目标的坐标
    /// </summary>
    /// <param name="pos"></param>
    public bool MoveToPlayerNear_ZB(Vector3 pos,float Rang)
    {
        // The target's height is replaced with the AI's own, so the move stays horizontal. Arrival
        // means within Rang.
        Vector3 targetVec = new Vector3(pos.x, this.transform.position.y, pos.z);
        base.transform.position = Vector3.MoveTowards(this.transform.position, targetVec, Time.deltaTime * getFunction.AI_Data.getData.Runspeed);

        if (Vector3.Distance(this.transform.position, targetVec) > Rang)
        {
            return false;
        }

        return true;
    }

}
