/*
 * Returns id, name, description, quality, icon name and code for every resource type row as an
 * unsorted DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 资源
    /// </summary>
    public class ResourceTypeDal : GameBaseDal
    {
        public ResourceTypeDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select resourceId,resourceName,descript,quality,iconname,resourceCode from resourcetype;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
