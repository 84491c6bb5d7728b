using System.Data;
using System;
using System.Globalization;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;


namespace MelvaLio.Model
{
    public class EmployeeSkillModel2
    {
        /// <summary>
        /// Every field below is written only in the constructor, except id, which the ID setter can
        /// replace later.
        /// </summary>
        private int id;//id
        private string name;//名字
        private string descript;//描述
        private int color;//颜色（0白色，1绿色，2蓝色，3紫色）
        private double scope;//矩形技能作用范围
        private double scope_radii;//圆形技能半径
        private int release;//释放时间
        private int trigger;//触发时间（在什么时候触发伤害）
        private int cd;//cd
        private int time;//持续时间
        private double restore;//恢复速度
        private double attack;//技能攻击力百分比
        private double damage;//数值伤害
        private int star;//星级需求
        private int gold;//金币消耗
        private int material;//源晶消耗
    
        /// <summary>
        /// The row must contain every column named below, because the DataRow indexer throws
        /// ArgumentException for a column that does not exist before any null check runs.
        /// </summary>
        public EmployeeSkillModel2(DataRow row)
        {
            // id stays 0 when the cell is blank, which also makes SkillIconName end in 0.
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                id = int.Parse(row["id"].ToString());
            }
            // Name and descript check only for null, not for empty, so a database null arrives as
            // an empty string instead of leaving the field null.
            if (row["name"] != null)
            {
                name = row["name"].ToString().Trim();
            }
            if (row["descript"] != null)
            {
                descript = row["descript"].ToString().Trim();
            }
            // int.Parse here and below needs whole-number text, so "1.0" in an integer column
            // throws FormatException.
            if (row["color"] != null && row["color"].ToString() != string.Empty)
            {
                color = int.Parse(row["color"].ToString());
            }
            if (row["scope"] != null && row["scope"].ToString() != string.Empty)
            {
                // The invariant culture reads "2.5" as 2.5 regardless of the device locale. A
                // value that is not a number throws FormatException.
                scope = Convert.ToDouble(row["scope"], CultureInfo.InvariantCulture);
            }
            if (row["scope_radii"] != null && row["scope_radii"].ToString() != string.Empty)
            {
                scope_radii = Convert.ToDouble(row["scope_radii"], CultureInfo.InvariantCulture);
            }
            if (row["release"] != null && row["release"].ToString() != string.Empty)
            {
                release = int.Parse(row["release"].ToString());
            }
            if (row["trigger"] != null && row["trigger"].ToString() != string.Empty)
            {
                trigger = int.Parse(row["trigger"].ToString());
            }
            if (row["cd"] != null && row["cd"].ToString() != string.Empty)
            {
                cd = int.Parse(row["cd"].ToString());
            }
            if (row["time"] != null && row["time"].ToString() != string.Empty)
            {
                time = int.Parse(row["time"].ToString());
            }
            if (row["restore"] != null && row["restore"].ToString() != string.Empty)
            {
                restore = Convert.ToDouble(row["restore"], CultureInfo.InvariantCulture);
            }
            if (row["attack"] != null && row["attack"].ToString() != string.Empty)
            {
                attack = Convert.ToDouble(row["attack"], CultureInfo.InvariantCulture);
            }
            if (row["damage"] != null && row["damage"].ToString() != string.Empty)
            {
                damage = Convert.ToDouble(row["damage"], CultureInfo.InvariantCulture);
            }
            if (row["star"] != null && row["star"].ToString() != string.Empty)
            {
                star = int.Parse(row["star"].ToString());
            }
            if (row["gold"] != null && row["gold"].ToString() != string.Empty)
            {
                gold = int.Parse(row["gold"].ToString());
            }
            if (row["material"] != null && row["material"].ToString() != string.Empty)
            {
                material = int.Parse(row["material"].ToString());
            }
        }
        /// <summary>
        /// id
        /// </summary>
        public int ID
        {
            get { return id; }
            // Changing id here also changes SkillIconName, because that name is built from id on
            // every read.
            set { id = value; }
        }
        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Descript
        {
            get { return descript; }
        }
        /// <summary>
        /// 颜色（0白色，1绿色，2蓝色，3紫色）
        /// </summary>
        public int Color
        {
            get { return color; }
        }
        /// <summary>
        /// 矩形技能作用范围
        /// </summary>
        public double Scope
        {
            get { return scope; }
        }
        /// <summary>
        /// 圆形技能半径
        /// </summary>
        public double Scope_radii
        {
            get { return scope_radii; }
        }
        /// <summary>
        /// 释放时间
        /// </summary>
        public int Release
        {
            get { return release; }
        }
        /// <summary>
        /// 触发时间（在什么时候触发伤害）
        /// </summary>
        public int Trigger
        {
            get { return trigger; }
        }
        /// <summary>
        /// cd
        /// </summary>
        public int CD
        {
            get { return cd; }
        }
        /// <summary>
        /// 持续时间
        /// </summary>
        public int Time
        {
            get { return time; }
        }
        /// <summary>
        /// 恢复速度
        /// </summary>
        public double Restore
        {
            get { return restore; }
        }
        /// <summary>
        /// 技能攻击力百分比
        /// </summary>
        public double Attack
        {
            get { return attack; }
        }
        /// <summary>
        /// 数值伤害
        /// </summary>
        public double Damage
        {
            get { return damage; }
        }
        /// <summary>
        /// 星级需求
        /// </summary>
        public int Star
        {
            get { return star; }
        }
        /// <summary>
        /// 金币消耗
        /// </summary>
        public int Gold
        {
            get { return gold; }
        }
        /// <summary>
        /// 源晶消耗
        /// </summary>
        public int Material
        {
            get { return material; }
        }
        /// <summary>
        /// Built on every access, so it follows the current prefix and id: with prefix P and id 42
        /// it returns "P42". There is no separator between the two parts.
        /// </summary>
        public string SkillIconName
        {
            get { return string.Format("{0}{1}", Singleton<MelvaLio.Bll.SystemConfigBll>.Instance.EmployeeSkillIconPrefix, id); }
        }
    }
}
