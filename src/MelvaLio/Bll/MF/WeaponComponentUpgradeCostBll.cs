/*
 * Loads the upgrade-cost table for weapon components and answers which materials an upgrade needs.
 * InitData runs once, from the private constructor when Instance is first read. It groups rows by
 * level, star level and component type, with a list of cost rows at the innermost level.
 * GetUpgradeComponetNeeMaterialsMap turns one level's rows into material ids and counts through
 * MaterialsIdConvertUtils. GetUpgradeComponetNeeAllMaterialsMap calls it for each level in a range
 * and adds the counts together.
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
	/// 武器组件升级花费基础配置表
	/// </summary>
	public class WeaponComponentUpgradeCostBll
	{
		/// <summary>
		/// 第一级：等级
		/// 第二级：部件星级
		/// 第三级：武器组件类型
		/// 第四级：所需材料列表
		/// 
		/// 武器组件升级花费基础配置表
		/// </summary>
		private static Dictionary<int, Dictionary<int, Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>>> mfWeaponComponentUpgradeCostMap;


		#region 构造单例

		private static WeaponComponentUpgradeCostBll instance;

		private WeaponComponentUpgradeCostBll()
		{
			// The table is read once, when Instance is first read. Every lookup after that uses
			// the static map.
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponComponentUpgradeCostBll Instance
		{
			get
			{
				// A failed load leaves instance null, so the exception reaches the caller and the
				// next access retries.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponComponentUpgradeCostBll();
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
				dataTable = WeaponComponentUpgradeCostDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}

			// The map is built new on each load. The DAL call above runs first, so a failed read
			// leaves the old map in place.
			mfWeaponComponentUpgradeCostMap =
				new Dictionary<int, Dictionary<int, Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>>>();

			WeaponComponentUpgradeCostModel weaponComponentUpgradeCostModel = null;
			List<WeaponComponentUpgradeCostModel> weaponComponentUpgradeCostList = null;
			Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>> weaponComponentUpgradeStarLevel = null;
			Dictionary<int, Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>> weaponComponentUpgradeLevel = null;

			// Rows that share level, star level and component type go into one list in table
			// order. Each entry in that list later becomes one material.
			foreach (DataRow dataRow in dataTable.Rows)
			{
				weaponComponentUpgradeCostModel = new WeaponComponentUpgradeCostModel(dataRow);

				//第一级 等级
				if (mfWeaponComponentUpgradeCostMap.ContainsKey(weaponComponentUpgradeCostModel.Level))
				{
					//第二级 部件星级
					if (mfWeaponComponentUpgradeCostMap[weaponComponentUpgradeCostModel.Level].ContainsKey(weaponComponentUpgradeCostModel.StarLevel))
					{

						//第三级 部件类型
						if (mfWeaponComponentUpgradeCostMap[weaponComponentUpgradeCostModel.Level][weaponComponentUpgradeCostModel.StarLevel]
							.ContainsKey(weaponComponentUpgradeCostModel.Type))
						{
							//第四级：
							//简单地增加属性列表
							mfWeaponComponentUpgradeCostMap[weaponComponentUpgradeCostModel.Level][weaponComponentUpgradeCostModel.StarLevel][weaponComponentUpgradeCostModel.Type].Add(weaponComponentUpgradeCostModel);
						}
						else
						{
							//(缺最内层数据结构)新建武器部件级别属性表最内层
							weaponComponentUpgradeCostList = new List<WeaponComponentUpgradeCostModel>();
							weaponComponentUpgradeCostList.Add(weaponComponentUpgradeCostModel);
							mfWeaponComponentUpgradeCostMap[weaponComponentUpgradeCostModel.Level][weaponComponentUpgradeCostModel.StarLevel]
								.Add(weaponComponentUpgradeCostModel.Type, weaponComponentUpgradeCostList);
						}
					}
					else
					{
						//(缺两层数据结构)新建武器部件级别属性表最内层
						weaponComponentUpgradeCostList = new List<WeaponComponentUpgradeCostModel>();
						weaponComponentUpgradeCostList.Add(weaponComponentUpgradeCostModel);

						//新建武器部件级别属性表第二层
						weaponComponentUpgradeStarLevel = new Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>();
						weaponComponentUpgradeStarLevel.Add(weaponComponentUpgradeCostModel.Type, weaponComponentUpgradeCostList);
						mfWeaponComponentUpgradeCostMap[weaponComponentUpgradeCostModel.Level].Add(weaponComponentUpgradeCostModel.StarLevel, weaponComponentUpgradeStarLevel);

					}
				}
				else
				{
					//(缺三层数据结构全部)新建武器部件级别属性表最内层
					weaponComponentUpgradeCostList = new List<WeaponComponentUpgradeCostModel>();
					weaponComponentUpgradeCostList.Add(weaponComponentUpgradeCostModel);

					//新建武器部件级别属性表第二层
					weaponComponentUpgradeStarLevel = new Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>();
					weaponComponentUpgradeStarLevel.Add(weaponComponentUpgradeCostModel.Type, weaponComponentUpgradeCostList);


					//新建武器部件级别属性表第三层
					weaponComponentUpgradeLevel = new Dictionary<int, Dictionary<WeaponComponentTypeEnum, List<WeaponComponentUpgradeCostModel>>>();
					weaponComponentUpgradeLevel.Add(weaponComponentUpgradeCostModel.StarLevel, weaponComponentUpgradeStarLevel);

					mfWeaponComponentUpgradeCostMap.Add(weaponComponentUpgradeCostModel.Level, weaponComponentUpgradeLevel);

				}
			}

		}

		/// <summary>
		/// 获取从当前等级升级所需材料
		/// </summary>
		/// <param name="componentType"></param>
		/// <param name="level"></param>
		/// <param name="weaponType"></param>
		/// <param name="starLevel"></param>
		/// <returns>key:材料id;val:材料数量</returns>
		public Dictionary<int, int> GetUpgradeComponetNeeMaterialsMap(WeaponComponentTypeEnum componentType, int level, WeaponTypeEnum weaponType, int starLevel)
		{
			starLevel = 1;
			// Returns null when the table is empty or when any of the three keys is missing. The
			// multi-level method below treats null as "no cost at this level" and skips it.
			if (mfWeaponComponentUpgradeCostMap == null || mfWeaponComponentUpgradeCostMap.Count == 0)
			{
				return null;
			}

			//第一级：武器等级
			if (!mfWeaponComponentUpgradeCostMap.ContainsKey(level))
			{
				return null;
			}

			//第二级：部件星级
			if (!mfWeaponComponentUpgradeCostMap[level].ContainsKey(starLevel))
			{
				return null;
			}

			//第三级：部件类型
			if (!mfWeaponComponentUpgradeCostMap[level][starLevel].ContainsKey(componentType))
			{
				return null;
			}

			List<WeaponComponentUpgradeCostModel> weaponComponentUpgradeCostModels =
				mfWeaponComponentUpgradeCostMap[level][starLevel][componentType];

			//材料对象集合
			Dictionary<int, int> metarialsMap = new Dictionary<int, int>();

			// The material id is built from the weapon type, the component type and the row's
			// MatColorLevel, so rows that differ only in count can still map to the same id.
			foreach (WeaponComponentUpgradeCostModel weaponComponentUpgradeCostModel in weaponComponentUpgradeCostModels)
			{
				int meatialsId = MaterialsIdConvertUtils.GetWeaponComponentMeatialsId((int)weaponType, (int)componentType,
							  weaponComponentUpgradeCostModel.MatColorLevel);
				// Uses Add, so two rows that produce the same material id throw ArgumentException
				// instead of being summed.
				metarialsMap.Add(meatialsId, weaponComponentUpgradeCostModel.Number);
			}

			return metarialsMap;
		}

		/// <summary>
		/// 获取从初始等级升级到目标等级所需的全部材料
		/// </summary>
		/// <param name="componentType"></param>
		/// <param name="initlevel">初始等级</param>
		/// <param name="upgradeToLevel">升级到的等级</param>
		/// <param name="weaponType"></param>
		/// <param name="starLevel"></param>
		/// <returns>key:材料id;val:材料数量</returns>
		public Dictionary<int, int> GetUpgradeComponetNeeAllMaterialsMap(WeaponComponentTypeEnum componentType, int initlevel, int upgradeToLevel, WeaponTypeEnum weaponType, int starLevel)
		{
			// Callers always get a dictionary back. It is empty when the table is empty or when no
			// level in the range has costs.
			Dictionary<int, int> upgradeAllNeeMaterialsMap = new Dictionary<int, int>();
			starLevel = 1;
			if (mfWeaponComponentUpgradeCostMap == null || mfWeaponComponentUpgradeCostMap.Count == 0)
			{
				return upgradeAllNeeMaterialsMap;
			}

			Dictionary<int, int> needMaterialsMap = null;

			// Covers the levels after initlevel up to and including upgradeToLevel. For example,
			// going from 3 to 5 sums the costs of levels 4 and 5. When upgradeToLevel ≤ initlevel,
			// the loop never runs and the result is empty.
			for (int i = initlevel + 1; i <= upgradeToLevel; i++)
			{
				needMaterialsMap = this.GetUpgradeComponetNeeMaterialsMap(componentType, i, weaponType, starLevel);

				// A level with no configured cost adds nothing and does not stop the total.
				if (needMaterialsMap == null || needMaterialsMap.Count == 0)
				{
					continue;
				}

				// Counts for the same material id add up across levels. For example, 2 of a
				// material at level 4 and 3 at level 5 give 5.
				foreach (int materialsId in needMaterialsMap.Keys)
				{
					if (upgradeAllNeeMaterialsMap.ContainsKey(materialsId))
					{
						upgradeAllNeeMaterialsMap[materialsId] += needMaterialsMap[materialsId];
					}
					else
					{
						upgradeAllNeeMaterialsMap.Add(materialsId, needMaterialsMap[materialsId]);
					}
				}
			}

			return upgradeAllNeeMaterialsMap;
		}
	}
}
