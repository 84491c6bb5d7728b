/*
 * Loads PVE section monster properties, one property key and value per row, as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// NPC怪属性
    /// </summary>
    public class PveSectionMonsterPropDal : GameBaseDal
    {
        public PveSectionMonsterPropDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Ordering by sectionId, monsterId, level and propKey keeps each monster's properties
            // at one level contiguous.
            var sql = "select sectionId,chapter,section,isSpecial,hardType,monsterId,level,propKey,propVal from pvesectionmonsterprop order by sectionId,monsterId,level,propKey;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
