/*
 * Builds the monster wave list for one level from the AISimpleDataConfigBll tables. UpdateData
 * takes every monster row whose level matches and creates one AIWaveData per row. The private
 * helpers fill in its stats, path points, per-point move choices and special behaviours.
 * UpdateData only appends, so ClearData must run before another level is loaded, or the waves of
 * both levels stay in the list. SetRandomAdvance then works on the filled list, reducing each set
 * of weighted move choices to one picked action, so it must be called after UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class GameAIData
{
	//怪物数据列表
	public List<AIWaveData> ThisAIWaveDataList = new List<AIWaveData>();
	public GameAIData()
	{

	}
	public void ClearData()
	{
		ThisAIWaveDataList.Clear();
	}
	/// <summary>
	/// levelid must be a numeric string: it is compared as text with each row's level field and is
	/// also passed through int.Parse at the end, which throws on anything else.
	/// </summary>
	public void UpdateData(string levelid)
	{
		List<Parameters> monsterlist = Singleton<AISimpleDataConfigBll>.Instance.MonsterConfig.FindAll(delegate (Parameters p)
		{
			return p.GetUtfString("level") == levelid;
		});
		foreach(Parameters p in monsterlist)
		{
			AIWaveData data=new AIWaveData();
			data.IC=p.GetInt("ic");
			data.ID=p.GetInt("id");
			//出生点
			string bornstring=p.GetUtfString("born");
			if(bornstring!=string.Empty)
			{
				// The born field is a bracketed list such as [2,5,30]: the first and last
				// characters are dropped and the rest is split on commas into born type, born
				// value and a born time; the time is read only for CHOOSEAIDIE, which therefore
				// needs a third element or the index throws.
				bornstring=bornstring.Substring(1,bornstring.Length-2);
				string[]bornstringarray=bornstring.Split(',');
				if(bornstringarray.Length>=2)
				{
					data.BornType=(AIBornType)int.Parse(bornstringarray[0]);			
					data.BornValue=int.Parse(bornstringarray[1]);
					if(data.BornType==AIBornType.CHOOSEAIDIE)
					{
						data.BornTime=int.Parse(bornstringarray[2]);
					}
				}
			}
			//拆分属性
			GetAIPropertyFromMonsterID(data.ID,ref data.Property);
			//路径点
			GetPathFromPathName(levelid,p.GetUtfString("pathName"),ref data.PathPositionList);	
			//走路行为
			GetPathActionFromStringListData(p.GetValue<List<string>>("point"),ref data.PathActionList);
			//特殊行为
			GetSpecialActionFromStringListData(p.GetUtfString("behaviour"),ref data.ActionDataList);
			// This runs after the monster definition was copied into Property, so the wave row's
			// own type replaces the definition's type.
			data.Property.Type=p.GetInt("type");
			ThisAIWaveDataList.Add(data);
		}
		AIAppearControl.Instance.CheckCanShowTips(int.Parse(levelid));
	}
	//为关卡中的某些AI行为设置随机选择 目前仅支持移动行为
	public void SetRandomAdvance()
	{
		// The 500 values are drawn up front and used in order, going back to the start when they
		// run out, so each choice set gets one value in the order waves, path points and keys are
		// visited.
		List<float> randomnumberlist=new List<float>();
		//先获取500个随机的小数
		for(int i=0;i<500;i++)
		{
			randomnumberlist.Add(UnityEngine.Random.Range(0.0f,1.0f));
		}
		int randomnumbercount=0;
		foreach(AIWaveData wavedata in ThisAIWaveDataList)
		{
			for(int i=0;i<wavedata.PathActionList.Count;i++)
			{
				foreach(var actionlist in wavedata.PathActionList[i])
				{
					// Empty choice sets are left as they are and use up no random value.
					if(actionlist.Value.Count==0)
					{
						continue;
					}
					//获取随机数
					float rvalue=0.0f;
					if(randomnumbercount>=0&&randomnumbercount<randomnumberlist.Count)
					{
						rvalue=randomnumberlist[randomnumbercount];
						randomnumbercount++;
					}
					else
					{
						randomnumbercount=0;
						rvalue=randomnumberlist[randomnumbercount];
					}
					float rs=0.0f;
					AIPathAction thischoosedefine=new AIPathAction();
					// Rates act as cumulative bands: with rates 0.3, 0.5 and 0.2 and a draw of
					// 0.6, the band [0,0.3) misses and [0.3,0.8) hits, so the second action is
					// picked; if the rates add up to less than the draw, no band matches and the
					// default-constructed AIPathAction is kept.
					for(int j=0;j<actionlist.Value.Count;j++)
					{
						if(rvalue>=rs)
						{
							if(rvalue<rs+actionlist.Value[j].Rate)
							{
								thischoosedefine=actionlist.Value[j];
								//概率执行当前行为
								thischoosedefine.Rate=1.0f;
							}
						}
						rs+=actionlist.Value[j].Rate;
					}
					//清除行为 然后添加
					wavedata.PathActionList[i][actionlist.Key].Clear();
					// The value list is edited, not the dictionary, so the enumeration over the
					// dictionary stays valid; afterwards each key holds only the picked action,
					// whose Rate was set to 1.
					wavedata.PathActionList[i][actionlist.Key].Add(thischoosedefine);
				}			
			}
		}
		
	}
	//根据PathName获取路径点
	private void GetPathFromPathName(string level,string pathname,ref List<Vector3> pathlist)
	{
		Parameters parameter= Singleton<AISimpleDataConfigBll>.Instance.PathPointConfig.Find(delegate (Parameters p)
		{
			return p.GetUtfString("pathName") == pathname && p.GetUtfString("level")==level;
		});
		if(parameter!=null)
		{
			List<double> pointlist=parameter.GetValue<List<double>>("point");
			// Points are a flat list of doubles read as x, y, z triples; a count that is not a
			// multiple of three adds no points, and a missing path row leaves the list as it was.
			if(pointlist.Count%3==0)
			{
				for(int i=0;i<pointlist.Count;i+=3)
				{
					Vector3 p=new Vector3((float)pointlist[i],(float)pointlist[i+1],(float)pointlist[i+2]);
					pathlist.Add(p);
				}
			}
		}
	}
	//根据monsterid获取属性信息
	private void GetAIPropertyFromMonsterID(int id,ref AIProperty property)
	{
		// Values stored as doubles are cast to int by truncation, so an hp of 120.9 becomes 120;
		// when no definition exists for the id, Property is left unchanged.
		Parameters monsterdefine= Singleton<AISimpleDataConfigBll>.Instance.GetMonsterDefineData(id);
		if(monsterdefine!=null)
		{		
			//怪物类型
			property.Type=monsterdefine.GetInt("type");
			//怪物名字
			property.Name=monsterdefine.GetUtfString("name");	
			//怪物等级
			property.Level=monsterdefine.GetInt("level");
			//怪物血量
			property.Health=(int)monsterdefine.GetDouble("hp");
			//攻击力
			property.Attack=(int)monsterdefine.GetDouble("atk");
			//防御
			property.Defend=(int)monsterdefine.GetDouble("def");
			//暴击率
			property.Critical=(int)monsterdefine.GetDouble("crit");
			//怪物士兵命中
			property.HitRate=(float)monsterdefine.GetDouble("acc");
			//裂创
			property.Deadliness=(float)monsterdefine.GetDouble("deadly");
			//弹夹数量
			property.ClipNumber=(int)monsterdefine.GetDouble("clip_num");
			//换弹间隔
			property.ReloadTimer=(float)monsterdefine.GetDouble("reload_time");			
			//穿射
			property.BunkerDamageRate=(float)monsterdefine.GetDouble("cross");
			//移动速度
			property.MoveSpeed=(float)monsterdefine.GetDouble("move");
			//怪物类型
			property.MonsterType=(AIMonsterType)monsterdefine.GetInt("monstertype");
		}
	}
	//拆分行为
	private void GetPathActionFromStringListData(List<string> actionlist,ref List<Dictionary<int,List<AIPathAction>>> pathaction)
	{
		// Each non-empty string adds one dictionary to pathaction; empty strings add nothing, so
		// later entries move down one index.
		for(int i=0;i<actionlist.Count;i++)
		{
			string thispointaction=actionlist[i];
			if(thispointaction!=string.Empty)
			{
				// A string such as [{1,3,2500}];[{2,4,10000},{1,5,0}] splits on semicolons into
				// one segment for key 0, one for key 1 and so on; each segment loses its first and
				// last character and all braces, leaving 1,3,2500 and 2,4,10000,1,5,0 as type, id,
				// rate triples.
				string[] pointstringlist=thispointaction.Split(';');
				//当前路径点 id以及行为集合关联
				Dictionary<int,List<AIPathAction>>currentpointactionlist=new Dictionary<int, List<AIPathAction>>();;
				for(int j=0;j<pointstringlist.Length;j++)
				{
					string pointstring=pointstringlist[j];
					List<AIPathAction>pathactionlist=new List<AIPathAction>();
					string pointstringpart=pointstring.Substring(1,pointstring.Length-2);	
					pointstringpart=pointstringpart.Replace("{",string.Empty);
					pointstringpart=pointstringpart.Replace("}",string.Empty);
					string[] pathactionstring=pointstringpart.Split(',');
					// A field count that is not a multiple of three leaves that key with an empty
					// action list.
					if(pathactionstring.Length%3==0)
					{
						for(int k=0;k<pathactionstring.Length;k+=3)
						{

							int type=0;
							int.TryParse(pathactionstring[k],out type);

							int id=0;
							int.TryParse(pathactionstring[k+1],out id);
							// Rates are given in units of 1/10000, so 2500 becomes 0.25; an
							// unparseable field gives 0 for type, id and rate alike, because
							// TryParse writes 0 on failure.
							float rate=10000;
							float.TryParse(pathactionstring[k+2],out rate);
							rate/=10000;
							AIPathAction defaultaction=new AIPathAction(type,id,rate);
							pathactionlist.Add(defaultaction);
						}
					}
					
					currentpointactionlist.Add(j,pathactionlist);
				}
				pathaction.Add(currentpointactionlist);
			}
		}
		
	}
	private void GetSpecialActionFromStringListData(string actionname,ref List<AIActionData>datalist)
	{
		// A literal [] leaves datalist as it was; any other value clears it first and refills it
		// from the behaviour table.
		if(actionname=="[]")
		{
			return;
		}
		actionname=actionname.Replace("[",string.Empty);
		actionname=actionname.Replace("]",string.Empty);
		string[] namesplitlist=actionname.Split(',');
		datalist.Clear();
		for(int i=0;i<namesplitlist.Length;i++)
		{
			long roleId=0;
			// An id that does not parse becomes 0 and is looked up as 0; ids with no matching
			// behaviour row are skipped.
			long.TryParse(namesplitlist[i],out roleId);
			Parameters roledefine= Singleton<AISimpleDataConfigBll>.Instance.MonsterBehaviour.Find(delegate (Parameters p){ return p.GetLong("roleId") == roleId; });
			//缩住该怪物特殊行为
			if(roledefine!=null)
			{
				AIActionData actiondata=new AIActionData();
				string actionreason=roledefine.GetUtfString("condition");
				// The condition loses its outer characters and all quotes; its first two fields
				// are type and id, and every field after them is joined again with commas into
				// Value, so a value that contains commas survives the split.
				actionreason=actionreason.Substring(1,actionreason.Length-2);
				actionreason=actionreason.Replace("\"",string.Empty);
				string[]actionreasonstringlist=actionreason.Split(',');
				//行为理由 根据行为理由获取各类行为
				if(actionreasonstringlist.Length>=3)
				{
					actiondata.ActionReason.Type=int.Parse(actionreasonstringlist[0]);
					actiondata.ActionReason.ID=int.Parse(actionreasonstringlist[1]);
					string actionvalue=string.Empty;
					//支持value中带","
					for(int j=2;j<actionreasonstringlist.Length;j++)
					{
						if(j!=2)
						{
							actionvalue+=",";
						}
						actionvalue+=actionreasonstringlist[j];
					}
					actiondata.ActionReason.Value=actionvalue;
				}
				string actionresult=roledefine.GetUtfString("action");
				// An action such as [{1,2,"a,b"},{3,4,5}] loses the outer [{ and }]; removing },
				// and splitting on { then gives 1,2,"a,b" and 3,4,5, which are read as type, id
				// and a comma-joined value ("a,b" and "5").
				if(actionresult.Contains("[{")&&actionresult.Contains("}]"))
				{
					actionresult=actionresult.Substring(2,actionresult.Length-4);
				}
				else
				{
					// Without the bracket-brace pair, only one character is trimmed from each end
					// before the same split.
					actionresult=actionresult.Substring(1,actionresult.Length-2);
				}
				actionresult=actionresult.Replace("},",string.Empty);
				string[]actionresultstringlist=actionresult.Split('{');
				for(int j=0;j<actionresultstringlist.Length;j++)
				{
					AIActionResult ar=new AIActionResult();
					string resultstring=actionresultstringlist[j];
					resultstring=resultstring.Replace("\"",string.Empty);
					string[]actionstringsplitdatalist=resultstring.Split(',');
					ar.Type=int.Parse(actionstringsplitdatalist[0]);
					ar.ID=int.Parse(actionstringsplitdatalist[1]);
					string actionvalue=string.Empty;
					//支持value中带","
					for(int k=2;k<actionstringsplitdatalist.Length;k++)
					{
						if(k!=2)
						{
							actionvalue+=",";
						}
						actionvalue+=actionstringsplitdatalist[k];
					}
					ar.Value=actionvalue;
					actiondata.ActionResultList.Add(ar);
				}
				actiondata.Timers=roledefine.GetInt("times");
				actiondata.Interval=roledefine.GetInt("interval");
				datalist.Add(actiondata);
			}
		}
	}
}
