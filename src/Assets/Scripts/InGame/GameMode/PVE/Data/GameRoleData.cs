/*
 * Loads and tracks the movement paths of players and mercenaries in a level, and the points where
 * props may spawn. UpdateData groups player paths by stance into RolePathDataDic and deals
 * mercenary paths to stances 1 to 4 in turn. It then sets the starting points and derives prop
 * points from segment midpoints, which depends on the current game mode. The getters and the
 * change methods then read and move each stance's CurrentPathNumber and each path's
 * CurrentBunkerNumber. The dictionaries are only added to, so ClearData must run before each load.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

/// <summary>
/// One stop on a path, with its position, facing angles and a status value; mercenary points in
/// this file are given a zero angle and status 0.
/// </summary>
public class PointData
{
	public Vector3 PointPosition;
	public Vector3 PointAngle;
	public int Status;
	public PointData(Vector3 position,Vector3 angle,int status)
	{
		PointPosition=position;
		PointAngle=angle;
		Status=status;
	}
}
//单条路径的信息
public class PathData
{
	//路径的类型 是否随机
	public int PathType;
	//改变路径的类型 比如说路径是活动的 最终改变的路径不一样
	public int ChangeType;
	//改变路径的值 比如改变路径的X坐标 偏差值是多少
	public int ChangeValue;
	//路径包含的节点信息 因为路径改变可能存在不一样的位置点 所以每次使用的时候
	//路径点都会重新读取
	public List<PointData> PointList=new List<PointData>();
	//当前节点
	public int CurrentBunkerNumber=0;
}
//单个角色的路径数据
public class RolePathData
{
	//一个角色可能存在多条路径
	public List<PathData> PathDataList=new List<PathData>();
	//当前路径编号
	public int CurrentPathNumber=0;
}
//游戏角色数据
public class GameRoleData
{
	//游戏角色路径数据 1-8 玩家和角色的位置
	public Dictionary<int,RolePathData> RolePathDataDic =new Dictionary<int, RolePathData>();
	//游戏佣兵数据 1-4
	public Dictionary<int,RolePathData> MercenaryDataDic=new Dictionary<int, RolePathData>();
	//道具刷新位置数据 按站位存放
	public Dictionary<int, List<Vector3>> RefreshPropPathDataDic = new Dictionary<int, List<Vector3>>();
	
	public GameRoleData()
	{

	}
	//清除数据
	public void ClearData()
	{
		RolePathDataDic.Clear();
		MercenaryDataDic.Clear();
		RefreshPropPathDataDic.Clear();
	}

	/// <summary>
	/// 更新读取数据
	/// </summary>
	public void UpdateData(string levelid)
	{
		//先读取玩家数据
		List<Parameters> pathlist= Singleton<AISimpleDataConfigBll>.Instance.PathPointConfig.FindAll(delegate (Parameters p)
		{
			// Any path row whose name contains player counts as a player path, and its pathstance
			// field groups it.
			return p.GetUtfString("pathName").Contains("player") && p.GetUtfString("level")==levelid;
		});
		for(int i=0;i<pathlist.Count;i++)
		{
			//单条路径
			PathData rpath=new PathData();
			//路径点列表 玩家路径是一直存在的
			List<double>thispathpositionstring=pathlist[i].GetValue<List<double>>("point");
			//需要按7比一读取  这一版先这样 读取地点和角度
			if(thispathpositionstring.Count%7==0)
			{
				// Each player point takes seven doubles: position x, y, z, then angle x, y, z,
				// then status. A count that is not a multiple of seven leaves the path without
				// points, but the path is still added.
				for(int j=0;j<thispathpositionstring.Count;j+=7)
				{
					Vector3 position=new Vector3((float)thispathpositionstring[j],(float)thispathpositionstring[j+1],(float)thispathpositionstring[j+2]);
					Vector3 angle=new Vector3((float)thispathpositionstring[j+3],(float)thispathpositionstring[j+4],(float)thispathpositionstring[j+5]);
					int status=(int)thispathpositionstring[j+6];
					PointData point=new PointData(position,angle,status);
					rpath.PointList.Add(point);
				}
			}
			//拆分出类型
			rpath.PathType=pathlist[i].GetInt("pathtype");
			//改变类型
			rpath.ChangeType=pathlist[i].GetInt("changeType");
			//改变值
			rpath.ChangeValue=pathlist[i].GetInt("changeValue");
			//站位
			int stance=pathlist[i].GetInt("pathstance");
			
			//添加路径数据
			if(RolePathDataDic.ContainsKey(stance))
			{
				//添加新的路径数据
				RolePathDataDic[stance].PathDataList.Add(rpath);
			}
			else
			{
				// Several rows with the same stance become that role's paths in table order, which
				// is the order CurrentPathNumber steps through.
				RolePathData tmpdata=new RolePathData();
				tmpdata.PathDataList.Add(rpath);
				RolePathDataDic.Add(stance,tmpdata);
			}
		}
		//初始掩体位置取路径的中间点
		foreach(KeyValuePair<int,RolePathData> pair in RolePathDataDic)
		{
			pair.Value.CurrentPathNumber=0;
			for(int i=0;i<pair.Value.PathDataList.Count;i++)
			{
				// Every path's start index is the middle of the first path's point list. For
				// example, 5 points give ceil(2.5)-1 = 2, 4 points give 1, and an empty list gives
				// -1, which the next line raises to 0.
				pair.Value.PathDataList[i].CurrentBunkerNumber=Mathf.CeilToInt(pair.Value.PathDataList[0].PointList.Count/2f)-1;
				pair.Value.PathDataList[i].CurrentBunkerNumber=Mathf.Max(pair.Value.PathDataList[i].CurrentBunkerNumber,0);
			}
			
		}
		//佣兵的数据和玩家是分开的!分开读取
		List<Parameters> emplist= Singleton<AISimpleDataConfigBll>.Instance.PathPointConfig.FindAll(delegate (Parameters p)
		{
			// Mercenary paths are all rows whose name contains employee.
			return p.GetUtfString("pathName").Contains("employee") && p.GetUtfString("level")==levelid;
		});
		//佣兵路径数据
		if(emplist.Count!=0)
		{
			int tmpstance=1;
			for(int i=0;i<emplist.Count;i++)
			{
				//单条路径
				PathData rpath=new PathData();
				//路径点列表 玩家路径是一直存在的
				//读取地点和角度
				List<double>thispathpositionstring=emplist[i].GetValue<List<double>>("point");
				// Mercenary points are plain x, y, z triples; a count that is not divisible by
				// three leaves PointList empty.
				if(thispathpositionstring.Count%3==0)
				{
					rpath.PointList=new List<PointData>();
					for(int j=0;j<thispathpositionstring.Count;j+=3)
					{
						Vector3 position=new Vector3((float)thispathpositionstring[j],(float)thispathpositionstring[j+1],(float)thispathpositionstring[j+2]);
						rpath.PointList.Add(new PointData(position,Vector3.zero,0));
					}
				}
				//无装位
				tmpstance=i%4+1;
				//添加路径数据
				if(MercenaryDataDic.ContainsKey(tmpstance))
				{
					//添加新的路径数据
					MercenaryDataDic[tmpstance].PathDataList.Add(rpath);
				}
				else
				{
					// Rows are dealt to stances in turn, whatever their own fields say: six rows
					// go to stances 1, 2, 3, 4, 1, 2, so stance 1 gets rows 0 and 4 as its paths 0
					// and 1.
					RolePathData tmpdata=new RolePathData();
					tmpdata.PathDataList.Add(rpath);
					MercenaryDataDic.Add(tmpstance,tmpdata);
					MercenaryDataDic[tmpstance].CurrentPathNumber=0;
				}
			}
		}
		//道具刷新位置 取相邻路径点的中点
		MainGameMode gamemode=MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
		if(gamemode==MainGameMode.GVE)
		{
			//所有站位共用2号和3号站位路径之间的中线
			if(RolePathDataDic.ContainsKey(2)&&RolePathDataDic.ContainsKey(3))
			{
				List<Vector3> proppositionlist=new List<Vector3>();
				// In GVE mode, each prop point is halfway between the midpoints of the same
				// segment on stances 2 and 3. Both use stance 2's current path number, so stance 3
				// needs at least as many paths and points as stance 2. For paths of 4 points this
				// gives 3 prop points.
				int pathnumber=RolePathDataDic[2].CurrentPathNumber;
				for(int i=0;i<RolePathDataDic[2].PathDataList[pathnumber].PointList.Count-1;i++)
				{
					Vector3 leftmiddle=(RolePathDataDic[2].PathDataList[pathnumber].PointList[i].PointPosition+RolePathDataDic[2].PathDataList[pathnumber].PointList[i+1].PointPosition)*0.5f;
					Vector3 rightmiddle=(RolePathDataDic[3].PathDataList[pathnumber].PointList[i].PointPosition+RolePathDataDic[3].PathDataList[pathnumber].PointList[i+1].PointPosition)*0.5f;
					proppositionlist.Add((leftmiddle+rightmiddle)*0.5f);
				}
				for(int stance=1;stance<=4;stance++)
				{
					// All four stances get the same list instance, so a change made through one
					// stance's entry shows in all four.
					RefreshPropPathDataDic.Add(stance,proppositionlist);
				}
			}
		}
		else
		{
			// Stances 1 up to the number of player stances are visited. Odd stances take the
			// midpoints of stance 1's current path and even ones those of stance 2, so a 4-point
			// path gives 3 points. A path with a single point gives no points, and that stance
			// gets no entry.
			for(int stance=1;stance<=RolePathDataDic.Count;stance++)
			{
				//奇数站位使用1号路径 偶数站位使用2号路径
				int pathstance=1;
				if(stance%2==0)
				{
					pathstance=2;
				}
				if(RolePathDataDic.ContainsKey(stance)&&RolePathDataDic.ContainsKey(pathstance)&&RolePathDataDic[pathstance].PathDataList[RolePathDataDic[pathstance].CurrentPathNumber].PointList.Count>1)
				{
					int pathnumber=RolePathDataDic[pathstance].CurrentPathNumber;
					List<Vector3> proppositionlist=new List<Vector3>();
					for(int i=0;i<RolePathDataDic[pathstance].PathDataList[pathnumber].PointList.Count-1;i++)
					{
						Vector3 middle=(RolePathDataDic[pathstance].PathDataList[pathnumber].PointList[i].PointPosition+RolePathDataDic[pathstance].PathDataList[pathnumber].PointList[i+1].PointPosition)*0.5f;
						proppositionlist.Add(middle);
					}
					RefreshPropPathDataDic.Add(stance,proppositionlist);
				}
			}
		}
	}
	/// <summary>
	/// 根据站位获取角色的路径数据
	/// </summary>
	public RolePathData GetRolePathDataByStancd(int stance)
	{
		if(RolePathDataDic.ContainsKey(stance))
		{
			return RolePathDataDic[stance];
		}
		return null;
	}
	/// <summary>
	/// 获取当前路径数据
	/// </summary>
	public PathData GetPathDataByStance(int stance)
	{
		if(RolePathDataDic.ContainsKey(stance))
		{
			// CurrentPathNumber must still be in range here; after ChangePathNumberByStance has
			// returned false it equals the path count, and this index throws.
			int pathnumber=RolePathDataDic[stance].CurrentPathNumber;
			return RolePathDataDic[stance].PathDataList[pathnumber];
		}
		return null;
	}
	/// <summary>
	/// 根据站位获取当前角色的路径点
	/// </summary>
	public PointData GetPointDataByStance(int stance)
	{
		PathData thispath=GetPathDataByStance(stance);
		if(thispath!=null)
		{
			// CurrentBunkerNumber must be a valid point index of this path for the lookup to
			// succeed.
			return thispath.PointList[thispath.CurrentBunkerNumber];
		}
		return null;
	}
	/// <summary>
	/// 改变路径值
	/// </summary>
	public bool ChangePathNumberByStance(int stance)
	{
		if(RolePathDataDic.ContainsKey(stance))
		{
			// The number goes up even past the last path: with 2 paths, 0 becomes 1 and true is
			// returned, then 1 becomes 2 and false is returned, leaving the number equal to the
			// count.
			RolePathDataDic[stance].CurrentPathNumber++;
			//表明不是最后一个了
			if(RolePathDataDic[stance].CurrentPathNumber<RolePathDataDic[stance].PathDataList.Count)
			{
				return true;
			}
		}
		// An unknown stance also returns false and changes nothing.
		return false;
	}
	/// <summary>
	/// 根据站位修改当前选择的路径
	/// </summary>
	public bool ChangeChoosePathByStance(int stance,int pathnumber,int pointnumber)
	{
		if(RolePathDataDic.ContainsKey(stance))
		{
			// The change is made only when both the path index and the point index are below their
			// counts; otherwise nothing is written and false is returned.
			if(pathnumber<RolePathDataDic[stance].PathDataList.Count)//如果路径数超长了 不保存
			{
				if(pointnumber<RolePathDataDic[stance].PathDataList[pathnumber].PointList.Count)
				{
					//赋值
					RolePathDataDic[stance].CurrentPathNumber=pathnumber;
					RolePathDataDic[stance].PathDataList[pathnumber].CurrentBunkerNumber=pointnumber;
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 设置角色随机进阶
	/// </summary>
	public void SetRandomAdvance()
	{
		foreach(KeyValuePair<int,RolePathData> pair in RolePathDataDic)
		{
			// Every path of the role draws its point from the size of the current path's point
			// list, so with 5 points on the current path, each path gets an index from 0 to 4.
			int pcurrentnumber=pair.Value.CurrentPathNumber;
			for(int i=0;i<pair.Value.PathDataList.Count;i++)
			{
				//虽然掩体随机完了 但是对应的路径可能对应的路数一样 用这个修改成一样的路径数
				pair.Value.PathDataList[i].CurrentBunkerNumber=UnityEngine.Random.Range(0,pair.Value.PathDataList[pcurrentnumber].PointList.Count);
			}
		}
	}
	/// <summary>
	/// 根据当前站位获取佣兵数据
	/// </summary>
	public PathData GetMercenaryPathDataByStance(int stance)
	{
		//传送判断
		if(MercenaryDataDic.Count==0)
		{
			// With no mercenary paths at all, null is returned before any lookup.
			return null;
		}
		if(MercenaryDataDic.ContainsKey(stance))
		{
			int pathnumber=MercenaryDataDic[stance].CurrentPathNumber;
			return MercenaryDataDic[stance].PathDataList[pathnumber];
		}
		return null;
	}
	/// <summary>
	/// 改变当前佣兵的路径数
	/// </summary>
	public bool ChangeMercenaryPathNumberByStance(int stance)
	{
		if(MercenaryDataDic.ContainsKey(stance))
		{
			// This steps the same way as ChangePathNumberByStance: the number can end equal to the
			// path count, and true means another path exists.
			MercenaryDataDic[stance].CurrentPathNumber++;
			//表明不是最后一个了
			if(MercenaryDataDic[stance].CurrentPathNumber<MercenaryDataDic[stance].PathDataList.Count)
			{
				return true;
			}
		}
		return false;
	}

	//获取道具的刷新位置
	public Vector3 GetPropRefreshPosition(int stance,out int positionnumber)
	{
		// An unknown stance gives -1 as the index and Vector3.zero as the position.
		if(!RefreshPropPathDataDic.ContainsKey(stance))
		{
			positionnumber=-1;
			return Vector3.zero;
		}
		//随机返回一个路程上的点
		positionnumber=UnityEngine.Random.Range(0,RefreshPropPathDataDic[stance].Count-1);
		// Unity's integer Random.Range leaves out its upper bound, so with Count points the index
		// falls between 0 and Count-2; the index is passed back so the same spot can later be
		// found by number.
		return RefreshPropPathDataDic[stance][positionnumber];
	}
	//获取道具的刷新位置
	public Vector3 GetPropRefreshPosition(int stance,int positionnumber)
	{
		if(!RefreshPropPathDataDic.ContainsKey(stance))
		{
			return Vector3.zero;
		}
		// Only the stance is checked; positionnumber must be a valid index in that stance's list.
		return RefreshPropPathDataDic[stance][positionnumber];
	}
    /// <summary>
    /// 根据玩家id和位置编号获取道具刷新位置
    /// </summary>
    public Vector3 GetPropRefreshPositionByPropNumber(int playerid, int positionnumber)
    {
        //根据id获取站位
        Parameters playerinfo = Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.PlayerInfoList.Find(delegate (Parameters p)
        {
            // The player's stance comes from the PVP manager's player list; an unknown player, or
            // a stance without prop points, gives Vector3.zero.
            return p.GetInt("playerId") == playerid;
        });
        if (playerinfo != null)
        {
            int stance=playerinfo.GetInt("stance");
            if(!RefreshPropPathDataDic.ContainsKey(stance))
		    {
			    return Vector3.zero;
		    }
		    return RefreshPropPathDataDic[stance][positionnumber];
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 获取道具可摆放位置数量
    /// </summary>
    public int GetPropPositionCount(int stance)
	{
		if(RefreshPropPathDataDic.ContainsKey(stance))
		{
			return RefreshPropPathDataDic[stance].Count;
		}
		// A stance without prop points counts as zero positions.
		return 0;

	}
	
}
/// <summary>
/// Bundles a PVE level's chapter, section, special flag and difficulty level.
/// </summary>
public struct PVELevelBasicData
{
	//章节
	public int Chapter;
	//节
	public int Section;
	//是否为特殊
	public bool IsSpecial;
	//困难级别
	public int HardLevel;
	public PVELevelBasicData(int chapter,int section,bool isspecial,int hardlevel)
	{
		Chapter=chapter;
		Section=section;
		IsSpecial=isspecial;
		HardLevel=hardlevel;
	}
}
