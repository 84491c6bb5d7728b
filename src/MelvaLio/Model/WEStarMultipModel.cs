/*
 * Reads one star multiplier row from a table: type, grade, star and coefficient. The grade is kept
 * as trimmed text, not as a number. A blank cell leaves its default, so a missing coefficient
 * reads 0.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class WEStarMultipModel
    {
        public WEStarMultipModel(DataRow row)
        {
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                Type = int.Parse(row["type"].ToString());
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["star"] != null && row["star"].ToString() != string.Empty)
            {
                Star = int.Parse(row["star"].ToString());
            }
            if (row["coefficient"] != null && row["coefficient"].ToString() != string.Empty)
            {
                // double.Parse reads the text using the current culture's number format; a blank
                // cell leaves 0.
                Coefficient = double.Parse(row["coefficient"].ToString());
            }
        }

        public int Type
        {
            get;
            private set;
        }

        public string Grade
        {
            get;
            private set;
        }

        public int Star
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
