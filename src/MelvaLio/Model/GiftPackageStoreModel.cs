/*
 * Wraps one gift-package offer from the store. The constructor reads name, currency, price,
 * refresh rules, buy counts and display data from a SmartFox object, then turns the nested "ma"
 * array into a list of item entries. Each item entry resolves its own display name, icon and
 * quality when constructed, by looking up its id in the lookup service that matches its material
 * type. Both classes are filled in their constructors and are read-only afterwards apart from
 * PlayerBuyNum, iconName and quality.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using MelvaLio.Bll.MF;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class GiftPackageStoreModel
    {
        public GiftPackageStoreModel(ISFSObject sfsObj)
        {
            GiftId = sfsObj.GetInt("id");
            GiftName = sfsObj.GetUtfString("name");
            RefreshDays = sfsObj.GetInt("rDay");
            PrePeriodCanBuyNum = sfsObj.GetInt("cbNum");
            ResourceId = (ResourceTypeEnum)sfsObj.GetInt("rId");
            Price = sfsObj.GetInt("rNum");
            RefreshDayDiff = sfsObj.GetInt("dDiff");
            // Only a positive day difference yields a next refresh time; it is counted from the
            // local clock at construction, so 2 means now plus two days.
            if (RefreshDayDiff > 0)
            {
                NextRefreshTime = System.DateTime.Now.AddDays(RefreshDayDiff);
            }
            PlayerBuyNum = sfsObj.GetInt("pbNum");
            iconName = sfsObj.GetUtfString("icon");
            quality = sfsObj.GetInt("quality");
            // The item list is built last so MatList is set by the end of the constructor.
            GetGiftPackageMat(sfsObj.GetSFSArray("ma"));
        }

        public int GiftId { get; private set; }

        public string GiftName { get; private set; }

        //货币类型
        public ResourceTypeEnum ResourceId { get; private set; }
        //原价
        public int Price { get; private set; }
        //刷新天数
        public int RefreshDays { get; private set; }
        //每个刷新周期可购买次数
        public int PrePeriodCanBuyNum { get; private set; }
        //刷新时间
        public System.DateTime? RefreshBeginTime { get; private set; }
        //刷新天数差
        public int RefreshDayDiff { get; private set; }
        //下次刷新时间
        public System.DateTime? NextRefreshTime { get; private set; }
        //当前已购买次数
        public int PlayerBuyNum { get; set; }

        /// <summary>
        /// 礼包内的物品集
        /// </summary>
        public List<ShopGiftPackageMatModel> MatList { get; private set; }

        /// <summary>
        /// 传递给界面layout的值
        /// </summary>
        public string iconName { get; set; }

        public int quality { get; set; }

        private void GetGiftPackageMat(ISFSArray matArr)
        {
            // A fresh list is created on each call, so an array of size zero still leaves MatList
            // as an empty list rather than null.
            MatList = new List<ShopGiftPackageMatModel>();
            ShopGiftPackageMatModel matModel = null;

            for (int i = 0; i < matArr.Size(); i++)
            {
                // Each element of the array is read as a SmartFox object and becomes one entry,
                // kept in array order.
                matModel = new ShopGiftPackageMatModel(matArr.GetSFSObject(i));
                MatList.Add(matModel);
            }
        }
    }

    public class  ShopGiftPackageMatModel
    {
        public ShopGiftPackageMatModel(ISFSObject sfsObj)
        {
            GiftId = sfsObj.GetInt("id");
            MaterialType = (MaterialsTypeEnum)sfsObj.GetInt("mType");
            MaterialId = sfsObj.GetInt("mId");
            MaterialNum = sfsObj.GetInt("num");
            // Display fields are resolved only after MaterialType and MaterialId are set, because
            // the lookup depends on both.
            SetMatInfo();
        }

        public int GiftId { get; private set; }
        //物品的类型
        public MaterialsTypeEnum MaterialType { get; private set; }
        //物品的ID
        public int MaterialId { get; private set; }
        //物品名称
        public string MaterialName { get; private set; }
        //物品图片名字 
        public string MaterialIconName { get; private set; }
        //物品品质
        public QualityEnum QualityEnum { get; private set; }
        // 物品的数量
        public int MaterialNum { get; private set; }

        private void SetMatInfo()
        {
            // Picks the lookup service by material type; types with no case here, and lookups that
            // return null, leave name and icon null and quality at its default value.
            switch (MaterialType)
            {
                //获取升级材料信息
                case MaterialsTypeEnum.WeaponComponent:
                    MelvaLio.Model.MF.WeaponComponentMatModel compMat =
                        WeaponComponentMatBll.Instance.GetWeaponComponentInfo(MaterialId);
                    if (compMat != null)
                    {
                        MaterialName = compMat.Name;
                        MaterialIconName = compMat.IconName;
                        // The component's colour level is cast straight to QualityEnum, so the two
                        // numberings must line up.
                        QualityEnum = (QualityEnum)compMat.ColorLevel;
                    }
                    break;               
                case MaterialsTypeEnum.WeaponFragment:
                     MelvaLio.Model.MF.WeaponFragmentModel weaponBaseInfo =
                     WeaponFragmentBll.Instance.GetWeaponFragmentBaseInfo(MaterialId);
                     if (weaponBaseInfo != null)
                     {
                         MaterialName = weaponBaseInfo.Name;
                         MaterialIconName = weaponBaseInfo.IconName;
                         QualityEnum = QualityEnum.Unknow;//武器碎片未定型，先暂时设置为白色
                     }
                    break;               
                case MaterialsTypeEnum.DefendComponen:
                    DefendComponentModel defendBaseInfo =
                     DefendComponentBll.Instance.GetDefendComponentInfo(MaterialId);
                     if (defendBaseInfo != null)
                     {
                         MaterialName = defendBaseInfo.Name;
                         MaterialIconName = defendBaseInfo.IconName;
                         QualityEnum = defendBaseInfo.Quality;
                     }
                    break;                               
                case MaterialsTypeEnum.Consumption:
                     ConsumeModel consumeBaseInfo =
                     ConsumeBll.Instance.GetConsumeInfo(MaterialId);
                     if (consumeBaseInfo != null)
                     {
                         MaterialName = consumeBaseInfo.Name;
                         MaterialIconName = consumeBaseInfo.IconName;
                         QualityEnum = QualityEnum.Unknow;//消耗品未定型，先暂时设置为白色
                     }
                    break;               
                case MaterialsTypeEnum.Currency:
                     ResourceTypeModel resourceInfo =
                     ResourceTypeBll.Instance.GetResourceTypeInfo((ResourceTypeEnum)MaterialId);
                     if (resourceInfo != null)
                     {
                         MaterialName = resourceInfo.ResourceName;
                         MaterialIconName = resourceInfo.IconName;
                         QualityEnum = QualityEnum.Unknow;
                     }
                    break;
                // Other material types get no display data.
                default:
                    break;
            }
        }
    }
}
