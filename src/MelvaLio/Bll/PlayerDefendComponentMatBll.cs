/*
 * Holds the player's defend component materials in a PlayerItemStore keyed by component mat id.
 * InitData rebuilds the store from the server array. The get, check, add, deduct and sale methods
 * hand their arguments to the store and return what it gives. The lambda lets the store build a
 * model from an id and a count.
 */
using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家防具配件材料业务
    /// </summary>
    public class PlayerDefendComponentMatBll
    {
        private static readonly PlayerItemStore<PlayerDefendComponentMatModel> store = new PlayerItemStore<PlayerDefendComponentMatModel>(MaterialsTypeEnum.DefendComponen,
            LocalizetionKeyConstant.PlayerDontHaveDefendComponentMat, LocalizetionKeyConstant.PlayerDefendComponentMatNumIsNotEnough, LocalizetionKeyConstant.CantFindDefendComponentSalePrice,
            (id, num) => new PlayerDefendComponentMatModel(id, num));

        public static void InitData(ISFSArray arr)
        {
            // Clearing first drops ids absent from the new array. A repeated id keeps the later
            // entry.
            store.Items.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerDefendComponentMatModel model = new PlayerDefendComponentMatModel(arr.GetSFSObject(i));
                store.Items[model.ComponentMatId] = model;
            }
        }

        public static List<PlayerDefendComponentMatModel> GetPlayerAllDefendComponentMat()
        {
            // A new list over the store's models, so changing the list does not change the store.
            return new List<PlayerDefendComponentMatModel>(store.Items.Values);
        }

        public static PlayerDefendComponentMatModel GetPlayerDefendComponentMatModel(int id)
        {
            return store.Get(id);
        }

        public static ResultActionModel CheckPlayerDefendComponentMatIsEnough(int id, int num)
        {
            return store.CheckIsEnough(id, num);
        }

        public static void AddPlayerDefendComponentMat(int id, int num)
        {
            store.Add(id, num);
        }

        public static bool DeductDefendComponentMat(int id, int num)
        {
            return store.Deduct(id, num);
        }

        public static ResultActionModel SalePlayerDefendComponentMat(int id, int saleNum)
        {
            return store.Sale(id, saleNum);
        }
    }
}
