/*
 * Reads all eight columns of every LevelResourcesConfig row from the SQLite database that
 * GameBaseDal provides.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 关卡资源加载
    /// </summary>
    public class LevelResourcesDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sqlStr = @"select Id,Tips,AIList,Scene,LightMapping,LightProbs,Skybox,Weather from LevelResourcesConfig;";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery( sqlStr );
        }
    }
}
