/*
 * Holds one player resource amount, parsed from a SmartFox ISFSObject. Setting ResourceValue
 * records it to DataMonitorManager under "resource." followed by the enum name of ResourceType.
 * ResourceBaseInfo looks up the type's details from ResourceTypeBll on every read.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;

namespace MelvaLio.Model
{
    public class PlayerResourceModel
    {
        private int resourceValue;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sfsObj"></param>
        public PlayerResourceModel(Sfs2X.Entities.Data.ISFSObject sfsObj)
        {
            // Set before ResourceValue because that setter builds its monitor key from
            // ResourceType.
            this.ResourceType = (ResourceTypeEnum)sfsObj.GetInt("resourceId");
            this.ResourceValue = sfsObj.GetInt("resourceValue");
        }


        /// <summary>
        /// ResourceType
        /// </summary>
        public ResourceTypeEnum ResourceType { get; set; }

        /// <summary>
        /// 资源类型的基础信息
        /// </summary>
        public ResourceTypeModel ResourceBaseInfo { get { return ResourceTypeBll.Instance.GetResourceTypeInfo(ResourceType); } }

        public int ResourceValue
        {
            get
            {
                return resourceValue;
            }
            set
            {
                resourceValue = value;
                Singleton<DataMonitorManager>.Instance.Record(string.Format("resource.{0}", ResourceType.ToString()), resourceValue);
            }
        }
    }
}
