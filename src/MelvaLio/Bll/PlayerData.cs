/*
 * A singleton front for the static player Bll classes. It reads and changes resources, material
 * counts and battery, and routes reward items to the right store by their material type. It also
 * passes the carried section blessing through to PlayerBufferBll. BaseData is fetched from
 * PlayerGameDataInfoBll on every access rather than held here.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家数据的统一入口：基本信息、资源、电池、物品入库与关卡祝福
    /// </summary>
    public class PlayerData : Singleton<PlayerData>
    {
        public PlayerGameDataInfoModel BaseData
        {
            get { return PlayerGameDataInfoBll.GetPlayerInfo(); }
        }

        public int UserVipLevel
        {
            // The getter reports level 0 while there is no base data. The setter writes straight
            // to the base data object.
            get { return BaseData == null ? 0 : BaseData.UserVIPLevel; }
            set { BaseData.UserVIPLevel = value; }
        }

        public int HardMoney
        {
            get { return PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney); }
        }

        public int Get(ResourceTypeEnum resourceType)
        {
            return PlayerResourceBll.GetPlayerResourceByType(resourceType);
        }

        public bool Check(ResourceTypeEnum resourceType, int num)
        {
            // Only the IsSuccess flag of the resource check is kept; its error code is dropped.
            return PlayerResourceBll.CheckPlayerResourceIsEnough(resourceType, num).IsSuccess;
        }

        public void Add(ResourceTypeEnum resourceType, int num)
        {
            PlayerResourceBll.AddPlayerResource(resourceType, num);
        }

        /// <summary>
        /// Only five material types are counted here. Any other type, and any id the player does
        /// not have, gives 0.
        /// </summary>
        public int Get(MaterialsTypeEnum type, int matId)
        {
            switch (type)
            {
                case MaterialsTypeEnum.Consumption:
                    PlayerConsumeModel consume = PlayerConsumeBll.GetPlayerConsumeModel(matId);
                    return consume == null ? 0 : consume.Number;
                case MaterialsTypeEnum.DefendComponen:
                    PlayerDefendComponentMatModel defend = PlayerDefendComponentMatBll.GetPlayerDefendComponentMatModel(matId);
                    return defend == null ? 0 : defend.Number;
                case MaterialsTypeEnum.WeaponComponent:
                    PlayerWeaponComponentMatModel component = PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(matId);
                    return component == null ? 0 : component.Number;
                case MaterialsTypeEnum.WeaponFragment:
                    PlayerWeaponFragmentModel fragment = PlayerWeaponFragmentBll.GetPlayerWeaponFragmentModel(matId);
                    return fragment == null ? 0 : fragment.Number;
                case MaterialsTypeEnum.MechaMat:
                    PlayerMechaMatModel mecha = PlayerMechaMatBll.GetPlayerMechaMatById(matId);
                    return mecha == null ? 0 : mecha.Number;
            }
            return 0;
        }

        /// <summary>
        /// Only consumables and mecha materials are added by this overload; any other type leaves
        /// the player's data unchanged. AddMaterial covers the other types.
        /// </summary>
        public void Add(MaterialsTypeEnum type, int matId, int num)
        {
            switch (type)
            {
                case MaterialsTypeEnum.Consumption:
                    PlayerConsumeBll.AddPlayerConsume(matId, num);
                    break;
                case MaterialsTypeEnum.MechaMat:
                    PlayerMechaMatBll.AddPlayerMechaMat(matId, num);
                    break;
            }
        }

        public bool Dec(ResourceTypeEnum resourceType, int num)
        {
            return PlayerResourceBll.RemovePlayerResource(resourceType, num);
        }

        public bool AddBattery(int battery)
        {
            // Battery changes go through the base data object. The bool comes from its AddBattery
            // and DeductBattery.
            return BaseData.AddBattery(battery);
        }

        public bool DecBattery(int battery)
        {
            return BaseData.DeductBattery(battery);
        }

        public Parameters GetField(MaterialsTypeEnum type, int matId)
        {
            // Reads the material's static info from PrimaryData, not the player's count of it.
            return PrimaryData.Instance.GetMaterialsInfo(type, matId);
        }

        /// <summary>
        /// 一项物品(matType、matId、matCount)按类型放进玩家的仓库，times为倍数
        /// </summary>
        public void AddMaterial(Parameters param, int times = 1)
        {
            int matId = param.GetInt("matId");
            // The count is scaled before dispatch. For example, matCount 3 with times 2 adds 6 of
            // the item.
            int matCount = param.GetInt("matCount") * times;
            switch ((MaterialsTypeEnum)param.GetInt("matType"))
            {
                case MaterialsTypeEnum.Weapon:
                    for (int i = 0; i < matCount; i++)
                    {
                        // Weapons are created one by one with level, quality, part level and days
                        // all 0. AddItemToStorage is the path that keeps those values.
                        PlayerWeaponBll.AddWeaponFromNewWay(matId, 0, 0, 0, 0, WeaponTakeTypeEnum.System_Present);
                    }
                    break;
                case MaterialsTypeEnum.WeaponComponent:
                    PlayerWeaponComponentMatBll.AddPlayerWeaponComponentMat(matId, matCount);
                    break;
                case MaterialsTypeEnum.WeaponFragment:
                    PlayerWeaponFragmentBll.AddPlayerWeaponFragment(matId, matCount);
                    break;
                case MaterialsTypeEnum.DefendComponen:
                    PlayerDefendComponentMatBll.AddPlayerDefendComponentMat(matId, matCount);
                    break;
                case MaterialsTypeEnum.Consumption:
                    PlayerConsumeBll.AddPlayerConsume(matId, matCount);
                    break;
                case MaterialsTypeEnum.Employee:
                    for (int i = 0; i < matCount; i++)
                    {
                        PlayerEmployeeBll.AddNewEmployee(matId);
                    }
                    break;
                case MaterialsTypeEnum.Currency:
                    // For currency, matId is the ResourceTypeEnum value of the resource to add.
                    Add((ResourceTypeEnum)matId, matCount);
                    break;
                case MaterialsTypeEnum.Battery:
                    // Battery and experience rewards use only the count; matId is ignored.
                    AddBattery(matCount);
                    break;
                case MaterialsTypeEnum.Experience:
                    PlayerGameDataInfoBll.AddLeaderExpVal(matCount);
                    break;
                case MaterialsTypeEnum.MechaMat:
                    PlayerMechaMatBll.AddPlayerMechaMat(matId, matCount);
                    break;
            }
        }

        public void AddRewardToStore(List<Parameters> rewardList, int times)
        {
            // The same multiplier applies to every reward in the list.
            foreach (Parameters reward in rewardList)
            {
                AddMaterial(reward, times);
            }
        }

        /// <summary>
        /// 奖励物品进仓库，武器带上它的等级、品质、配件等级和期限
        /// </summary>
        public void AddItemToStorage(CommonItemModel item)
        {
            // Weapon items skip AddMaterial so that their initial level, quality, part level and
            // days are kept. Other items are repacked as matType, matId and matCount and added
            // once, with times 1.
            if (item.ItemType == (int)MaterialsTypeEnum.Weapon)
            {
                for (int i = 0; i < item.ItemNumber; i++)
                {
                    PlayerWeaponBll.AddWeaponFromNewWay(item.ItemID, item.InitLevel, item.ItemQuality, item.PartLevel, item.Days, WeaponTakeTypeEnum.System_Present);
                }
                return;
            }
            Parameters param = new Parameters();
            param.PutInt("matType", item.ItemType);
            param.PutInt("matId", item.ItemID);
            param.PutInt("matCount", item.ItemNumber);
            AddMaterial(param);
        }

        public void AddItemListToStorage(List<CommonItemModel> itemList)
        {
            foreach (CommonItemModel item in itemList)
            {
                AddItemToStorage(item);
            }
        }

        public int GetRandomBufferProp(int bufferId)
        {
            return PlayerBufferBll.GetRandomBufferProp(bufferId);
        }

        public void CarryBuffer(int bufferId, int bufferProp)
        {
            PlayerBufferBll.CarryBuffer(bufferId, bufferProp);
        }

        public SectionBufferPropModel GetCarryBifferProp()
        {
            return PlayerBufferBll.GetCarryBuffer();
        }

        public string GetCarryBufferPropDescription()
        {
            SectionBufferPropModel buffer = PlayerBufferBll.GetCarryBuffer();
            // An empty string stands for no blessing, so callers can show the result directly.
            return buffer == null ? string.Empty : buffer.PropDesc;
        }

        /// <summary>
        /// 一局结束，携带的祝福用掉
        /// </summary>
        public void UseBuffer()
        {
            PlayerBufferBll.UseBuffer();
        }
    }
}
