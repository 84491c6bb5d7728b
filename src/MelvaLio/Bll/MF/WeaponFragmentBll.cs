/*
 * Loads weapon fragment definitions into a static dictionary keyed by fragment id, and returns one
 * definition on request. InitData runs once, from the private constructor when Instance is first
 * read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal.MF;
using MelvaLio.Model.MF;

namespace MelvaLio.Bll.MF
{
	/// <summary>
	/// 武器碎片bll
	/// </summary>
	public class WeaponFragmentBll
	{
		#region 构造单例

		private static WeaponFragmentBll instance;

		private WeaponFragmentBll()
		{
			InitData();
		}

		private static object lockObj = new object();

		public static WeaponFragmentBll Instance
		{
			get
			{
				// If InitData throws, instance stays null and the next read of Instance retries
				// the load.
				lock (lockObj)
				{
					if (instance == null)
					{
						lock (lockObj)
						{
							instance = new WeaponFragmentBll();
						}
					}

					return instance;
				}
			}
		}

		#endregion

		private static Dictionary<int, WeaponFragmentModel> weaponFragmentDic = null;

		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{
			DataTable dataTable;

			try
			{
				dataTable = WeaponFragmentDal.GetAllData();
			}
			catch (Exception)
			{
				throw;
			}

			weaponFragmentDic = new Dictionary<int, WeaponFragmentModel>();

			WeaponFragmentModel weaponFragmentModel = null;
			// Uses Add, so two rows with the same Id throw ArgumentException during the load. In
			// that case Instance is never created.
			foreach (DataRow dataRow in dataTable.Rows)
			{
				weaponFragmentModel = new WeaponFragmentModel(dataRow);
				weaponFragmentDic.Add(weaponFragmentModel.Id, weaponFragmentModel);
			}
		}

		/// <summary>
		/// 获取碎片配置信息
		/// </summary>
		/// <param name="fragmentId"></param>
		/// <returns></returns>
		public WeaponFragmentModel GetWeaponFragmentBaseInfo(int fragmentId)
		{
			// Returns null for an empty table or an unknown id. Otherwise it returns the cached
			// model object itself.
			if (weaponFragmentDic == null || weaponFragmentDic.Count == 0)
			{
				return null;
			}

			if (!weaponFragmentDic.ContainsKey(fragmentId))
			{
				return null;
			}

			return weaponFragmentDic[fragmentId];
		}

	}
}
