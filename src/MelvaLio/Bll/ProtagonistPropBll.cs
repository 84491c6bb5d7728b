/*
 * Loads the protagonist property rows once and answers lookups by id, lookups of the first row and
 * the level cap. ProtagonistPropDal supplies the rows when the lock-guarded singleton is first
 * created. The list is static, so it is empty until Instance has been touched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ProtagonistPropBll
    {
        private static ProtagonistPropBll instance;

        private static object lockObj = new object();

        private ProtagonistPropBll()
        {
            InitData();
        }

        public static ProtagonistPropBll Instance
        {
            get
            {
                // Check and creation happen under one lock so concurrent first callers share one
                // instance and load the rows once.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new ProtagonistPropBll();
                    }
                    return instance;
                }
            }
        }

        //主角编号(性别) - 主角属性
        private static List<ProtagonistPropModel> protagonistPropList = new List<ProtagonistPropModel>();

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = ProtagonistPropDal.GetAllData();
            }
            catch (Exception)
            {
                // Rethrowing leaves instance null after a failed load, so the next Instance access
                // retries the constructor.
                throw;
            }
            protagonistPropList = new List<ProtagonistPropModel>();
            foreach (DataRow dr in dt.Rows)
            {
                // The list keeps the DataTable's row order, which decides what the parameterless
                // overload returns.
                protagonistPropList.Add(new ProtagonistPropModel(dr));
            }
        }

        public ProtagonistPropModel GetProtagonistPropModel()
        {
            // Takes the first loaded row as the default protagonist; with no rows it returns null.
            return protagonistPropList.Count > 0 ? protagonistPropList[0] : null;
        }

        public ProtagonistPropModel GetProtagonistPropModel(int sexId)
        {
            // Find returns the first row whose Id equals sexId, or null when none does.
            return protagonistPropList.Find(p => p.Id == sexId);
        }

        /// <summary>
        /// 主角等级上限
        /// </summary>
        public int GetProtagonistMaxLevel()
        {
            ProtagonistPropModel model = GetProtagonistPropModel();
            // With no rows the cap is 0, so a level check against it never passes.
            return model == null ? 0 : model.LevelLimit;
        }
    }
}
