/*
 * Reads one section buff prop from a table row: ids, a description, a target role, a property key
 * and a percent. A blank cell leaves its default. Unlike the other row models here, the text
 * columns are kept untrimmed.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class SectionBufferPropModel
    {
        public SectionBufferPropModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["propId"] != null && row["propId"].ToString() != string.Empty)
            {
                PropId = int.Parse(row["propId"].ToString());
            }
            if (row["propDesc"] != null && row["propDesc"].ToString() != string.Empty)
            {
                PropDesc = row["propDesc"].ToString();
            }
            if (row["target"] != null && row["target"].ToString() != string.Empty)
            {
                // The number is cast to RoleTypeEnum as it is, so a value that names no member is
                // kept. A blank cell leaves the enum's 0 value.
                TargetRole = (RoleTypeEnum)int.Parse(row["target"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString();
            }
            if (row["percent"] != null && row["percent"].ToString() != string.Empty)
            {
                // double.Parse reads the text using the current culture's number format.
                Percent = double.Parse(row["percent"].ToString());
            }
        }

        public int Id { get; private set; }

        public int PropId { get; private set; }

        public string PropDesc { get; private set; }

        public RoleTypeEnum TargetRole { get; private set; }

        public string PropKey { get; private set; }

        public double Percent { get; private set; }
    }
}
