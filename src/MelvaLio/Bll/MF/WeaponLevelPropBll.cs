/*
 * Loads property values for each weapon level into a static map keyed by star level, then level,
 * then property key. GetWeaponLevelProp returns a copy of one level's properties. InitData runs
 * once, from the private constructor when Instance is first read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal.MF;
using MelvaLio.Model.MF;

namespace MelvaLio.Bll.MF
{
	/// <summary>
	/// 武器整体属性
	/// </summary>
	public class WeaponLevelPropBll
	{
		#region 构造单例

		private static WeaponLevelPropBll instance;

		private WeaponLevelPropBll()
		{
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponLevelPropBll Instance
		{
			get
			{
				// If InitData throws, instance stays null and the exception reaches the caller, so
				// the next access retries the load.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponLevelPropBll();
						}
					}

					return instance;
				}
			}
		}

		#endregion

		/// <summary>
		/// 第一级:星级
		/// 第二级:等级
		/// 第三级:属性集合
		/// 
		/// 武器等级属性表
		/// </summary>
		private static Dictionary<int, Dictionary<int, Dictionary<string, double>>> weaponLevelPropDic = null;


		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{
			DataTable dataTable;

			try
			{
				dataTable = WeaponLevelPropDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}

			// Built only after the DAL read succeeds, so a failed read leaves the old map
			// untouched.
			weaponLevelPropDic = new Dictionary<int, Dictionary<int, Dictionary<string, double>>>();

			Dictionary<string, double> propKeyValMap = null;
			Dictionary<int, Dictionary<string, double>> levelPropMap = null;
			WeaponLevelPropModel weaponLevelPropModel = null;

			foreach (DataRow dataRow in dataTable.Rows)
			{
				weaponLevelPropModel = new WeaponLevelPropModel(dataRow);

				// Rows are nested by star level, then level. For a given star level, level and
				// property key, the first row wins; later duplicates are skipped silently.
				if (weaponLevelPropDic.ContainsKey(weaponLevelPropModel.StarLevel))
				{

					if (weaponLevelPropDic[weaponLevelPropModel.StarLevel].ContainsKey(weaponLevelPropModel.Level))
					{
						if (!weaponLevelPropDic[weaponLevelPropModel.StarLevel][weaponLevelPropModel.Level].ContainsKey(weaponLevelPropModel.PropKey))
						{
							weaponLevelPropDic[weaponLevelPropModel.StarLevel][weaponLevelPropModel.Level].Add(weaponLevelPropModel.PropKey, weaponLevelPropModel.PropVal);
						}
					}
					else
					{
						propKeyValMap = new Dictionary<string, double>();
						propKeyValMap.Add(weaponLevelPropModel.PropKey, weaponLevelPropModel.PropVal);
						weaponLevelPropDic[weaponLevelPropModel.StarLevel].Add(weaponLevelPropModel.Level, propKeyValMap);
					}
				}
				else
				{
					propKeyValMap = new Dictionary<string, double>();
					propKeyValMap.Add(weaponLevelPropModel.PropKey, weaponLevelPropModel.PropVal);
					levelPropMap = new Dictionary<int, Dictionary<string, double>>();
					levelPropMap.Add(weaponLevelPropModel.Level, propKeyValMap);
					weaponLevelPropDic.Add(weaponLevelPropModel.StarLevel, levelPropMap);
				 
				}
			}

		}

		/// <summary>
		/// 获取指定等级的属性集合
		/// (在外部service层处理属性集合
		/// 对同一属性进行叠加处理)
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public Dictionary<string, double> GetWeaponLevelProp(int starLevel, int level)
		{
			starLevel = 1;
			// Returns null when the table is empty or the key is missing, instead of returning an
			// empty dictionary.
			if (weaponLevelPropDic == null || weaponLevelPropDic.Count == 0)
			{
				return null;
			}

			//第一级：星级
			if (!weaponLevelPropDic.ContainsKey(1))
			{
				return null;
			}

			//第二级：等级
			if (!weaponLevelPropDic[starLevel].ContainsKey(level))
			{
				return null;
			}

			// Copies the entries into a new dictionary, so the service layer can add properties
			// into the result without touching the cached map.
			Dictionary<string, double> propValMap = new Dictionary<string, double>();
			foreach (string propKey in weaponLevelPropDic[starLevel][level].Keys)
			{
				propValMap.Add(propKey, weaponLevelPropDic[starLevel][level][propKey]);
			}

			return propValMap;
		}

	}
}
