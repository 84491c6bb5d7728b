using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家武器碎片业务
    /// </summary>
    public class PlayerWeaponFragmentBll
    {
        private static Dictionary<int, PlayerWeaponFragmentModel> playerMatDic = new Dictionary<int, PlayerWeaponFragmentModel>();

        public static void InitData(ISFSArray arr)
        {
            playerMatDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerWeaponFragmentModel model = new PlayerWeaponFragmentModel(arr.GetSFSObject(i));
                playerMatDic[model.FragmentId] = model;
            }
        }

        public static List<PlayerWeaponFragmentModel> GetPlayerAllFragment()
        {
            return new List<PlayerWeaponFragmentModel>(playerMatDic.Values);
        }

        public static PlayerWeaponFragmentModel GetPlayerWeaponFragmentModel(int id)
        {
            if (!playerMatDic.ContainsKey(id))
            {
                return null;
            }
            return playerMatDic[id];
        }

        public static ResultActionModel CheckPlayerWeaponFragmentIsEnough(int id, int num)
        {
            ResultActionModel r = new ResultActionModel();
            if (!playerMatDic.ContainsKey(id))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDontHaveWeaponFragment;
                return r;
            }
            if (playerMatDic[id].Number < num)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerWeaponFragmentNumIsNotEnough;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public static void AddPlayerWeaponFragment(int id, int num)
        {
            if (playerMatDic.ContainsKey(id))
            {
                playerMatDic[id].Number += num;
            }
            else
            {
                playerMatDic[id] = new PlayerWeaponFragmentModel(id, num);
            }
        }

        public static bool DeductWeaponFragment(int id, int num)
        {
            if (!CheckPlayerWeaponFragmentIsEnough(id, num).IsSuccess)
            {
                return false;
            }
            playerMatDic[id].Number -= num;
            if (playerMatDic[id].Number == 0)
            {
                playerMatDic.Remove(id);
            }
            return true;
        }

        public static ResultActionModel SalePlayerWeaponFragment(int id, int saleNum)
        {
            ResultActionModel r = CheckPlayerWeaponFragmentIsEnough(id, saleNum);
            if (!r.IsSuccess)
            {
                return r;
            }
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponFragment, id, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponFragmentSalePrice;
                return r;
            }
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price * saleNum);
            DeductWeaponFragment(id, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(id, MaterialsTypeEnum.WeaponFragment, saleNum);
            r.IsSuccess = true;
            return r;
        }
    }
}
