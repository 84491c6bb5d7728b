/*
 * Loads a coefficient table once and answers lookups by type, grade and star from a three-level
 * nested dictionary. The first read of Instance runs the private constructor, which calls InitData
 * to pull every row through WEStarMultipDal and fill the static map. Later reads reuse that map,
 * so this class does not reload changed source rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal.MF;
using MelvaLio.Model;

namespace MelvaLio.Bll.MF
{
    /// <summary>
    /// 可使用单例模式。	
    /// </summary>
    public class WEStarMultipBll
    {

        #region Init

        private static WEStarMultipBll instance;
        private WEStarMultipBll()
        {
            InitData();  
        }

        private static object lockObj = new object();
        /// <summary>
        /// Nested as type → grade → star → coefficient; static, and filled only by InitData.
        /// </summary>
        private static Dictionary<int, Dictionary<string, Dictionary<int, double>>> WEStarMultipMap = null;
        public static WEStarMultipBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WEStarMultipBll();
                        }
                    }
                    return instance;
                }
            }
        }

        private void InitData()
        {
            DataTable resultDT = null ;
            try
            {
                // A data-layer failure propagates out of the constructor, so instance stays null
                // and the next read of Instance tries again.
                resultDT = WEStarMultipDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            WEStarMultipMap = new Dictionary<int, Dictionary<string, Dictionary<int, double>>>();
            WEStarMultipModel model = null;
            // Each row goes into the nested map, and missing grade and star levels are created on
            // the way. A repeated (type, grade, star) triple makes Add throw ArgumentException and
            // aborts loading. For example, rows (1, g, 1, 1.2) and (1, g, 2, 1.5) give map[1][g] =
            // {1: 1.2, 2: 1.5}.
            foreach(DataRow dr in resultDT.Rows)
            {
                model = new WEStarMultipModel(dr);
                if(WEStarMultipMap.ContainsKey(model.Type))
                {
                    if(WEStarMultipMap[model.Type].ContainsKey(model.Grade))
                    {
                        WEStarMultipMap[model.Type][model.Grade].Add(model.Star, model.Coefficient);
                    }
                    else
                    {
                        Dictionary<int, double> d = new Dictionary<int, double>();
                        d.Add(model.Star, model.Coefficient);
                        WEStarMultipMap[model.Type].Add(model.Grade, d);
                    }
                }
                else
                {
                    Dictionary<string, Dictionary<int, double>> dd = new Dictionary<string, Dictionary<int, double>>();
                    Dictionary<int, double> d = new Dictionary<int, double>();
                    d.Add(model.Star, model.Coefficient);
                    dd.Add(model.Grade,d);
                    WEStarMultipMap.Add(model.Type,dd);
                }

            }
        }
        #endregion

        #region 附加方法

        /// <summary>
        /// 根据类型,等级大小获取装备系数
        /// </summary>
        /// <param name="type">1：武器，2：防御装备</param>
        /// <param name="grade">装备等级</param>
        /// <param name="star">星级</param>
        /// <returns></returns>
        public double GetMultipByTypeGradeStar(int type,string grade,int star)
        {
            // Returns 0 when any of the three keys is missing, the same as a stored 0; with the
            // map above, (1, g, 3) gives 0.
            if(!WEStarMultipMap.ContainsKey(type))
            {
                return 0;
            }
            else if(!WEStarMultipMap[type].ContainsKey(grade))
            {
                return 0;
            }
            else if(!WEStarMultipMap[type][grade].ContainsKey(star))
            {
                return 0;
            }
            else
            {
                return WEStarMultipMap[type][grade][star];
            }
        }
        #endregion
    }
}
