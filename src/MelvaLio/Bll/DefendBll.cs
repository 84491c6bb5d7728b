/*
 * Loads the defend table once through DefendDal into a static dictionary keyed by DefendTypeEnum,
 * on the first read of Instance, and answers name lookups from it. The load runs inside the lock,
 * so only one thread performs it. If the load throws, Instance passes the exception on and leaves
 * instance null, so the next read tries again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class DefendBll
    {
        private static DefendBll instance;

        private static object lockObj = new object();

        private static Dictionary<DefendTypeEnum, DefendModel> defendDic = new Dictionary<DefendTypeEnum, DefendModel>();

        private DefendBll()
        {
            InitData();
        }

        public static DefendBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new DefendBll();
                    }
                    return instance;
                }
            }
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = DefendDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            // Rows are stored with the indexer, so when two rows share an Id the later row
            // replaces the earlier one.
            defendDic = new Dictionary<DefendTypeEnum, DefendModel>();
            foreach (DataRow dr in dt.Rows)
            {
                DefendModel model = new DefendModel(dr);
                defendDic[model.Id] = model;
            }
        }

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, so a caller's changes are seen by
        /// every other user.
        /// </summary>
        public Dictionary<DefendTypeEnum, DefendModel> GetDefendDic()
        {
            return defendDic;
        }

        public string GetDefendName(DefendTypeEnum defendId)
        {
            if (!defendDic.ContainsKey(defendId))
            {
                // An unknown id gives an empty string instead of throwing.
                return string.Empty;
            }
            return defendDic[defendId].Name;
        }
    }
}
