/*
 * Reads every AIScriptConfig row, limited to the listed hang-point columns, as a DataTable from
 * the shared SQLite database.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// AI模型挂点配置
    /// </summary>
    public class AIScriptConfigDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sqlStr = @"select Id,FirstWeapon,SecondWeapon,LHand,RHand,Particle,GunPos,Sample_ParSpark,ObjHead from AIScriptConfig;";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery( sqlStr );
        }
    }
}
