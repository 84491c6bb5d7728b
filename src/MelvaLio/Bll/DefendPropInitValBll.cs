/*
 * Loads the base defence property values once, on first use of the singleton, from
 * DefendPropInitValDal. The values are indexed by role into two static maps keyed defend id →
 * grade → property key → value. GetDefendPropInitVal picks the map by role and walks it, returning
 * null when any key is missing; the leader and employee methods only fix the role.
 * DefendLevelPropBll reads these maps as the starting values that level values are added to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
	public class DefendPropInitValBll
	{
		/// <summary>
		/// Per role, DefendId → grade → PropKey → PropVal; each PropKey appears at most once per
		/// defend id and grade.
		/// </summary>
		private static Dictionary<DefendTypeEnum, Dictionary<string, Dictionary<string, double>>> leaderDefendPropInitValMap;
		private static Dictionary<DefendTypeEnum, Dictionary<string, Dictionary<string, double>>> employeeDefendPropInitValMap;

		private static DefendPropInitValBll instance;

		private DefendPropInitValBll()
		{
			InitData();
		}

		static object lockObj = new object();

		/// <summary>
		/// Builds the instance under lockObj on first access. An exception from the DAL leaves
		/// instance null, so the next access retries the load.
		/// </summary>
		public static DefendPropInitValBll Instance
		{
			get
			{
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new DefendPropInitValBll();
						}
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Maps are replaced only after the DAL call returns. Each row fills the nested
		/// dictionaries, creating the defend-id and grade layers when they are missing.
		/// </summary>
		private void InitData()
		{
			DataTable dataTable = null;
			try
			{
				dataTable = DefendPropInitValDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}
			leaderDefendPropInitValMap = new Dictionary<DefendTypeEnum, Dictionary<string, Dictionary<string, double>>>();
			employeeDefendPropInitValMap = new Dictionary<DefendTypeEnum, Dictionary<string, Dictionary<string, double>>>();
			DefendPropInitValModel propModel = null;
			Dictionary<string, double> propValueMap = null;
			Dictionary<string, Dictionary<string, double>> defendGradePropMap = null;
			foreach (DataRow row in dataTable.Rows)
			{
				propModel = new DefendPropInitValModel(row);
				// Rows are split on UserType alone: Leader rows go to the leader map, and every
				// other value, not just Employee, goes to the employee map.
				if (propModel.UserType == RoleTypeEnum.Leader)
				{
					//Leader
					if (leaderDefendPropInitValMap.ContainsKey(propModel.DefendId))
					{
						if (leaderDefendPropInitValMap[propModel.DefendId].ContainsKey(propModel.Grade))
						{
							// When several rows share a defend id, grade and key, the first row
							// read wins, and later ones are skipped without error.
							if (!leaderDefendPropInitValMap[propModel.DefendId][propModel.Grade].ContainsKey(propModel.PropKey))
							{
								leaderDefendPropInitValMap[propModel.DefendId][propModel.Grade].Add(propModel.PropKey, propModel.PropVal);
							}
						}
						else
						{
							propValueMap = new Dictionary<string, double>();
							propValueMap.Add(propModel.PropKey, propModel.PropVal);
							leaderDefendPropInitValMap[propModel.DefendId].Add(propModel.Grade, propValueMap);
						}
					}
					else
					{
						propValueMap = new Dictionary<string, double>();
						propValueMap.Add(propModel.PropKey, propModel.PropVal);
						defendGradePropMap = new Dictionary<string, Dictionary<string, double>>();
						defendGradePropMap.Add(propModel.Grade, propValueMap);
						leaderDefendPropInitValMap.Add(propModel.DefendId, defendGradePropMap);
					}
				}
				else
				{
					if (employeeDefendPropInitValMap.ContainsKey(propModel.DefendId))
					{
						if (employeeDefendPropInitValMap[propModel.DefendId].ContainsKey(propModel.Grade))
						{
							if (!employeeDefendPropInitValMap[propModel.DefendId][propModel.Grade].ContainsKey(propModel.PropKey))
							{
								employeeDefendPropInitValMap[propModel.DefendId][propModel.Grade].Add(propModel.PropKey, propModel.PropVal);
							}
						}
						else
						{
							propValueMap = new Dictionary<string, double>();
							propValueMap.Add(propModel.PropKey, propModel.PropVal);
							employeeDefendPropInitValMap[propModel.DefendId].Add(propModel.Grade, propValueMap);
						}
					}
					else
					{
						propValueMap = new Dictionary<string, double>();
						propValueMap.Add(propModel.PropKey, propModel.PropVal);
						defendGradePropMap = new Dictionary<string, Dictionary<string, double>>();
						defendGradePropMap.Add(propModel.Grade, propValueMap);
						employeeDefendPropInitValMap.Add(propModel.DefendId, defendGradePropMap);
					}
				}
			}
		}

		/// <summary>
		/// Returns the inner dictionary held in the static map itself, so changes a caller makes to
		/// it alter the base values seen by every later call. Null, not an empty dictionary,
		/// signals an empty map or an absent defend id or grade. The callers in DefendLevelPropBll
		/// check for both null and zero entries.
		/// </summary>
		public Dictionary<string, double> GetDefendPropInitVal(RoleTypeEnum userType, DefendTypeEnum defendId, string grade)
		{
			Dictionary<DefendTypeEnum, Dictionary<string, Dictionary<string, double>>> defendGradePropMap = null;
			if (userType == RoleTypeEnum.Leader)
			{
				defendGradePropMap = leaderDefendPropInitValMap;
			}
			else
			{
				defendGradePropMap = employeeDefendPropInitValMap;
			}

			if (defendGradePropMap == null || defendGradePropMap.Count == 0)
			{
				return null;
			}

			if (!defendGradePropMap.ContainsKey(defendId))
			{
				return null;
			}
			if (!defendGradePropMap[defendId].ContainsKey(grade))
			{
				return null;
			}
			return defendGradePropMap[defendId][grade];
		}

		public Dictionary<string, double> GetLeaderDefendPropInitVal(DefendTypeEnum defendId, string grade)
		{
			return GetDefendPropInitVal(RoleTypeEnum.Leader, defendId, grade);
		}

		public Dictionary<string, double> GetEmployeeDefendPropInitVal(DefendTypeEnum defendId, string grade)
		{
			return GetDefendPropInitVal(RoleTypeEnum.Employee, defendId, grade);
		}
	}
}
