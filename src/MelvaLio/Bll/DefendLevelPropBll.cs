/*
 * Builds, on first use of the singleton, an in-memory index of per-level defence property rows
 * read once from DefendLevelPropDal. Rows are split by role into a leader map and an employee map,
 * each keyed level → grade → defend type → list of rows. Lookups walk that index and return null
 * or an empty dictionary when any key is missing. The public property getters add these level
 * values to base values from DefendPropInitValBll. The fight-power methods weight the resulting
 * properties with coefficients from GamePropTypeBll.GetGameCalcPropVal and round the total. Both
 * maps are static and filled only by InitData, so every read depends on Instance having been built
 * first.
 */
using MelvaLio.Commom;
using MelvaLio.Dal;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace MelvaLio.Bll
{
	public class DefendLevelPropBll
	{
		/// <summary>
		/// Leader rows indexed level → grade → ComponentType → every row sharing those three keys,
		/// in table order. A key can hold several rows because each row carries its own PropKey.
		/// The employee map below has the same shape.
		/// </summary>
		private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>> leaderDefendLevelPropMap;
		private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>> employeeDefendLevelPropMap;

		private static DefendLevelPropBll instance;

		private DefendLevelPropBll()
		{
			InitData();
		}

		static object lockObj = new object();

		/// <summary>
		/// Creates the instance under lockObj on first access, which runs InitData and loads the
		/// whole table. If the DAL call throws, the exception leaves the getter, instance stays
		/// null, and the next access tries again.
		/// </summary>
		public static DefendLevelPropBll Instance
		{
			get
			{
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new DefendLevelPropBll();
						}
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Wraps each row in a DefendLevelPropModel and appends it to the list at its level, grade
		/// and component type, creating any missing dictionary or list along the way. Rows whose
		/// UserType is neither Leader nor Employee are dropped. If the DAL call throws, it is
		/// rethrown before either map is replaced.
		/// </summary>
		private void InitData()
		{
			DataTable dataTable = null;
			try
			{
				dataTable = DefendLevelPropDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}
			leaderDefendLevelPropMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>>();
			employeeDefendLevelPropMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>>();
			DefendLevelPropModel defendLevelPropModel = null;
			List<DefendLevelPropModel> levelPropList = null;
			Dictionary<DefendTypeEnum, List<DefendLevelPropModel>> levelPropMap = null;
			Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>> gradePropMap = null;
			foreach (DataRow row in dataTable.Rows)
			{
				defendLevelPropModel = new DefendLevelPropModel(row);

				// Example: the first leader row with level 1, grade "A" and type X creates all
				// three layers. A later row with the same three keys only appends to that list. A
				// row with level 1, grade "A" and another type adds a new list under the existing
				// grade dictionary.
				if (defendLevelPropModel.UserType == RoleTypeEnum.Leader)
				{
					//Leader
					if (leaderDefendLevelPropMap.ContainsKey(defendLevelPropModel.Level))
					{
						if (leaderDefendLevelPropMap[defendLevelPropModel.Level].ContainsKey(defendLevelPropModel.Grade))
						{
							if (leaderDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade].ContainsKey(defendLevelPropModel.ComponentType))
							{
								leaderDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade][defendLevelPropModel.ComponentType].Add(defendLevelPropModel);
							}
							else
							{
								levelPropList = new List<DefendLevelPropModel>();
								levelPropList.Add(defendLevelPropModel);
								leaderDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade].Add(defendLevelPropModel.ComponentType, levelPropList);
							}
						}
						else
						{
							levelPropList = new List<DefendLevelPropModel>();
							levelPropList.Add(defendLevelPropModel);
							levelPropMap = new Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>();
							levelPropMap.Add(defendLevelPropModel.ComponentType, levelPropList);
							leaderDefendLevelPropMap[defendLevelPropModel.Level].Add(defendLevelPropModel.Grade, levelPropMap);
						}
					}
					else
					{
						levelPropList = new List<DefendLevelPropModel>();
						levelPropList.Add(defendLevelPropModel);
						levelPropMap = new Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>();
						levelPropMap.Add(defendLevelPropModel.ComponentType, levelPropList);

						gradePropMap = new Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>();
						gradePropMap.Add(defendLevelPropModel.Grade, levelPropMap);
						leaderDefendLevelPropMap.Add(defendLevelPropModel.Level, gradePropMap);
					}
				}
				else if (defendLevelPropModel.UserType == RoleTypeEnum.Employee)
				{
					//Employee
					if (employeeDefendLevelPropMap.ContainsKey(defendLevelPropModel.Level))
					{
						if (employeeDefendLevelPropMap[defendLevelPropModel.Level].ContainsKey(defendLevelPropModel.Grade))
						{
							if (employeeDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade].ContainsKey(defendLevelPropModel.ComponentType))
							{
								employeeDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade][defendLevelPropModel.ComponentType].Add(defendLevelPropModel);
							}
							else
							{
								levelPropList = new List<DefendLevelPropModel>();
								levelPropList.Add(defendLevelPropModel);
								employeeDefendLevelPropMap[defendLevelPropModel.Level][defendLevelPropModel.Grade].Add(defendLevelPropModel.ComponentType, levelPropList);
							}
						}
						else
						{
							levelPropList = new List<DefendLevelPropModel>();
							levelPropList.Add(defendLevelPropModel);
							levelPropMap = new Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>();
							levelPropMap.Add(defendLevelPropModel.ComponentType, levelPropList);
							employeeDefendLevelPropMap[defendLevelPropModel.Level].Add(defendLevelPropModel.Grade, levelPropMap);
						}
					}
					else
					{
						levelPropList = new List<DefendLevelPropModel>();
						levelPropList.Add(defendLevelPropModel);
						levelPropMap = new Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>();
						levelPropMap.Add(defendLevelPropModel.ComponentType, levelPropList);

						gradePropMap = new Dictionary<string, Dictionary<DefendTypeEnum, List<DefendLevelPropModel>>>();
						gradePropMap.Add(defendLevelPropModel.Grade, levelPropMap);
						employeeDefendLevelPropMap.Add(defendLevelPropModel.Level, gradePropMap);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the map is empty or when the level, grade or defend type is absent.
		/// Note that the parameter order (level, type, grade) differs from the nesting order
		/// (level, grade, type). The returned list is the one stored in the map, so changing it
		/// changes the cached data for every later lookup.
		/// </summary>
		private List<DefendLevelPropModel> GetLeaderLevelProp(int level, DefendTypeEnum defendType, string grade)
		{
			if (leaderDefendLevelPropMap == null || leaderDefendLevelPropMap.Count == 0)
			{
				return null;
			}
			if (!leaderDefendLevelPropMap.ContainsKey(level))
			{
				return null;
			}
			if (!leaderDefendLevelPropMap[level].ContainsKey(grade))
			{
				return null;
			}
			if (!leaderDefendLevelPropMap[level][grade].ContainsKey(defendType))
			{
				return null;
			}
			return leaderDefendLevelPropMap[level][grade][defendType];
		}

		private List<DefendLevelPropModel> GetEmployeeLevelProp(int level, DefendTypeEnum defendType, string grade)
		{
			if (employeeDefendLevelPropMap == null || employeeDefendLevelPropMap.Count == 0)
			{
				return null;
			}
			if (!employeeDefendLevelPropMap.ContainsKey(level))
			{
				return null;
			}
			if (!employeeDefendLevelPropMap[level].ContainsKey(grade))
			{
				return null;
			}
			if (!employeeDefendLevelPropMap[level][grade].ContainsKey(defendType))
			{
				return null;
			}
			return employeeDefendLevelPropMap[level][grade][defendType];
		}

		/// <summary>
		/// Scans the rows for one level, grade and type and returns the first whose PropKey equals
		/// propKey. Returns null when there is no list or no match.
		/// </summary>
		private DefendLevelPropModel GetLeaderLevelPropVal(int level, DefendTypeEnum defendType, string grade, string propKey)
		{
			List<DefendLevelPropModel> levelPropList = GetLeaderLevelProp(level, defendType, grade);
			if (levelPropList == null)
			{
				return null;
			}
			foreach (DefendLevelPropModel levelProp in levelPropList)
			{
				if (levelProp.PropKey.Equals(propKey))
				{
					return levelProp;
				}
			}
			return null;
		}

		/// <summary>
		/// Flattens the rows into PropKey → PropVal. A missing list yields an empty dictionary
		/// rather than null, so GetLeaderDefendPropLevelValue can pass the result on without a null
		/// check.
		/// </summary>
		private Dictionary<string, double> GetLeaderLevelPropVal(int level, DefendTypeEnum defendType, string grade)
		{
			Dictionary<string, double> propDic = new Dictionary<string, double>();
			List<DefendLevelPropModel> levelPropList = GetLeaderLevelProp(level, defendType, grade);
			if (levelPropList == null)
			{
				return propDic;
			}

			foreach (DefendLevelPropModel levelProp in levelPropList)
			{
				// Dictionary.Add throws ArgumentException if two rows under the same level, grade
				// and type share a PropKey.
				propDic.Add(levelProp.PropKey, levelProp.PropVal);
			}
			return propDic;
		}

		/// <summary>
		/// Employee counterpart of the single-key lookup; GetEmployeeDefendPropLevelValue calls it
		/// once per base property key.
		/// </summary>
		private DefendLevelPropModel GetEmployeeLevelPropVal(int level, DefendTypeEnum defendType, string grade, string propKey)
		{
			List<DefendLevelPropModel> levelPropList = GetEmployeeLevelProp(level, defendType, grade);
			if (levelPropList == null)
			{
				return null;
			}
			foreach (DefendLevelPropModel levelProp in levelPropList)
			{
				if (levelProp.PropKey.Equals(propKey))
				{
					return levelProp;
				}
			}
			return null;
		}

		private Dictionary<string, double> GetEmployeeLevelPropVal(int level, DefendTypeEnum defendType, string grade)
		{
			Dictionary<string, double> propDic = new Dictionary<string, double>();
			List<DefendLevelPropModel> levelPropList = GetEmployeeLevelProp(level, defendType, grade);
			if (levelPropList == null)
			{
				return propDic;
			}

			foreach (DefendLevelPropModel levelProp in levelPropList)
			{
				propDic.Add(levelProp.PropKey, levelProp.PropVal);
			}
			return propDic;
		}

		/// <summary>
		/// Sums the role's property values for this level, grade and defend type into one power
		/// figure. Each property is multiplied by its coefficient from GamePropTypeBll, or added as
		/// is when it has no coefficient. Example: properties {atk: 10, hp: 100} with coefficients
		/// {atk: 2.5} give 10 × 2.5 + 100 = 125. Any role other than Leader is treated as Employee.
		/// </summary>
		private double CalcRoleFightPower(RoleTypeEnum userType, int level, DefendTypeEnum defendType, string grade)
		{
			double power = 0;
			Dictionary<string, double> defendPropLevelMap = null;
			if (userType == RoleTypeEnum.Leader)
			{
				defendPropLevelMap = GetLeaderDefendPropLevelValue(level, defendType, grade);
			}
			else
			{
				defendPropLevelMap = GetEmployeeDefendPropLevelValue(level, defendType, grade);
			}
			// With no base values for this defend type and grade, the power is 0, and the
			// coefficient table is never read.
			if (defendPropLevelMap == null || defendPropLevelMap.Count == 0)
			{
				return power;
			}

			Dictionary<string, double> propValDic = GamePropTypeBll.Instance.GetGameCalcPropVal();
			if (propValDic == null || propValDic.Count == 0)
			{
				return power;
			}

			foreach (string key in defendPropLevelMap.Keys)
			{
				if (propValDic.ContainsKey(key))
				{
					//计算战力的属性值需要系数值计算战力
					power += defendPropLevelMap[key] * propValDic[key];
				}
				else
				{
					//没有计算战力的属性直接加,以1为系数加
					power += defendPropLevelMap[key];
				}
			}
			// Positive totals are rounded half up to a whole number, e.g. 124.5 → 125 and 124.4 →
			// 124. Zero or negative totals are returned unrounded.
			if (power > 0)
			{
				return (int)(power + 0.5);
			}
			return power;
		}

		/// <summary>
		/// Starts from the base values for the defend type and grade, and returns an empty
		/// dictionary when there are none, so level rows alone never produce a result. The base map
		/// and then the level map are both passed to PlayerBuildIdUtils.CombinePropDic, which
		/// writes into a fresh dictionary that is returned.
		/// </summary>
		public Dictionary<string, double> GetLeaderDefendPropLevelValue(int level, DefendTypeEnum defendType, string grade)
		{
			Dictionary<string, double> propMap = new Dictionary<string, double>();
			Dictionary<string, double> defendPropInitMap = DefendPropInitValBll.Instance.GetLeaderDefendPropInitVal(defendType, grade);
			if (defendPropInitMap == null || defendPropInitMap.Count == 0)
			{
				return propMap;
			}
			// Never null here, since the multi-key lookup returns an empty dictionary when no
			// level rows exist.
			Dictionary<string, double> defendPropLevelMap = GetLeaderLevelPropVal(level, defendType, grade);
			PlayerBuildIdUtils.CombinePropDic(propMap, defendPropInitMap);
			PlayerBuildIdUtils.CombinePropDic(propMap, defendPropLevelMap);

			return propMap;
		}

		/// <summary>
		/// The result holds only keys present in the base values. Each base value gets the PropVal
		/// of the level row with the same PropKey added, and level rows for keys with no base value
		/// are ignored. Example: base {hp: 100, def: 5} with a level row hp = 20 gives {hp: 120,
		/// def: 5}.
		/// </summary>
		public Dictionary<string, double> GetEmployeeDefendPropLevelValue(int level, DefendTypeEnum defendType, string grade)
		{
			Dictionary<string, double> propMap = new Dictionary<string, double>();
			Dictionary<string, double> defendPropInitMap = DefendPropInitValBll.Instance.GetEmployeeDefendPropInitVal(defendType, grade);
			if (defendPropInitMap == null || defendPropInitMap.Count == 0)
			{
				return propMap;
			}
			DefendLevelPropModel defendLevelPropVal = null;
			// Scans the level rows once per base key, so the cost grows with base keys times rows.
			foreach (string key in defendPropInitMap.Keys)
			{
				defendLevelPropVal = GetEmployeeLevelPropVal(level, defendType, grade, key);
				if (defendLevelPropVal == null)
				{
					propMap.Add(key, defendPropInitMap[key]);
				}
				else
				{
					propMap.Add(key, defendPropInitMap[key] + defendLevelPropVal.PropVal);
				}
			}
			return propMap;
		}

		/// <summary>
		/// These public entry points fix the role and delegate to CalcRoleFightPower; the same
		/// rounding rules apply to both.
		/// </summary>
		public double GetLeaderFightPower(int level, DefendTypeEnum defendType, string grade)
		{
			double power = CalcRoleFightPower(RoleTypeEnum.Leader, level, defendType, grade);
			return power;
		}

		public double GetEmployeeFightPower(int level, DefendTypeEnum defendType, string grade)
		{
			double power = CalcRoleFightPower(RoleTypeEnum.Employee, level, defendType, grade);
			return power;
		}

	}
}
