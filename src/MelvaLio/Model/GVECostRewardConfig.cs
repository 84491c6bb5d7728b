/*
 * Copies an id (from the "fuben_id" key), a minimum and maximum score, and a gold amount from a
 * Parameters object.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class GVECostRewardConfig
    {
        public int bId;
        public int min_score;
        public int max_score;
        public int gold_num;

        public GVECostRewardConfig(Parameters obj)
        {
            bId = obj.GetInt("fuben_id");

            min_score = obj.GetInt("min_score");

            max_score = obj.GetInt("max_score");

            gold_num = obj.GetInt("gold_num");
        }

    }
}
