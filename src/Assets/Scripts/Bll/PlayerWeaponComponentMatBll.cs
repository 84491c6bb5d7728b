using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家武器配件材料业务
    /// </summary>
    public class PlayerWeaponComponentMatBll
    {
        private static Dictionary<int, PlayerWeaponComponentMatModel> playerMatDic = new Dictionary<int, PlayerWeaponComponentMatModel>();

        public static void InitData(ISFSArray arr)
        {
            playerMatDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerWeaponComponentMatModel model = new PlayerWeaponComponentMatModel(arr.GetSFSObject(i));
                playerMatDic[model.ComponentMatId] = model;
            }
        }

        public static List<PlayerWeaponComponentMatModel> GetPlayerAllFragment()
        {
            return new List<PlayerWeaponComponentMatModel>(playerMatDic.Values);
        }

        public static PlayerWeaponComponentMatModel GetPlayerWeaponComponentMatModel(int id)
        {
            if (!playerMatDic.ContainsKey(id))
            {
                return null;
            }
            return playerMatDic[id];
        }

        public static ResultActionModel CheckPlayerWeaponComponentMatIsEnough(int id, int num)
        {
            ResultActionModel r = new ResultActionModel();
            if (!playerMatDic.ContainsKey(id))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDontHaveWeaponComponentMat;
                return r;
            }
            if (playerMatDic[id].Number < num)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerWeaponComponentMatNumIsNotEnough;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public static void AddPlayerWeaponComponentMat(int id, int num)
        {
            if (playerMatDic.ContainsKey(id))
            {
                playerMatDic[id].Number += num;
            }
            else
            {
                playerMatDic[id] = new PlayerWeaponComponentMatModel(id, num);
            }
        }

        public static bool DeductWeaponComponentMat(int id, int num)
        {
            if (!CheckPlayerWeaponComponentMatIsEnough(id, num).IsSuccess)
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

        public static ResultActionModel SalePlayerWeaponComponentMat(int id, int saleNum)
        {
            ResultActionModel r = CheckPlayerWeaponComponentMatIsEnough(id, saleNum);
            if (!r.IsSuccess)
            {
                return r;
            }
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponComponent, id, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponComponentSalePrice;
                return r;
            }
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price * saleNum);
            DeductWeaponComponentMat(id, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(id, MaterialsTypeEnum.WeaponComponent, saleNum);
            r.IsSuccess = true;
            return r;
        }
    }
}
