// The rank lists (level, challenge score, PVP grade, fight power, fire power) and the player's place in each, from the rank replies
using System;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class RankBll : Singleton<RankBll>
    {
        /// <summary>
        /// Event names passed to ProcessHandler once the matching reply has been stored.
        /// </summary>
        public readonly string PlayerLevelRankDataServerReturn = "PlayerLevelRankDataServerReturn";
        public readonly string ChallengeScoreRankDataServerReturn = "ChallengeScoreRankDataServerReturn";
        public readonly string PvpGradeScoreRankDataServerReturn = "PvpGradeScoreRankDataServerReturn";
        public readonly string PlayerFightPowerRankDataServerReturn = "PlayerFightPowerRankDataServerReturn";
        public readonly string PlayerFirePowerRankDataServerReturn = "PlayerFirePowerRankDataServerReturn";

        /// <summary>
        /// 部队排行榜的刷新间隔(分钟)
        /// </summary>
        private const int LegionRankRefreshMinutes = 60;

        /// <summary>
        /// Each list stays null until its reply arrives; the getters test for null to decide
        /// whether to send a request.
        /// </summary>
        private List<Parameters> playerLevelRankData;
        private List<Parameters> challengeScoreRankData;
        private List<Parameters> pvpGradeScoreRankData;
        private List<Parameters> playerFightPowerRankData;
        private List<Parameters> playerFirePowerRankData;

        /// <summary>
        /// The player's own place, read from "prank" in the latest reply; it is 0 until a reply
        /// arrives.
        /// </summary>
        public int CurrentPlayerLevelRankPosition { get; private set; }
        public int CurrentPlayerChallengeScoreRank { get; private set; }
        public int CurrentPlayerGradeScoreRank { get; private set; }
        public int CurrentPlayerFightPowerRank { get; private set; }
        public int CurrentPlayerFirePowerRank { get; private set; }

        public override void Start()
        {
            // Each handler is unregistered before it is registered, so calling Start more than
            // once does not add a second registration for the same reply.
            NetSupplement.UnregisterHandler("GetPlayerUserLevelRankReturn", HandlePlayerLevelRank);
            NetSupplement.RegisterHandler("GetPlayerUserLevelRankReturn", HandlePlayerLevelRank);
            NetSupplement.UnregisterHandler("GetChallengeScoreRankReturn", HandleChallengeScoreRank);
            NetSupplement.RegisterHandler("GetChallengeScoreRankReturn", HandleChallengeScoreRank);
            NetSupplement.UnregisterHandler("GetPvpGradeScoreRankReturn", HandlePvpGradeScoreRank);
            NetSupplement.RegisterHandler("GetPvpGradeScoreRankReturn", HandlePvpGradeScoreRank);
            NetSupplement.UnregisterHandler("GetPlayerFightPowerRankDataReturn", HandlePlayerFightPowerRank);
            NetSupplement.RegisterHandler("GetPlayerFightPowerRankDataReturn", HandlePlayerFightPowerRank);
            NetSupplement.UnregisterHandler("GetPlayerFirePowerRankDataReturn", HandlePlayerFirePowerRank);
            NetSupplement.RegisterHandler("GetPlayerFirePowerRankDataReturn", HandlePlayerFirePowerRank);
        }

        /// <summary>
        /// 排行榜数据,未取到时向服务器请求并返回null
        /// </summary>
        public List<Parameters> GetPlayerLevelRankData()
        {
            // With no data yet, this sends a request and returns null. The caller then waits for
            // the PlayerLevelRankDataServerReturn event. Each call made before the reply sends
            // another request. The four getters below work the same way with their own lists and
            // events.
            if (playerLevelRankData == null)
            {
                NetMessageHandle.Instance.RequestGetPlayerUserLevelRank();
            }
            return playerLevelRankData;
        }

        public List<Parameters> GetChallengeScoreRankData()
        {
            if (challengeScoreRankData == null)
            {
                NetMessageHandle.Instance.RequestGetChallengeScoreLevelRank();
            }
            return challengeScoreRankData;
        }

        public List<Parameters> GetPvpGradeScoreRankData()
        {
            if (pvpGradeScoreRankData == null)
            {
                NetMessageHandle.Instance.RequestGetPvpGradeScoreLevelRank();
            }
            return pvpGradeScoreRankData;
        }

        public List<Parameters> GetPlayerFightPowerRankData()
        {
            if (playerFightPowerRankData == null)
            {
                NetMessageHandle.Instance.RequestGetPlayerFightPowerRank();
            }
            return playerFightPowerRankData;
        }

        public List<Parameters> GetPlayerFirePowerRankData()
        {
            if (playerFirePowerRankData == null)
            {
                NetMessageHandle.Instance.RequestGetPlayerFirePowerRank();
            }
            return playerFirePowerRankData;
        }

        /// <summary>
        /// 部队排行榜是否需要重新拉取
        /// </summary>
        public bool CheckPlayerLegionRankNeedRefresh()
        {
            LegionSystemManager legion = Singleton<LegionSystemManager>.Instance;
            // An empty legion rank list always needs a refresh.
            if (legion.LegionRankDataList.Count == 0)
            {
                return true;
            }
            DateTime lastFresh = DateTimeUtils.GetJavalLongTimeToDateTime(legion.LastFreshTime);
            // Example: last refresh at 10:00 and system time 10:59 gives 59 minutes, so false; at
            // 11:00 it gives 60, so true.
            return (MonoSingleton<SystemTimeManager>.Instance.GetSystemTime() - lastFresh).TotalMinutes >= LegionRankRefreshMinutes;
        }

        private List<Parameters> ReadRankList(ISFSObject response, out int selfRank)
        {
            // Entries are copied in the order the server sent them. An empty "rank" array gives an
            // empty list, not null, so the getters stop requesting.
            ISFSArray rankArr = response.GetSFSArray("rank");
            selfRank = response.GetInt("prank");
            List<Parameters> rankList = new List<Parameters>();
            for (int i = 0; i < rankArr.Size(); i++)
            {
                rankList.Add(new Parameters(rankArr.GetSFSObject(i)));
            }
            return rankList;
        }

        private void HandlePlayerLevelRank(object parameter)
        {
            int selfRank;
            // Each reply replaces the whole list and the player's place, and only then raises the
            // event, so listeners read the new data.
            playerLevelRankData = ReadRankList(parameter as ISFSObject, out selfRank);
            CurrentPlayerLevelRankPosition = selfRank;
            ProcessHandler(PlayerLevelRankDataServerReturn, true);
        }

        private void HandleChallengeScoreRank(object parameter)
        {
            int selfRank;
            challengeScoreRankData = ReadRankList(parameter as ISFSObject, out selfRank);
            CurrentPlayerChallengeScoreRank = selfRank;
            ProcessHandler(ChallengeScoreRankDataServerReturn, true);
        }

        private void HandlePvpGradeScoreRank(object parameter)
        {
            int selfRank;
            pvpGradeScoreRankData = ReadRankList(parameter as ISFSObject, out selfRank);
            CurrentPlayerGradeScoreRank = selfRank;
            ProcessHandler(PvpGradeScoreRankDataServerReturn, true);
        }

        private void HandlePlayerFightPowerRank(object parameter)
        {
            int selfRank;
            playerFightPowerRankData = ReadRankList(parameter as ISFSObject, out selfRank);
            CurrentPlayerFightPowerRank = selfRank;
            ProcessHandler(PlayerFightPowerRankDataServerReturn, true);
        }

        private void HandlePlayerFirePowerRank(object parameter)
        {
            int selfRank;
            playerFirePowerRankData = ReadRankList(parameter as ISFSObject, out selfRank);
            CurrentPlayerFirePowerRank = selfRank;
            ProcessHandler(PlayerFirePowerRankDataServerReturn, true);
        }
    }
}
