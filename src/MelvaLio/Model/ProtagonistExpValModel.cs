/*
 * Pairs a protagonist level with an experience value, either parsed from a DataRow or passed in
 * directly.
 */
using System.Data;


namespace MelvaLio.Model
{
    public class ProtagonistExpValModel
    {
        public ProtagonistExpValModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["expVal"] != null && row["expVal"].ToString() != string.Empty)
            {
                // Accepts whole-number text only.
                ExpVal = int.Parse(row["expVal"].ToString());
            }
        }
        /// <summary>
        /// Lets callers create an entry without a table row. The values are stored without checks.
        /// </summary>
        public ProtagonistExpValModel(int level, int expVal)
        {
            Level = level;
            ExpVal = expVal;
        }
        public int Level
        {
            get;
            private set;
        }
        public int ExpVal
        {
            get;
            private set;
        }
    }
}
