/*
 * Reads one system configuration entry from a table row: a trimmed key and a trimmed value. A
 * blank cell leaves the property null, and the value stays text for callers to parse.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class SystemConfigModel
    {
        public SystemConfigModel(DataRow row)
        {
            if (row["strKey"] != null && row["strKey"].ToString() != string.Empty)
            {
                StrKey = row["strKey"].ToString().Trim();
            }
            if (row["value"] != null && row["value"].ToString() != string.Empty)
            {
                Value = row["value"].ToString().Trim();
            }
        }

        public string StrKey
        {
            get;
            private set;
        }

        public string Value
        {
            get;
            private set;
        }
    }
}
