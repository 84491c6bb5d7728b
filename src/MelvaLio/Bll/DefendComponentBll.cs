/*
 * Holds the defend component table as a static dictionary from component id to model, read once
 * through DefendComponentDal on the first Instance access. The load runs from the private
 * constructor inside the Instance lock. A load exception leaves instance null, so a later access
 * loads again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class DefendComponentBll
    {
        private static DefendComponentBll instance;

        private static object lockObj = new object();

        private DefendComponentBll()
        {
            InitData();
        }

        public static DefendComponentBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new DefendComponentBll();
                    }
                    return instance;
                }
            }
        }

        //防具部件编号 - 部件信息
        private static Dictionary<int, DefendComponentModel> defendComponentDic = new Dictionary<int, DefendComponentModel>();

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = DefendComponentDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            defendComponentDic = new Dictionary<int, DefendComponentModel>();
            DefendComponentModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new DefendComponentModel(dr);
                // The indexer keeps the last row when ids repeat.
                defendComponentDic[model.Id] = model;
            }
        }

        public DefendComponentModel GetDefendComponentInfo(int componentId)
        {
            // Unknown ids give null, so callers must check the result; a found model is the cached
            // object itself.
            return defendComponentDic.ContainsKey(componentId) ? defendComponentDic[componentId] : null;
        }
    }
}
