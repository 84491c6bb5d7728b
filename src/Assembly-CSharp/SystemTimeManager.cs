/*
 * Keeps a local estimate of server time. InitData requests the server clock, each frame's elapsed
 * time is added to it, and every 360 seconds it is requested again to correct drift. Until the
 * first reply, the local DateTime.Now taken at creation is used.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.Scripts.NetScript;
using System;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

/// <summary>
/// 保持服务端系统时间与客户端时间一致，每6分钟重置一次
/// </summary>
public class SystemTimeManager : MonoSingleton<SystemTimeManager>
{
    /// <summary>
    /// 重置系统时间的计时器
    /// </summary>
    float ResetSystemTimeTimer;
    /// <summary>
    /// 系统时间的对象
    /// </summary>
    DateTime systemTime = DateTime.Now;
    /// <summary>
    /// 增加系统时间的计时器
    /// </summary>
    float AddSystemTimeTimer;
	
    void Start () {

    }


    /// <summary>
    /// 重置系统时间
    /// </summary>
    public void ResetSystemTime()
    {
        NetSupplement.RegisterHandler("GetSystemTime", Action_GetTime);
        NetMessageHandle.Instance.RequestGetSystemTime();
    }

    void Action_GetTime(object obj)
    {
        // The handler removes itself, so each request takes one reply, converted from the long
        // stime field through DateTimeUtils.
        NetSupplement.UnregisterHandler("GetSystemTime", Action_GetTime);
        ISFSObject isfsobj = obj as ISFSObject;
        systemTime = DateTimeUtils.GetJavalLongTimeToDateTime(isfsobj.GetLong("stime"));
    }

    /// <summary>
    /// 获取服务器系统时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetSystemTime()
    {
        return systemTime;
    }

    public void InitData()
    {
        ResetSystemTimeTimer = 0;
        ResetSystemTime();
        AddSystemTimeTimer = 0;
    }

    void Update()
    {
        if (AddSystemTimeTimer >= 1)
        {
            // Adds the full accumulated fraction rather than whole seconds, so no time is lost.
            // For example, frames of 0.4 s reach 1.2 and add 1.2 seconds.
            systemTime = systemTime.AddSeconds(AddSystemTimeTimer);
            AddSystemTimeTimer = 0;
        }

        if(ResetSystemTimeTimer >= 360)
        {
            ResetSystemTime();
            ResetSystemTimeTimer = 0f;
        }

        // The timers advance after the checks, so each threshold is acted on one frame late.
        ResetSystemTimeTimer += Time.deltaTime;
        AddSystemTimeTimer += Time.deltaTime;
    }
}
