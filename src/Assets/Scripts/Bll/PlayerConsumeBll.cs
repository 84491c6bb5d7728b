using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家消耗品（经验卡、扫荡卷等）业务
    /// </summary>
    public class PlayerConsumeBll
    {
        private static Dictionary<int, PlayerConsumeModel> playerConsumeDic = new Dictionary<int, PlayerConsumeModel>();

        public static void InitData(ISFSArray arr)
        {
            playerConsumeDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerConsumeModel model = new PlayerConsumeModel(arr.GetSFSObject(i));
                playerConsumeDic[model.ConsumeId] = model;
            }
        }

        public static PlayerConsumeModel GetPlayerConsumeModel(int consumeId)
        {
            if (!playerConsumeDic.ContainsKey(consumeId))
            {
                return null;
            }
            return playerConsumeDic[consumeId];
        }

        public static List<PlayerConsumeModel> GetPlayerAllConsume()
        {
            return new List<PlayerConsumeModel>(playerConsumeDic.Values);
        }

        public static List<PlayerConsumeModel> GetConsumeListByType(ConsumeTypeEnum type)
        {
            List<PlayerConsumeModel> list = new List<PlayerConsumeModel>();
            foreach (PlayerConsumeModel model in playerConsumeDic.Values)
            {
                if (model.ConsumeBaseInfo != null && model.ConsumeBaseInfo.Type == type)
                {
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 玩家拥有的某类经验卡，经验大的在前
        /// </summary>
        public static List<PlayerConsumeModel> GetPlayerExpCardMap(ConsumeTypeEnum type)
        {
            List<PlayerConsumeModel> list = GetConsumeListByType(type);
            list.Sort((a, b) => b.ConsumeBaseInfo.ExpVal.CompareTo(a.ConsumeBaseInfo.ExpVal));
            return list;
        }

        public static int GetPlayerAllExpCardExpVal(ConsumeTypeEnum type)
        {
            int total = 0;
            foreach (PlayerConsumeModel model in GetConsumeListByType(type))
            {
                total += model.ConsumeBaseInfo.ExpVal * model.Number;
            }
            return total;
        }

        public static ResultActionDataModel<int> GetExpCardExpVal(Dictionary<int, int> useExpCardDic)
        {
            ResultActionDataModel<int> r = new ResultActionDataModel<int>();
            int total = 0;
            foreach (int consumeId in useExpCardDic.Keys)
            {
                int expVal = ConsumeBll.Instance.GetConsumeContainsExpVal(consumeId);
                if (expVal == 0)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponLevelMaterialsConvertExpIsZeon;
                    return r;
                }
                total += expVal * useExpCardDic[consumeId];
            }
            r.IsSuccess = true;
            r.ResultData = total;
            return r;
        }

        /// <summary>
        /// 把经验值换成玩家拥有的经验卡，大卡优先，不够整张时补一张最小能补足的卡
        /// </summary>
        public static Dictionary<int, int> OnkeyExpValToExpCar(int expVal, ConsumeTypeEnum type)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            List<PlayerConsumeModel> cards = GetPlayerExpCardMap(type);
            foreach (PlayerConsumeModel card in cards)
            {
                if (expVal <= 0)
                {
                    break;
                }
                int cardExp = card.ConsumeBaseInfo.ExpVal;
                int count = System.Math.Min(expVal / cardExp, card.Number);
                if (count > 0)
                {
                    result[card.ConsumeId] = count;
                    expVal -= count * cardExp;
                }
            }
            for (int i = cards.Count - 1; i >= 0 && expVal > 0; i--)
            {
                PlayerConsumeModel card = cards[i];
                int used = result.ContainsKey(card.ConsumeId) ? result[card.ConsumeId] : 0;
                while (expVal > 0 && used < card.Number)
                {
                    used++;
                    expVal -= card.ConsumeBaseInfo.ExpVal;
                }
                if (used > 0)
                {
                    result[card.ConsumeId] = used;
                }
            }
            return result;
        }

        public static ResultActionModel CheckPlayerConsumeIsEnough(int consumeId, int num)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerConsumeModel model = GetPlayerConsumeModel(consumeId);
            if (model == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDontHaveConsumeMat;
                return r;
            }
            if (model.Number < num)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerConsumeNumIsNotEnough;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public static void AddPlayerConsume(int consumeId, int num)
        {
            if (playerConsumeDic.ContainsKey(consumeId))
            {
                playerConsumeDic[consumeId].Number += num;
            }
            else
            {
                PlayerConsumeModel model = new PlayerConsumeModel();
                model.ConsumeId = consumeId;
                model.Number = num;
                playerConsumeDic[consumeId] = model;
            }
        }

        public static bool DeductPlayerConsumeNum(int consumeId, int num)
        {
            if (!CheckPlayerConsumeIsEnough(consumeId, num).IsSuccess)
            {
                return false;
            }
            playerConsumeDic[consumeId].Number -= num;
            if (playerConsumeDic[consumeId].Number == 0)
            {
                playerConsumeDic.Remove(consumeId);
            }
            return true;
        }

        public static ResultActionModel SalePlayerConsume(int consumeId, int saleNum)
        {
            ResultActionModel r = CheckPlayerConsumeIsEnough(consumeId, saleNum);
            if (!r.IsSuccess)
            {
                return r;
            }
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.Consumption, consumeId, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindConsumeSalePrice;
                return r;
            }
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price * saleNum);
            DeductPlayerConsumeNum(consumeId, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(consumeId, MaterialsTypeEnum.Consumption, saleNum);
            r.IsSuccess = true;
            return r;
        }
    }
}
