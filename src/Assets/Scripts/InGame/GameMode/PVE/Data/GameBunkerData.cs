/*
 * Holds the cover data for a PVE level. GameBunkerData.UpdateData turns every BlindageConfig row
 * whose level matches into a BunkerData record with position, durability, explosion, teleport and
 * health-change settings. BunkerBrokenData pairs a scene object with its grid line and row and its
 * health and defence. UpdateData appends without clearing, so ClearData must run before another
 * level is loaded.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class BunkerData
{
	//掩体名称
	public string Name;
	//掩体id
	public int ID;
	//掩体坐标
	public Vector3 Position;
	//挡板角度
	public Vector3 Angle;
	//掩体血量
	public float Health;
	//防御力
	public float Defend;
	//是否可以被破坏
	public bool IsBroken;
	//是否可以爆炸
	public bool IsBomb;
	//爆炸破坏力
	public float BombDamage;
	//爆炸范围
	public float BombRang;
	//是否为传送掩体
	public bool IsPortal;
	//传送路径段数
	public int PortalPathNumber;
	//传送路径点
	public int PortalPointNumber;
	//传送触发时间
	public float PortalTimer;
	//是否改变血量
	public bool IsChangeBlood;
	//改变血量多少
	public float ChangeBloodValue;
	//改变血量时间
	public float ChangeBloodTimer;
}
/// <summary>
/// 掩体替换类 将掩体的创建使用类替换
/// </summary>
[Serializable]
public class BunkerBrokenData
{
    //掩体名称
    public string Name;
    //宫廷的具体位置 哪行哪列
    public int Line = 0;
    public int Row = 0;
    //该位置所对应的掩体对象
    public GameObject Obj;
    //血量属性
    public float Health;
    //防御属性
    public float Defend;
    //数据是否激活
    public bool IsActive = true;
    //构造函数
    public BunkerBrokenData(string name,GameObject obj,int line,int row,
		float health,float defend)
    {
        // IsActive is not a parameter and keeps its initial value of true.
        this.Name = name;
        this.Obj = obj;
        this.Line = line;
        this.Row = row;
		this.Health = health;
		this.Defend=defend;
    }
}
public class GameBunkerData
{
	public List<BunkerData> BunkerDataList=new List<BunkerData>();
	public GameBunkerData()
	{
		
	}
	public void ClearData()
	{
		BunkerDataList.Clear();
	}
	/// <summary>
	/// 读取掩体
	/// </summary>
	public void UpdateData(string levelid)
	{
		//根据当前关卡获取掩体数据
		List<Parameters> bunkerlist= Singleton<AISimpleDataConfigBll>.Instance.BlindageConfig.FindAll(delegate (Parameters p){ return p.GetUtfString("level") == levelid; });
		// Each matching row gives exactly one record, in table order; rows with the same id are
		// not merged.
		foreach(Parameters p in bunkerlist)
		{
			BunkerData data=new BunkerData();
            //参数名称
			data.Name=p.GetUtfString("bunkerName");
			//参数ID
			data.ID=p.GetInt("id");
			//参数位置
			data.Position=CommonDataTools.GetVector3ByString(p.GetUtfString("position"));
			//参数角度
			data.Angle=CommonDataTools.GetVector3ByString(p.GetUtfString("angles"));
			//参数血量信息
			data.Health=(float)p.GetDouble("health");
			//参数防御信息
			data.Defend=(float)p.GetDouble("defend");
			//是否破坏
			data.IsBroken=p.GetBool("isBroken");
			//是否爆炸
			data.IsBomb=p.GetBool("isBomb");
			//爆炸伤害
			data.BombDamage=(float)p.GetDouble("bombDamage");
			//爆炸范围
			data.BombRang=(float)p.GetDouble("bombRang");
			//掩体是否为传送点
			data.IsPortal=p.GetBool("isPortal");
			//传送到第几条路径
			data.PortalPathNumber=p.GetInt("portalPathNumber");
			//传送到当前路径上的第几段
			data.PortalPointNumber=p.GetInt("portalPointNumber");
			//传送触发时间
			data.PortalTimer=(float)p.GetDouble("portalTimer");
			//是否影响血量
			data.IsChangeBlood=p.GetBool("isChangeBlood");
			//改变血量
			data.ChangeBloodValue=(float)p.GetDouble("changeBloodValue");
			// The change-blood timer is read next to its value, and both are narrowed from the
			// table's doubles to floats.
			data.ChangeBloodTimer=(float)p.GetDouble("changeBloodTimer");
			BunkerDataList.Add(data);
		}
	}
}
