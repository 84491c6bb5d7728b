/*
 * Reads every challenge monster property row as a DataTable, sorted by section, section type,
 * monster, level and property key.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class ChallengeMonsterDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select sectionId,sectiontype,monsterId,level,propKey,propVal from challengemonster order by sectionId,sectiontype,monsterId,level,propKey;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
