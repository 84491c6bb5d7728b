/*
 * Loads every row of the level resource config once and keeps the rows as models in a static list.
 * The first read of Instance builds the singleton under a lock, and its constructor runs InitData.
 * Callers then look up a level by id. If the query throws, the list stays null and every lookup
 * returns null.
 */
using MelvaLio.Dal;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 关卡资源加载
    /// </summary>
    public class LevelResourcesBll
    {
        private LevelResourcesBll()
        {
            InitData();
        }
        /// <summary>
        /// Guards creation of the singleton.
        /// </summary>
        private static object lockObj = new object();
        /// <summary>
        /// Static, so LevelResourcesList is null until Instance is first read.
        /// </summary>
        private static List<LevelResourcesModel> levelResourcesList;
        public static List<LevelResourcesModel> LevelResourcesList
        {
            get { return levelResourcesList; }
        }
        private static LevelResourcesBll instance;
        public static LevelResourcesBll Instance
        {
            get
            {
                lock ( lockObj )
                {
                    if ( instance == null )
                    {
                        lock ( lockObj )
                        {
                            instance = new LevelResourcesBll();
                        }
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = LevelResourcesDal.GetAllData();
            }
            catch ( Exception )
            {
                // A failed query leaves the list null.
                return;
            }
            levelResourcesList = new List<LevelResourcesModel>();
            LevelResourcesModel temp = null;
            foreach ( DataRow dr in dt.Rows )
            {
                temp = new LevelResourcesModel( dr );
                levelResourcesList.Add( temp );
            }
        }
        /// <summary>
        /// 根据关卡Id获取关卡资源信息
        /// </summary>
        /// <param name="levelid"></param>
        /// <returns></returns>
        public LevelResourcesModel GetResourcesModelByLevelId( int levelid )
        {
            // Returns null when nothing is loaded, and Find returns null when no id matches.
            // levelid is widened to long for the comparison.
            if ( levelResourcesList == null || levelResourcesList.Count == 0 )
                return null;
            return levelResourcesList.Find( m => m.Id == levelid );
        }
    }
}
