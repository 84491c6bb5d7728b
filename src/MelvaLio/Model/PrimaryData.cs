/*
 * Holds shared game data helpers as a singleton. Its initialization starts the friend, sign-in
 * record and monster tips services after the base initialization. GetMaterialsInfo turns a
 * material type and id into a Parameters bag of display fields (icon name, quality, name,
 * description) by asking the lookup service for that type, returning null when the lookup finds
 * nothing. Two further methods map resource types and material types to their display names in
 * Chinese, with a fallback name for anything unlisted.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using Sfs2X.Entities.Data;
using MelvaLio.Model.MF;
using System.Resources;

namespace MelvaLio.Model
{
    class PrimaryData : Singleton<PrimaryData>
    {
        public PrimaryData()
        {
        }

        /// <summary>
        /// Base initialization runs first, then the three services are started in a fixed order.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            PlayerFriendInfoBll.Instance.Start();//好友系统服务启动
            PlayerSignRecordBll.Instance.Start();//打卡系统服务启动
            MonsterTipsBll.Instance.Start();            // 启动怪物详细
        }

        /// <summary>
        /// 物品展示数据读取
        /// </summary>
        /// <param name="type">物品类型</param>
        /// <param name="matId">物品id</param>
        /// <returns></returns>
        public Parameters GetMaterialsInfo(MaterialsTypeEnum type, int matId)
        {
            // The result uses the keys "iconName", "quality", "name" and "description"; not every
            // branch fills all four.
            Parameters param = new Parameters();
            switch (type)
            {
                //武器
                case MaterialsTypeEnum.Weapon:
                    WeaponBaseInfoModel weaponInfo = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(matId);
                    // Every branch that looks up data returns null on a missed lookup instead of
                    // an empty bag, so callers must check for null.
                    if (weaponInfo == null)
                    { return null; }
                    param.PutUtfString("iconName", weaponInfo.Image);
                    param.PutInt("quality", weaponInfo.InitColorLevel);
                    param.PutUtfString("name", weaponInfo.Name);
                    param.PutUtfString("description", weaponInfo.Descript);
                    break;

                //武器升级材料
                case MaterialsTypeEnum.WeaponComponent:
                     WeaponComponentMatModel weaponCompInfo = WeaponComponentMatBll.Instance.GetWeaponComponentInfo(matId);
                     if (weaponCompInfo == null)
                     { return null; }
                     param.PutUtfString("iconName", weaponCompInfo.IconName);
                     param.PutInt("quality", weaponCompInfo.ColorLevel);
                     param.PutUtfString("name", weaponCompInfo.Name);
                     param.PutUtfString("description", weaponCompInfo.Descript);
                    break;

                //武器碎片
                case MaterialsTypeEnum.WeaponFragment:
                    WeaponFragmentModel weaponFragment = WeaponFragmentBll.Instance.GetWeaponFragmentBaseInfo(matId);
                    if (weaponFragment == null)
                    { return null; }
                    param.PutUtfString("iconName", weaponFragment.IconName);
                    param.PutUtfString("name", weaponFragment.Name);
                    param.PutUtfString("description", weaponFragment.Descript);
                    param.PutInt("quality", weaponFragment.ColorLevel);
                    break;

                //防具部件
                case MaterialsTypeEnum.DefendComponen:
                     DefendComponentModel defendCompInfo = DefendComponentBll.Instance.GetDefendComponentInfo(matId);
                     if (defendCompInfo == null)
                     { return null; }

                     param.PutUtfString("iconName", defendCompInfo.IconName);
                     // Quality is stored as the enum's integer value so all branches use the same
                     // int field.
                     param.PutInt("quality", (int)defendCompInfo.Quality);
                     param.PutUtfString("name", defendCompInfo.Name);
                     param.PutUtfString("description", defendCompInfo.Descript);
                    break;

                //消耗品
                case MaterialsTypeEnum.Consumption:
                    ConsumeModel consumeInfo = ConsumeBll.Instance.GetConsumeInfo(matId);
                    if (consumeInfo == null)
                    { return null; }
                    
                    param.PutUtfString("iconName", consumeInfo.IconName);
                    param.PutUtfString("name", consumeInfo.Name);
                    param.PutInt("quality", (int)consumeInfo.Quality);
                    param.PutUtfString("description", consumeInfo.descript);
                    break;

                //资源
                case MaterialsTypeEnum.Currency:
                     // The material id is cast to a resource type here, as for currency entries in
                     // gift packages.
                     ResourceTypeModel resourceInfo = ResourceTypeBll.Instance.GetResourceTypeInfo((ResourceTypeEnum)matId);
                     if (resourceInfo == null) { return null; }
                     
                     param.PutUtfString("iconName", resourceInfo.IconName);
                     param.PutInt("quality", (int)resourceInfo.Quality);
                     param.PutUtfString("name", resourceInfo.ResourceName);
                     param.PutUtfString("description", resourceInfo.Descript);
                     break;

                //佣兵
                case MaterialsTypeEnum.Employee:
                    EmployeePropModel employeeInfo = EmployeePropBll.Instance.GetEmployeePropModel(matId);
                    if (employeeInfo == null)
                    { return null; }

                    // The mercenary icon is the image name with "_S" appended: image "Soldier"
                    // gives "Soldier_S". This branch puts no "quality" key.
                    string iconName = string.Format("{0}_S", employeeInfo.Image);

                    param.PutUtfString("iconName", iconName);
                    param.PutUtfString("name", employeeInfo.EmployeeName);
                    param.PutUtfString("description", employeeInfo.Descript);
                    break;
                //体力
                case MaterialsTypeEnum.Battery:
                    // Stamina and experience have no lookup; their icon, name and description are
                    // fixed strings, no "quality" key is written, and these branches never return
                    // null.
                    param.PutUtfString("iconName", "Icon_Power");
                    param.PutUtfString("name", "体力");
                    param.PutUtfString("description", "没有体力就什么都干不了");
                    break;
                //经验值
                case MaterialsTypeEnum.Experience:
                     param.PutUtfString("iconName", "Icon_EXP");
                     param.PutUtfString("name", "经验值");
                     param.PutUtfString("description", "听说这玩意能让人变得更厉害");
                     break;
                //机甲材料
                case MaterialsTypeEnum.MechaMat:
                     MechaMatBaseModel mechaMatInfo = MechaMatBll.Instance.GetMechaMaterial(matId);
                     if (mechaMatInfo == null)
                     { return null; }

                     param.PutUtfString("iconName", mechaMatInfo.IconName);
                     param.PutUtfString("name", mechaMatInfo.Name);
                     param.PutInt("quality", mechaMatInfo.ColorLevel);
                     param.PutUtfString("description", mechaMatInfo.Description);
                    break;
            }
            // Types without a case, such as Buffer, return an empty Parameters rather than null.
            return param;
        }


        /// <summary>
        /// 获取资源类字符串名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetResourceName(ResourceTypeEnum type)
        {
            // Starts from the "unknown resource" name so any resource type not listed below keeps
            // that name.
            string name = "未知资源";
            switch (type)
            {
                case ResourceTypeEnum.ChallengeMoney:
                    name = "挑战币";
                    break;
                case ResourceTypeEnum.HardMoney:
                    name = "钻石";
                    break;
                case ResourceTypeEnum.PK_Money:
                    name = "PK币";
                    break;
                case ResourceTypeEnum.SoftMoney:
                    name = "金币";
                    break;
                default:
                    break;
            }
            return name;
        }
        /// <summary>
        /// 获取材料字符串类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetMaterialsTypeEnumName(MaterialsTypeEnum type)
        {
            // Each listed material type has a fixed display name; any other value falls through to
            // "unknown item".
            switch (type)
            {
                case MaterialsTypeEnum.Weapon:
                    return "武器";
                case MaterialsTypeEnum.WeaponComponent:
                    return "武器升级材料";
                case MaterialsTypeEnum.WeaponFragment:
                    return "武器碎片";
                case MaterialsTypeEnum.DefendComponen:
                    return "防具部件";
                case MaterialsTypeEnum.Consumption:
                    return "消耗品";
                case MaterialsTypeEnum.Employee:
                    return "佣兵";
                case MaterialsTypeEnum.Currency:
                    return "货币";
                case MaterialsTypeEnum.Battery:
                    return "体力";
                case MaterialsTypeEnum.Buffer:
                    return "关卡buff";
                case MaterialsTypeEnum.Experience:
                    return "经验值";
                case MaterialsTypeEnum.MechaMat:
                    return "机甲材料";
                default:
                    return "未知物品";
            }
        }
    }
}
