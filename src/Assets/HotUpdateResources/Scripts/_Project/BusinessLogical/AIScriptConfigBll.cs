using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// AI预制体挂点路径配置(按AI类型)
    /// </summary>
    public class AIScriptConfigBll : Singleton<AIScriptConfigBll>
    {
        private Dictionary<int, AIScriptConfigModel> aiScriptConfigDic = new Dictionary<int, AIScriptConfigModel>();

        protected override void Initialize()
        {
            DataTable dt = null;
            try
            {
                dt = GameBaseDal.GetSqliteDatabase().ExecuteQuery("select id,firstWeapon,secondWeapon,lHand,rHand,particle,gunPos,sampleParSpark,objHead from aiscriptconfig;");
            }
            catch (Exception)
            {
                return;
            }
            AIScriptConfigModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new AIScriptConfigModel(dr);
                aiScriptConfigDic[model.Id] = model;
            }
        }

        public AIScriptConfigModel GetPathConfigByID(int type)
        {
            return aiScriptConfigDic.ContainsKey(type) ? aiScriptConfigDic[type] : null;
        }
    }
}
