/*
 * Pairs a trimmed grade string with an integer order index from one DataRow. Blank cells leave
 * null or 0.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class GradeConfigModel
    {
        public GradeConfigModel(DataRow row)
        {
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["orderIndex"] != null && row["orderIndex"].ToString() != string.Empty)
            {
                // int.Parse requires whole-number text here.
                OrderIndex = int.Parse(row["orderIndex"].ToString());
            }
        }
        public string Grade
        {
            get;
            private set;
        }
        public int OrderIndex
        {
            get;
            private set;
        }
    }
}
