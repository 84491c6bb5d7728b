/*
 * Reads one small-section configuration from a Parameters object and turns its award_item text
 * into MaterialsItem objects.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class GVESmallSectionConfigModel
    {
        public int sId;
        public int bId;
        public string name;
        public string descripction;
        public string type;
        public string award_item;
        public int timeout;
        public List<MaterialsItem> awardmatlist;
        public GVESmallSectionConfigModel(Parameters obj)
        {
            sId = obj.GetInt("sId");

            bId = obj.GetInt("bId");

            timeout = obj.GetInt("timeout");

            name = obj.GetUtfString("name");

            descripction = obj.GetUtfString("descripction");

            type = obj.GetUtfString("type");

            award_item = obj.GetUtfString("award_item");

            // Runs last because it parses award_item.
            SetAwardReward();
        }

        void SetAwardReward()
        {
            awardmatlist = new List<MaterialsItem>();

            // An empty award_item still yields one empty piece, which makes the item[1] lookup
            // throw.
            string[] reward = award_item.Split(';');

            for (int i = 0; i < reward.Length; i++)
            {
                string[] item = reward[i].Split(',');
                // The two numbers are passed in reverse order, with a fixed 1 as the third
                // argument: "3,100" gives MaterialsItem(100, 3, 1). A piece with fewer than two
                // numbers throws.
                MaterialsItem materialitem = new MaterialsItem(int.Parse(item[1]), int.Parse(item[0]), 1);
                awardmatlist.Add(materialitem);
            }
        }
    }
}
