/*
 * Builds a consumable item from one table row. Each column is copied only when its text is not
 * empty, and DBNull also gives empty text. Otherwise the property keeps its default: 0, null, or
 * the zero enum value. Numbers go through int.Parse, so text such as "2.5" throws.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Model
{
    public class ConsumeModel
    {
        public ConsumeModel(DataRow row)
        {
            // Starts empty; the constructor never adds to it, so entries must come from elsewhere.
            PropDic = new Dictionary<ConsumePropTypeEnum, int>();
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                Type = (ConsumeTypeEnum)int.Parse(row["type"].ToString());
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                descript = row["descript"].ToString().Trim();
            }
            if (row["iconname"] != null && row["iconname"].ToString() != string.Empty)
            {
                IconName = row["iconname"].ToString().Trim();
            }
            if (row["superimPosition"] != null && row["superimPosition"].ToString() != string.Empty)
            {
                SuperimPosition = int.Parse(row["superimPosition"].ToString());
            }
            if (row["colorlv"] != null && row["colorlv"].ToString() != string.Empty)
            {
                // The colorlv column feeds Quality.
                Quality = int.Parse(row["colorlv"].ToString());
            }
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public ConsumeTypeEnum Type { get; private set; }

        /// <summary>
        /// Another name for Type, returning the same value.
        /// </summary>
        public ConsumeTypeEnum ConsumeType { get { return Type; } }

        public string descript { get; private set; }

        public string IconName { get; private set; }

        public int SuperimPosition { get; private set; }

        public int Quality { get; private set; }

        //道具属性(consumeprop表)
        public Dictionary<ConsumePropTypeEnum, int> PropDic { get; private set; }

        //经验卡含有的经验值
        public int ExpVal
        {
            get
            {
                int val;
                // TryGetValue leaves val at 0 when the key is absent, so a card without an ExpVal
                // entry reports 0.
                PropDic.TryGetValue(ConsumePropTypeEnum.ExpVal, out val);
                return val;
            }
        }
    }
}
