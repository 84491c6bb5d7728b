/*
 * Keeps per-id item counts for one material type, so consumables, fragments and component
 * materials can share one logic. Each instance gets its own error codes and item factory when it
 * is built. CheckIsEnough is the gate for both Deduct and Sale. Deduct removes an entry when its
 * count reaches zero, so an absent key means none are owned. Sale checks the count, credits the
 * configured sale price times the count through PlayerResourceBll, deducts the items, then sends
 * the sale request.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家按编号持有的一类物品：检查数量、增加、扣除、出售（消耗品、碎片、配件材料共用）
    /// </summary>
    public class PlayerItemStore<T> where T : class, IPlayerItemModel
    {
        /// <summary>
        /// Keyed by item id. Deduct removes an entry at zero, but Add with a count of 0 still
        /// creates one.
        /// </summary>
        public readonly Dictionary<int, T> Items = new Dictionary<int, T>();

        private readonly MaterialsTypeEnum materialsType;
        private readonly int dontHaveError;
        private readonly int notEnoughError;
        private readonly int noSalePriceError;
        /// <summary>
        /// Builds a new model from the id and count when Add meets an id that is not yet in Items.
        /// </summary>
        private readonly Func<int, int, T> newItem;

        public PlayerItemStore(MaterialsTypeEnum materialsType, int dontHaveError, int notEnoughError, int noSalePriceError, Func<int, int, T> newItem)
        {
            this.materialsType = materialsType;
            this.dontHaveError = dontHaveError;
            this.notEnoughError = notEnoughError;
            this.noSalePriceError = noSalePriceError;
            this.newItem = newItem;
        }

        public T Get(int id)
        {
            T item;
            Items.TryGetValue(id, out item);
            return item;
        }

        public ResultActionModel CheckIsEnough(int id, int num)
        {
            ResultActionModel r = new ResultActionModel();
            // An absent id and too small a count give this store's two different configured codes.
            if (!Items.ContainsKey(id))
            {
                r.IsSuccess = false;
                r.ErrorCode = dontHaveError;
                return r;
            }
            if (Items[id].Number < num)
            {
                r.IsSuccess = false;
                r.ErrorCode = notEnoughError;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public void Add(int id, int num)
        {
            if (Items.ContainsKey(id))
            {
                Items[id].Number += num;
            }
            else
            {
                Items[id] = newItem(id, num);
            }
        }

        public bool Deduct(int id, int num)
        {
            if (!CheckIsEnough(id, num).IsSuccess)
            {
                return false;
            }
            Items[id].Number -= num;
            // Only an exact zero removes the entry.
            if (Items[id].Number == 0)
            {
                Items.Remove(id);
            }
            return true;
        }

        public ResultActionModel Sale(int id, int saleNum)
        {
            ResultActionModel r = CheckIsEnough(id, saleNum);
            if (!r.IsSuccess)
            {
                return r;
            }
            // The price is looked up by this store's material type, the item id and the sale price
            // type. When no price is found, the no-price code is returned before anything changes.
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(materialsType, id, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = noSalePriceError;
                return r;
            }
            // Credits price times count: a price of 50 and a saleNum of 3 add 150 of the
            // configured resource type.
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price * saleNum);
            Deduct(id, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(id, materialsType, saleNum);
            r.IsSuccess = true;
            return r;
        }
    }
}
