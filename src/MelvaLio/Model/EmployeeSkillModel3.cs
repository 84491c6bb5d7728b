/*
 * Describes one employee skill: its id, name, description, whether it affects the employee itself
 * or the team, and a percentage threshold. The constructor fills these from a DataRow and leaves
 * SkillPropDic empty. Because the constructor adds no entries and the setter is private, property
 * values can only be added through the dictionary reference. The icon name is rebuilt from a
 * configured prefix and SkillId on each read.
 */
using System.Collections.Generic;
using System.Data;
using System;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class EmployeeSkillModel3
    {
        public EmployeeSkillModel3(DataRow row)
        {
            if (row["skillId"] != null && row["skillId"].ToString() != string.Empty)
            {
                SkillId = int.Parse(row["skillId"].ToString());
            }
            // Only null is checked, so a database null gives an empty name rather than null.
            if (row["skillName"] != null)
            {
                SkillName = row["skillName"].ToString().Trim();
            }
            if (row["skillDesc"] != null)
            {
                SkillDesc = row["skillDesc"].ToString().Trim();
            }
            if (row["effectRange"] != null && row["effectRange"].ToString() != string.Empty)
            {
                EffectRange =(EmployeeSkillEffectRangeEnum) (int.Parse(row["effectRange"].ToString()));
            }
            if (row["effectCondition"] != null && row["effectCondition"].ToString() != string.Empty)
            {
                // The cell holds a percentage, so "80" becomes 0.8. float.Parse uses the current
                // culture.
                EffectCondition = float.Parse(row["effectCondition"].ToString()) / 100;
            }
            //技能影响的属性
            SkillPropDic = new Dictionary<string, double>();
        }
        /// <summary>
        /// 技能ID
        /// </summary>
        public int SkillId { get; private set; }
        /// <summary>
        /// 技能名字
        /// </summary>
        public string SkillName { get; private set; }
        /// <summary>
        /// 技能描述
        /// </summary>
        public string SkillDesc { get; set; }
        /// <summary>
        /// 技能作用等级（0-自己，1-队伍）
        /// </summary>
        public EmployeeSkillEffectRangeEnum EffectRange { get; set; }
        /// <summary>
        /// 加成条件，达到的百分比
        /// </summary>
        public float EffectCondition { get; set; }
        /// <summary>
        /// 技能的Icon名称
        /// </summary>
        public string SkillIconName
        {
            get { return string.Format("{0}{1}", Singleton<MelvaLio.Bll.SystemConfigBll>.Instance.EmployeeSkillIconPrefix, SkillId); }
        }
        /// <summary>
        /// 技能属性
        /// </summary>
        public Dictionary<string, double> SkillPropDic { get; private set; }
    }
}
