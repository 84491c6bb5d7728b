/*
 * Holds an AI wave list on a component; the private helper empties it, and InitializeData has no
 * body.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏初始化数据
/// </summary>
public class GameInitializeData : MonoBehaviour
{
    public List<AIWaveData> AIWaveDataList = new List<AIWaveData>();     // AI波次

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitializeData()
    {
        
    }

    private void InitializeAIData()
    {
        AIWaveDataList.Clear();
    }
}
