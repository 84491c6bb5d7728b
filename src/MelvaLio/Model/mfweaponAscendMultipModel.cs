/*
 * Reads one ascension multiplier row from a table: a type, a color level and the coefficient for
 * that pair. A blank cell leaves 0. The coefficient is parsed by double.Parse in the current
 * culture.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class mfweaponAscendMultipModel
    {
        public mfweaponAscendMultipModel(DataRow row)
        {
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                Type = int.Parse(row["type"].ToString());
            }
            if (row["colorLevel"] != null && row["colorLevel"].ToString() != string.Empty)
            {
                ColorLevel = int.Parse(row["colorLevel"].ToString());
            }
            if (row["coefficient"] != null && row["coefficient"].ToString() != string.Empty)
            {
                Coefficient = double.Parse(row["coefficient"].ToString());
            }
        }

        public int Type
        {
            get;
            private set;
        }

        public int ColorLevel
        {
            get;
            private set;
        }

        public double Coefficient
        {
            get;
            private set;
        }
    }
}
