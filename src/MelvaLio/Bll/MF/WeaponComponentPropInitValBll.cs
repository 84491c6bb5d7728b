/*
 * Loads base property values for each weapon component into a three-level static map, keyed by
 * weapon id, then component id, then property key. InitData runs once, from the private
 * constructor when Instance is first read. The getters then answer from that map: the dictionary
 * for one component, one property value with 0 as the default, or a single dictionary for a whole
 * weapon merged through PlayerBuildIdUtils.CombinePropDic.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Commom;
using MelvaLio.Dal.MF;
using MelvaLio.Model;
using MelvaLio.Model.MF;

namespace MelvaLio.Bll.MF
{
	/// <summary>
	/// 武器部件属性初始值配置
	/// </summary>
	public class WeaponComponentPropInitValBll
	{
		/// <summary>
		/// 第一级：武器id
		/// 第二级：部件id
		/// 属性列表
		/// 武器部件属性初始值
		/// </summary>
		private static Dictionary<int, Dictionary<int, Dictionary<string, double>>> mfWeaponComponentPropInitValMap;
		


		#region 构造单例

		private static WeaponComponentPropInitValBll instance;

		private WeaponComponentPropInitValBll()
		{
			// The first read of Instance runs the database load. Every later call reads the static
			// map filled here.
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponComponentPropInitValBll Instance
		{
			get
			{
				// If InitData throws, instance stays null and the exception reaches the caller, so
				// the next read of Instance tries the load again.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponComponentPropInitValBll();
						}
					}

					return instance;
				}
			}
		}
		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{

			DataTable dataTable;

			try
			{
				// A data-access exception is rethrown unchanged, before the map is replaced.
				dataTable = WeaponComponentPropInitValDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}
		
			mfWeaponComponentPropInitValMap =
				new Dictionary<int, Dictionary<int, Dictionary<string, double>>>();


		    WeaponComponentPropInitValModel weaponComponentPropInitValModel = null;

			Dictionary<string, double> propDic = null;

		    Dictionary<int, Dictionary<string, double>> compPropMap = null;


		    // Rows are grouped by weapon, then component. For a given weapon, component and
		    // property key, the first row wins; later rows with the same key are skipped silently
		    // and do not throw.
		    foreach (DataRow dataRow in dataTable.Rows)
		    {
		        weaponComponentPropInitValModel = new WeaponComponentPropInitValModel(dataRow);


				//第一层 武器
		        if (mfWeaponComponentPropInitValMap.ContainsKey(weaponComponentPropInitValModel.WeaponId))
		        {
					//第二层 部件
		            if (mfWeaponComponentPropInitValMap[weaponComponentPropInitValModel.WeaponId].ContainsKey(weaponComponentPropInitValModel.ComponentId))
		            {
		                if (!mfWeaponComponentPropInitValMap[weaponComponentPropInitValModel.WeaponId][weaponComponentPropInitValModel.ComponentId].
							ContainsKey(weaponComponentPropInitValModel.PropKey))
		                {
							//第三层 属性
		                    mfWeaponComponentPropInitValMap[weaponComponentPropInitValModel.WeaponId][weaponComponentPropInitValModel.ComponentId].
								Add(weaponComponentPropInitValModel.PropKey, weaponComponentPropInitValModel.PropVal);
		                }
						
		            }
		            else
		            {
						//(缺最内层数据结构)
						//创建 部件属性初始值 数据结构第二层
		                propDic = new Dictionary<string, double>();
					    propDic.Add(weaponComponentPropInitValModel.PropKey, weaponComponentPropInitValModel.PropVal);
						//创建 部件属性初始值 数据结构第三层
					    mfWeaponComponentPropInitValMap[weaponComponentPropInitValModel.WeaponId].Add(weaponComponentPropInitValModel.ComponentId, propDic);
					
		            }
		        }
		        else
		        {
					
					//(缺两层数据结构)
					//创建 部件属性初始值 数据结构第二层
					propDic = new Dictionary<string, double>();
					propDic.Add(weaponComponentPropInitValModel.PropKey, weaponComponentPropInitValModel.PropVal);
					//创建 部件属性初始值 数据结构第二层
					compPropMap = new Dictionary<int, Dictionary<string, double>>();
					compPropMap.Add(weaponComponentPropInitValModel.ComponentId, propDic);
					//创建 部件属性初始值 数据结构第三层
					mfWeaponComponentPropInitValMap.Add(weaponComponentPropInitValModel.WeaponId, compPropMap);
		        }
		    }

		}

		/// <summary>
		/// 获取部件武器属性初始值属性集合
		/// </summary>
		/// <param name="weaponId"></param>
		/// <param name="componentId"></param>
		/// <returns></returns>
		public Dictionary<string, double> GetWeaponComponentInitPropValDic(int weaponId, int componentId)
	    {
			// Returns null for an empty map, an unknown weapon or an unknown component. Otherwise
			// it returns the cached inner dictionary, not a copy, so changes made by a caller
			// affect every later lookup.
			if (mfWeaponComponentPropInitValMap == null || mfWeaponComponentPropInitValMap.Count == 0)
			{
				return null;
			}

			//第一级：武器id
			if (!mfWeaponComponentPropInitValMap.ContainsKey(weaponId))
			{
				return null;
			}

			//第二级：部件
			if (!mfWeaponComponentPropInitValMap[weaponId].ContainsKey(componentId))
			{
				return null;
			}

			return mfWeaponComponentPropInitValMap[weaponId][componentId];
		}


		/// <summary>
		/// 获取部件武器某个属性的初始值
		/// </summary>
		/// <param name="weaponId"></param>
		/// <param name="componentId"></param>
		/// <param name="propKey"></param>
		/// <returns></returns>
		public double GetMfWeaponComponentInitPropVal(int weaponId, int componentId, string propKey)
		{
			Dictionary<string, double> propValMap = GetWeaponComponentInitPropValDic(weaponId, componentId);

			// A missing component or property reads as 0. Callers such as
			// WeaponComponentLevelPropBll treat 0 as "no base value".
			if (propValMap == null || propValMap.Count == 0)
			{
				return 0;
			}

			if (!propValMap.ContainsKey(propKey))
			{
				return 0;
			}

			return propValMap[propKey];
		}

		/// <summary>
		/// 获取部件武器属性初始值属性集合
		/// </summary>
		/// <param name="weaponId"></param>
		/// <returns></returns>
		public Dictionary<string, double> GetWeaponComponentInitPropValDic2(int weaponId)
		{
			if (mfWeaponComponentPropInitValMap == null || mfWeaponComponentPropInitValMap.Count == 0)
			{
				return null;
			}

			//第一级：武器id
			if (!mfWeaponComponentPropInitValMap.ContainsKey(weaponId))
			{
				return null;
			}


			// A new dictionary receives each component's properties in turn, so the cached
			// per-component dictionaries are only read here. For an unknown weapon the method
			// returns null instead of an empty dictionary.
			Dictionary<string, double> propDic = new Dictionary<string, double>();
			foreach (int componentId in mfWeaponComponentPropInitValMap[weaponId].Keys)
			{
				Dictionary<string, double> tempPropDic = mfWeaponComponentPropInitValMap[weaponId][componentId];
				PlayerBuildIdUtils.CombinePropDic(propDic, tempPropDic);
			}
			

			return propDic;
		}

	}
}
