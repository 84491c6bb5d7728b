/*
 * Loads the weapon upgrade table into a static map keyed by star level, then level, with one
 * config row per level. The methods derive experience and cost from it: the experience one level
 * needs, the total experience from level 1, the total resource cost over a range of levels, and
 * how far a given amount of experience can take a weapon. InitData runs once, from the private
 * constructor when Instance is first read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal.MF;
using MelvaLio.Model.MF;

namespace MelvaLio.Bll.MF
{
	/// <summary>
	/// 武器升级bll
	/// </summary>
	public class WeaponUpgradeConfigBll
	{

		#region 构造单例

		private static WeaponUpgradeConfigBll instance;

		private WeaponUpgradeConfigBll()
		{
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponUpgradeConfigBll Instance
		{
			get
			{
				// If the load throws, instance stays null and the next access retries it.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponUpgradeConfigBll();
						}
					}

					return instance;
				}
			}
		}

		#endregion

		/// <summary>
		/// 第一级:武器星级级别
		/// 第二级:等级
		/// 
		/// 武器升级配置表
		/// </summary>
		private static Dictionary<int, Dictionary<int, WeaponUpgradeConfigModel>> weaponUpgradeConfigDic = null;


		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{
			DataTable dataTable;

			try
			{
				dataTable = WeaponUpgradeConfigDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}

			weaponUpgradeConfigDic = new Dictionary<int, Dictionary<int, WeaponUpgradeConfigModel>>();

			Dictionary<int, WeaponUpgradeConfigModel> weaponUpgradeConfigModelMap = null;
			WeaponUpgradeConfigModel weaponUpgradeConfigModel = null;

			// Rows are nested by star level, then level. When two rows share both keys, the first
			// row wins and the later one is ignored.
			foreach (DataRow dataRow in dataTable.Rows)
			{
				weaponUpgradeConfigModel = new WeaponUpgradeConfigModel(dataRow);

				//第一级 等级级别
				if (weaponUpgradeConfigDic.ContainsKey(weaponUpgradeConfigModel.StarLevel))
				{

					//第二级 等级
					if (!weaponUpgradeConfigDic[weaponUpgradeConfigModel.StarLevel].ContainsKey(weaponUpgradeConfigModel.Level))
					{

						weaponUpgradeConfigDic[weaponUpgradeConfigModel.StarLevel].Add(weaponUpgradeConfigModel.Level, weaponUpgradeConfigModel);
					}

				}
				else
				{
					weaponUpgradeConfigModelMap = new Dictionary<int, WeaponUpgradeConfigModel>();
					weaponUpgradeConfigModelMap.Add(weaponUpgradeConfigModel.Level, weaponUpgradeConfigModel);
					weaponUpgradeConfigDic.Add(weaponUpgradeConfigModel.StarLevel, weaponUpgradeConfigModelMap);

				}
			}

		}

		/// <summary>
		/// 根据星级level获取相应的升级配置数据
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public WeaponUpgradeConfigModel GetWeaponUpgradeConfigModel(int starLevel, int level)
		{
			// Returns null when the table is empty or either key is missing. Each method below
			// treats null as "no row for this level".
			if (weaponUpgradeConfigDic == null || weaponUpgradeConfigDic.Count == 0)
			{
				return null;
			}

			//第一级
			if (!weaponUpgradeConfigDic.ContainsKey(starLevel))
			{
				return null;
			}

			//第二级
			if (!weaponUpgradeConfigDic[starLevel].ContainsKey(level))
			{
				return null;
			}

			return weaponUpgradeConfigDic[starLevel][level];
		}

		/// <summary>
		///  根据星级level获取下一级所需的经验值
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public int GetWeaponCurrentLevelExpVal(int starLevel, int level)
		{
			// A missing level reads as 0 experience needed.
			WeaponUpgradeConfigModel weaponUpgradeConfigModel = this.GetWeaponUpgradeConfigModel(starLevel, level);

			if (weaponUpgradeConfigModel == null)
			{
				return 0;
			}

			return weaponUpgradeConfigModel.NeedExpVal;

		}

		/// <summary>
		/// 从初始等级到升级可达到的等级的金钱总花费
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="startLevel"></param>
		/// <param name="upgradOverLevel"></param>
		/// <returns></returns>
		public WeaponUpgradeConfigModel GetTotalCost(int starLevel, int startLevel, int upgradOverLevel)
		{
			// The result is a new model that holds only the totals. Its other fields keep their
			// default values.
			WeaponUpgradeConfigModel weaponUpgradeConfigModelTotal = new WeaponUpgradeConfigModel();
			WeaponUpgradeConfigModel weaponUpgradeConfigModel = null;
			for (int i = startLevel + 1; i <= upgradOverLevel; i++)
			{
				weaponUpgradeConfigModel = this.GetWeaponUpgradeConfigModel(starLevel, i);
				if (weaponUpgradeConfigModel == null)
				{
					continue;
				}

				// The resource id is overwritten by every level that is found, so the result
				// carries the id of the highest configured level in the range. The amounts are
				// summed. For example, going from level 2 to 4 adds the costs of levels 3 and 4.
				weaponUpgradeConfigModelTotal.NeedResourceId = weaponUpgradeConfigModel.NeedResourceId;
				weaponUpgradeConfigModelTotal.NeedResourceVal += weaponUpgradeConfigModel.NeedResourceVal;
			}

			return weaponUpgradeConfigModelTotal;
		}

		/// <summary>
		/// 武器从初始等级到调用此接口所属等级可达到的总经验值
		/// (主要是在武器升级时计算武器战斗力时用到)
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="weaponCurLevel"></param>
		/// <returns></returns>
		public int GetWeaponInitLevelToCurLevelTotalExp(int starLevel, int weaponCurLevel)
		{
			int weaponInitLevelToCurLevelTotalExp = 0;


			WeaponUpgradeConfigModel weaponUpgradeConfigModel = null;

			// Sums NeedExpVal for levels 1 to weaponCurLevel − 1, the experience spent to reach
			// the current level. For example, level 4 sums levels 1, 2 and 3. Level 1 or lower
			// gives 0.
			for (int i = 1; i < weaponCurLevel; i++)
			{
				weaponUpgradeConfigModel = GetWeaponUpgradeConfigModel(starLevel, i);
				if (weaponUpgradeConfigModel == null)
				{
					continue;
				}

				weaponInitLevelToCurLevelTotalExp += weaponUpgradeConfigModel.NeedExpVal;
			}

			return weaponInitLevelToCurLevelTotalExp;
		}

		/// <summary>
		/// 计算武器一键升级，可升到哪级
		/// (返回字典，key:可到达的等级，value:升到此级的剩余经验值)
		/// </summary>
		/// <param name="starLevel"></param>
		/// <param name="weaponInitLevel"></param>
		/// <param name="weaponInitExpVal"></param>
		/// <param name="thisTimeAddExpVal"></param>
		/// <param name="canUpgradeMaxLevel"></param>
		/// <returns></returns>
		public Dictionary<int, int> CalculateWeaponCanUpgradeLevel(int starLevel,int weaponInitLevel ,int weaponInitExpVal, int thisTimeAddExpVal, int canUpgradeMaxLevel)
		{
			// The result holds at most one entry: the level reached mapped to the experience left
			// over. It is empty when a level's config row is missing.
			var map = new Dictionary<int, int>();

			int weaponDefaultLevel = weaponInitLevel;

			// The experience already held on the current level and the new experience are pooled
			// before any level is paid for.
			int totalExpVal = weaponInitExpVal + thisTimeAddExpVal;

			int needExpVal = 0;

			int remainingExpVal = totalExpVal;

			WeaponUpgradeConfigModel weaponUpgradeConfigModel = null;

			// Trace: start at level 3 with 50 + 100 = 150 experience. Level 3 needs 120, leaving
			// 30, and the weapon moves to level 4. Level 4 needs 80, which is more than 30, so the
			// result is {4: 30}.
			do
			{
				weaponUpgradeConfigModel = this.GetWeaponUpgradeConfigModel(starLevel,weaponDefaultLevel);

				if (weaponUpgradeConfigModel == null)
				{
					return map;
				}

				needExpVal = weaponUpgradeConfigModel.NeedExpVal;

				// At the cap, all remaining experience stays on that level, even if it would pay
				// for more.
				if (weaponDefaultLevel == canUpgradeMaxLevel)
				{
					map.Add(weaponDefaultLevel, remainingExpVal);
					break;
				}

				// When the experience does not cover the current level's need, the weapon stops
				// there and keeps what is left.
				if (needExpVal > remainingExpVal)
				{
					map.Add(weaponDefaultLevel, remainingExpVal);
					break;
				}

				// Paying for the current level moves the weapon up one level. The loop also ends,
				// with an empty map, once the level passes canUpgradeMaxLevel without hitting
				// either stop above.
				remainingExpVal -= needExpVal;

				weaponDefaultLevel++;

			}while (weaponDefaultLevel <= canUpgradeMaxLevel);

			return map;
		}



	}
}
