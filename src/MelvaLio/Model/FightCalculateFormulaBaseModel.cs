/*
 * Holds one named numeric constant from a fight formula table, read from a key column and a value
 * column of a DataRow.
 */
using System.Data;

namespace MelvaLio.Model
{
    public class FightCalculateFormulaBaseModel
    {
        public FightCalculateFormulaBaseModel(DataRow row)
        {
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                // The key is not trimmed here, so surrounding spaces stay part of it.
                PropKey = row["propKey"].ToString();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }
        public string PropKey
        {
            get;
            private set;
        }
        public double PropVal
        {
            get;
            private set;
        }
    }
}
