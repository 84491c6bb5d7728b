/*
 * Holds a carrier's stops as three parallel lists, where one index gives the point, angle and wait
 * time of one stop.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;

public class GameCarrierPathData 
{
    /// <summary>
	/// 运输船停止的坐标列表 角度列表 和等待时间列表
	/// </summary>
	public List<Vector3> CarrierPointList= new List<Vector3>();
    public List<Vector3> CarrierAngleList = new List<Vector3>();
    public List<int> CarrierWaitTimerList = new List<int>();
}
