/*
 * Reads, clears and updates rows of pvesectiontaskconfig, the task settings of PVE sections.
 * GetAllData turns each row into a PveTaskModel. Update rewrites the editable columns of the row
 * matched by chapter, section, special flag and task id, building the SQL text from the model's
 * values.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// PVE副本任务
    /// </summary>
    public class PveTaskDal : GameBaseDal
    {
        public PveTaskDal()
        {
        }

        public static List<PveTaskModel> GetAllData()
        {
            StringBuilder sql = new StringBuilder();
            // There is no ORDER BY, so the list follows the database's row order.
            sql.Append(
                "select chapter,section,isSpecial,taskId,description,damageWay,targetEnemyId,targetAiId,usePropId,useWeaponId,number from pvesectiontaskconfig;");
            DataTable dt = GetSqliteDatabase().ExecuteQuery(sql.ToString());
            List<PveTaskModel> modelList = new List<PveTaskModel>();
            foreach (DataRow dr in dt.Rows)
            {
                modelList.Add(new PveTaskModel(dr));
            }

            return modelList;
        }

        public static void DeleteAll()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("delete from pvesectiontaskconfig;");
            // Removes every task row. ExecuteQuery is used for the write as well.
            GetSqliteDatabase().ExecuteQuery(sql.ToString());
        }

        public static void Update(PveTaskModel model)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("update pvesectiontaskconfig set ");
            // Single quotes are doubled so the text stays inside its SQL literal, e.g. it's
            // becomes it''s. A null Description formats as empty, so the column becomes '' rather
            // than NULL.
            sql.AppendFormat("description='{0}',",
                model.Description == null ? null : model.Description.Replace("'", "''"));
            sql.AppendFormat("damageWay={0},", model.DamageWay);
            sql.AppendFormat("targetEnemyId={0},", model.TargetEnemyId);
            sql.AppendFormat("targetAiId={0},", model.TargetAiId);
            sql.AppendFormat("usePropId={0},", model.UsePropId);
            sql.AppendFormat("useWeaponId={0},", model.UseWeaponId);
            sql.AppendFormat("number={0} ", model.Number);
            sql.Append(" where ");
            // IsSpecial is compared as the text 'true' or 'false', so the column must hold those
            // strings for the row to match.
            sql.AppendFormat("chapter={0} and section={1} and isSpecial='{2}' and taskId={3}; ", model.Chapter,
                model.Section, model.IsSpecial ? "true" : "false", model.TaskId);

            // If no row matches, nothing changes. No affected-row count is checked.
            GetSqliteDatabase().ExecuteQuery(sql.ToString());
        }
    }
}
