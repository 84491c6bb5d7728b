/*
 * Loads material prices. The SQL text is split over two string parts, and it sorts by
 * materialsType and then priceType.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class MaterialsPriceDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select materialsType,materialsId,resourceId,priceType,price,discount from materialsprice order by "
                + "materialsType,priceType;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
