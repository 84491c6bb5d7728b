/*
 * Builds one hand-made AI wave and gives it to the AIFactory singleton for a test run. Start calls
 * TestInit first. TestInit fills an AIWaveData with spawn settings, a path of points, action
 * tables and combat properties, then appends it to AIFactory.Instance.AIWaveDataList. Only after
 * that does Start call PlayTest, so the wave is already in the list when the test starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIFactoryTest : MonoBehaviour {

	void Start () {
	    TestInit();
        // The order matters: if PlayTest ran before TestInit, the test would start without this
        // wave in the list.
        AIFactory.Instance.PlayTest();
	}
	
	#region

    void TestInit()
    {
        AIWaveData wavedata = new AIWaveData();
        wavedata.IC = 10101;
        wavedata.ID = 26;
        wavedata.BornType = AIBornType.UNCONDITIONAL;
        wavedata.BornValue = 0;

        // Eight points on the y=0 plane form an L shape: at x=-9, z falls from 10 to -2 in steps
        // of 3, then at z=-2, x rises from -9 to -3 in steps of 2.
        wavedata.PathPositionList = new List<Vector3> { 
            new Vector3(-9f,0f,10f),
            new Vector3(-9f,0f,7f),
            new Vector3(-9f,0f,4f),
            new Vector3(-9f,0f,1f),
            new Vector3(-9f,0f,-2f),
            new Vector3(-7f,0f,-2f),
            new Vector3(-5f,0f,-2f),
            new Vector3(-3f,0f,-2f)
        };
        
        // Six tables, each keyed 0 and 1, each key holding a one-element action list; the numbers
        // are passed to AIPathAction as they stand.
        wavedata.PathActionList = new List<Dictionary<int, List<AIPathAction>>>
        {
            new Dictionary<int, List<AIPathAction>> { 
                {0,new List<AIPathAction>{new AIPathAction(1, 1, 1f)} },
                {1,new List<AIPathAction>{new AIPathAction(2, 1, 1f)} },
                },
                new Dictionary<int, List<AIPathAction>> { 
                {0,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                {1,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                },
                new Dictionary<int, List<AIPathAction>> { 
                    {0,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                    {1,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                },
                new Dictionary<int, List<AIPathAction>> { 
                    {0,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                    {1,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                },
                new Dictionary<int, List<AIPathAction>> { 
                    {0,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                    {1,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                },
                new Dictionary<int, List<AIPathAction>> { 
                    {0,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} },
                    {1,new List<AIPathAction>{new AIPathAction(5, 1, 1f)} }
                },
        };

        // Property is not assigned here; its fields are written on whatever object wavedata
        // already holds.
        wavedata.Property.Name = "突击步枪";
        wavedata.Property.Level = 1;
        wavedata.Property.Health = 100;
        wavedata.Property.Attack = 10;
        wavedata.Property.Critical = 1;
        wavedata.Property.Deadliness = 0.2f;
        wavedata.Property.Type = 1;
        // The wave is appended, not assigned, so any waves already in AIWaveDataList stay ahead of
        // it.
        AIFactory.Instance.AIWaveDataList.Add(wavedata);
    }

    #endregion
}
