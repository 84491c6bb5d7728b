/*
 * Reads every row of the GameRuleConfig table from the SQLite database and turns each row into a
 * GameRuleModel.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;


namespace MelvaLio.Dal
{
    /// <summary>
    /// 游戏规则 相关
    /// </summary>
    public class GameRuleDal : GameBaseDal
    {
        public GameRuleDal()
        {



        }


        /// <summary>
        /// 获得游戏规则
        /// </summary>
        /// <returns></returns>
        public static List<MelvaLio.Model.GameRuleModel> GetData()
        {
            
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select GameModel,Rule,Reward from GameRuleConfig;");

            DataTable table = GetSqliteDatabase().ExecuteQuery(strSql.ToString());

            List<MelvaLio.Model.GameRuleModel> mySkillDataList = new List<MelvaLio.Model.GameRuleModel>();

            // Builds one model per row in query order; an empty table gives an empty list, not
            // null.
            foreach (DataRow row in table.Rows)
            {
                mySkillDataList.Add(new MelvaLio.Model.GameRuleModel(row));
            }

            return mySkillDataList;
        }


    }
}
