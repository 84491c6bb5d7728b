/*
 * Loads employee skill rows once through EmployeeSkillDal into a static dictionary keyed by skill
 * ID, and serves lookups from it. The first read of Instance runs the constructor. The constructor
 * fills the skill dictionary and then reads the skill bonus rows, which need the skills already
 * loaded. If the skill query throws, the error is logged and the dictionary stays null, so every
 * lookup below returns null or a failure result.
 */
using MelvaLio.Dal;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
namespace MelvaLio.Bll
{
    /// <summary>
    /// 员工技能业务逻辑
    /// </summary>
    public class EmployeeSkillBll
    {
        /// <summary>
        /// 唯一实例对象
        /// </summary>
        private static EmployeeSkillBll instance;
        /// <summary>
        /// 构造方法
        /// </summary>
        private EmployeeSkillBll()
        {
            InitEmployeeSkill();
            // Must run after InitEmployeeSkill, because it returns at once when the skill
            // dictionary is null or empty.
            InitEmployeeSkillProp();
        }
        /// <summary>
        /// 锁定对象
        /// </summary>
        private static object lockObj = new object();
        //员工技能数据 
        private static Dictionary<int, EmployeeSkillModel2> employeeSkillDic = null;
        /// <summary>
        /// 获取员工技能业务逻辑对象
        /// </summary>
        public static EmployeeSkillBll Instance
        {
            get
            {
                // The null check and the construction both sit inside the outer lock, so
                // concurrent first calls build only one instance; the inner lock re-enters the
                // monitor this thread already holds.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            // If the constructor throws, for example on a repeated skill ID,
                            // instance stays null and the next access tries again.
                            instance = new EmployeeSkillBll();
                        }
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// 初始化员工技能数据
        /// </summary>
        private void InitEmployeeSkill()
        {
            DataTable dt = null;
            try
            {
                dt = EmployeeSkillDal.GetEmployeeSkillData();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
                return;
            }
            employeeSkillDic = new Dictionary<int, EmployeeSkillModel2>();
            EmployeeSkillModel2 model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new EmployeeSkillModel2(dr);
                // Add throws ArgumentException when two rows share an ID, and that exception is
                // not caught here.
                employeeSkillDic.Add(model.ID, model);
            }
        }
        /// <summary>
        /// 初始化员工技能加成数据
        /// </summary>
        private void InitEmployeeSkillProp()
        {
            if (employeeSkillDic == null || employeeSkillDic.Count == 0)
            {
                return;
            }
            DataTable dt = null;
            try
            {
                dt = EmployeeSkillDal.GetEmployeeSkillPropData();
            }
            catch (Exception)
            {
                // Failures here are swallowed without logging and leave the skill data as already
                // loaded.
                return;
            }
            EmpoyeeSkillPropModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new EmpoyeeSkillPropModel(dr);
                if (employeeSkillDic.ContainsKey(model.SkillId))
                {
                }
            }
        }
        /// <summary>
        /// 获取员工技能数据
        /// </summary>
        /// <returns>员工技能数据</returns>
        public Dictionary<int,EmployeeSkillModel2> GetAllEmployeeSkill()
        {
            // Returns the shared dictionary itself, not a copy, so changes made by a caller affect
            // every later lookup; it is null if loading failed.
            return employeeSkillDic;
        }
        /// <summary>
        /// 根据技能编号获取员工技能数据
        /// </summary>
        /// <param name="skillId">技能编号</param>
        /// <returns>员工技能数据</returns>
        public EmployeeSkillModel2 GetEmployeeSkill(int skillId)
        {
            if (employeeSkillDic == null || employeeSkillDic.Count == 0)
            {
                return null;
            }
            if (!employeeSkillDic.ContainsKey(skillId))
            {
                return null;
            }
            return employeeSkillDic[skillId];
        }
        /// <summary>
        /// 根据员工技能编号列表获取该列表所具有的技能数据列表
        /// </summary>
        /// <param name="skillIdList">技能编号列表</param>
        /// <returns>员工技能数据列表</returns>
        public List<EmployeeSkillModel2> GetEmployeeSkillList(List<int> skillIdList)
        {
            List<EmployeeSkillModel2> list = new List<EmployeeSkillModel2>();
            EmployeeSkillModel2 skill = null;
            // Unknown IDs are skipped and repeats are kept: for [3, 99, 3] with no skill 99, the
            // result holds skill 3 twice. A null list throws when enumerated.
            foreach (int skillId in skillIdList)
            {
                skill = GetEmployeeSkill(skillId);
                if (skill == null)
                {
                    continue;
                }
                list.Add(skill);
            }
            return list;
        }

        /// <summary>
        /// 技能是否可使用
        /// </summary>
        /// <param name="skillId">技能编号</param>
        /// <param name="effectCondition">释放技能效果条件值 因为过场没有 暂时赋值为-1</param>
        /// <returns>技能使用结果 IsSuccess true:可使用 false:不可使用</returns>
        public ResultActionModel SkillIsCanUse(int skillId, float effectCondition)
        {
            ResultActionModel result = new ResultActionModel();
            EmployeeSkillModel2 skill = GetEmployeeSkill(skillId);
            // ErrorCode 11001 marks an unknown skill ID, including when skill data never loaded; a
            // skill that is found gets IsSuccess false with 11002, and effectCondition is not
            // read.
            if (skill == null)
            {
                result.IsSuccess = false;
                result.ErrorCode = 11001;
                return result;
            }
            result.IsSuccess = false;
            result.ErrorCode = 11002;

            return result;
        }
    }
}
