/*
 * Keeps the player's consumables in a PlayerItemStore keyed by consume id. InitData rebuilds the
 * store from the server array, the check, add, deduct and sale calls are forwarded to it, and the
 * other methods read it. The experience-card methods filter items by consume type and order them
 * by the experience one card gives. They then total that experience, or turn an experience amount
 * into a map of consume id to card count.
 */
using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家消耗品（经验卡、扫荡卷等）业务
    /// </summary>
    public class PlayerConsumeBll
    {
        /// <summary>
        /// The lambda builds a model from an id and a count. The three localization keys are passed
        /// as the store's error codes.
        /// </summary>
        private static readonly PlayerItemStore<PlayerConsumeModel> store = new PlayerItemStore<PlayerConsumeModel>(MaterialsTypeEnum.Consumption,
            LocalizetionKeyConstant.PlayerDontHaveConsumeMat, LocalizetionKeyConstant.PlayerConsumeNumIsNotEnough, LocalizetionKeyConstant.CantFindConsumeSalePrice,
            (id, num) => new PlayerConsumeModel { ConsumeId = id, Number = num });

        public static void InitData(ISFSArray arr)
        {
            // Clearing first means ids missing from the new array disappear. If the array repeats
            // an id, the later entry replaces the earlier one.
            store.Items.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerConsumeModel model = new PlayerConsumeModel(arr.GetSFSObject(i));
                store.Items[model.ConsumeId] = model;
            }
        }

        public static PlayerConsumeModel GetPlayerConsumeModel(int consumeId)
        {
            return store.Get(consumeId);
        }

        public static List<PlayerConsumeModel> GetPlayerAllConsume()
        {
            // The list is new, so adding to or removing from it leaves the store alone, but the
            // models in it are the same objects the store holds.
            return new List<PlayerConsumeModel>(store.Items.Values);
        }

        public static List<PlayerConsumeModel> GetConsumeListByType(ConsumeTypeEnum type)
        {
            List<PlayerConsumeModel> list = new List<PlayerConsumeModel>();
            foreach (PlayerConsumeModel model in store.Items.Values)
            {
                // Items with no base info are skipped, so callers of this list can read
                // ConsumeBaseInfo without a null check.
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
            // The comparison runs b against a, so the largest ExpVal comes first.
            list.Sort((a, b) => b.ConsumeBaseInfo.ExpVal.CompareTo(a.ConsumeBaseInfo.ExpVal));
            return list;
        }

        public static int GetPlayerAllExpCardExpVal(ConsumeTypeEnum type)
        {
            int total = 0;
            foreach (PlayerConsumeModel model in GetConsumeListByType(type))
            {
                // Each card's ExpVal is weighted by how many are owned. For example, two 1000-exp
                // cards and five 100-exp cards give 2500.
                total += model.ConsumeBaseInfo.ExpVal * model.Number;
            }
            return total;
        }

        /// <summary>
        /// Keys are consume ids and values are counts. The experience per card comes from
        /// ConsumeBll, not from the player's own items, and ownership is not checked here.
        /// </summary>
        public static ResultActionDataModel<int> GetExpCardExpVal(Dictionary<int, int> useExpCardDic)
        {
            ResultActionDataModel<int> r = new ResultActionDataModel<int>();
            int total = 0;
            foreach (int consumeId in useExpCardDic.Keys)
            {
                int expVal = ConsumeBll.Instance.GetConsumeContainsExpVal(consumeId);
                // Any card worth 0 experience fails the whole request with that error code and no
                // partial total.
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
                // The first pass takes as many whole cards as fit without going over, capped by
                // how many are owned. For example, with 2 cards of 1000 and 5 of 100 and a target
                // of 2350, it takes 2×1000 (350 left), then 3×100 (50 left).
                int count = System.Math.Min(expVal / cardExp, card.Number);
                if (count > 0)
                {
                    result[card.ConsumeId] = count;
                    expVal -= count * cardExp;
                }
            }
            // The second pass walks from the smallest card upward and adds one card at a time
            // until the remainder is covered. So the total can exceed the target: in the example,
            // a fourth 100-card is added, giving 2400. If the player owns too few cards, every
            // owned card ends up in the result.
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
            return store.CheckIsEnough(consumeId, num);
        }

        public static void AddPlayerConsume(int consumeId, int num)
        {
            store.Add(consumeId, num);
        }

        public static bool DeductPlayerConsumeNum(int consumeId, int num)
        {
            return store.Deduct(consumeId, num);
        }

        public static ResultActionModel SalePlayerConsume(int consumeId, int saleNum)
        {
            return store.Sale(consumeId, saleNum);
        }
    }
}
