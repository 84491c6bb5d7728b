/*
 * Builds one instance configuration from a Parameters object, reading the scalar settings first
 * and then parsing two list-valued fields from their text. SetSmallSectionIdList and
 * SetAwardReward must run after sidlist and rewardlist are read, and the constructor's order
 * ensures this.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class GVEConfigmodel
    {

        public int bid;
        public int type;
        public string name;
        public int playernum;
        public string description;
        public int openlevel;
        public int battery;
        public int force;
        public int fire;
        public string sidlist;
        public string rewardlist;
        public int awardexp;
        public int replaymoneynum;
        public List<int> smallsectionIdlist;
        public List<List<int>> awardlist;
        public GVEConfigmodel(Parameters obj)
        {
            bid = obj.GetInt("bid");

            type = obj.GetInt("type");

            name = obj.GetUtfString("name");

            playernum = obj.GetInt("playernum");

            description = obj.GetUtfString("description");

            openlevel = obj.GetInt("openlevel");

            battery = obj.GetInt("battery");

            // The field is named force but is read from the "forces" key.
            force = obj.GetInt("forces");

            fire = obj.GetInt("fire");

            sidlist = obj.GetUtfString("sidlist");

            rewardlist = obj.GetUtfString("rewardlist");

            awardexp = obj.GetInt("awardexp");

            replaymoneynum = obj.GetInt("replaymoneynum");

            SetSmallSectionIdList();

            SetAwardReward();
        }

        void SetSmallSectionIdList()
        {
            smallsectionIdlist = new List<int>();

            // The brackets are removed in place, so after construction sidlist holds "1,2,3"
            // instead of "[1,2,3]".
            sidlist = sidlist.Replace("[", string.Empty);
            sidlist = sidlist.Replace("]", string.Empty);

            // "1,2,3" gives 1, 2 and 3. An empty list such as "[]" leaves one empty piece, and
            // int.Parse throws on it.
            string[] list = sidlist.Split(',');

            for (int i = 0; i < list.Length; i++)
            {
                smallsectionIdlist.Add(int.Parse(list[i]));
            }
        }

        void SetAwardReward()
        {
            awardlist = new List<List<int>>();

            string[] reward = rewardlist.Split(';');

            for (int i = 0; i < reward.Length; i++)
            {
                List<int> tmpItem = new List<int>();
                // "101,5;102,3" becomes [[101,5],[102,3]]. Only the first two numbers of each
                // piece are used, and a piece with fewer than two throws IndexOutOfRangeException.
                string[] item = reward[i].Split(',');
                tmpItem.Add(int.Parse(item[0]));
                tmpItem.Add(int.Parse(item[1]));

                awardlist.Add(tmpItem);
            }
        }
    }
}
