/*
 * Describes one reward box for a score range, read from a Parameters object. The constructor then
 * splits the reward text into MailMaterialModel entries.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class GVEBoxRewardConfig
    {
        public int bId;
        public int min_score;
        public int max_score;
        public string box_type;
        public string box_reward;
        public List<MailMaterialModel> materialslist;

        public GVEBoxRewardConfig(Parameters obj)
        {
            bId = obj.GetInt("fuben_id");

            min_score = obj.GetInt("min_score");

            max_score = obj.GetInt("max_score");

            box_type = obj.GetUtfString("box_type");

            box_reward = obj.GetUtfString("box_reward");

            // Must run after box_reward is assigned, because it parses that string.
            InitRewardlist();
        }


        void InitRewardlist()
        {
            materialslist = new List<MailMaterialModel>();

            // Each piece separated by ';' becomes one entry. An empty string still yields one
            // empty piece, and a trailing ';' adds an empty last piece.
            string[] list = box_reward.Split(';');

            for (int i = 0; i < list.Length; i++)
            {
                MailMaterialModel materials = new MailMaterialModel(list[i]);

                materialslist.Add(materials);
            }
        }
    }
}
