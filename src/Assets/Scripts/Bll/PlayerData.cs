using MelvaLio.Base.Utils;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家数据的统一入口：基本信息、资源与电池
    /// </summary>
    public class PlayerData : Singleton<PlayerData>
    {
        public PlayerGameDataInfoModel BaseData
        {
            get { return PlayerGameDataInfoBll.GetPlayerInfo(); }
        }

        public int UserVipLevel
        {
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
            return PlayerResourceBll.CheckPlayerResourceIsEnough(resourceType, num).IsSuccess;
        }

        public void Add(ResourceTypeEnum resourceType, int num)
        {
            PlayerResourceBll.AddPlayerResource(resourceType, num);
        }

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
            return BaseData.AddBattery(battery);
        }

        public bool DecBattery(int battery)
        {
            return BaseData.DeductBattery(battery);
        }

        public Parameters GetField(MaterialsTypeEnum type, int matId)
        {
            return PrimaryData.Instance.GetMaterialsInfo(type, matId);
        }
    }
}
