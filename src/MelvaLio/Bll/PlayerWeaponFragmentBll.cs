/*
 * Keeps the player's weapon fragments in one static store keyed by fragment id. The store is
 * filled from a server array by InitData and is then read, added to, deducted from and sold
 * through that shared store. It is built with the weapon fragment material type, three
 * localization keys and a factory for new entries.
 */
using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家武器碎片业务
    /// </summary>
    public class PlayerWeaponFragmentBll
    {
        private static readonly PlayerItemStore<PlayerWeaponFragmentModel> store = new PlayerItemStore<PlayerWeaponFragmentModel>(MaterialsTypeEnum.WeaponFragment,
            LocalizetionKeyConstant.PlayerDontHaveWeaponFragment, LocalizetionKeyConstant.PlayerWeaponFragmentNumIsNotEnough, LocalizetionKeyConstant.CantFindWeaponFragmentSalePrice,
            (id, num) => new PlayerWeaponFragmentModel(id, num));

        public static void InitData(ISFSArray arr)
        {
            // Clearing first makes a repeated InitData replace the old data; a fragment id that
            // appears twice in the array keeps its later entry.
            store.Items.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerWeaponFragmentModel model = new PlayerWeaponFragmentModel(arr.GetSFSObject(i));
                store.Items[model.FragmentId] = model;
            }
        }

        public static List<PlayerWeaponFragmentModel> GetPlayerAllFragment()
        {
            // Returns a new list over the values, so callers can reorder or trim it without
            // changing store.Items.
            return new List<PlayerWeaponFragmentModel>(store.Items.Values);
        }

        public static PlayerWeaponFragmentModel GetPlayerWeaponFragmentModel(int id)
        {
            return store.Get(id);
        }

        public static void AddPlayerWeaponFragment(int id, int num)
        {
            store.Add(id, num);
        }

        public static bool DeductWeaponFragment(int id, int num)
        {
            return store.Deduct(id, num);
        }

        public static ResultActionModel SalePlayerWeaponFragment(int id, int saleNum)
        {
            return store.Sale(id, saleNum);
        }
    }
}
