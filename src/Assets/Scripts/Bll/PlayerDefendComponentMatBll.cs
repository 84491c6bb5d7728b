using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家防具配件材料业务
    /// </summary>
    public class PlayerDefendComponentMatBll
    {
        private static Dictionary<int, PlayerDefendComponentMatModel> playerMatDic = new Dictionary<int, PlayerDefendComponentMatModel>();

        public static void InitData(ISFSArray arr)
        {
            playerMatDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerDefendComponentMatModel model = new PlayerDefendComponentMatModel(arr.GetSFSObject(i));
                playerMatDic[model.ComponentMatId] = model;
            }
        }

        public static List<PlayerDefendComponentMatModel> GetPlayerAllDefendComponentMat()
        {
            return new List<PlayerDefendComponentMatModel>(playerMatDic.Values);
        }

        public static PlayerDefendComponentMatModel GetPlayerDefendComponentMatModel(int id)
        {
            if (!playerMatDic.ContainsKey(id))
            {
                return null;
            }
            return playerMatDic[id];
        }

        public static ResultActionModel CheckPlayerDefendComponentMatIsEnough(int id, int num)
        {
            ResultActionModel r = new ResultActionModel();
            if (!playerMatDic.ContainsKey(id))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDontHaveDefendComponentMat;
                return r;
            }
            if (playerMatDic[id].Number < num)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDefendComponentMatNumIsNotEnough;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public static void AddPlayerDefendComponentMat(int id, int num)
        {
            if (playerMatDic.ContainsKey(id))
            {
                playerMatDic[id].Number += num;
            }
            else
            {
                playerMatDic[id] = new PlayerDefendComponentMatModel(id, num);
            }
        }

        public static bool DeductDefendComponentMat(int id, int num)
        {
            if (!CheckPlayerDefendComponentMatIsEnough(id, num).IsSuccess)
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

        public static ResultActionModel SalePlayerDefendComponentMat(int id, int saleNum)
        {
            ResultActionModel r = CheckPlayerDefendComponentMatIsEnough(id, saleNum);
            if (!r.IsSuccess)
            {
                return r;
            }
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.DefendComponen, id, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindDefendComponentSalePrice;
                return r;
            }
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price * saleNum);
            DeductDefendComponentMat(id, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(id, MaterialsTypeEnum.DefendComponen, saleNum);
            r.IsSuccess = true;
            return r;
        }
    }
}
