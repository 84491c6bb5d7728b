/*
 * Keeps the player's weapon component materials in one static store keyed by material id. InitData
 * refills the store's Items from a server array. Every other method hands its arguments to that
 * shared store unchanged. The store is set up with the weapon component material type, three
 * localization keys and a factory that builds a new model from an id and a count.
 */
using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家武器配件材料业务
    /// </summary>
    public class PlayerWeaponComponentMatBll
    {
        private static readonly PlayerItemStore<PlayerWeaponComponentMatModel> store = new PlayerItemStore<PlayerWeaponComponentMatModel>(MaterialsTypeEnum.WeaponComponent,
            LocalizetionKeyConstant.PlayerDontHaveWeaponComponentMat, LocalizetionKeyConstant.PlayerWeaponComponentMatNumIsNotEnough, LocalizetionKeyConstant.CantFindWeaponComponentSalePrice,
            (id, num) => new PlayerWeaponComponentMatModel(id, num));

        public static void InitData(ISFSArray arr)
        {
            // Clearing first makes each InitData replace the earlier contents rather than merge
            // with them; if the array holds the same id twice, the later entry wins.
            store.Items.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerWeaponComponentMatModel model = new PlayerWeaponComponentMatModel(arr.GetSFSObject(i));
                store.Items[model.ComponentMatId] = model;
            }
        }

        public static List<PlayerWeaponComponentMatModel> GetPlayerAllFragment()
        {
            // Wraps the values in a new list, so adding to or removing from the result leaves
            // store.Items unchanged.
            return new List<PlayerWeaponComponentMatModel>(store.Items.Values);
        }

        public static PlayerWeaponComponentMatModel GetPlayerWeaponComponentMatModel(int id)
        {
            return store.Get(id);
        }

        public static ResultActionModel CheckPlayerWeaponComponentMatIsEnough(int id, int num)
        {
            return store.CheckIsEnough(id, num);
        }

        public static void AddPlayerWeaponComponentMat(int id, int num)
        {
            store.Add(id, num);
        }

        public static bool DeductWeaponComponentMat(int id, int num)
        {
            return store.Deduct(id, num);
        }

        public static ResultActionModel SalePlayerWeaponComponentMat(int id, int saleNum)
        {
            return store.Sale(id, saleNum);
        }
    }
}
