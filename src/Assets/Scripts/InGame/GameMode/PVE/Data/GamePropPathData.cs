/*
 * Stores the points where props may be spawned at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePropPathData {

	/// <summary>
	/// Value表示随机刷出道具的点
	/// </summary>
	public List<Vector3> propPointList = new List<Vector3>();
}
