/*
 * Loads the scene, lighting, fog, weather and skybox settings for one level from EnvironmentConfig
 * into one EnvironmentData instance that is reused across loads. ClearData does nothing, and
 * UpdateData only writes the fields it finds. Because of this, values from an earlier level stay
 * in place when the new level has no matching row or lacks an optional key. GetTotalLevelByType
 * counts the levels of a type in the same table.
 */
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class EnvironmentData
{
	public string Scene;
	public Color Light;
	public bool IsFog;
	public int FogMode;
	public float FogDensity;
	public Color FogColor;
	public string Weather;
	public Vector3 WeatherPosition;
	public Vector3 WeatherRotation;
	public string LightProbs;
	public string LightMapping;
	public string Skybox;
	public Vector3 SkyboxPosition;
	public Vector3 SkyboxRotation;
	public Vector3 SkyboxScale;
}
public class GameEnvironmentData
{
	public EnvironmentData ThisEnvironmentData=new EnvironmentData();
	public GameEnvironmentData()
	{
		
	}
	public void ClearData()
	{
		
	}
	/// <summary>
	/// 读取环境数据
	/// </summary>
	public void UpdateData(string levelid)
	{
		//根据当前关卡获取环境数据
		Parameters envdefine= Singleton<AISimpleDataConfigBll>.Instance.EnvironmentConfig.Find(delegate (Parameters p)
		{
			// Only the first row whose level matches is used.
			return p.GetUtfString("level") == levelid;
		});
		if(envdefine!=null)
		{
			ThisEnvironmentData.Scene=envdefine.GetUtfString("scene");
			ThisEnvironmentData.Light=CommonDataTools.GetColorByString(envdefine.GetUtfString("light"));
			ThisEnvironmentData.IsFog=envdefine.GetBool("isFog");
			ThisEnvironmentData.FogMode=envdefine.GetInt("fogMode");
			ThisEnvironmentData.FogDensity=(float)envdefine.GetDouble("fogDensity");
			ThisEnvironmentData.FogColor=CommonDataTools.GetColorByString(envdefine.GetUtfString("fogColor"));
			ThisEnvironmentData.Weather=envdefine.GetUtfString("weather");
			// Weather position and rotation are read only when a weather name is set and each key
			// exists; otherwise they keep their earlier values.
			if(ThisEnvironmentData.Weather!=string.Empty)
			{
				if(envdefine.ContainsKey("weatherPosition"))
				{
					ThisEnvironmentData.WeatherPosition=CommonDataTools.GetVector3ByString(envdefine.GetUtfString("weatherPosition"));
				}
				if(envdefine.ContainsKey("weatherRotation"))
				{
					ThisEnvironmentData.WeatherRotation=CommonDataTools.GetVector3ByString(envdefine.GetUtfString("weatherRotation"));
				}
			}
			ThisEnvironmentData.LightProbs=envdefine.GetUtfString("lightProbs");
			// An empty light probe name defaults to the scene name plus _LightProbes, so scene
			// Port gives Port_LightProbes.
			if(ThisEnvironmentData.LightProbs==string.Empty||ThisEnvironmentData.LightProbs==null)
			{
				ThisEnvironmentData.LightProbs=string.Format("{0}_LightProbes",ThisEnvironmentData.Scene);
			}
			ThisEnvironmentData.LightMapping=envdefine.GetUtfString("lightMapping");
			ThisEnvironmentData.Skybox=envdefine.GetUtfString("skybox");
			if(ThisEnvironmentData.Skybox!=string.Empty)
			{
				if(envdefine.ContainsKey("skyboxPosition"))
				{
					ThisEnvironmentData.SkyboxPosition=CommonDataTools.GetVector3ByString(envdefine.GetUtfString("skyboxPosition"));
				}
				if(envdefine.ContainsKey("skyboxRotation"))
				{
					ThisEnvironmentData.SkyboxRotation=CommonDataTools.GetVector3ByString(envdefine.GetUtfString("skyboxRotation"));
				}
				if(envdefine.ContainsKey("skyboxScale"))
				{
					ThisEnvironmentData.SkyboxScale=CommonDataTools.GetVector3ByString(envdefine.GetUtfString("skyboxScale"));
				}
			}
		}
	}
	/// <summary>
	/// 获取类型为TYPE的关卡的总关卡数目
	/// </summary>
	public int GetTotalLevelByType(int type)
	{
		List<Parameters> envscene= Singleton<AISimpleDataConfigBll>.Instance.EnvironmentConfig.FindAll(
			delegate(Parameters p)
				{
					// The type is the part of the level id above its last four digits, so level
					// 20105 gives 20105/10000 = 2; every row's level must be an integer string, or
					// int.Parse throws.
					return int.Parse(p.GetUtfString("level"))/10000==type;
				});
		return envscene.Count;
	}
}
