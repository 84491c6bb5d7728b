/*
 * Manages the client-side defence slots of the leader and of each employee. InitPlayerDefendData
 * sorts server records into a leader dictionary, stored through PlayerGameDataInfoBll, and
 * per-employee dictionaries, stored on each PlayerEmployeeModel; every getter and query reads from
 * these two stores. Cost, property and fight-power queries pass a slot's grade and level to
 * configuration lookups. An upgrade first runs the matching CheckCanUpgrade method, may send a
 * server request, then raises the level locally and deducts materials and resources. One-key
 * upgrades repeat that local step until the check fails and send a single request for the whole
 * run.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using MelvaLio.Model;
using MelvaLio.Base.Utils;


namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家防御业务类
    /// </summary>
    public class PlayerDefendBll
    {
        /// <summary>
        /// 初始化玩家防御数据
        /// </summary>
        /// <param name="arr"></param>
        public static void InitPlayerDefendData(ISFSArray arr)
        {
            // Each record goes either into one leader dictionary or into a per-employee dictionary
            // keyed by UserId; every inner dictionary is keyed by DefendId.
            PlayerDefendModel model = null;
            Dictionary<DefendTypeEnum, PlayerDefendModel> leaderDefend = new Dictionary<DefendTypeEnum, PlayerDefendModel>();
            Dictionary<long, Dictionary<DefendTypeEnum, PlayerDefendModel>> employeeDefend = new Dictionary<long, Dictionary<DefendTypeEnum, PlayerDefendModel>>();
            for (int i = 0; i < arr.Size(); i++)
            {
                model = new PlayerDefendModel(arr.GetSFSObject(i));
                // Only RoleTypeEnum.Leader goes to the leader dictionary; every other UserType is
                // treated as an employee record.
                if (model.UserType == RoleTypeEnum.Leader)
                {
                    // If the array holds two leader records with the same DefendId, the first is
                    // kept and later ones are ignored.
                    if (!leaderDefend.ContainsKey(model.DefendId))
                    {
                        leaderDefend.Add(model.DefendId, model);
                    }
                }
                else
                {
                    // The same first-wins rule applies per employee: a repeated DefendId for one
                    // UserId is skipped.
                    if (employeeDefend.ContainsKey(model.UserId))
                    {
                        if (!employeeDefend[model.UserId].ContainsKey(model.DefendId))
                        {
                            employeeDefend[model.UserId].Add(model.DefendId, model);
                        }
                    
                    }
                    else
                    {
                        // The first record seen for an employee creates that employee's inner
                        // dictionary.
                        Dictionary<DefendTypeEnum, PlayerDefendModel> _defendDic = new Dictionary<DefendTypeEnum, PlayerDefendModel>();
                        _defendDic.Add(model.DefendId, model);
                        employeeDefend.Add(model.UserId,_defendDic);
                    }
                }
            }
            //保存领袖防御
            PlayerGameDataInfoBll.SetLeaderDefend(leaderDefend);
            //保存武将防御
            List<PlayerEmployeeModel> employeeList = PlayerEmployeeBll.GetAllPlayerEmployee();
            // Only employees that had records receive SetEmployeeDefend; other employees keep
            // whatever dictionary they already held. Records whose UserId matches no employee are
            // dropped.
            foreach (PlayerEmployeeModel employee in employeeList)
            {
                if(employeeDefend.ContainsKey(employee.playerEmployeeId))
                employee.SetEmployeeDefend(employeeDefend[employee.playerEmployeeId]);
            }
        }
        /// <summary>
        /// 获取领袖全部防御
        /// </summary>
        public static Dictionary<DefendTypeEnum, PlayerDefendModel> GetLeaderAllDefendDic()
        {
            // Returns the stored dictionary itself, so changes made through it affect the stored
            // leader data.
            return PlayerGameDataInfoBll.GetLeaderDefend();
        }
        /// <summary>
        /// 根据防御id获取领袖防御
        /// </summary>
        /// <returns></returns>
        public static PlayerDefendModel GetLeaderDefendById(DefendTypeEnum defendId) 
        {
            Dictionary<DefendTypeEnum, PlayerDefendModel> dic = PlayerGameDataInfoBll.GetLeaderDefend();
            // Null is returned both when no leader data exists and when the requested type is
            // absent, so callers cannot tell these two cases apart.
            if (dic == null || dic.Count == 0)
            {
                return null;
            }
            if (!dic.ContainsKey(defendId))
            {
                return null;
            }
            return dic[defendId];
        }
        /// <summary>
        /// 获取武将全部防御
        /// </summary>
        public static Dictionary<DefendTypeEnum, PlayerDefendModel> GetEmployeeAllDefendDic(long playerEmployeeId)
        {
            // Returns null for an unknown employee id; otherwise returns the dictionary held on
            // the employee model.
            PlayerEmployeeModel employee = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeId);
            if (employee == null)
            {
                return null;
            }
            return employee.EmployeeDefendDic;
        }
        /// <summary>
        /// 根据防御id获取武将防御
        /// </summary>
        /// <returns></returns>
        public static PlayerDefendModel GetEmployeeDefendById(long playerEmployeeId, DefendTypeEnum defendId)
        {
            Dictionary<DefendTypeEnum, PlayerDefendModel> dic = GetEmployeeAllDefendDic(playerEmployeeId);
            // Covers an unknown employee as well as a missing dictionary.
            if (dic == null) 
            {
                return null;
            }
            if (!dic.ContainsKey(defendId))
            {
                return null;
            }
            return dic[defendId];
        }
        /// <summary>
        /// 为新武将添加防御
        /// </summary>
        /// <returns></returns>
        public static Dictionary<DefendTypeEnum, PlayerDefendModel> AddDefendToNewEmployee(long playerEmployeeId, int employeeId)
        {
            // Builds one slot for each defend type in the configuration dictionary, so a new
            // employee receives every configured type. Returns null if that configuration is empty
            // or if the employee's prop configuration is missing.
            Dictionary<DefendTypeEnum, DefendModel> defendDic = DefendBll.Instance.GetDefendDic();
            if (defendDic == null || defendDic.Count == 0) 
            {
                return null;
            }
            EmployeePropModel propModel = EmployeePropBll.Instance.GetEmployeePropModel(employeeId);
            if (propModel == null)
            {
                return null;
            }
            PlayerDefendModel playerDefend = null;
            Dictionary<DefendTypeEnum, PlayerDefendModel> employeeDefend = new Dictionary<DefendTypeEnum, PlayerDefendModel>();
            // Each slot starts at its type's configured InitLevel and takes the Grade from the
            // employee's prop configuration. The result is not stored here; the caller must attach
            // it, as AddDefendToBuyInShopOrMailEmployee does with SetEmployeeDefend.
            foreach (DefendTypeEnum defendId in defendDic.Keys)
            {
                playerDefend = new PlayerDefendModel();
                playerDefend.DefendId = defendId;
                playerDefend.PlayerId = NetResponseHandler.GetPlayerId;
                playerDefend.Level = defendDic[defendId].InitLevel;
                playerDefend.Grade = propModel.Grade;
                playerDefend.UserType = RoleTypeEnum.Employee;
                playerDefend.UserId = playerEmployeeId;
                employeeDefend.Add(playerDefend.DefendId, playerDefend);
            }
            return employeeDefend;
        }
        /// <summary>
        /// 商店购买的武将，或者邮箱里的武将岗位
        /// </summary>
        /// <returns></returns>
        public static bool AddDefendToBuyInShopOrMailEmployee(PlayerEmployeeModel model, int defendInitLevel)
        {
            Dictionary<DefendTypeEnum, PlayerDefendModel> employeeDefend = AddDefendToNewEmployee(model.playerEmployeeId, model.EmployeeBaseProp.EmployeeId);
            if (employeeDefend == null)
            {
                return false;
            }
            // A positive defendInitLevel overrides the level of every slot, so 5 sets all slots to
            // 5. Zero or a negative value keeps each type's configured InitLevel.
            if (defendInitLevel > 0)
            {
                foreach (DefendTypeEnum defendId in employeeDefend.Keys)
                {
                    employeeDefend[defendId].Level = defendInitLevel;
                }
            }

            // Replaces the employee's defend dictionary with the newly built one.
            model.SetEmployeeDefend(employeeDefend);

            return true;
        }
        /// <summary>
        /// 领袖防御升级到某个等级所需材料
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static Dictionary<int, int> GetLeaderDefendUpgradeLevelMatCost(DefendTypeEnum defendType, int upgradeToLevel)
        {
            // A missing slot yields an empty dictionary rather than null, so callers can iterate
            // the result directly. Costs cover the span from the slot's current level to
            // upgradeToLevel at the slot's grade.
            Dictionary<int, int> cost = new Dictionary<int, int>();
            PlayerDefendModel defend = GetLeaderDefendById(defendType);
            if (defend == null)
            {
                return cost;
            }
            cost = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum(RoleTypeEnum.Leader, defendType, defend.Grade, defend.Level, upgradeToLevel);

            return cost;
        }
        /// <summary>
        /// 领袖防御升级到某个等级所需金钱
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static DefendUpgradeCostResourceModel GetLeaderDefednUpgradeLevelResourceCost(DefendTypeEnum defendType, int upgradeToLevel)
        {
            // Unlike the material query, a missing slot gives null here.
            PlayerDefendModel defend = GetLeaderDefendById(defendType);
            if (defend == null)
            {
                return null;
            }
            return DefendUpgradeCostResourceBll.Instance.GetRoleDefendUpgradeCostResource(RoleTypeEnum.Leader, defendType, defend.Grade, defend.Level, upgradeToLevel);
        }
        /// <summary>
        /// 武将防御升级到某个等级所需材料
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static Dictionary<int, int> GetEmployeeDefendUpgradeLevelMatCost(long playerEmployeeId, DefendTypeEnum defendType, int upgradeToLevel)
        {
            // Uses the same empty-on-missing rule as the leader material query, but reads the
            // employee's slot.
            Dictionary<int, int> cost = new Dictionary<int, int>();
            PlayerDefendModel defend = GetEmployeeDefendById(playerEmployeeId, defendType);
            if (defend == null)
            {
                return cost;
            }
            cost = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum(RoleTypeEnum.Employee, defendType, defend.Grade, defend.Level, upgradeToLevel);

            return cost;
        }
        /// <summary>
        /// 武将防御升级到某个等级所需金钱
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static DefendUpgradeCostResourceModel GetEmployeeDefednUpgradeLevelResourceCost(long playerEmployeeId, DefendTypeEnum defendType, int upgradeToLevel)
        {
            // A missing employee or slot gives null, as in the leader version.
            PlayerDefendModel defend = GetEmployeeDefendById(playerEmployeeId, defendType);
            if (defend == null)
            {
                return null;
            }
            return DefendUpgradeCostResourceBll.Instance.GetRoleDefendUpgradeCostResource(RoleTypeEnum.Employee, defendType, defend.Grade, defend.Level, upgradeToLevel);
        }
        /// <summary>
        /// 检查领袖能否升级
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionModel CheckCanUpgradeLeaderDefend(DefendTypeEnum defendType)
        {
            // Checks run in a fixed order and stop at the first failure: the slot exists (25001);
            // the slot level is below the player's UserLevel (25002); material configuration for
            // the next level exists (10010); each material quality is in stock; resource
            // configuration exists (10011); and finally the resource amount. For example, a slot
            // at level 9 with user level 10 passes and its costs are looked up for level 10, while
            // a slot at level 10 fails with 25002.
            ResultActionModel resultAction = new ResultActionModel();
            PlayerDefendModel defend = GetLeaderDefendById(defendType);
            if (defend == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 25001;
                return resultAction;
            }
            if (defend.Level >= PlayerGameDataInfoBll.GetPlayerInfo().UserLevel)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 25002;
                return resultAction;
            }
            Dictionary<int, int> materialCost = DefendUpgradeMaterialsBll.Instance.GetLeaderDefendUpgradeNeedMaterialQualityNum(defend.DefendId, defend.Level + 1,defend.Grade);
            if (materialCost == null || materialCost.Count == 0)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 10010;
                return resultAction;
            }
            foreach (int quality in materialCost.Keys)
            {
                // The variable is reassigned for each quality, so after the loop it holds the last
                // passing material check; the first failing check is returned unchanged.
                resultAction = PlayerDefendComponentMatBll.CheckPlayerDefendComponentMatIsEnough(quality, materialCost[quality]);
                if (resultAction.IsSuccess == false)
                {
                    return resultAction;
                }
            }
            DefendUpgradeCostResourceModel resourceCost = DefendUpgradeCostResourceBll.Instance.GetLeaderDefendUpgradeCostResourceModel(defend.Level + 1, defend.DefendId,defend.Grade);
            if (resourceCost == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 10011;
                return resultAction;
            }
            // When every earlier check passes, the overall result is whatever the resource check
            // returns.
            return PlayerResourceBll.CheckPlayerResourceIsEnough(resourceCost.ResourceId, resourceCost.ResourceNum);
        }
        /// <summary>
        /// 领袖防御升级
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionDataModel<UpgradeResultModel> UpgradeLeaderDefend(DefendTypeEnum defendType)
        {
            // This single public step sends its own server request.
            return UpgradeLeaderDefend(defendType, true);
        }
        /// <summary>
        /// 领袖防御一键升级
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionDataModel<UpgradeResultModel> OneKeyUpgradeLeaderDefend(DefendTypeEnum defendType)
        {
            // Blocked returns 30001 here. The first check reports why not even one step is
            // possible, before any level changes.
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            if (Scripts.NetScript.NetSupplement.Blocked)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 30001;
                return resultAction;
            }
            ResultActionModel result = CheckCanUpgradeLeaderDefend(defendType);
            if (!result.IsSuccess)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }

            UpgradeResultModel upgradeResult = new UpgradeResultModel();
            bool flag = true;
            int i = 0;
            // Each pass performs one local step without a server request and stops at the first
            // step that fails. StartLevel comes from the first step and UpgradeOverLevel from the
            // last successful one. For example, with a slot at 3, user level 6 and ample
            // materials, steps 3→4, 4→5 and 5→6 succeed, the fourth fails because 6 >= 6, and the
            // result reads 3 to 6.
            while (flag)
            {
                resultAction = UpgradeLeaderDefend(defendType,false);
                flag = resultAction.IsSuccess;
                if (flag)
                {
                    if (i == 0)
                    {
                        upgradeResult.StartLevel = resultAction.ResultData.StartLevel;
                        upgradeResult.UpgradeOverLevel = resultAction.ResultData.UpgradeOverLevel;
                    }
                    else
                    {
                        upgradeResult.UpgradeOverLevel = resultAction.ResultData.UpgradeOverLevel;
                    }
                }
                i++;
            }
            // A single request covering the whole run is sent after the local steps.
            Scripts.NetScript.Connection.NetMessageHandle.Instance.RequestLeaderComponentOneKeyUpgrade((int)defendType);
            // resultAction now holds the failing step's object, so its flag and data are
            // overwritten before it is returned.
            resultAction.IsSuccess = true;
            resultAction.ResultData = upgradeResult;
            return resultAction;
        }
        /// <summary>
        /// 领袖防御升级
        /// </summary>
        /// <param name="defendType"></param>
        /// <returns></returns>
        private static ResultActionDataModel<UpgradeResultModel> UpgradeLeaderDefend(DefendTypeEnum defendType, bool sendServerRequest)
        {
            // While NetSupplement.Blocked is set, nothing changes and error code 0 is returned.
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            if (Scripts.NetScript.NetSupplement.Blocked)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 0;
                return resultAction;
            }
            ResultActionModel result = CheckCanUpgradeLeaderDefend(defendType);
            if (!result.IsSuccess)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }
            // When true, the request is sent before any local state changes; one-key callers pass
            // false and send their own request.
            if (sendServerRequest)//一键升级在那里发送请求
            {
                Scripts.NetScript.Connection.NetMessageHandle.Instance.RequestLeaderComponentUpgrade((int)defendType);
            }
            PlayerDefendModel defend = GetLeaderDefendById(defendType);
            // Records the old and new level, for example 4 and 5, before the level is raised.
            UpgradeResultModel upgradeResult = new UpgradeResultModel(defend.Level, defend.Level + 1);
            // The level is raised first so the cost lookups below use the new level, which matches
            // the Level + 1 lookups in the check.
            defend.Level++;
            // Deducts each quality's materials for the level just reached; this relies on the
            // check above having found this configuration.
            Dictionary<int, int> materialCost = DefendUpgradeMaterialsBll.Instance.GetLeaderDefendUpgradeNeedMaterialQualityNum(defend.DefendId, defend.Level, defend.Grade);
            foreach (int quality in materialCost.Keys)
            {
                PlayerDefendComponentMatBll.DeductDefendComponentMat(quality, materialCost[quality]);
            }

            DefendUpgradeCostResourceModel resourceCost = DefendUpgradeCostResourceBll.Instance.GetLeaderDefendUpgradeCostResourceModel(defend.Level, defend.DefendId, defend.Grade);
            // Removes the resource cost for the new level in the same way, relying on the same
            // check.
            PlayerResourceBll.RemovePlayerResource(resourceCost.ResourceId, resourceCost.ResourceNum);
            resultAction.IsSuccess = true;
            resultAction.ResultData = upgradeResult;
            return resultAction;
        }
        /// <summary>
        /// 检查武将能否升级
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionModel CheckCanUpgradeEmployeeDefend(long playerEmployeeId, DefendTypeEnum defendType)
        {
            // Follows the same order as the leader check with its own codes. The slot must be
            // found first (25003), then the employee (11003), and the level cap is the employee's
            // CurrentLevel rather than the player's UserLevel.
            ResultActionModel resultAction = new ResultActionModel();
            PlayerDefendModel defend = GetEmployeeDefendById(playerEmployeeId, defendType);
            if (defend == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 25003;
                return resultAction;
            }
            PlayerEmployeeModel playerEmployee = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeId);
            if (playerEmployee == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 11003;//玩家武将id不存在
                return resultAction;
            }
            if (defend.Level >= playerEmployee.CurrentLevel)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 25004;
                return resultAction;
            }
            Dictionary<int, int> materialCost = DefendUpgradeMaterialsBll.Instance.GetEmployeeDefendUpgradeNeedMaterialQualityNum(defend.DefendId, defend.Level + 1, defend.Grade);
            if (materialCost == null || materialCost.Count == 0)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 10012;
                return resultAction;
            }
            foreach (int quality in materialCost.Keys)
            {
                resultAction = PlayerDefendComponentMatBll.CheckPlayerDefendComponentMatIsEnough(quality, materialCost[quality]);
                if (resultAction.IsSuccess == false)
                {
                    return resultAction;
                }
            }
            DefendUpgradeCostResourceModel resourceCost = DefendUpgradeCostResourceBll.Instance.GetEmployeeDefendUpgradeCostResourceModel(defend.Level + 1, defend.DefendId,defend.Grade);
            if (resourceCost == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 10013;
                return resultAction;
            }
            return PlayerResourceBll.CheckPlayerResourceIsEnough(resourceCost.ResourceId, resourceCost.ResourceNum);
        }
        /// <summary>
        /// 武将防御升级
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionDataModel<UpgradeResultModel> UpgradeEmployeeDefend(long playerEmployeeId, DefendTypeEnum defendType)
        {
            // This single public step sends its own server request.
            return UpgradeEmployeeDefend(playerEmployeeId, defendType, true);
        }
        /// <summary>
        /// 武将防御一键升级
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        public static ResultActionDataModel<UpgradeResultModel> OneKeyUpgradeEmployeeDefend(long playerEmployeeId, DefendTypeEnum defendType)
        {
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            // Blocked gives error code 0 here, not 30001 as in the leader one-key path.
            if (Scripts.NetScript.NetSupplement.Blocked)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 0;
                return resultAction;
            }
            ResultActionModel result = CheckCanUpgradeEmployeeDefend(playerEmployeeId, defendType);
            if (!result.IsSuccess)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }
            // The employee one-key request is sent before the local loop, whereas the leader path
            // sends its request after the loop.
            Scripts.NetScript.Connection.NetMessageHandle.Instance.RequestEmployComponentOneKeyUpgrade(playerEmployeeId, (int)defendType);
            // Steps write to a separate variable, so resultAction keeps the object created above
            // and is returned carrying the merged level range.
            ResultActionDataModel<UpgradeResultModel> newResultAction = null;
            UpgradeResultModel upgradeResult = new UpgradeResultModel();
            bool flag = true;
            int i = 0;
            // Works like the leader loop: local steps repeat until the check fails, keeping the
            // first StartLevel and the last UpgradeOverLevel.
            while (flag)
            {
                newResultAction = UpgradeEmployeeDefend(playerEmployeeId, defendType, false);
                flag = newResultAction.IsSuccess;
                if (flag)
                {
                    if (i == 0)
                    {
                        upgradeResult.StartLevel = newResultAction.ResultData.StartLevel;
                        upgradeResult.UpgradeOverLevel = newResultAction.ResultData.UpgradeOverLevel;
                    }
                    else
                    {
                        upgradeResult.UpgradeOverLevel = newResultAction.ResultData.UpgradeOverLevel;
                    }
                }
                i++;
            }
            resultAction.IsSuccess = true;
            resultAction.ResultData = upgradeResult;
            return resultAction;
        }
        /// <summary>
        /// 武将防御升级
        /// </summary>
        /// <param name="playerEmployeeId"></param>
        /// <param name="defendType"></param>
        /// <returns></returns>
        private static ResultActionDataModel<UpgradeResultModel> UpgradeEmployeeDefend(long playerEmployeeId, DefendTypeEnum defendType, bool sendServerRequest)
        {
            // Mirrors the private leader step, using the employee's check, costs and request
            // instead.
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            if (Scripts.NetScript.NetSupplement.Blocked)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 0;
                return resultAction;
            }
            ResultActionModel result = CheckCanUpgradeEmployeeDefend(playerEmployeeId, defendType);
            if (!result.IsSuccess)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }
            if (sendServerRequest)//一键升级在那里发送请求
            {
                Scripts.NetScript.Connection.NetMessageHandle.Instance.RequestEmployComponentUpgrade(playerEmployeeId, (int)defendType);
            }
            PlayerDefendModel defend = GetEmployeeDefendById(playerEmployeeId, defendType);
            UpgradeResultModel upgradeResult = new UpgradeResultModel(defend.Level, defend.Level + 1);
            // Raised before the cost lookups so they use the level just reached, matching the
            // check's Level + 1.
            defend.Level++;
            Dictionary<int, int> materialCost = DefendUpgradeMaterialsBll.Instance.GetEmployeeDefendUpgradeNeedMaterialQualityNum(defend.DefendId, defend.Level, defend.Grade);
            foreach (int quality in materialCost.Keys)
            {
                PlayerDefendComponentMatBll.DeductDefendComponentMat(quality, materialCost[quality]);
            }

            DefendUpgradeCostResourceModel resourceCost = DefendUpgradeCostResourceBll.Instance.GetEmployeeDefendUpgradeCostResourceModel(defend.Level, defend.DefendId,defend.Grade);
            // Removes the resource cost for the new level; this relies on the check having found
            // the configuration.
            PlayerResourceBll.RemovePlayerResource(resourceCost.ResourceId, resourceCost.ResourceNum);
            resultAction.IsSuccess = true;
            resultAction.ResultData = upgradeResult;
            return resultAction;
        }


        /// <summary>
        /// 领袖防御等级的属性
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderDefendLevelProp(DefendTypeEnum defendType, int level)
        { 
            // level is the level to preview, not the slot's current level; only the slot's Grade
            // is read from it. A missing slot gives an empty dictionary.
            Dictionary<string, double> propDic = new Dictionary<string, double>();
            PlayerDefendModel defend = GetLeaderDefendById(defendType);
            if(defend == null)
            {
                return propDic;
            }
            propDic = DefendLevelPropBll.Instance.GetLeaderDefendPropLevelValue(level, defendType, defend.Grade);
            return propDic;
        }
        /// <summary>
        /// 武将防御等级的属性
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Dictionary<string, double> GetEmployeeDefendLevelProp(long playerEmployeeId, DefendTypeEnum defendType, int level)
        {
            // Same as the leader preview, but for the employee's slot; a missing employee or slot
            // gives an empty dictionary.
            Dictionary<string, double> propDic = new Dictionary<string, double>();
            PlayerDefendModel defend = GetEmployeeDefendById(playerEmployeeId, defendType);
            if (defend == null)
            {
                return propDic;
            }
            propDic = DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(level, defendType, defend.Grade);
            return propDic;
        }
        /// <summary>
        /// 领袖防御升级某个防御上升的战力，多个同时
        /// </summary>
        /// <returns></returns>
        public static double GetLeaderDefendUpgradeLevelAfterFightPower(DefendTypeEnum defendType, int level)
        { 
            // Sums fight power over all leader slots, using level for the chosen type and each
            // other slot's current level. For example, with slot A at 2 and slot B at 5, a query
            // for B at 6 adds power(A, 2) and power(B, 6). Returns 0 when there is no leader data.
            double fightPower = 0;
            Dictionary<DefendTypeEnum, PlayerDefendModel> allDefend = GetLeaderAllDefendDic();
            if(allDefend== null || allDefend.Count == 0)
            {
                return fightPower;
            }
            foreach (DefendTypeEnum def in allDefend.Keys)
            {
                if (defendType != def)
                {
                    fightPower += DefendLevelPropBll.Instance.GetLeaderFightPower(allDefend[def].Level, def,allDefend[def].Grade);
                }
                else
                {
                    fightPower += DefendLevelPropBll.Instance.GetLeaderFightPower(level, def, allDefend[def].Grade);
                }
            }
            return fightPower;
        }
        /// <summary>
        /// 武将防御升级某个防御上升的战力，多个同时
        /// </summary>
        /// <returns></returns>
        public static double GetEmployeeDefendUpgradeLevelAfterFightPower(long playerEmployeeId, DefendTypeEnum defendType, int level)
        { 
            // Sums over the employee's slots, with level substituted for defendType; returns 0
            // when the employee or its slots are missing.
            double fightPower = 0;
            Dictionary<DefendTypeEnum, PlayerDefendModel> allDefend = GetEmployeeAllDefendDic(playerEmployeeId);
            if(allDefend== null || allDefend.Count == 0)
            {
                return fightPower;
            }
            foreach (DefendTypeEnum def in allDefend.Keys)
            {
                if (defendType != def)
                {
                    fightPower += DefendLevelPropBll.Instance.GetLeaderFightPower(allDefend[def].Level, def, allDefend[def].Grade);
                }
                else
                {
                    fightPower += DefendLevelPropBll.Instance.GetLeaderFightPower(level, def, allDefend[def].Grade);
                }
            }
            return fightPower;
        }
    }
}
