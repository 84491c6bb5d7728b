/*
 * Base for all prop effects, whose virtual stages are called by RolePropsControl. Only SetPropUse
 * and SetPropOver change state, by toggling IsActive, which the subclasses' Update loops poll to
 * run their timers.
 */
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using UnityEngine;


public class RoleBasicPropEffect : MonoBehaviour
{
    public bool IsActive = false;
    /// <summary>
    /// The caller sets EndPos and EndTarget before calling SetPropUse.
    /// </summary>
    public Vector3  EndPos;

    public GameObject EndTarget;

    public SimplePlayerData RoleData;


    //初始化参数
    public virtual void InitializeData(SimplePlayerData roledata)
    {
        RoleData = roledata;
    }

    //道具准备使用
    public virtual void SetPropReadyToUse()
    {
        
    }
    //道具使用动画
    public virtual void SetPropUseShow()
    {

    }
    //道具使用
    public virtual void SetPropUse()
    {
        IsActive = true;
    }
    //更改道具效果
    public virtual void ChangePropEffectPar(int temp = 0)
    {

    }

    //道具结束使用
    public virtual void SetPropOver()
    {
        IsActive = false;
    }

    //测试类
    public virtual void SetTestUse(bool active)
    {

    }
}
