/*
 * Reads every GameSettingConfig row and wraps each one in a GameSettingModel, keeping the order
 * the database returns.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MelvaLio.Model;

namespace MelvaLio.Dal
{
    public class GameSettingDal:GameBaseDal
    {
        public static List<GameSettingModel> GetAllData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("select Id,MechaMode,CameraLimitX,CameraLimitY,IsUseVisual from GameSettingConfig;");

            DataTable table = GetSqliteDatabase().ExecuteQuery(sb.ToString());

            List<GameSettingModel> list = new List<GameSettingModel>();
            // An empty table gives an empty list, not null.
            foreach (DataRow row in table.Rows)
            {
                list.Add(new GameSettingModel(row));
            }

            return list;
        }
    }
}
