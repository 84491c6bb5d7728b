/*
 * Holds the player's mecha materials in static storage, stored twice: a dictionary keyed by
 * MechaMatId for lookups and a list holding the same model instances. InitData rebuilds both
 * collections from a server array. Add and Remove keep the two in step, and a count that reaches
 * exactly zero drops the entry from both. SalePlayerMechaMat checks stock and a sale price,
 * credits resources, deducts the stock and then sends the sale request, in that order.
 */
using System.Collections.Generic;

using MelvaLio.Model;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Scripts.NetScript;


namespace MelvaLio.Bll
{
    public class PlayerMechaMatBll
    {
        /// <summary>
        /// The dictionary and the list share model instances, so a SetNumber through the dictionary
        /// is visible through the list as well.
        /// </summary>
        private static Dictionary<int, PlayerMechaMatModel> playerMechaMatDic = new Dictionary<int, PlayerMechaMatModel>();
        private static List<PlayerMechaMatModel> playerMechaMatList = new List<PlayerMechaMatModel>();

        

        /// <summary>
        /// Assigns new collections rather than clearing the old ones, so references handed out
        /// earlier by the getters keep the old data. A duplicate MechaMatId in the array makes
        /// Dictionary.Add throw partway through, leaving only the entries before it.
        /// </summary>
        public static void InitData(ISFSArray arr)
        {
            playerMechaMatDic = new Dictionary<int, PlayerMechaMatModel>();
            playerMechaMatList = new List<PlayerMechaMatModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerMechaMatModel playerMechaMatModel = new PlayerMechaMatModel(arr.GetSFSObject(i));
                playerMechaMatDic.Add(playerMechaMatModel.MechaMatId,playerMechaMatModel);
                playerMechaMatList.Add(playerMechaMatModel);
            }
        }

        public static ResultActionModel SalePlayerMechaMat(int matId,int saleNum)
        {
            ResultActionModel resultActionModel = new ResultActionModel();
            PlayerMechaMatModel playerMechaMatModel = GetPlayerMechaMatById(matId);
            // A missing entry and too little stock return the same error 56002. For example,
            // holding 3 and selling 5 stops here, before any price lookup.
            if (playerMechaMatModel == null || playerMechaMatModel.Number < saleNum)
            {
                resultActionModel.IsSuccess = false;
                resultActionModel.ErrorCode = 56002;
                return resultActionModel;
            }
            MaterialsPriceModel materialsPriceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.MechaMat, matId, PriceTypeEnum.Sale);
            if (materialsPriceModel ==null)
            {
                resultActionModel.IsSuccess = false;
                resultActionModel.ErrorCode = 24002;
                return resultActionModel;
            }
            // Credits price times quantity; a price of 20 and saleNum 3 adds 60 of the price's
            // resource type. This happens before the stock is deducted and before the server
            // request is sent.
            PlayerResourceBll.AddPlayerResource(materialsPriceModel.ResourceType, materialsPriceModel.Price * saleNum);
            // The stock check above ensures Number >= saleNum, so this call takes either the
            // exact-match removal or the decrement branch.
            RemovePlayerMechaMat(matId, saleNum);
            NetMessageHandle.Instance.RequestSalePlayerItem(matId, MaterialsTypeEnum.MechaMat,saleNum);
            resultActionModel.IsSuccess = true;
            return resultActionModel;
        }
      


        /// <summary>
        /// Returns the live dictionary itself, not a copy, so later additions and removals show
        /// through it.
        /// </summary>
        public static Dictionary<int, PlayerMechaMatModel> GetPlayerAllMechaMat()
        {
            if (playerMechaMatDic != null && playerMechaMatDic.Count == 0)
            {
                
            }
            return playerMechaMatDic;
        }

        public static List<PlayerMechaMatModel> GetPlayerAllMechaMatList()
        {
            if (playerMechaMatDic != null && playerMechaMatDic.Count == 0)
            {
                
            }
            return playerMechaMatList;
        }

        public static PlayerMechaMatModel GetPlayerMechaMatById(int id)
        {
            // Gives null both when nothing is held at all and when this id is absent.
            if (playerMechaMatDic == null || playerMechaMatDic.Count == 0)
            {
                return null;
            }
            if (!playerMechaMatDic.ContainsKey(id))
            {
                return null;
            }
            return playerMechaMatDic[id];
        }

        public static ResultActionModel CheckPlayerMechaMatIsEnough(int mechaMatId, int num)
        {
            ResultActionModel resultActionModel = new ResultActionModel();
            // Passes when the held count is at least num. Holding 5 passes for num 5 and fails
            // with 56002 for num 6.
            if (!playerMechaMatDic.ContainsKey(mechaMatId) || playerMechaMatDic[mechaMatId].Number < num)
            {
                resultActionModel.IsSuccess = false;
                resultActionModel.ErrorCode = 56002;
                return resultActionModel;
            }
            resultActionModel.IsSuccess = true;
            return resultActionModel;
        }
        public static void AddPlayerMechaMat(int id,int num)
        {
            // An existing entry is incremented in place. A new id creates one model and adds that
            // same instance to both collections.
            if (playerMechaMatDic.ContainsKey(id))
            {
                playerMechaMatDic[id].SetNumber(playerMechaMatDic[id].Number + num);
            }
            else
            {
                PlayerMechaMatModel playerMechaMatModel = new PlayerMechaMatModel(id, num);
                playerMechaMatDic.Add(id, playerMechaMatModel);
                playerMechaMatList.Add(playerMechaMatModel);
            }
        }

        public static void RemovePlayerMechaMat(int id, int num)
        {
            if (!playerMechaMatDic.ContainsKey(id))
            {
                return ;
            }
            // Asking to remove more than is held changes nothing and reports nothing to the
            // caller.
            if (playerMechaMatDic[id].Number < num)
            {
                return;
            }
            else if (playerMechaMatDic[id].Number == num)
            {
                // An exact match removes the model from the list and the dictionary together
                // instead of keeping a zero-count entry.
                playerMechaMatList.Remove(playerMechaMatDic[id]);
                playerMechaMatDic.Remove(id);
            }
            else
            {
                // Partial removal, e.g. 10 held minus 4 leaves 6.
                playerMechaMatDic[id].SetNumber(playerMechaMatDic[id].Number - num);
            }
        }

        

    }

}
