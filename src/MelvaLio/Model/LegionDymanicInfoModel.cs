/*
 * One legion activity entry: the time it happened and its text. The time is converted from the
 * "createTime" long by DateTimeUtils.GetJavalLongTimeToDateTime. Both values are set only by the
 * constructor.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;
using MelvaLio.Model;
namespace MelvaLio.Model
{
    public class LegionDymanicInfoModel
    {
        public LegionDymanicInfoModel(ISFSObject sfsObj)
        {
            // createTime is read as a long and passed through the Java-style millisecond
            // conversion.
            var time = sfsObj.GetLong("createTime");
            dateTime = DateTimeUtils.GetJavalLongTimeToDateTime(time);
            Info = sfsObj.GetUtfString("content");
        }

        public LegionDymanicInfoModel()
        {
        }

        /// <summary>动态发生时间</summary>
        public System.DateTime dateTime { get; private set; }

        /// <summary>动态发生内容</summary>
        public string Info { get; private set; }
    }
}
