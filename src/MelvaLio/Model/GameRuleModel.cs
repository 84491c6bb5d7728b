/*
 * Holds one game rule row: the game mode, its rule text and its reward text.
 */
using System.Data;
namespace MelvaLio.Model
{
    public class GameRuleModel
    {
        public GameRuleModel()
        { }

        public GameRuleModel(DataRow row)
        {
            // Database nulls become empty strings through ToString, so those columns are skipped
            // and keep their defaults. A GameModel value must be a boxed int, or the unboxing cast
            // throws.
            if (row["GameModel"] != null && row["GameModel"].ToString() != string.Empty)
            {
                GameModel = (GameModel)((int)row["GameModel"]);
            }

            if (row["Rule"]!= null && row["Rule"].ToString() != string.Empty)
            {
                Rule = row["Rule"].ToString();
            }

            if (row["Reward"] != null && row["Reward"].ToString() != string.Empty)
            {
                Reward = row["Reward"].ToString();
            }

        }

        public GameModel GameModel { get; set; }
        public string Rule { get; set; }
        public string Reward { get; set; }
    }
}
