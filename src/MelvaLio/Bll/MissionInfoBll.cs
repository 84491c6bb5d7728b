/*
 * Reads the whole MissionInfo table from the SQLite database into a dictionary keyed by mission id
 * when the singleton initializes, and answers lookups from it. If the query throws, the dictionary
 * is left as it was, null on a first load, and GetMissionInfo then returns null for every id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using UnityEngine;
using System.Data;

namespace MelvaLio.Bll
{
    public class MissionInfoBll : Singleton<MissionInfoBll>
    {
        /// <summary>
        /// Static, so every instance shares it; InitData replaces it with a fresh dictionary on
        /// each successful query.
        /// </summary>
        private static Dictionary<int, MissionInfoModel> missionDic = null;

        protected override void Initialize()
        {
            InitData();
        }

        /// <summary>
        /// 获取所有数据库中的数据
        /// </summary>
        /// <returns></returns>
        DataTable GetAllData()
        {
            string sql = "select * from MissionInfo;";
            DataTable dt = GameBaseDal.GetSqliteDatabase().ExecuteQuery(sql);
            return dt;
        }

        /// <summary>
        /// 初始化任务数据
        /// </summary>
        public void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = GetAllData();
            }
            catch (Exception)
            {

                return;
            }
            // Dictionary.Add throws on a repeated MissionID, and that exception is not caught
            // here.
            missionDic = new Dictionary<int, MissionInfoModel>();
            MissionInfoModel model = null;
            foreach (DataRow row in dt.Rows)
            {
                model = new MissionInfoModel(row);
                missionDic.Add(model.MissionID, model);
            }
        }

        /// <summary>
        /// 获得任务信息数据
        /// </summary>
        /// <param name="MissionID">任务ID</param>
        /// <returns></returns>
        public MissionInfoModel GetMissionInfo(int MissionID)
        {
            if (missionDic == null || missionDic.Count == 0) return null;

            if (!missionDic.ContainsKey(MissionID)) return null;
            
            return missionDic[MissionID];
        }
    }
}
