/*
 * Builds a dictionary of game property types keyed by propKey, with one model for each row of
 * gameproptype.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace MelvaLio.Dal
{
    public class GamePropTypeDal : GameBaseDal
    {
        public static Dictionary<string, Model.GamePropTypeModel> GetGamePropType()
        {
            string sql = "select propKey,propName,targetObject,calcBaseVal from gameproptype;";

            DataTable table = GetSqliteDatabase().ExecuteQuery(sql);


            Dictionary<string, Model.GamePropTypeModel> dict = new Dictionary<string, Model.GamePropTypeModel>();

            Model.GamePropTypeModel model = null;
            foreach (DataRow row in table.Rows)
            {
                model = new Model.GamePropTypeModel(row);
                // Dictionary.Add throws ArgumentException if two rows share a PropKey, so that key
                // must be unique in the table.
                dict.Add(model.PropKey, model);
            }

            return dict;
        }
    }
}
