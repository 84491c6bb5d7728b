/*
 * One application to join a legion, built from a server object. The millisecond "applyTime" long
 * is turned into a DateTime by DateTimeUtils.GetJavalLongTimeToDateTime. Setters are private, so
 * values are fixed after construction, and the parameterless constructor leaves every field at its
 * default.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using System;
using Sfs2X.Entities.Data;
using MelvaLio.Model;

namespace MelvaLio.Model
{
    public class ApplyForJoinLegionModel
    {
        public ApplyForJoinLegionModel(ISFSObject sfsObj)
        {
            // All five keys are read without ContainsKey checks, so the server object must carry
            // each of them.
            PlayerID = sfsObj.GetInt("playerId");
            var time = sfsObj.GetLong("applyTime");
            // The conversion reads applyTime as a Java-style millisecond timestamp.
            ApplyTime = DateTimeUtils.GetJavalLongTimeToDateTime(time);
            Name = sfsObj.GetUtfString("nickName");
            HeroIcon = sfsObj.GetInt("iconId");
            PlayerLv = sfsObj.GetInt("userlevel");
        }

        public ApplyForJoinLegionModel()
        {
        }

        /// <summary>玩家头像</summary>
        public int HeroIcon { get; private set; }

        /// <summary>玩家ID</summary>
        public int PlayerID { get; private set; }

        /// <summary>玩家等级</summary>
        public int PlayerLv { get; private set; }

        /// <summary>玩家名称</summary>
        public string Name { get; private set; }

        /// <summary> 申请时间</summary>
        public DateTime ApplyTime { get; private set; }
    }
}
