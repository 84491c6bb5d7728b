/*
 * Loads the per-level upgrade cost rows once, on first use of the singleton, from
 * DefendUpgradeCostResourceDal. The rows are indexed by role into two static maps keyed level →
 * grade → defend type → one cost model. The role-specific getters return the model for a single
 * level, or null when any key is missing. GetRoleDefendUpgradeCostResource walks a range of levels
 * through those getters and adds up their resource amounts in a new model. The cost of rising
 * several levels at once is therefore the sum of the single-level costs that exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
	public class DefendUpgradeCostResourceBll
	{
		/// <summary>
		/// Holds exactly one cost model per level, grade and defend type, so there is no list as in
		/// the property tables; duplicate rows are discarded while loading.
		/// </summary>
		private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>> leaderDefendUpgradeCostResourceMap;
		private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>> employeeDefendUpgradeCostResourceMap;

		private static DefendUpgradeCostResourceBll instance;

		private DefendUpgradeCostResourceBll()
		{
			InitData();
		}

		static object lockObj = new object();

		/// <summary>
		/// Creates the instance under lockObj on first access. If the DAL read throws, instance
		/// stays null and the next access loads again.
		/// </summary>
		public static DefendUpgradeCostResourceBll Instance
		{
			get
			{
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new DefendUpgradeCostResourceBll();
						}
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Maps are replaced only after the DAL call returns; a thrown exception is rethrown
		/// unchanged. Each row becomes a DefendUpgradeCostResourceModel stored at its level, grade
		/// and defend type, with missing dictionary layers created on the way.
		/// </summary>
		private void InitData()
		{
			DataTable dataTable = null;
			try
			{
				dataTable = DefendUpgradeCostResourceDal.getAllData();
			}
			catch (Exception)
			{
				throw;
			}
			leaderDefendUpgradeCostResourceMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>>();
			employeeDefendUpgradeCostResourceMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>>();
			DefendUpgradeCostResourceModel defendUpgradeCostResource = null;
			Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel> defendTypeResourceMap = null;
			Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>> gradeDefendTypeResourceMap = null;
			foreach (DataRow row in dataTable.Rows)
			{
				defendUpgradeCostResource = new DefendUpgradeCostResourceModel(row);
				// Rows with a UserType other than Leader or Employee match neither branch and are
				// skipped.
				if (defendUpgradeCostResource.UserType == RoleTypeEnum.Leader)
				{
					//Leader
					if (leaderDefendUpgradeCostResourceMap.ContainsKey(defendUpgradeCostResource.Level))
					{
						if (leaderDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level].ContainsKey(defendUpgradeCostResource.Grade))
						{
							// The first row for a given level, grade and defend type is kept;
							// later rows with the same keys are ignored without error.
							if (!leaderDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level][defendUpgradeCostResource.Grade].ContainsKey(defendUpgradeCostResource.DefendType))
							{
								leaderDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level][defendUpgradeCostResource.Grade].Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
							}
						}
						else
						{
							defendTypeResourceMap = new Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>();
							defendTypeResourceMap.Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
							leaderDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level].Add(defendUpgradeCostResource.Grade, defendTypeResourceMap);
						}
					}
					else
					{
						defendTypeResourceMap = new Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>();
						defendTypeResourceMap.Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
						gradeDefendTypeResourceMap = new Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>();
						gradeDefendTypeResourceMap.Add(defendUpgradeCostResource.Grade, defendTypeResourceMap);
						leaderDefendUpgradeCostResourceMap.Add(defendUpgradeCostResource.Level, gradeDefendTypeResourceMap);
					}
				}
				else if (defendUpgradeCostResource.UserType == RoleTypeEnum.Employee)
				{
					//Employee
					if (employeeDefendUpgradeCostResourceMap.ContainsKey(defendUpgradeCostResource.Level))
					{
						if (employeeDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level].ContainsKey(defendUpgradeCostResource.Grade))
						{
							if (!employeeDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level][defendUpgradeCostResource.Grade].ContainsKey(defendUpgradeCostResource.DefendType))
							{
								employeeDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level][defendUpgradeCostResource.Grade].Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
							}
						}
						else
						{
							defendTypeResourceMap = new Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>();
							defendTypeResourceMap.Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
							employeeDefendUpgradeCostResourceMap[defendUpgradeCostResource.Level].Add(defendUpgradeCostResource.Grade, defendTypeResourceMap);
						}
					}
					else
					{
						defendTypeResourceMap = new Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>();
						defendTypeResourceMap.Add(defendUpgradeCostResource.DefendType, defendUpgradeCostResource);
						gradeDefendTypeResourceMap = new Dictionary<string, Dictionary<DefendTypeEnum, DefendUpgradeCostResourceModel>>();
						gradeDefendTypeResourceMap.Add(defendUpgradeCostResource.Grade, defendTypeResourceMap);
						employeeDefendUpgradeCostResourceMap.Add(defendUpgradeCostResource.Level, gradeDefendTypeResourceMap);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the map is empty or the level, grade or defend type is absent.
		/// Otherwise it returns the stored model itself, which the caller shares with the cache.
		/// </summary>
		public DefendUpgradeCostResourceModel GetLeaderDefendUpgradeCostResourceModel(int level, DefendTypeEnum defendTypeId, string grade)
		{
			if (leaderDefendUpgradeCostResourceMap == null || leaderDefendUpgradeCostResourceMap.Count == 0)
			{
				return null;
			}
			if (!leaderDefendUpgradeCostResourceMap.ContainsKey(level))
			{
				return null;
			}
			if (!leaderDefendUpgradeCostResourceMap[level].ContainsKey(grade))
			{
				return null;
			}
			if (!leaderDefendUpgradeCostResourceMap[level][grade].ContainsKey(defendTypeId))
			{
				return null;
			}
			return leaderDefendUpgradeCostResourceMap[level][grade][defendTypeId];
		}

		/// <summary>
		/// Employee counterpart with the same null rules; GetRoleDefendUpgradeCostResource uses it
		/// for every non-Leader role.
		/// </summary>
		public DefendUpgradeCostResourceModel GetEmployeeDefendUpgradeCostResourceModel(int level, DefendTypeEnum defendTypeId, string grade)
		{
			if (employeeDefendUpgradeCostResourceMap == null || employeeDefendUpgradeCostResourceMap.Count == 0)
			{
				return null;
			}
			if (!employeeDefendUpgradeCostResourceMap.ContainsKey(level))
			{
				return null;
			}
			if (!employeeDefendUpgradeCostResourceMap[level].ContainsKey(grade))
			{
				return null;
			}
			if (!employeeDefendUpgradeCostResourceMap[level][grade].ContainsKey(defendTypeId))
			{
				return null;
			}
			return employeeDefendUpgradeCostResourceMap[level][grade][defendTypeId];
		}

		/// <summary>
		/// Sums costs for each level from initLevel + 1 up to and including upgradeToLevel.
		/// Example: initLevel 3 and upgradeToLevel 5 add the rows for levels 4 and 5; costs of 100
		/// and 150 give ResourceNum 250. When upgradeToLevel is not above initLevel, the loop never
		/// runs and the new model keeps the values from its parameterless constructor. Any role
		/// other than Leader uses the employee table.
		/// </summary>
		public DefendUpgradeCostResourceModel GetRoleDefendUpgradeCostResource(RoleTypeEnum roleType, DefendTypeEnum defendType, string defendGrade, int initLevel, int upgradeToLevel)
		{
			DefendUpgradeCostResourceModel model = new DefendUpgradeCostResourceModel();
			DefendUpgradeCostResourceModel defendLevelModel = null;
			//当前等级 + 1为升级所需资源
			for (int level = (initLevel + 1); level <= upgradeToLevel; level++)
			{
				if (roleType == RoleTypeEnum.Leader)
				{
					defendLevelModel = GetLeaderDefendUpgradeCostResourceModel(level, defendType, defendGrade);
				}
				else
				{
					defendLevelModel = GetEmployeeDefendUpgradeCostResourceModel(level, defendType, defendGrade);
				}
				// A level with no row adds nothing, so gaps in the table lower the total instead
				// of failing the call.
				if (defendLevelModel == null)
				{
					continue;
				}
				// ResourceId comes only from the first level of the range. If that level has no
				// row, ResourceId keeps its constructor value even when later levels add to
				// ResourceNum. Amounts from all levels are summed whatever their own ResourceId.
				if (level == (initLevel + 1))
				{
					model.ResourceId = defendLevelModel.ResourceId;
				}
				model.ResourceNum += defendLevelModel.ResourceNum;
			}

			return model;
		}
	}
}
