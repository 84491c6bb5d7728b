/*
 * Builds one VIP effect module from a VIPInfo row. It sets the ID, description and text type when
 * those cells are non-empty, then collects a per-level list of float values that VIPManager
 * indexes by VIP level.
 */
using System.Data;
using System;
using System.Collections.Generic;

namespace MelvaLio.Model
{
    public class VIPModuleModel
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public Int32 ModuleID;
        /// <summary>
        /// 模块描述
        /// </summary>
        public String Description;

        /// <summary>
        /// 生效值
        /// </summary>
        public List<float> VIPLevelEffect = new List<float>();

        public TextTypeEnum textType;

        public VIPModuleModel(DataRow row)
        {
            if (row["VIPid"] != null && row["VIPid"].ToString() != string.Empty)
            {
                this.ModuleID = Int32.Parse(row["VIPid"].ToString());
            }
            if (row["description"] != null && row["description"].ToString() != string.Empty)
            {
                this.Description = row["description"].ToString().Trim();
            }
            if (row["textType"] != null && row["textType"].ToString() != string.Empty)
            {
                this.textType = (TextTypeEnum)Int32.Parse(row["textType"].ToString());
            }
                // Reads columns level0 to level10 and appends only non-empty cells, so the list
                // holds at most 11 values and a blank cell shifts every later level down one
                // index.
                for (int i = 0; i < 11; i++)
                {
                    if (row[string.Format("level{0}", i)] != null && row[string.Format("level{0}", i)].ToString() != string.Empty)
                    {
                        VIPLevelEffect.Add(float.Parse(row[string.Format("level{0}", i)].ToString()));
                    }
                }

           
        }
    }
}
