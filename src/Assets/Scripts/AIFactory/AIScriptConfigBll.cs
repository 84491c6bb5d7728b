/*
 * Looks up an AI kind's point-name config by id, loading every row into a dictionary on the first
 * lookup and answering from it after that.
 */
using System.Collections.Generic;
using System.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

/// <summary>
/// AI模型挂点配置, by AI type
/// </summary>
public class AIScriptConfigBll : Singleton<AIScriptConfigBll>
{
    private Dictionary<int, AIScriptConfigModel> configs;

    public AIScriptConfigModel GetPathConfigByID( int id )
    {
        if ( configs == null )
        {
            configs = new Dictionary<int, AIScriptConfigModel>();
            foreach ( DataRow dr in AIScriptConfigDal.GetAllData().Rows )
            {
                AIScriptConfigModel model = new AIScriptConfigModel( dr );
                // Rows with a duplicate id keep the last one read.
                configs[model.Id] = model;
            }
        }
        AIScriptConfigModel result;
        // An unknown id leaves result null, and null is returned.
        configs.TryGetValue( id, out result );
        return result;
    }
}
