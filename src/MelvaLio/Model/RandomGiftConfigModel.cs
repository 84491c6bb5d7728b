/*
 * Gift configuration record built from a DataRow, holding id, type, consume id, description and a
 * cost item. Each column is copied only when its text is non-empty, and integer columns go through
 * int.Parse, which throws on non-numeric text.
 */
using UnityEngine;
using System.Data;

namespace MelvaLio.Model
{
    public class RandomGiftConfigModel
    {
        public RandomGiftConfigModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                this.giftId = int.Parse(row["id"].ToString());
            }
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                this.giftType = int.Parse(row["type"].ToString());
            }
            if (row["cId"] != null && row["cId"].ToString() != string.Empty)
            {
                this.consumeId = int.Parse(row["cId"].ToString());
            }
            if (row["tip"] != null && row["tip"].ToString() != string.Empty)
            {
                // Copied as is, without trimming.
                this.description = row["tip"].ToString();
            }

            if (row["cost"] != null && row["cost"].ToString() != string.Empty)
            {
                string costStr = row["cost"].ToString();
                string[] cost = costStr.Split(new char[] { '-' });
                // For example, "2-101-5" gives type 2, id 101 and number 5. With fewer than three
                // parts all three stay 0, and parts after the third are ignored.
                if (cost.Length >= 3)
                {
                    this.giftCostItemType = int.Parse(cost[0]);
                    this.giftCostItemId = int.Parse(cost[1]);
                    this.giftCostItemNum = int.Parse(cost[2]);
                }
            }
        }
        public RandomGiftConfigModel()
        {

        }
        public int giftId
        {
            get;
            private set;
        }
        public int giftType
        {
            get;
            private set;
        }
        public int consumeId
        {
            get;
            private set;
        }
        public string description
        {
            get;
            private set;
        }
        public int giftCostItemId
        {
            get;
            private set;
        }
        public int giftCostItemType
        {
            get;
            private set;
        }
        public int giftCostItemNum
        {
            get;
            private set;
        }
    }
}
