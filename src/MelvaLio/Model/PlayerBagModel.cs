/*
 * Tracks the items in a bag by id and which ids fill the primary and secondary weapon slots, where
 * 0 means an empty slot. A bag is built from a server array, from two weapon models, or empty.
 * Slot getters resolve weapons through PlayerWeaponBll and clear a slot whose weapon no longer
 * resolves. ReplaceLeaderWeapon validates a swap, then removes the old slot's item and records the
 * new id, so itemHolder and the slot ids change together.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;


namespace MelvaLio.Model
{
    class PlayerBagModel
    {
        /// <summary>
        /// Items keyed by item id. A repeated id in any input makes Add throw.
        /// </summary>
        private Dictionary<long, PlayerItemModel> itemHolder;

        public PlayerBagModel(ISFSArray response)
        {
            itemHolder = new Dictionary<long, PlayerItemModel>();

            // Each element becomes a PlayerItemModel. Every element carrying bagId overwrites
            // BagId, so the last one wins.
            for (int i = 0; i < response.Size(); i++)
            {
                ISFSObject itemSfsObj = response.GetSFSObject(i);
                PlayerItemModel itemModel = new PlayerItemModel(itemSfsObj);
                if (itemSfsObj.ContainsKey("bagId"))
                {
                    BagId = itemSfsObj.GetInt("bagId");
                }

                // Cell 0 marks the primary weapon and cell 1 the secondary. A later item in the
                // same cell takes over the slot.
                if (itemModel.Cell == 0)
                {
                    this.primaryWeapon = itemModel.Id;
                }
                if (itemModel.Cell == 1)
                {
                    this.secondaryWeapon = itemModel.Id;
                }
                // Two elements with the same materialsId, including two that both lack it and so
                // share id 0, make Add throw and fail the whole bag.
                itemHolder.Add(itemModel.Id, itemModel);
            }
        }

        /// <summary>
        /// Both weapons are wrapped as items. If they share a PlayerWeaponId, the second Add
        /// throws.
        /// </summary>
        public PlayerBagModel(int bagID, PlayerWeaponModel primaryWeapon, PlayerWeaponModel secondaryWeapon)
        {
            BagId = bagID;
            itemHolder = new Dictionary<long, PlayerItemModel>();

            PlayerItemModel primaryWeaponItem = new PlayerItemModel(primaryWeapon);
            PlayerItemModel secondaryWeaponItem = new PlayerItemModel(secondaryWeapon);

            this.primaryWeapon = primaryWeaponItem.Id;
            this.secondaryWeapon = secondaryWeaponItem.Id;

            itemHolder.Add(primaryWeaponItem.Id, primaryWeaponItem);
            itemHolder.Add(secondaryWeaponItem.Id, secondaryWeaponItem);
        }

        /// <summary>
        /// Empty bag: both slots start at 0, meaning no weapon.
        /// </summary>
        public PlayerBagModel(int bagID)
        {
            BagId = bagID;
            this.itemHolder = new Dictionary<long, PlayerItemModel>();
        }

        //是否有效
        public bool Valid { get; set; }

        public int BagId { get; set; }

        /// <summary>
        /// Changes only the slot id, not itemHolder, so the id need not be an item in this bag.
        /// Other modes are ignored.
        /// </summary>
        public void SetLeaderWeapon(UICommonPageData.EquipMode equip, long weaponID)
        {
            if (equip == UICommonPageData.EquipMode.Bag_Main)
            {
                this.primaryWeapon = weaponID;
            }
            else if (equip == UICommonPageData.EquipMode.Bag_Second)
            {
                this.secondaryWeapon = weaponID;
            }
        }


        /// <summary>
        /// Ids of the items in the two hands; 0 means the slot is empty.
        /// </summary>
        private long primaryWeapon;
        private long secondaryWeapon;

        /// <summary>
        /// Resolves the primary slot through PlayerWeaponBll. If the weapon is gone, the slot and
        /// its item are cleared and null is returned, so calling this getter can change the bag.
        /// </summary>
        public PlayerWeaponModel GetLeaderPrimaryWeapon()
        {
            PlayerWeaponModel item = null;
            if (this.primaryWeapon != 0l)
            {
                item = PlayerWeaponBll.GetPlayerWeaponInfo(this.primaryWeapon);

                if (item == null)
                {
                    this.itemHolder.Remove(primaryWeapon);
                    this.primaryWeapon = 0l;
                }
            }

            return item;
        }

        /// <summary>
        /// Works like GetLeaderPrimaryWeapon for the secondary slot, clearing it when its weapon no
        /// longer resolves.
        /// </summary>
        public PlayerWeaponModel GetLeaderSecondaryWeapon()
        {
            PlayerWeaponModel item = null;
            if (this.secondaryWeapon != 0l)
            {
                item = PlayerWeaponBll.GetPlayerWeaponInfo(this.secondaryWeapon);
                if (item == null)
                {
                    this.itemHolder.Remove(secondaryWeapon);
                    this.secondaryWeapon = 0l;
                }
            }
            return item;
        }

        /// <summary>
        /// Calling both getters clears stale slots as a side effect. Empty slots are left out of
        /// the dictionary.
        /// </summary>
        public Dictionary<WeaponOnHandTypeEnum, PlayerWeaponModel> GetWeaponList()
        {
            Dictionary<WeaponOnHandTypeEnum, PlayerWeaponModel> dict = new Dictionary<WeaponOnHandTypeEnum, PlayerWeaponModel>();

            PlayerWeaponModel primaryWeapon = GetLeaderPrimaryWeapon();
            PlayerWeaponModel secondaryWeapon = GetLeaderSecondaryWeapon();

            if (primaryWeapon != null)
            {
                dict.Add(WeaponOnHandTypeEnum.Primary, primaryWeapon);
            }

            if (secondaryWeapon != null)
            {
                dict.Add(WeaponOnHandTypeEnum.Secondary, secondaryWeapon);
            }
            return dict;
        }

        /// <summary>
        /// 替换英雄手中的武器
        /// </summary>
        /// <returns></returns>
        public ResultActionModel ReplaceLeaderWeapon(long replacePlayerWeaonId, WeaponOnHandTypeEnum onHandType)
        {
            // Checks in order that the weapon exists (10002), is not already in the target slot
            // (22017) and is not in the other slot (33002). The bag changes only when all pass,
            // apart from stale slots the getters clear. An onHandType other than Primary or
            // Secondary changes nothing yet still returns success.
            ResultActionModel resultAction = new ResultActionModel();

            //1.检查武器是否存在
            PlayerWeaponModel replaceWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(replacePlayerWeaonId);
            if (replaceWeapon == null)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 10002;
                return resultAction;
            }

            //2.获取对应武器上手
            PlayerWeaponModel oldWeapone = null;
            PlayerWeaponModel otherItem = null;
            // Both getters run before the checks, so a slot whose weapon no longer resolves is
            // already empty here.
            if (onHandType == WeaponOnHandTypeEnum.Primary)
            {
                oldWeapone = GetLeaderPrimaryWeapon();
                otherItem = GetLeaderSecondaryWeapon();

            }
            else if (onHandType == WeaponOnHandTypeEnum.Secondary)
            {
                oldWeapone = GetLeaderSecondaryWeapon();
                otherItem = GetLeaderPrimaryWeapon();
            }

            //替换的可能是同一把
            if (oldWeapone != null)
            {
                if (oldWeapone.PlayerWeaponId == replacePlayerWeaonId)
                {
                    resultAction.IsSuccess = false;
                    resultAction.ErrorCode = 22017;
                    return resultAction;
                }

            }
            // Prevents one weapon from filling both hands.
            if (otherItem != null && replacePlayerWeaonId == otherItem.PlayerWeaponId)
            {
                resultAction.IsSuccess = false;
                resultAction.ErrorCode = 33002;
                return resultAction;
            }

            //3.移除旧的
            if (oldWeapone != null)
            {
                if (onHandType == WeaponOnHandTypeEnum.Primary)
                {
                    this.itemHolder.Remove(primaryWeapon);
                    //武器已卸下
                    this.primaryWeapon = 0l;
                }
                else if (onHandType == WeaponOnHandTypeEnum.Secondary)
                {
                    this.itemHolder.Remove(secondaryWeapon);
                    //武器已卸下
                    this.secondaryWeapon = 0l;
                }
            }
            
            //4.添加新的
            if (!this.itemHolder.ContainsKey(replacePlayerWeaonId))
            {
                this.itemHolder.Add(replacePlayerWeaonId, new PlayerItemModel(replaceWeapon));
            }
            if (onHandType == WeaponOnHandTypeEnum.Primary)
            {
                this.primaryWeapon = replacePlayerWeaonId;
            }
            else if (onHandType == WeaponOnHandTypeEnum.Secondary)
            {
                this.secondaryWeapon = replacePlayerWeaonId;
            }

            resultAction.IsSuccess = true;
            return resultAction;
        }
    }
}
