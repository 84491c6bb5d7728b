/*
 * Loads the recruit training config table from the local SQLite database into a dictionary keyed
 * by day when the singleton initializes. It then serves lookups by day, such as those made by
 * PlayerRecruitRecordModel.BaseData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Model;
using UnityEngine;

namespace MelvaLio.Bll
{
    public class RecruitSpecialPracticeConfigBll : Singleton<RecruitSpecialPracticeConfigBll>
    {
        private Dictionary<int, RecruitConfigModel> recruitConfigDic;

        protected override void Initialize()
        {
            InitData();
        }

        private DataTable GetAllData()
        {
            const string strSql = "select * from RecruitSpecialPracticeConfig order by day;";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery(strSql);
        }

        private void InitData()
        {
            DataTable dataTable = null;
            try
            {
                dataTable = GetAllData();
            }
            catch (Exception e)
            {
                // When the query fails, the error is logged and recruitConfigDic stays null for
                // later lookups.
                Debug.LogError(e);
                return;
            }

            recruitConfigDic = new Dictionary<int, RecruitConfigModel>();
            RecruitConfigModel model = null;
            foreach (DataRow row in dataTable.Rows)
            {
                model = new RecruitConfigModel(row);
                // Expects one row per day; a duplicate day value makes Add throw.
                recruitConfigDic.Add(model.Day, model);
            }
        }

        public RecruitConfigModel GetRecruitPracticeByDays(int day)
        {
            // An unknown day is logged and returns null.
            if (!recruitConfigDic.ContainsKey(day))
            {
                Debug.LogError("RecruitSpecialPracticeConfigBll.GetRecruitPracticeByDays recruitConfigDic字典中不包含day = " + day);
                return null;
            }

            return recruitConfigDic[day];
        }
    }
}
