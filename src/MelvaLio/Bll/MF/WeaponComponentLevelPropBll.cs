/*
 * Turns two configuration tables into in-memory lookups and computes the properties and combat
 * power a weapon component contributes. InitData runs once, from the private constructor when
 * Instance is first read, and fills two static maps. The first map is keyed by level, star level
 * and component type; the second is keyed by weapon id and component id.
 * GetWeaponComponentlevelPropDic scales the second map's values by the component level. The
 * CalcWeaponFirePower overloads weight each property by the factors from GamePropTypeBll and round
 * the total. GetWeaponComponentLevelPropVal adds a row from the first map to a base value read
 * from WeaponComponentPropInitValBll.Instance.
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
	/// 部件等级属性bll
	/// </summary>
	public class WeaponComponentLevelPropBll
	{
		#region 构造单例

		private static WeaponComponentLevelPropBll instance;

		/// <summary>
		/// The tables load only here, so the database is read once per process, when Instance is
		/// first read.
		/// </summary>
		private WeaponComponentLevelPropBll()
		{
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponComponentLevelPropBll Instance
		{
			get
			{
				// The object is created under lockObj. If InitData throws, the assignment never
				// happens, instance stays null, and the next read of Instance retries the load.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponComponentLevelPropBll();
						}
					}

					return instance;
				}
			}
		}

		#endregion

		/// <summary>
		/// 第一级：等级;
		/// 第二级：部件星级;
		/// 第三级：部件类型;
		/// 第四级：属性列表
		/// 
		/// 武器部件级别属性配置表
		/// </summary>
		private static Dictionary<int, Dictionary<int, Dictionary<int, List<WeaponComponentLevelPropModel>>>> mfWeaponComponentLevelPropMap = null;

		//第一级：武器id
		//第二级：部件id
		//第三级：属性列表
		private static Dictionary<int, Dictionary<int, List<NewWeaponComponentPropModel>>> newWeaponComponentPropMap = null;

		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{
			DataTable dataTable;
			DataTable dataTable2;

			try
			{
				// Both tables are fetched before either map is built. A data-access exception is
				// rethrown unchanged, so the maps keep whatever they held before.
				dataTable = WeaponComponentLevelPropDal.GetAllData();
				dataTable2 = WeaponComponentLevelPropDal.GetAllDataOther();
			}
			catch (Exception)
			{
				throw;
			}

			// A new map replaces the static field instead of clearing it, so each load builds the
			// structure from empty.
			mfWeaponComponentLevelPropMap =
				new Dictionary<int, Dictionary<int, Dictionary<int, List<WeaponComponentLevelPropModel>>>>();

			WeaponComponentLevelPropModel weaponComponentLevelPropModel = null;
			List<WeaponComponentLevelPropModel> weaponComponentLevelPropModelList = null;
			Dictionary<int, List<WeaponComponentLevelPropModel>> weaponComponentLevelPropModelMap = null;
			Dictionary<int, Dictionary<int, List<WeaponComponentLevelPropModel>>> weaponComponentLevelPropMapLevel = null;

			// Each row is filed under level, then star level, then component type, and a missing
			// level of nesting is created on demand. Rows that share all three keys are appended
			// in table order, and nothing removes duplicates.
			foreach (DataRow dataRow in dataTable.Rows)
			{
				weaponComponentLevelPropModel = new WeaponComponentLevelPropModel(dataRow);

				//第一级 等级
				if (mfWeaponComponentLevelPropMap.ContainsKey(weaponComponentLevelPropModel.Level))
				{
					//第二级 部件星级
					if (mfWeaponComponentLevelPropMap[weaponComponentLevelPropModel.Level].ContainsKey(weaponComponentLevelPropModel.StarLevel))
					{

						//第三级 部件类型
						if (mfWeaponComponentLevelPropMap[weaponComponentLevelPropModel.Level][weaponComponentLevelPropModel.StarLevel]
							.ContainsKey(weaponComponentLevelPropModel.ComponentType))
						{
							//第四级：
							//简单地增加属性列表
							mfWeaponComponentLevelPropMap[weaponComponentLevelPropModel.Level][weaponComponentLevelPropModel.StarLevel][weaponComponentLevelPropModel.ComponentType].Add(weaponComponentLevelPropModel);
						}
						else
						{
							//(缺最内层数据结构)新建武器部件级别属性表最内层
							weaponComponentLevelPropModelList = new List<WeaponComponentLevelPropModel>();
							weaponComponentLevelPropModelList.Add(weaponComponentLevelPropModel);
							mfWeaponComponentLevelPropMap[weaponComponentLevelPropModel.Level][weaponComponentLevelPropModel.StarLevel].Add(weaponComponentLevelPropModel.ComponentType, weaponComponentLevelPropModelList);
						}
					}
					else
					{
						//(缺两层数据结构)新建武器部件级别属性表最内层
						weaponComponentLevelPropModelList = new List<WeaponComponentLevelPropModel>();
						weaponComponentLevelPropModelList.Add(weaponComponentLevelPropModel);

						//新建武器部件级别属性表第二层
						weaponComponentLevelPropModelMap = new Dictionary<int, List<WeaponComponentLevelPropModel>>();
						weaponComponentLevelPropModelMap.Add(weaponComponentLevelPropModel.ComponentType, weaponComponentLevelPropModelList);
						mfWeaponComponentLevelPropMap[weaponComponentLevelPropModel.Level].Add(weaponComponentLevelPropModel.StarLevel, weaponComponentLevelPropModelMap);

					}
				}
				else
				{
					//(缺三层数据结构全部)新建武器部件级别属性表最内层
					weaponComponentLevelPropModelList = new List<WeaponComponentLevelPropModel>();
					weaponComponentLevelPropModelList.Add(weaponComponentLevelPropModel);

					//新建武器部件级别属性表第二层
					weaponComponentLevelPropModelMap = new Dictionary<int, List<WeaponComponentLevelPropModel>>();
					weaponComponentLevelPropModelMap.Add(weaponComponentLevelPropModel.ComponentType, weaponComponentLevelPropModelList);


					//新建武器部件级别属性表第三层
					weaponComponentLevelPropMapLevel = new Dictionary<int, Dictionary<int, List<WeaponComponentLevelPropModel>>>();
					weaponComponentLevelPropMapLevel.Add(weaponComponentLevelPropModel.StarLevel, weaponComponentLevelPropModelMap);


					mfWeaponComponentLevelPropMap.Add(weaponComponentLevelPropModel.Level, weaponComponentLevelPropMapLevel);

				}
			}



			//第二表
			newWeaponComponentPropMap =
				new Dictionary<int, Dictionary<int, List<NewWeaponComponentPropModel>>>();

			// The second table is grouped by weapon id and then component id. Rows are appended
			// without de-duplication, so one list can hold the same PropKey more than once;
			// GetWeaponComponentlevelPropDic then adds those values together.
			foreach (DataRow dataRow in dataTable2.Rows)
			{
				NewWeaponComponentPropModel newWeaponComponentProp = new NewWeaponComponentPropModel(dataRow);

				if (newWeaponComponentPropMap.ContainsKey(newWeaponComponentProp.WeaponId))
				{
					if (newWeaponComponentPropMap[newWeaponComponentProp.WeaponId].ContainsKey(newWeaponComponentProp.ComponentId))
					{
						newWeaponComponentPropMap[newWeaponComponentProp.WeaponId][newWeaponComponentProp.ComponentId].Add(newWeaponComponentProp);
					}
					else
					{
						//(缺最内层数据结构)新建武器部件属性初始值最内层
						List<NewWeaponComponentPropModel> newWeaponComponentProps = new List<NewWeaponComponentPropModel>();
						newWeaponComponentProps.Add(newWeaponComponentProp);

						//新建武器部件属性初始值第二层
						newWeaponComponentPropMap[newWeaponComponentProp.WeaponId].Add(newWeaponComponentProp.ComponentId, newWeaponComponentProps);
					}
				}
				else
				{
					//(缺两层数据结构)新建武器部件属性初始值最内层
					Dictionary<int, List<NewWeaponComponentPropModel>> newWeponPropMap = new Dictionary<int, List<NewWeaponComponentPropModel>>();
					List<NewWeaponComponentPropModel> newWeaponComponentProps = new List<NewWeaponComponentPropModel>();
					newWeaponComponentProps.Add(newWeaponComponentProp);
					//新建武器部件属性初始值第二层
					newWeponPropMap.Add(newWeaponComponentProp.ComponentId, newWeaponComponentProps);

					newWeaponComponentPropMap.Add(newWeaponComponentProp.WeaponId, newWeponPropMap);

				}


			}



		}

		/// <summary>
		/// 获取一个武器组件包含的所有属性对象
		/// </summary>
		/// <param name="componentType"></param>
		/// <param name="starLevel"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		private List<WeaponComponentLevelPropModel> GetWeaponComponentLevelPropModel(int componentType, int starLevel, int level)
		{
			// Returns null at the first key that is missing. On success it returns the cached list
			// itself, so a caller that changes the list changes the shared data.
			if (mfWeaponComponentLevelPropMap == null || mfWeaponComponentLevelPropMap.Count == 0)
			{
				return null;
			}

			//第一级：武器等级
			if (!mfWeaponComponentLevelPropMap.ContainsKey(level))
			{
				return null;
			}

			//第二级：部件星级
			if (!mfWeaponComponentLevelPropMap[level].ContainsKey(starLevel))
			{
				return null;
			}

			//第三级：部件类型
			if (!mfWeaponComponentLevelPropMap[level][starLevel].ContainsKey(componentType))
			{
				return null;
			}


			return mfWeaponComponentLevelPropMap[level][starLevel][componentType];
		}

		/// <summary>
		/// 返回具体的额外的属性对象
		/// </summary>
		/// <param name="componentType"></param>
		/// <param name="starLevel"></param>
		/// <param name="level"></param>
		/// <param name="propkey"></param>
		/// <returns></returns>
		private WeaponComponentLevelPropModel GetWeaponComponentLevelPropVal(int componentType, int starLevel, int level, string propkey)
		{
			List<WeaponComponentLevelPropModel> weaponComponentLevelPropModels =
					GetWeaponComponentLevelPropModel(componentType, starLevel, level);

			if (weaponComponentLevelPropModels == null)
			{
				return null;
			}

			// Linear scan with ordinal, case-sensitive string equality. The first matching row
			// wins, so a later row with the same key is never returned.
			foreach (WeaponComponentLevelPropModel weaponComponentLevelPropModel in weaponComponentLevelPropModels)
			{
				if (weaponComponentLevelPropModel.PropKey.Equals(propkey))
				{
					return weaponComponentLevelPropModel;
				}
			}

			return null;
		}

		/// <summary>
		/// 根据武器的部件id及部件等级，计算出此部件所贡献的属性集合
		/// </summary>
		/// <param name="weaponId">武器id</param>
		/// <param name="componentId">部件id</param>
		/// <param name="starLevel"></param>
		/// <param name="level">部件等级</param>
		/// <returns></returns>
		public Dictionary<string, double> GetWeaponComponentlevelPropDic(int weaponId, int componentId,int starLevel,int level)
		{
			// A new dictionary is built on every call. It stays empty when the weapon or component
			// has no rows, and callers rely on that: CalcWeaponFirePower returns 0 for an empty
			// result.
			Dictionary<string, double> weaponComponentPropDic = new Dictionary<string, double>();

			if (newWeaponComponentPropMap.ContainsKey(weaponId) &&
				newWeaponComponentPropMap[weaponId].ContainsKey(componentId))
			{
				foreach (NewWeaponComponentPropModel componentPropModel in newWeaponComponentPropMap[weaponId][componentId])
				{
					//存字典
					if (weaponComponentPropDic.ContainsKey(componentPropModel.PropKey))
					{
						// Each row adds PropVal × level under its key. For example, rows attack =
						// 3 and attack = 2 at level 4 give attack = 12 + 8 = 20.
						weaponComponentPropDic[componentPropModel.PropKey] += componentPropModel.PropVal * level;
					}
					else
					{
						weaponComponentPropDic.Add(componentPropModel.PropKey, componentPropModel.PropVal * level);
					}
				}
			}


			return weaponComponentPropDic;
		}



		/// <summary>
		/// 根据武器的部件id及部件等级，计算所贡献的某个属性值多少
		/// </summary>
		/// <param name="level"></param>
		/// <param name="starLevel"></param>
		/// <param name="weaponId"></param>
		/// <param name="componentId"></param>
		/// <param name="propKey"></param>
		/// <returns></returns>
		public double GetWeaponComponentLevelPropVal(int weaponId, int componentId, int starLevel, int level, string propKey)
		{


			// When the base value is 0, whether from a missing weapon, component or key, the
			// result is 0 and no level bonus is applied.
			double initPropVal = WeaponComponentPropInitValBll.Instance.GetMfWeaponComponentInitPropVal(weaponId,
				componentId, propKey);

			if (initPropVal == 0) { return 0; }

			WeaponComponentLevelPropModel levelPropModel = GetWeaponComponentLevelPropVal(componentId, starLevel, level, propKey);

			if (levelPropModel == null)
			{
				return 0;
			}

			// Base value plus the level row's flat value. For example, a base of 100 and a level
			// row of 15 give 115.
			return initPropVal + levelPropModel.PropVal;
		}


		/// <summary>
		/// 根据武器的部件id及部件等级，计算武器战斗力
		/// </summary>
		/// <param name="weaponId"></param>
		/// <param name="componentId"></param>
		/// <param name="starLevel"></param>
		/// <param name="componentlevel"></param>
		public double CalcWeaponFirePower(int weaponId, int componentId, int starLevel, int componentlevel)
		{
			double weaponFirePower = 0;//武器战斗力


			//获取武器部件属性集
			Dictionary<string, double> weaponComponentPropDic =
				GetWeaponComponentlevelPropDic(weaponId, componentId, starLevel, componentlevel);

			// With no property rows the power is 0, and the factor table is never read.
			if (weaponComponentPropDic == null || weaponComponentPropDic.Count == 0)
			{
				return weaponFirePower;
			}

			//获取，计算战斗力战斗值属性
			Dictionary<string, double> gameCalcPropVal = GamePropTypeBll.Instance.GetGameCalcPropVal();

			// Without a factor table the result is 0, not an unweighted sum.
			if (gameCalcPropVal == null || gameCalcPropVal.Count == 0)
			{
				return weaponFirePower;
			}


			// A property with a factor adds value × factor. A property without one adds its raw
			// value.
			foreach (string propKey in weaponComponentPropDic.Keys)
			{

				if (gameCalcPropVal.ContainsKey(propKey))
				{
					weaponFirePower += weaponComponentPropDic[propKey] * gameCalcPropVal[propKey];
				}
				else
				{
					weaponFirePower += weaponComponentPropDic[propKey];
				}
			}


			//四舍五入
			if (weaponFirePower > 0)
			{
				return (int)(weaponFirePower + 0.5);
			}

			return weaponFirePower;

		}


		/// <summary>
		/// 根据武器属性集,计算武器战斗力
		/// </summary>
		/// <param name="weaponPropDic"></param>
		/// <returns></returns>
		public double CalcWeaponFirePower(Dictionary<string, double> weaponPropDic)
		{
			double weaponFirePower = 0;//武器战斗力

			//获取，计算战斗力战斗值属性
			Dictionary<string, double> gameCalcPropVal = GamePropTypeBll.Instance.GetGameCalcPropVal();

			// Same rule as the other overload: without a factor table the power is 0.
			if (gameCalcPropVal == null || gameCalcPropVal.Count == 0)
			{
				return weaponFirePower;
			}

			// Worked example: {atk: 10, hp: 100} with factors {atk: 2} gives 10 × 2 + 100 = 120.
			foreach (string propKey in weaponPropDic.Keys)
			{

				if (gameCalcPropVal.ContainsKey(propKey))
				{
					weaponFirePower += weaponPropDic[propKey] * gameCalcPropVal[propKey];
				}
				else
				{
					weaponFirePower += weaponPropDic[propKey];
				}
			}


			//四舍五入
			if (weaponFirePower > 0)
			{
				// Truncating after adding 0.5 rounds 119.5 to 120. The value is returned as a
				// double, but it is always a whole number here.
				return (int)(weaponFirePower + 0.5);
			}

			return weaponFirePower;

		}

	}
}
