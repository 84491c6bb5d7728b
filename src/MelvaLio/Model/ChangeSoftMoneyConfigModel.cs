/*
 * Describes one soft-money exchange tier, reading its start count, end count and diamond cost as
 * ints from a Parameters item when constructed.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class ChangeSoftMoneyConfigModel
    {
        public int startNum;
        public int endNum;
        public int diamondCost;
        public ChangeSoftMoneyConfigModel(MelvaLio.Base.Utils.Parameters item)
        {
            startNum = item.GetInt("startNum");
            endNum = item.GetInt("endNum");
            diamondCost = item.GetInt("diamondCost");
        }
    }
}
