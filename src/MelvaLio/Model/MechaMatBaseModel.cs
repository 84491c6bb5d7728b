/*
 * Reads one row of the mecha material table into an id, name, color level, icon name and
 * description. PlayerMechaMatModel uses MechaMatBll to look up a record of this type by id for
 * each material a player holds. Blank or DBNull cells are skipped, so the strings can be null and
 * the ints 0.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲材料数据模型
    /// </summary>
    public class MechaMatBaseModel
    {
        /// <summary>
        /// Each column name must exist in the row's table, or the indexer throws. Non-numeric text
        /// in mechaMatId or colorLevel makes int.Parse throw.
        /// </summary>
        public MechaMatBaseModel(DataRow row)
        {
            if (row["mechaMatId"] != null && row["mechaMatId"].ToString() != string.Empty)
            {
                MechaMatId = int.Parse(row["mechaMatId"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                // Text cells are trimmed, so a cell made only of spaces becomes an empty string
                // rather than null.
                Name = row["name"].ToString().Trim();
            }
            if (row["colorLevel"] != null && row["colorLevel"].ToString() != string.Empty)
            {
                ColorLevel = int.Parse(row["colorLevel"].ToString());
            }
            if (row["iconName"] != null && row["iconName"].ToString() != string.Empty)
            {
                IconName = row["iconName"].ToString().Trim();
            }
            if (row["description"] != null && row["description"].ToString() != string.Empty)
            {
                Description = row["description"].ToString().Trim();
            }
        }

        public int MechaMatId { get; private set; }
        public string Name { get; private set; }
        public int ColorLevel { get; private set; }
        public string IconName { get; private set; }
        public string Description { get; private set; }
    }
}
