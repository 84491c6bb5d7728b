/*
 * Builds one level resource entry from a row of the config query. Each column is copied only when
 * it is present and non-empty, so a missing or blank column leaves its property at its default: 0
 * for Id, and null for the strings and for AIList. AIList is split on commas; the other columns
 * are kept as raw text.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 关卡资源加载
    /// </summary>
    public class LevelResourcesModel
    {
        public LevelResourcesModel( DataRow row )
        {
            // A DBNull value turns into an empty string and is skipped. Id goes through
            // long.Parse, which throws on non-numeric text, so a bad Id makes the constructor
            // fail.
            if ( row["Id"] != null && row["Id"].ToString() != string.Empty )
            {
                 Id= long.Parse(row["Id"].ToString());
            }
            if ( row["Tips"] != null && row["Tips"].ToString() != string.Empty )
            {
                 Tips=row["Tips"].ToString();
            }
            if ( row["AIList"] != null && row["AIList"].ToString() != string.Empty )
            {
                 // Each comma starts a new entry, with no trimming; e.g. "a, b" gives "a" and "
                 // b", and "a,,b" keeps an empty middle entry.
                 string[] tempString = row["AIList"].ToString().Split( new char[] { ',' } );
                    AIList = new List<string>();
                 for ( int i = 0; i < tempString.Length; i++ )
                 {
                    AIList.Add(tempString[i]);
                 }
            }
            if ( row["Scene"] != null && row["Scene"].ToString() != string.Empty )
            {
                 Scene=row["Scene"].ToString();
            }
            if ( row["LightMapping"] != null && row["LightMapping"].ToString() != string.Empty )
            {
                 LightMapping=row["LightMapping"].ToString();
            }
            if ( row["LightProbs"] != null && row["LightProbs"].ToString() != string.Empty )
            {
                 LightProbs=row["LightProbs"].ToString();
            }
            if ( row["Skybox"] != null && row["Skybox"].ToString() != string.Empty )
            {
                 Skybox=row["Skybox"].ToString();
            }
            if ( row["Weather"] != null && row["Weather"].ToString() != string.Empty )
            {
                 Weather=row["Weather"].ToString();
            }

            
        }

        public long Id { get; private set; }
        public string Tips { get; private set; }
        public List<string> AIList { get; private set; }
       
        public string Scene { get; private set; }
      
        public string LightMapping { get; private set; }

      
        /// <summary>
        /// 灯光探头设置信息
        /// </summary>
        public string LightProbs { get; private set; } 
       
        /// <summary>
        /// 天空盒设置信息
        /// </summary>
        public string Skybox { get; private set; }

     
        /// <summary>
        /// 天气信息
        /// </summary>
        public string Weather { get; private set; }
    }
}
