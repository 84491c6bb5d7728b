/*
 * Returns the protagonist definition rows with their initial values and level limits, in no set
 * order.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class ProtagonistPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,descript,initLevel,levelLimit,initMilitaryRank,initGrade,initBattery,grade,image from protagonistprop";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
