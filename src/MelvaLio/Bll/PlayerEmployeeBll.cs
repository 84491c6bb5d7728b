/*
 * Keeps the current player's employees in one static in-memory list and runs every employee action
 * against it: loading from a server array, adding new, bought or mailed copies, selling, levelling
 * with experience cards, raising star level by consuming duplicates, and placing employees in or
 * out of fight cells. Each changing action first runs Check methods that return IsSuccess false
 * plus an error code on the first rule that fails. Only after all checks pass does it change the
 * local models, resources and consumables and send the matching NetMessageHandle request. Property
 * previews merge self, defend and star-level dictionaries, scale them by two multipliers and pass
 * the result to CalcEmployeeFightPower. Lookups find nothing until InitEmployeeModel or an Add
 * method has filled the list.
 */
using System.Collections.Generic;
using MelvaLio.Bll.MF;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace MelvaLio.Bll
{
	/// <summary>
	/// Every member is static, so there is one shared employee collection and no instance state to
	/// construct.
	/// </summary>
	public class PlayerEmployeeBll
	{
		/// <summary>
		/// The single store of employee models. It is only cleared, never reassigned, in this
		/// class, so it stays non-null and the null checks on it below never fire.
		/// </summary>
		private static List<PlayerEmployeeModel> playerEmployeeList = new List<PlayerEmployeeModel>();

		/// <summary>
		/// Replaces the store with the server's array: builds one model per SFSObject and keeps
		/// only the first entry for each playerEmployeeId. For example, an array holding id 7 twice
		/// yields one model built from the earlier element. An empty array leaves the store empty.
		/// </summary>
		public static void InitEmployeeModel(ISFSArray arr)
		{
			PlayerEmployeeModel newModel = null;
			// Clearing before the loop makes this a full reload rather than a merge, so calling it
			// twice with the same data does not double the list.
			playerEmployeeList.Clear();
			for (int i = 0; i < arr.Size(); i++)
			{
				newModel = new PlayerEmployeeModel(arr.GetSFSObject(i));
				// Each element is checked by a linear scan over what has been added so far, and
				// later duplicates are dropped without notice.
				PlayerEmployeeModel aimModel = playerEmployeeList.Find(emp => emp.playerEmployeeId == newModel.playerEmployeeId);
				if (aimModel == null)
				{
					playerEmployeeList.Add(newModel);
				}
			}
		}

		/// <summary>
		/// Returns the order index encoded in the highest playerEmployeeId held for this employee
		/// type, or 0 when none is held. The Add methods build the new id with this index + 1, so
		/// each new copy takes the next index.
		/// </summary>
		private static int GetPlayerHaveSameEmployeeMaxOrderIndex(int employeeId)
		{
			List<PlayerEmployeeModel> playerEmpList = GetPlayerEmployeeByEmpId(employeeId);
			// FindAll gives an empty list rather than null, so the Count test is the one that
			// applies. The first copy of a type gets 0 here and therefore 1 in its new id.
			if (playerEmpList == null || playerEmpList.Count == 0)
			{
				return 0;
			}
			long maxPlayerEmployId = 0;
			foreach (PlayerEmployeeModel empModel in playerEmpList)
			{
				if (maxPlayerEmployId < empModel.playerEmployeeId)
				{
					maxPlayerEmployId = empModel.playerEmployeeId;
				}
			}
			// The index is decoded from the single largest id together with the player id and type
			// id, so the result is that copy's index, not a count of the copies held.
			return MaterialsIdConvertUtils.GetPlayerEmployNumIndex(maxPlayerEmployId,
				NetResponseHandler.GetPlayerId, employeeId);
		}

		/// <summary>
		/// Copies these eight fields into a fresh model so the one-key simulation can change level
		/// and experience without touching the stored employee. Anything else on the model is left
		/// as the parameterless constructor sets it.
		/// </summary>
		private static PlayerEmployeeModel ClonePlayerEmployeeModel(PlayerEmployeeModel playerEmp)
		{
			return new PlayerEmployeeModel
			{
				playerEmployeeId = playerEmp.playerEmployeeId,
				PlayerId = playerEmp.PlayerId,
				EmployId = playerEmp.EmployId,
				CurrentStarLevel = playerEmp.CurrentStarLevel,
				CurrentLevel = playerEmp.CurrentLevel,
				GetTime = playerEmp.GetTime,
				ExpValue = playerEmp.ExpValue,
				FightCell = playerEmp.FightCell
			};
		}

		/// <summary>
		/// Single merge routine shared by the property builders below; how values under a shared
		/// key combine is decided by PlayerBuildIdUtils.
		/// </summary>
		private static void CombinePropDic(Dictionary<string, double> resultDic, Dictionary<string, double> combineDic)
		{
			PlayerBuildIdUtils.CombinePropDic(resultDic, combineDic);
		}

		/// <summary>
		/// Weighted sum of an employee's properties. Each property is multiplied by its weight from
		/// GamePropTypeBll when one exists, otherwise it is added at weight 1. Example: {atk 10, hp
		/// 100} with weights {atk 2, hp 0.5} gives 20 + 50 = 70. A positive total is rounded half
		/// up, so 70.4 gives 70 and 70.5 gives 71. A zero or negative total is returned unrounded.
		/// </summary>
		public static double CalcEmployeeFightPower(Dictionary<string, double> empAllPropDic)
		{
			double fPower = 0;
			if (empAllPropDic == null || empAllPropDic.Count == 0)
			{
				return fPower;
			}
			// With no weight table loaded, the result is 0 rather than the unweighted sum, so
			// every employee then shows 0 power.
			Dictionary<string, double> calPropValDic = GamePropTypeBll.Instance.GetGameCalcPropVal();
			if (calPropValDic == null || calPropValDic.Count == 0)
			{
				return fPower;
			}
			foreach (string propType in empAllPropDic.Keys)
			{
				if (calPropValDic.ContainsKey(propType))
				{
					fPower += empAllPropDic[propType] * calPropValDic[propType];
				}
				else
				{
					fPower += empAllPropDic[propType];
				}
			}
			if (fPower > 0)
			{
				// The cast truncates toward zero, which acts as rounding half up only because
				// fPower is positive here. The value is whole but is still returned as a double.
				return (int) (fPower + 0.5f);
			}
			return fPower;
		}

		/// <summary>
		/// Creates another copy of an employee type with an id built from the player id, the type
		/// and the next order index. Level and star come from the base property's initial values.
		/// Like the other Add methods, it changes only local state and sends nothing to the server.
		/// </summary>
		public static long AddNewEmployee(int employeeId)
		{
			int sameEmpOrderIndex = GetPlayerHaveSameEmployeeMaxOrderIndex(employeeId);
			long playerEmpId = MaterialsIdConvertUtils.BuildNewPlayerEmployeeId(NetResponseHandler.GetPlayerId, employeeId, sameEmpOrderIndex + 1);
			// Defend entries are created from the new id and type before the model exists or joins
			// the list. The shop and mail paths instead pass the finished model.
			PlayerDefendBll.AddDefendToNewEmployee(playerEmpId, employeeId);
			PlayerEmployeeModel playerEmployee = new PlayerEmployeeModel();
			playerEmployee.playerEmployeeId = playerEmpId;
			playerEmployee.EmployId = employeeId;
			playerEmployee.PlayerId = NetResponseHandler.GetPlayerId;
			EmployeePropModel employModel = playerEmployee.EmployeeBaseProp;
			playerEmployee.CurrentLevel = employModel.InitLevel;
			playerEmployee.CurrentStarLevel = employModel.InitStarLevel;
			// GetTime takes the device's local clock, not a server time.
			playerEmployee.GetTime = System.DateTime.Now;
			playerEmployeeList.Add(playerEmployee);
			return playerEmpId;
		}

		/// <summary>
		/// Adds a copy bought from the store. The store entry may override the initial level and
		/// star: 0 and StarLevelEnum.UnKnow mean no override and fall back to the base property.
		/// Example: BuyInitLevel 0 with a known BuyInitStarLevel gives the base InitLevel and the
		/// store's star.
		/// </summary>
		public static long AddBuyFromShopEmployee(EmployeeStoreModel storeEmp)
		{
			int employeeId = storeEmp.EmployeeId;
			int sameEmpOrderIndex = GetPlayerHaveSameEmployeeMaxOrderIndex(employeeId);
			long playerEmpId = MaterialsIdConvertUtils.BuildNewPlayerEmployeeId(NetResponseHandler.GetPlayerId, employeeId, sameEmpOrderIndex + 1);
			PlayerEmployeeModel playerEmployee = new PlayerEmployeeModel();
			playerEmployee.playerEmployeeId = playerEmpId;
			playerEmployee.EmployId = employeeId;
			playerEmployee.PlayerId = NetResponseHandler.GetPlayerId;
			int initLevel = storeEmp.BuyInitLevel;
			StarLevelEnum initStarLevel = storeEmp.BuyInitStarLevel;
			EmployeePropModel employModel = playerEmployee.EmployeeBaseProp;
			if (initLevel == 0)
			{
				initLevel = employModel.InitLevel;
			}
			if (initStarLevel == StarLevelEnum.UnKnow)
			{
				initStarLevel = employModel.InitStarLevel;
			}
			playerEmployee.CurrentLevel = initLevel;
			playerEmployee.CurrentStarLevel = initStarLevel;
			playerEmployee.GetTime = System.DateTime.Now;
			// Defend components are added at initial level 0 only after id, level and star are
			// set, so PlayerDefendBll receives the complete model.
			PlayerDefendBll.AddDefendToBuyInShopOrMailEmployee(playerEmployee, 0);
			playerEmployeeList.Add(playerEmployee);
			return playerEmpId;
		}

		/// <summary>
		/// Same flow as the shop path, but all three initial values come from the caller. A level
		/// of 0 and an UnKnow star fall back to the base values. empDefendComponentInitLevel goes
		/// to PlayerDefendBll with no fallback. Returns the new id so the caller can refer to the
		/// copy.
		/// </summary>
		public static long AddMailContainerEmployeeToEmployeeStoreHouse(int employeeId, int empInitLevel, StarLevelEnum empInitStarLevel, int empDefendComponentInitLevel)
		{
			int sameEmpOrderIndex = GetPlayerHaveSameEmployeeMaxOrderIndex(employeeId);
			long playerEmpId = MaterialsIdConvertUtils.BuildNewPlayerEmployeeId(NetResponseHandler.GetPlayerId, employeeId, sameEmpOrderIndex + 1);
			PlayerEmployeeModel playerEmployee = new PlayerEmployeeModel();
			playerEmployee.playerEmployeeId = playerEmpId;
			playerEmployee.EmployId = employeeId;
			playerEmployee.PlayerId = NetResponseHandler.GetPlayerId;
			EmployeePropModel employModel = playerEmployee.EmployeeBaseProp;
			if (empInitLevel == 0)
			{
				empInitLevel = employModel.InitLevel;
			}
			if (empInitStarLevel == StarLevelEnum.UnKnow)
			{
				empInitStarLevel = employModel.InitStarLevel;
			}
			playerEmployee.CurrentLevel = empInitLevel;
			playerEmployee.CurrentStarLevel = empInitStarLevel;
			playerEmployee.GetTime = System.DateTime.Now;
			PlayerDefendBll.AddDefendToBuyInShopOrMailEmployee(playerEmployee, empDefendComponentInitLevel);
			playerEmployeeList.Add(playerEmployee);
			return playerEmpId;
		}

		/// <summary>
		/// True when at least one copy of this employee type is held. FindAll never yields null, so
		/// the result depends only on whether its count is positive.
		/// </summary>
		public static bool PlayerHaveEmpoyee(int employeeId)
		{
			if (playerEmployeeList == null || playerEmployeeList.Count == 0)
			{
				return false;
			}
			List<PlayerEmployeeModel> malist = playerEmployeeList.FindAll(model => model.EmployId == employeeId);
			if (malist == null)
			{
				return false;
			}
			return malist.Count > 0;
		}

		/// <summary>
		/// Returns the live store, not a copy. Adding or removing through it changes what every
		/// other method here reads.
		/// </summary>
		public static List<PlayerEmployeeModel> GetAllPlayerEmployee()
		{
			return playerEmployeeList;
		}

		/// <summary>
		/// Linear search by playerEmployeeId that returns null when nothing matches. Callers below
		/// turn that null into error code 11003 or into a null or zero result.
		/// </summary>
		public static PlayerEmployeeModel GetPlayerEmployeeInfo(long playerEmployeeId)
		{
			if (playerEmployeeList == null || playerEmployeeList.Count == 0)
			{
				return null;
			}
			return playerEmployeeList.Find(model => model.playerEmployeeId == playerEmployeeId);
		}

		/// <summary>
		/// Returns null when either the employee or that defend type is missing, so callers need
		/// not test ContainsKey themselves.
		/// </summary>
		public static PlayerDefendModel GetPlayerEmployeeDefendInfo(long playerEmployeeId, DefendTypeEnum defendType)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			if (!employeeModel.EmployeeDefendDic.ContainsKey(defendType))
			{
				return null;
			}
			return employeeModel.EmployeeDefendDic[defendType];
		}

		/// <summary>
		/// Always returns a list, which is empty when no copy of this type is held.
		/// </summary>
		public static List<PlayerEmployeeModel> GetPlayerEmployeeByEmpId(int employeeId)
		{
			List<PlayerEmployeeModel> empModelList = playerEmployeeList.FindAll(model => model.EmployId == employeeId);
			return empModelList;
		}

		/// <summary>
		/// Values a defend item of this type would give at the given level, using the stored item's
		/// Grade. Returns an empty dictionary when the employee or defend type is missing. Whatever
		/// DefendLevelPropBll returns, including null, is passed through.
		/// </summary>
		public static Dictionary<string, double> GetPlayerEmployeeLevelPropVal(long playerEmployeeId, DefendTypeEnum defendId, int level)
		{
			Dictionary<string, double> levelAttDic = new Dictionary<string, double>();
			PlayerDefendModel defendModel = GetPlayerEmployeeDefendInfo(playerEmployeeId, defendId);
			if (defendModel == null)
			{
				return levelAttDic;
			}
			levelAttDic = DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(level, defendId, defendModel.Grade);
			return levelAttDic;
		}

		/// <summary>
		/// Lists the other copies of the same type that sit exactly at the star the next star row
		/// requires. CheckPlayerHaveEmployeeIsEnoughToUpgradeStarLevel also counts copies above
		/// that star. The list is empty when there is no next row or no copy matches.
		/// </summary>
		public static List<PlayerEmployeeModel> GetUpgradeEmployeeStarLevelUseEmployeeList(PlayerEmployeeModel playerEmployee)
		{
			List<PlayerEmployeeModel> useEmployeeList = new List<PlayerEmployeeModel>();
			// CurrentStarLevel + 1 is enum arithmetic selecting the next star's row, which holds
			// the star and count that consumed copies must meet.
			EmployeeLevelMapStarModel starModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel + 1);
			if (starModel == null)
			{
				return useEmployeeList;
			}
			useEmployeeList = playerEmployeeList.FindAll(model => model.EmployId == playerEmployee.EmployId && model.playerEmployeeId != playerEmployee.playerEmployeeId && (int)model.CurrentStarLevel == starModel.EmployeeStarLevel);
			return useEmployeeList;
		}

		/// <summary>
		/// Resolves the weapon the base data names as this type's default, or null when the
		/// employee is not held.
		/// </summary>
		public static WeaponBaseInfoModel GetDefaultWeaponBaseInfo(long playerEmployeeId)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			return MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(employeeModel.EmployeeBaseProp.DefaultWeapon);
		}

		/// <summary>
		/// Removes an employee locally and returns false for an unknown id. Any weapon it holds is
		/// released first by resetting user type, user id and on-hand state, so that weapon no
		/// longer refers to the removed id. Nothing is sent here; the callers send their own
		/// requests.
		/// </summary>
		public static bool DeleteEmployeeByPlayerEmployeeId(long playerEmployeeId)
		{
			PlayerEmployeeModel employeeModel = playerEmployeeList.Find(model => model.playerEmployeeId == playerEmployeeId);
			if (employeeModel == null)
			{
				return false;
			}
			PlayerWeaponModel useWeapon = PlayerWeaponBll.GetEmployeeUseWeapon(playerEmployeeId);
			if (useWeapon != null)
			{
				useWeapon.UserType = RoleTypeEnum.UnKnow;
				useWeapon.UserId = 0;
				useWeapon.OnhandType = WeaponOnHandTypeEnum.UnUse;
			}
			playerEmployeeList.Remove(employeeModel);
			return true;
		}

		/// <summary>
		/// Checks run in order: the employee must exist, must not be in a fight cell, and its type
		/// must have a sale price row. Any failure returns before state changes. On success the
		/// price is credited, the employee is removed and the sale request is sent.
		/// </summary>
		public static ResultActionModel SalePlayerEmployee(long playerEmployeeId)
		{
			ResultActionModel r = new ResultActionModel();
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11003;
				return r;
			}
			if (employeeModel.FightCell > 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11008;
				return r;
			}
			MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(
				MaterialsTypeEnum.Employee, employeeModel.EmployId, PriceTypeEnum.Sale);
			if (priceModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 24006;
				return r;
			}
			// The price is credited locally before deletion and before the request, so the new
			// balance is visible once this returns success.
			PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price);
			DeleteEmployeeByPlayerEmployeeId(playerEmployeeId);
			// 发送服务端
			NetMessageHandle.Instance.RequestSalePlayerItem(playerEmployeeId, MaterialsTypeEnum.Employee, 1);
			r.IsSuccess = true;
			return r;
		}

		/// <summary>
		/// Experience required at the current level for the type's grade. Returns 0 when the
		/// employee or table row is missing, so 0 covers both that case and a real zero
		/// requirement.
		/// </summary>
		public static int GetEmployeeLevelNeeExpVal(long playerEmployeeId)
		{
			int v = 0;
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return v;
			}
			EmployExpValModel expValModel = EmployExpValBll.Instance.GetEmployExpValModel(employeeModel.CurrentLevel, employeeModel.EmployeeBaseProp.Grade);
			if (expValModel == null)
			{
				return v;
			}
			v = expValModel.ExpVal;
			return v;
		}

		/// <summary>
		/// Gate for both manual and one-key levelling, where the first failing rule sets the error
		/// code. The employee must exist, be below the type's LevelLimit and below the player's
		/// UserLevel, and have a star cap with an experience row. It must not already be full at
		/// that cap.
		/// </summary>
		public static ResultActionModel CheckEmployeeCanUpgradeLevel(long playerEmployeeId)
		{
			ResultActionModel r = new ResultActionModel();
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11003;
				return r;
			}
			if (employeeModel.CurrentLevel >= employeeModel.EmployeeBaseProp.LevelLimit)
			{
				// 已经达到顶级
				r.IsSuccess = false;
				r.ErrorCode = 11009;
				return r;
			}
			// The employee may not reach the player's own level; being equal also fails.
			if (employeeModel.CurrentLevel >= PlayerGameDataInfoBll.GetPlayerInfo().UserLevel)
			{
				// 大于玩家等级
				r.IsSuccess = false;
				r.ErrorCode = 11010;
				return r;
			}
			// The current star maps to the highest level allowed at that star, and a result of 0
			// is treated as a missing table row.
			int starLevelMapMaxLevel = EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(employeeModel.CurrentStarLevel);
			if (starLevelMapMaxLevel == 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 10014;
				return r;
			}
			EmployExpValModel expValModel = EmployExpValBll.Instance.GetEmployExpValModel(starLevelMapMaxLevel, employeeModel.EmployeeBaseProp.Grade);
			int maxExpVal = 0;
			if (expValModel != null)
			{
				maxExpVal = expValModel.ExpVal;
			}
			else
			{
				r.IsSuccess = false;
				r.ErrorCode = 10017;
				return r;
			}
			// At the cap, one point below the requirement counts as full. Example: a cap of level
			// 30 needing 500 experience blocks an employee at level 30 with 499 experience. With
			// 498 experience it passes.
			if (employeeModel.CurrentLevel == starLevelMapMaxLevel && employeeModel.ExpValue == maxExpVal - 1)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11011;
				return r;
			}
			// A level above the cap is blocked with the same code as the full-at-cap case.
			if (employeeModel.CurrentLevel > starLevelMapMaxLevel)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11011;
				return r;
			}
			r.IsSuccess = true;
			return r;
		}

		/// <summary>
		/// Applies experience cards to one employee. The order is: gate check, then totalling the
		/// cards, which also verifies the player owns them. EmployExpValBll then gives the reached
		/// level and leftover experience within the player and star caps. Resources are charged
		/// only if the level rises. Changes happen only after every check has passed.
		/// </summary>
		public static ResultActionDataModel<UpgradeResultModel> UpgradeEmployeeLevel(
			long playerEmployeeId, Dictionary<int, int> useEmployExpCardDic)
		{
			ResultActionDataModel<UpgradeResultModel> r = new ResultActionDataModel<UpgradeResultModel>();
			ResultActionModel a = CheckEmployeeCanUpgradeLevel(playerEmployeeId);
			if (!a.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = a.ErrorCode;
				return r;
			}
			// Cannot be null here, since the gate check already failed for a missing employee.
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			// 星级上限值
			int starLevelMapMaxLevel = EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(employeeModel.CurrentStarLevel);
			ResultActionDataModel<int> expCardTotalsExpValResultModel = GetExpCardTotalsExpVal(useEmployExpCardDic);
			if (!expCardTotalsExpValResultModel.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = expCardTotalsExpValResultModel.ErrorCode;
				return r;
			}
			// 计算出能升级到的等级和升级后经验值
			ResultActionDataModel<Dictionary<int, int>> levelExpResultModel =
				EmployExpValBll.Instance.GetEmployUpgradeLevelByExpVal(employeeModel.CurrentLevel, 
					employeeModel.ExpValue, expCardTotalsExpValResultModel.ResultData, PlayerGameDataInfoBll.GetPlayerInfo().UserLevel, starLevelMapMaxLevel, employeeModel.EmployeeBaseProp.Grade);
			if (!levelExpResultModel.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = levelExpResultModel.ErrorCode;
				return r;
			}
			// 判断玩家金钱是否足够
			int oldLevel = employeeModel.CurrentLevel;
			int toLevel = 0;
			int expVal = 0;
			// Only the first entry of ResultData is read, as target level and leftover experience;
			// any further entries are ignored.
			foreach (int item in levelExpResultModel.ResultData.Keys)
			{
				toLevel = item;
				expVal = levelExpResultModel.ResultData[item];
				break;
			}
			EmployExpValModel upgradeResourceCostModel = null;
			// Experience that stays within the current level costs no resource, so the cost model
			// stays null and the removal below is skipped. Going from level 10 to 12 charges the
			// amount EmployExpValBll gives for that span.
			if (toLevel > oldLevel)
			{
				upgradeResourceCostModel = EmployExpValBll.Instance.GetEmployeeCurLevelToUpgradeLevelResourceCost(employeeModel.EmployeeBaseProp.Grade, oldLevel, toLevel);
				if (upgradeResourceCostModel == null)
				{
					r.IsSuccess = false;
					r.ErrorCode = 10017;
					return r;
				}
				ResultActionModel checkPlayerResourceModel = PlayerResourceBll.CheckPlayerResourceIsEnough(upgradeResourceCostModel.ResourceType, upgradeResourceCostModel.ResourceNum);
				if (!checkPlayerResourceModel.IsSuccess)
				{
					r.IsSuccess = false;
					r.ErrorCode = checkPlayerResourceModel.ErrorCode;
					return r;
				}
			}
			// Built from the saved oldLevel so the result still reports the old level after the
			// model is overwritten next.
			UpgradeResultModel upgradeResult = new UpgradeResultModel(oldLevel, toLevel);

			// No check follows this point, so the model, cards, resources and request are all
			// updated in one run.
			employeeModel.CurrentLevel = toLevel;
			employeeModel.ExpValue = expVal;
			// 扣卡片或资金
			foreach (int key in useEmployExpCardDic.Keys)
			{
				PlayerConsumeBll.DeductPlayerConsumeNum(key, useEmployExpCardDic[key]);
			}
			if (upgradeResourceCostModel != null)
			{
				PlayerResourceBll.RemovePlayerResource(upgradeResourceCostModel.ResourceType, upgradeResourceCostModel.ResourceNum);
			}
			// 发送升级协议
			NetMessageHandle.Instance.RequestPlayerEmployUpgrade(playerEmployeeId, useEmployExpCardDic);
			
			r.IsSuccess = true;
			r.ResultData = upgradeResult;
			return r;
		}

		/// <summary>
		/// Fails on a null or empty card map. It then checks each card id and count against the
		/// player's stock and stops at the first shortfall.
		/// </summary>
		public static ResultActionDataModel<int> GetExpCardTotalsExpVal(
			Dictionary<int, int> useEmployExpCardDic)
		{
			ResultActionDataModel<int> r = new ResultActionDataModel<int>();
			if (useEmployExpCardDic == null || useEmployExpCardDic.Count == 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11012;
				return r;
			}
			ResultActionModel a = null;
			foreach (int key in useEmployExpCardDic.Keys)
			{
				a = PlayerConsumeBll.CheckPlayerConsumeIsEnough(key, useEmployExpCardDic[key]);
				if (!a.IsSuccess)
				{
					r.IsSuccess = false;
					r.ErrorCode = a.ErrorCode;
					return r;
				}
			}
			// Totals experience only after every entry has passed the stock check.
			return PlayerConsumeBll.GetExpCardExpVal(useEmployExpCardDic);
		}

		/// <summary>
		/// Returns EmployExpValBll's ExpTotal lookup for the span from the current level to
		/// upgradeToLevel at the type's grade, or 0 when the employee is missing.
		/// </summary>
		public static int GetEmployeeUpgradeLevelReourceCost(long playerEmployeeId, int upgradeToLevel)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return 0;
			}
			return EmployExpValBll.Instance.GetGetEmployeeCurLevelToUpgradeLevelExpTotal(employeeModel.EmployeeBaseProp.Grade,
				employeeModel.CurrentLevel, upgradeToLevel);
		}

		/// <summary>
		/// Previews the level a given amount of experience would reach, with the same player and
		/// star caps as UpgradeEmployeeLevel, but changes nothing. Returns 0 on failure. The model
		/// is dereferenced without a null check.
		/// </summary>
		public static int GetEmployeeCanUpgradeLevel(PlayerEmployeeModel employeeModel, int expVal)
		{
			int starLevelMapMaxLevel = EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(employeeModel.CurrentStarLevel);
			// 计算出能升级到的等级和升级后经验值
			ResultActionDataModel<Dictionary<int, int>> levelExpResultModel =
				EmployExpValBll.Instance.GetEmployUpgradeLevelByExpVal(employeeModel.CurrentLevel, 
					employeeModel.ExpValue, expVal, PlayerGameDataInfoBll.GetPlayerInfo().UserLevel, starLevelMapMaxLevel, employeeModel.EmployeeBaseProp.Grade);
			int upgradeLevel = 0;
			if (!levelExpResultModel.IsSuccess)
			{
				return upgradeLevel;
			}
			foreach (int item in levelExpResultModel.ResultData.Keys)
			{
				upgradeLevel = item;
				break;
			}
			return upgradeLevel;
		}

		/// <summary>
		/// 检查员工等级是否刚好升级到需要升同类员工的星级
		/// </summary>
		/// <returns></returns>
		public static ResultActionModel CheckEmployeeLevelIsRightToUpgradeStarLevel(PlayerEmployeeModel playerEmployee)
		{
			ResultActionModel a = new ResultActionModel();
			// A star step fails first when the star is at or above the type's StarLevelLimit.
			if (playerEmployee.CurrentStarLevel >= playerEmployee.EmployeeBaseProp.StarLevelLimit)
			{
				// 已经达到员工星级上限
				a.IsSuccess = false;
				a.ErrorCode = 11016;
				return a;
			}
			EmployeeLevelMapStarModel employStarModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel);
			if (employStarModel == null)
			{
				a.IsSuccess = false;
				a.ErrorCode = 10016;
				return a;
			}
			// The step is allowed at only one level, one above the current star row's Level.
			// Example: with Level 30, only level 31 passes; 30 or 32 fails with 11017.
			if (playerEmployee.CurrentLevel == employStarModel.Level + 1)
			{
				a.IsSuccess = true;
				return a;
			}
			a.IsSuccess = false;
			a.ErrorCode = 11017;
			return a;
		}

		/// <summary>
		/// Reads the next star row's resource id and amount and checks the player's stock, without
		/// charging anything.
		/// </summary>
		public static ResultActionModel CheckPlayerResourceIsEnoughToUpgradeEmpStarLevel(PlayerEmployeeModel playerEmployee)
		{
			ResultActionModel a = new ResultActionModel();
			EmployeeLevelMapStarModel employStarModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel + 1);
			if (employStarModel == null)
			{
				a.IsSuccess = false;
				a.ErrorCode = 10016;
				return a;
			}
			ResultActionModel b = PlayerResourceBll.CheckPlayerResourceIsEnough(employStarModel.NeedResourceId, employStarModel.NeedResourceNum);
			if (!b.IsSuccess)
			{
				a.IsSuccess = false;
				a.ErrorCode = b.ErrorCode;
				return a;
			}
			a.IsSuccess = true;
			return a;
		}

		/// <summary>
		/// Passes only when at least EmployeeCount other copies of the same type sit at or above
		/// the next row's required star.
		/// </summary>
		public static ResultActionModel CheckPlayerHaveEmployeeIsEnoughToUpgradeStarLevel(PlayerEmployeeModel playerEmployee)
		{
			ResultActionModel a = new ResultActionModel();
			EmployeeLevelMapStarModel starModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel + 1);
			if (starModel == null)
			{
				a.IsSuccess = false;
				a.ErrorCode = 10016;
				return a;
			}
			// Example: a row needing 2 copies at star 3 passes with copies at stars 3 and 4, while
			// GetUpgradeEmployeeStarLevelUseEmployeeList would list only the star-3 copy.
			List<PlayerEmployeeModel> employList = playerEmployeeList.FindAll(model => model.EmployId == playerEmployee.EmployId && model.playerEmployeeId != playerEmployee.playerEmployeeId && (int)model.CurrentStarLevel >= starModel.EmployeeStarLevel);
			if (employList == null || employList.Count == 0 || employList.Count < starModel.EmployeeCount)
			{
				a.IsSuccess = false;
				a.ErrorCode = 11013;
				return a;
			}
			a.IsSuccess = true;
			return a;
		}

		/// <summary>
		/// Returns the next star's row, or null past the end of the table; callers read the
		/// required copies and resource from it.
		/// </summary>
		public static EmployeeLevelMapStarModel GetEmployeeUpgradeStarLevelCost(PlayerEmployeeModel playerEmployee)
		{
			EmployeeLevelMapStarModel starModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel + 1);
			return starModel;
		}

		/// <summary>
		/// 检查用于员工所选员工是否正确
		/// </summary>
		/// <param name="playerEmployee"></param>
		/// <param name="usePlayerEmployId"></param>
		/// <returns></returns>
		public static ResultActionDataModel<List<PlayerEmployeeModel>> CheckUseEmployeeIsRight(PlayerEmployeeModel playerEmployee, List<long> usePlayerEmployId)
		{
			// Validates the caller's chosen copies against the next star row and returns their
			// models in the order given.
			ResultActionDataModel<List<PlayerEmployeeModel>> r = new ResultActionDataModel<List<PlayerEmployeeModel>>();
			EmployeeLevelMapStarModel starModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel + 1);
			if (starModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 10016;
				return r;
			}
			PlayerEmployeeModel useEmployeeModel = null;
			List<PlayerEmployeeModel> employList = new List<PlayerEmployeeModel>();
			// Each id must exist, must differ from the upgraded employee, must share its type and
			// must be at or above the required star. The first bad id ends the check. Repeated ids
			// are not filtered, so a repeated id adds its model again toward EmployeeCount.
			foreach (long playerEmpId in usePlayerEmployId)
			{
				useEmployeeModel = GetPlayerEmployeeInfo(playerEmpId);
				if (useEmployeeModel == null)
				{
					r.IsSuccess = false;
					r.ErrorCode = 11003;
					return r;
				}
				if (useEmployeeModel.playerEmployeeId == playerEmployee.playerEmployeeId)
				{
					r.IsSuccess = false;
					r.ErrorCode = 11015;
					return r;
				}
				// Type is compared through each base property's EmployeeId rather than the models'
				// EmployId fields.
				if (useEmployeeModel.EmployeeBaseProp.EmployeeId !=
					playerEmployee.EmployeeBaseProp.EmployeeId)
				{
					r.IsSuccess = false;
					r.ErrorCode = 11025;
					return r;
				}
				if ((int)useEmployeeModel.CurrentStarLevel < starModel.EmployeeStarLevel)
				{
					r.IsSuccess = false;
					r.ErrorCode = 11014;
					return r;
				}
				employList.Add(useEmployeeModel);
			}
			// More ids than EmployeeCount pass this test; the star upgrade consumes only the first
			// EmployeeCount of them.
			if (employList.Count < starModel.EmployeeCount)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11013;
				return r;
			}
			r.IsSuccess = true;
			r.ResultData = employList;
			return r;
		}

		/// <summary>
		/// Runs the level, resource and chosen-copy checks in that order, and on success returns
		/// the chosen models from the last check. CheckPlayerHaveEmployeeIsEnoughToUpgradeStarLevel
		/// is not part of this chain.
		/// </summary>
		public static ResultActionDataModel<List<PlayerEmployeeModel>> CheckEmployeeCanUpgradeStarLevel(
			PlayerEmployeeModel upgradeEmp, List<long> usePlayerEmployId)
		{
			ResultActionDataModel<List<PlayerEmployeeModel>> r = new ResultActionDataModel<List<PlayerEmployeeModel>>();
			ResultActionModel a = CheckEmployeeLevelIsRightToUpgradeStarLevel(upgradeEmp);
			if (!a.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = a.ErrorCode;
				return r;
			}
			a = CheckPlayerResourceIsEnoughToUpgradeEmpStarLevel(upgradeEmp);
			if (!a.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = a.ErrorCode;
				return r;
			}
			r = CheckUseEmployeeIsRight(upgradeEmp, usePlayerEmployId);
			return r;
		}

		/// <summary>
		/// Raises the star by one and consumes the chosen copies. Part of their experience is
		/// refunded as cards, the star resource is charged, and one request naming the consumed ids
		/// is sent.
		/// </summary>
		public static ResultActionModel UpgradeEmployeeStarLevel(long playerEmployeeId, List<long> usePlayerEmployId)
		{
			ResultActionModel r = new ResultActionModel();
			PlayerEmployeeModel playerEmployee = GetPlayerEmployeeInfo(playerEmployeeId);
			if (playerEmployee == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11003;
				return r;
			}
			ResultActionDataModel<List<PlayerEmployeeModel>> a = CheckEmployeeCanUpgradeStarLevel(playerEmployee, usePlayerEmployId);
			if (!a.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = a.ErrorCode;
				return r;
			}
			// 升星
			playerEmployee.CurrentStarLevel = playerEmployee.CurrentStarLevel + 1;
			// The star is already raised, so this lookup at the new CurrentStarLevel returns the
			// same row the checks read as CurrentStarLevel + 1.
			EmployeeLevelMapStarModel employStarModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployee.CurrentStarLevel);
			List<long> usePlayerEmpIdList = new List<long>();
			int totalUseEmployExpVal = 0;
			foreach (PlayerEmployeeModel employeeModel in a.ResultData)
			{
				// Stops after EmployeeCount copies, leaving any extra chosen ids in place. Each
				// copy's experience is added before deletion, and deletion also releases any
				// weapon the copy held.
				if (usePlayerEmpIdList.Count >= employStarModel.EmployeeCount)
				{
					break;
				}
				usePlayerEmpIdList.Add(employeeModel.playerEmployeeId);
				totalUseEmployExpVal += employeeModel.ExpValue;
				DeleteEmployeeByPlayerEmployeeId(employeeModel.playerEmployeeId);
			}
			// The summed experience is scaled by a config factor and truncated. Example: copies
			// with 120 and 80 experience and a factor of 0.5 give (int)(200 * 0.5) = 100.
			// ConsumeBll turns that into employee-upgrade cards that are added to the player.
			totalUseEmployExpVal =
				(int) (totalUseEmployExpVal * MelvaLio.Base.Utils.Singleton<SystemConfigBll>.Instance.EMPLOY_STAR_UPGRADE_EMPLOY_EXP_BASE);
			Dictionary<int, int> cardExpMap = ConsumeBll.Instance.ConvertExpValToExpCar(totalUseEmployExpVal,
				ConsumeTypeEnum.Employee_Upgrade);
			foreach (int consumeId in cardExpMap.Keys)
			{
				PlayerConsumeBll.AddPlayerConsume(consumeId, cardExpMap[consumeId]);
			}
			// Removed without a new check, relying on
			// CheckPlayerResourceIsEnoughToUpgradeEmpStarLevel, which ran earlier in this call.
			PlayerResourceBll.RemovePlayerResource(employStarModel.NeedResourceId, employStarModel.NeedResourceNum);
			NetMessageHandle.Instance.RequestPlayerEmployStarUpgrade(playerEmployeeId, usePlayerEmpIdList);
			r.IsSuccess = true;
			return r;
		}

		/// <summary>
		/// A FightCell of 0 means not deployed; positive values are cell numbers.
		/// </summary>
		public static List<PlayerEmployeeModel> GetAllNotInFightCellEmployee()
		{
			return playerEmployeeList.FindAll(model => model.FightCell == 0);
		}

		public static List<PlayerEmployeeModel> GetAllInfightCellemployee()
		{
			return playerEmployeeList.FindAll(model => model.FightCell > 0);
		}

		/// <summary>
		/// Returns the first employee in that cell, or null. Passing 0 returns the first undeployed
		/// employee.
		/// </summary>
		public static PlayerEmployeeModel GetEmployeeInfoByFightCellNum(int fightCellNum)
		{
			return playerEmployeeList.Find(model => model.FightCell == fightCellNum);
		}

		/// <summary>
		/// Deploys an undeployed employee into a cell. The cell number may not exceed the unlocked
		/// count, and no copy of the same type may already be deployed. Example: with 3 cells
		/// unlocked, cell 4 fails with 11019. If cell 2 is held by another type, that employee is
		/// displaced.
		/// </summary>
		public static ResultActionModel EmployeeGetInFightCell(long playerEmployeeId, int fightCellNum)
		{
			ResultActionModel r = new ResultActionModel();
			PlayerEmployeeModel targetEmployeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (targetEmployeeModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11003;
				return r;
			}
			// An employee already in a cell is refused here and must first leave through
			// EmployeeOutFightCell.
			if (targetEmployeeModel.FightCell > 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11018;
				return r;
			}
			if (PlayerGameDataInfoBll.GetCurrentUnlckEmployeeFightCell() < fightCellNum)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11019;
				return r;
			}
			// 判断玩家是不是有相同类型的员工上阵
			List<PlayerEmployeeModel> inFightEmployeeList = GetAllInfightCellemployee();
			if (inFightEmployeeList != null && inFightEmployeeList.Count > 0)
			{
				foreach (PlayerEmployeeModel empModel in inFightEmployeeList)
				{
					if (empModel.EmployId == targetEmployeeModel.EmployId)
					{
						r.IsSuccess = false;
						r.ErrorCode = 11021;
						return r;
					}
				}
			}
			// The occupant is displaced with its weapon released the same way deletion does it.
			// Only the target's request is sent, with none for the displaced employee.
			PlayerEmployeeModel fightCellEmployeeModel = GetEmployeeInfoByFightCellNum(fightCellNum);
			if (fightCellEmployeeModel != null)
			{
				PlayerWeaponModel useWeapon = PlayerWeaponBll.GetEmployeeUseWeapon(fightCellEmployeeModel.playerEmployeeId);
				if (useWeapon != null)
				{
					useWeapon.UserType = RoleTypeEnum.UnKnow;
					useWeapon.UserId = 0;
					useWeapon.OnhandType = WeaponOnHandTypeEnum.UnUse;
				}
				fightCellEmployeeModel.FightCell = 0;
			}
			targetEmployeeModel.FightCell = fightCellNum;
			// 发协议
			NetMessageHandle.Instance.RequestPlayerEmployInFightCell(playerEmployeeId, fightCellNum);
			r.IsSuccess = true;
			return r;
		}

		/// <summary>
		/// Leaving while not deployed counts as success and sends nothing. Otherwise the weapon is
		/// released, the cell cleared and the request sent.
		/// </summary>
		public static ResultActionModel EmployeeOutFightCell(long playerEmployeeId)
		{
			ResultActionModel r = new ResultActionModel();
			PlayerEmployeeModel targetEmployeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (targetEmployeeModel == null)
			{
				r.IsSuccess = false;
				r.ErrorCode = 11003;
				return r;
			}
			if (targetEmployeeModel.FightCell == 0)
			{
				// 没有出战
				r.IsSuccess = true;
				return r;
			}
			PlayerWeaponModel useWeapon = PlayerWeaponBll.GetEmployeeUseWeapon(playerEmployeeId);
			if (useWeapon != null)
			{
				useWeapon.UserType = RoleTypeEnum.UnKnow;
				useWeapon.UserId = 0;
				useWeapon.OnhandType = WeaponOnHandTypeEnum.UnUse;
			}
			targetEmployeeModel.FightCell = 0;
			// 发协议
			NetMessageHandle.Instance.RequestPlayerEmployOutFightCell(playerEmployeeId);
			r.IsSuccess = true;
			return r;
		}

		/// <summary>
		/// Turns a playerEmployeeId into its type id and defers to EmployeePropBll, returning null
		/// when the employee is missing.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeSelfPropByLevel(long playerEmployeeId, int level)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			return EmployeePropBll.Instance.GetEmployeeSelfPropByLevel(employeeModel.EmployId, level);
		}

		/// <summary>
		/// The defend type must exist on this employee, but the values come from the type table at
		/// defendLevel, not from the stored defend item.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeDefendPropByLevel(long playerEmployeeId, DefendTypeEnum defendType, int defendLevel)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			PlayerDefendModel defendModel = GetPlayerEmployeeDefendInfo(playerEmployeeId, defendType);
			if (defendModel == null)
			{
				return null;
			}
			return EmployeePropBll.Instance.GetEmployeeDefendPropByLevel(employeeModel.EmployId, defendType, defendLevel);
		}

		public static Dictionary<string, double> GetEmployeeStarLevelPropByStarLevel(long playerEmployeeId, StarLevelEnum starLevel)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			return EmployeePropBll.Instance.GetEmployeeStarLevelPropByStarLevel(employeeModel.EmployId, starLevel);
		}

		/// <summary>
		/// Full-level properties depend only on the employee type.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeFullLevelPropDic(long playerEmployeeId)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			return EmployeePropBll.Instance.GetEmployeeFullLevelPropDic(employeeModel.EmployId);
		}

		/// <summary>
		/// Properties as they would be at upgradeToLevel. It merges self properties at that level,
		/// each defend item at its stored level and grade, and the current star's properties. The
		/// total is then scaled by the star multiplier times the current star's colour multiplier.
		/// Example: a merged atk of 100 with multipliers 1.2 and 1.5 becomes 180.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeUpgradeLevelAfterPropDic(long playerEmployeeId, int upgradeToLevel)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			Dictionary<string, double> selfPropDic = GetEmployeeSelfPropByLevel(playerEmployeeId, upgradeToLevel);
			// 防具
			Dictionary<string, double> defendPropDic = new Dictionary<string, double>();
			Dictionary<DefendTypeEnum, PlayerDefendModel> playerDefendDic = employeeModel.EmployeeDefendDic;
			if (playerDefendDic != null && playerDefendDic.Count > 0)
			{
				Dictionary<string, double> defendProp = null;
				foreach (DefendTypeEnum defendType in playerDefendDic.Keys)
				{
					defendProp = DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(playerDefendDic[defendType].Level, 
						defendType, playerDefendDic[defendType].Grade);
					// Defend types with no table values are skipped rather than merged.
					if (defendProp == null || defendProp.Count == 0)
					{
						continue;
					}
					CombinePropDic(defendPropDic, defendProp);
				}
			}
			Dictionary<string, double> starLevelPropDic = GetEmployeeStarLevelPropByStarLevel(playerEmployeeId,
				employeeModel.CurrentStarLevel);
			Dictionary<string, double> allPropDic = new Dictionary<string, double>();
			// Merging into a fresh dictionary leaves the three source dictionaries unchanged.
			CombinePropDic(allPropDic, selfPropDic);
			CombinePropDic(allPropDic, defendPropDic);
			CombinePropDic(allPropDic, starLevelPropDic);
			// 乘以星级倍率 + 颜色等级倍率
			double starMulti = WEStarMultipBll.Instance.GetMultipByTypeGradeStar(1, "E", 0);
			double colorLevelMulti = mfweaponAscendMultipBll.Instance.GetEmployeeColorLevelMultip((int)employeeModel.CurrentStarLevel);
			double addMulti = starMulti * colorLevelMulti;
			Dictionary<string, double> resultDic = new Dictionary<string, double>();
			foreach (string propType in allPropDic.Keys)
			{
				// Add cannot collide, because allPropDic's keys are unique.
				resultDic.Add(propType, allPropDic[propType] * addMulti);
			}
			return resultDic;
		}

		/// <summary>
		/// Same build at the current level, but the chosen defend type is taken at upgradeToLevel.
		/// Returns null when the employee has no defend of that type.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeDefendUpgradeLevelAfterPropDic(long playerEmployeeId, DefendTypeEnum defendType, int upgradeToLevel)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			Dictionary<string, double> selfPropDic = GetEmployeeSelfPropByLevel(playerEmployeeId, employeeModel.CurrentLevel);
			Dictionary<DefendTypeEnum, PlayerDefendModel> playerDefendDic = employeeModel.EmployeeDefendDic;
			if (playerDefendDic == null || playerDefendDic.Count == 0)
			{
				return null;
			}
			if (!playerDefendDic.ContainsKey(defendType))
			{
				return null;
			}
			Dictionary<string, double> defendPropDic = new Dictionary<string, double>();
			Dictionary<string, double> defendProp = null;
			foreach (DefendTypeEnum item in playerDefendDic.Keys)
			{
				// Other defend items use their stored DefendLevelPropDic instead of a table
				// lookup.
				if (item == defendType)
				{
					// 升级后的等级
					defendProp = DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(upgradeToLevel,
						item, playerDefendDic[item].Grade);
				}
				else
				{
					defendProp = playerDefendDic[item].DefendLevelPropDic;
				}
				CombinePropDic(defendPropDic, defendProp);
			}
			Dictionary<string, double> starLevelPropDic = GetEmployeeStarLevelPropByStarLevel(playerEmployeeId,
				employeeModel.CurrentStarLevel);
			Dictionary<string, double> allPropDic = new Dictionary<string, double>();
			CombinePropDic(allPropDic, selfPropDic);
			CombinePropDic(allPropDic, defendPropDic);
			CombinePropDic(allPropDic, starLevelPropDic);
			// 乘以星级倍率 + 颜色等级倍率
			double starMulti = WEStarMultipBll.Instance.GetMultipByTypeGradeStar(1, "E", 0);
			double colorLevelMulti = mfweaponAscendMultipBll.Instance.GetEmployeeColorLevelMultip((int)employeeModel.CurrentStarLevel);
			double addMulti = starMulti * colorLevelMulti;
			Dictionary<string, double> resultDic = new Dictionary<string, double>();
			foreach (string propType in allPropDic.Keys)
			{
				resultDic.Add(propType, allPropDic[propType] * addMulti);
			}
			return resultDic;
		}

		/// <summary>
		/// Same build at the current level and current defend levels, but with the next star's
		/// properties and the next star's colour multiplier, as a preview of a star step.
		/// </summary>
		public static Dictionary<string, double> GetEmployeeUpgradeStarLevelAfterPropDic(long playerEmployeeId)
		{
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			if (employeeModel == null)
			{
				return null;
			}
			Dictionary<string, double> selfPropDic = GetEmployeeSelfPropByLevel(playerEmployeeId, employeeModel.CurrentLevel);
			// 防具
			Dictionary<string, double> defendPropDic = new Dictionary<string, double>();
			Dictionary<DefendTypeEnum, PlayerDefendModel> playerDefendDic = employeeModel.EmployeeDefendDic;
			if (playerDefendDic != null && playerDefendDic.Count > 0)
			{
				Dictionary<string, double> defendProp = null;
				foreach (DefendTypeEnum defendType in playerDefendDic.Keys)
				{
					defendProp = DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(playerDefendDic[defendType].Level, 
						defendType, playerDefendDic[defendType].Grade);
					if (defendProp == null || defendProp.Count == 0)
					{
						continue;
					}
					CombinePropDic(defendPropDic, defendProp);
				}
			}
			// 升级后的星级
			StarLevelEnum starLevel = employeeModel.CurrentStarLevel + 1;
			Dictionary<string, double> starLevelPropDic = GetEmployeeStarLevelPropByStarLevel(playerEmployeeId,
				starLevel);
			Dictionary<string, double> allPropDic = new Dictionary<string, double>();
			CombinePropDic(allPropDic, selfPropDic);
			CombinePropDic(allPropDic, defendPropDic);
			CombinePropDic(allPropDic, starLevelPropDic);
			// 乘以星级倍率 + 颜色等级倍率
			double starMulti = WEStarMultipBll.Instance.GetMultipByTypeGradeStar(1, "E", 0);
			double colorLevelMulti = mfweaponAscendMultipBll.Instance.GetEmployeeColorLevelMultip((int)starLevel);
			double addMulti = starMulti * colorLevelMulti;
			Dictionary<string, double> resultDic = new Dictionary<string, double>();
			foreach (string propType in allPropDic.Keys)
			{
				resultDic.Add(propType, allPropDic[propType] * addMulti);
			}
			return resultDic;
		}

		/// <summary>
		/// 获取升级到指定等级后战斗力
		/// </summary>
		/// <param name="playerEmployeeId"></param>
		/// <param name="upgradeToLevel"></param>
		/// <returns></returns>
		public static double GetEmployeeLevelUpgradeAfterFightPower(long playerEmployeeId, int upgradeToLevel)
		{
			// Each preview passes its map to CalcEmployeeFightPower, which turns a null map from a
			// missing employee into 0.
			Dictionary<string, double> allPropDic = GetEmployeeUpgradeLevelAfterPropDic(playerEmployeeId, upgradeToLevel);
			return CalcEmployeeFightPower(allPropDic);
		}

		public static double GetEmployeeDefendLevelUpgradeAfterFightPower(long playerEmployeeId, DefendTypeEnum defendType, int upgradeToLevel)
		{
			Dictionary<string, double> allPropDic = GetEmployeeDefendUpgradeLevelAfterPropDic(playerEmployeeId, defendType, upgradeToLevel);
			return CalcEmployeeFightPower(allPropDic);
		}

		public static double GetEmployeeStarLevelUpgradeAfterFightPower(long playerEmployeeId)
		{
			Dictionary<string, double> allPropDic = GetEmployeeUpgradeStarLevelAfterPropDic(playerEmployeeId);
			return CalcEmployeeFightPower(allPropDic);
		}

		public static double GetEmployeeFullLevelFightPower(long playerEmployeeId)
		{
			// An empty or null full-level map gives 0 power without consulting the weight table.
			Dictionary<string, double> allPropDic = GetEmployeeFullLevelPropDic(playerEmployeeId);
			if (allPropDic == null || allPropDic.Count == 0)
			{
				return 0;
			}
			return CalcEmployeeFightPower(allPropDic);
		}

		/// <summary>
		/// Plans a one-key level-up without changing stored state. On a clone, it simulates how far
		/// the player's whole stock of employee-upgrade cards and soft money can carry the
		/// employee, capped by the lower of the player's level and the star cap. It returns the old
		/// model, the clone, a card mix and the experience and money used.
		/// </summary>
		public static ResultActionDataModel<OnKeyAddEmployeeExpCardResultModel> OnKeyAddEmployeeExpCard(long playerEmployeeId)
		{
			ResultActionDataModel<OnKeyAddEmployeeExpCardResultModel> r = new ResultActionDataModel<OnKeyAddEmployeeExpCardResultModel>();
			ResultActionModel a = CheckEmployeeCanUpgradeLevel(playerEmployeeId);
			if (!a.IsSuccess)
			{
				r.IsSuccess = false;
				r.ErrorCode = a.ErrorCode;
				return r;
			}
			PlayerEmployeeModel employeeModel = GetPlayerEmployeeInfo(playerEmployeeId);
			// 星级上限值
			int starLevelMapMaxLevel = EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(employeeModel.CurrentStarLevel);
			// 玩家等级
			int playerMaxLevel = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
			int allUseCardExpVal = PlayerConsumeBll.GetPlayerAllExpCardExpVal(ConsumeTypeEnum.Employee_Upgrade);
			// Total experience across all employee-upgrade cards held; with none there is nothing
			// to plan.
			if (allUseCardExpVal == 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 23012;
				return r;
			}
			int playerCurrentMoney = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney);
			// Zero soft money fails here even though the first level step in the loop costs
			// nothing.
			if (playerCurrentMoney == 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 12003;
				return r;
			}
			// 计算是否能升满或是升到顶级或是玩家等级 值
			PlayerEmployeeModel cloneEmployeeModel = ClonePlayerEmployeeModel(employeeModel);
			// leftExpVal and leftMoney count down from the stock; the amounts used are derived
			// from them after the loop.
			int expVal = 0;
			int oldExpVal = 0;
			int leftExpVal = allUseCardExpVal;
			int leftMoney = playerCurrentMoney;
			int toLevel = 0;
			bool hasPlayerLevelLimit = false;
			// When the player's level is the lower cap, the clone stops one point short of leaving
			// that level. Otherwise it may step one level past the star cap.
			if (playerMaxLevel < starLevelMapMaxLevel)
			{
				toLevel = playerMaxLevel;
				hasPlayerLevelLimit = true;
			}
			else
			{
				toLevel = starLevelMapMaxLevel;
			}
			int upgradeToLevelResourceCost = 0;
			EmployExpValModel expValModel = null;
			EmployExpValModel oldExpValModel = null;
			// At level i, expVal is what is still missing: the row's requirement minus the clone's
			// experience. Example: rows need 100 at level 5 and 150 at level 6, level 6 costs 20,
			// and the clone is at 5 with 40 experience, 200 card experience and enough money,
			// under a star cap. Level 5 takes 60 and leaves 140, and the clone moves to 6. Level 6
			// needs 150, which is more than 140, so the clone ends at 6 with 140 experience and 20
			// money counted as used.
			for (int i = employeeModel.CurrentLevel; i <= toLevel; ++ i)
			{
				oldExpValModel = EmployExpValBll.Instance.GetEmployExpValModel(i, cloneEmployeeModel.EmployeeBaseProp.Grade);
				if (oldExpValModel == null)
				{
					r.IsSuccess = false;
					r.ErrorCode = 10017;
					return r;
				}
				oldExpVal = oldExpValModel.ExpVal;
				expVal = oldExpVal - cloneEmployeeModel.ExpValue;
				// On the first pass the cost stays 0, so filling the current level costs no money.
				if (i > employeeModel.CurrentLevel)
				{
					// 此次升级消耗的金钱
					expValModel = EmployExpValBll.Instance.GetEmployExpValModel(i, cloneEmployeeModel.EmployeeBaseProp.Grade);
					if (expValModel == null)
					{
						r.IsSuccess = false;
						r.ErrorCode = 10017;
						return r;
					}
					upgradeToLevelResourceCost = expValModel.ResourceNum;
				}
				// The money check comes before the experience check, so with too little money the
				// clone keeps the state from the previous level.
				if (leftMoney < upgradeToLevelResourceCost)
				{
					// 资金不够
					break;
				}
				// Leftover experience is added to the clone at level i, and that level's cost is
				// still counted as used.
				if (leftExpVal < expVal)
				{
					// 经验卡不够
					cloneEmployeeModel.ExpValue += leftExpVal;
					leftExpVal -= expVal;
					leftMoney -= upgradeToLevelResourceCost;
					// Forced to 0 so all card experience counts as used.
					leftExpVal = 0;
					break;
				}
				// At the target level, a player-level cap keeps the level and sets experience to
				// one below the requirement. A star cap instead moves the clone to toLevel + 1
				// with 0 experience.
				if (i == toLevel)
				{
					if (hasPlayerLevelLimit)
					{
						// 玩家等级上限，升到等级上限-1
						cloneEmployeeModel.ExpValue = oldExpVal - 1;
						leftExpVal -= expVal;
						leftMoney -= upgradeToLevelResourceCost;
						break;
					}
					else
					{
						// 员工星级上限，升到等级上限
						cloneEmployeeModel.CurrentLevel = i + 1;
						cloneEmployeeModel.ExpValue = 0;
						leftExpVal -= expVal;
						leftMoney -= upgradeToLevelResourceCost;
						break;
					}
				}
				else
				{
					// 升到下一等级
					cloneEmployeeModel.CurrentLevel = i + 1;
					cloneEmployeeModel.ExpValue = 0;
					leftExpVal -= expVal;
					leftMoney -= upgradeToLevelResourceCost;
				}
			}
			// Used amounts are stock minus what remains. If both are 0, nothing could be applied,
			// and that is reported with the same code as having no money.
			int useCardExpVal = allUseCardExpVal - leftExpVal;
			int useMoneyVal = playerCurrentMoney - leftMoney;
			if (useCardExpVal == 0 && useMoneyVal == 0)
			{
				r.IsSuccess = false;
				r.ErrorCode = 12003;
				return r;
			}
			// The experience used is turned into a concrete card mix by PlayerConsumeBll. Nothing
			// is deducted or sent here.
			Dictionary<int, int> costCardInfo = PlayerConsumeBll.OnkeyExpValToExpCar(useCardExpVal, ConsumeTypeEnum.Employee_Upgrade);
			OnKeyAddEmployeeExpCardResultModel keyResultModel = new OnKeyAddEmployeeExpCardResultModel(
				employeeModel, cloneEmployeeModel, costCardInfo, useCardExpVal, useMoneyVal);
			r.IsSuccess = true;
			r.ResultData = keyResultModel;
			return r;
		}
	}
}
