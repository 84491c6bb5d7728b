/*
 * Holds a player's progress on one mission: its id, completion flag and progress count, built from
 * a server SFS object or from an id alone. MissionInfo is not stored; each read looks it up in
 * MissionInfoBll, so it follows the loaded table and is null for an unknown id.
 */
using UnityEngine;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

namespace MelvaLio.Model
{
    public class PlayerMissionModel
    {
        public PlayerMissionModel()
        {

        }
        public PlayerMissionModel(int missionId)
        {
            MissionID = missionId;
            MissionStatus = false;
        }

        public PlayerMissionModel(ISFSObject sfsObj)
        {
            MissionID = sfsObj.GetInt("taskId");
            int temp =  sfsObj.GetInt("isFinish");                                          //0:未做完 1：已完成
            MissionRate = sfsObj.GetInt("overNumber");

            // An isFinish value other than 0 or 1 leaves MissionStatus at its default of false.
            if (temp.Equals(0)) MissionStatus = false;
            if (temp.Equals(1)) MissionStatus = true;
        }
        /// <summary>
        /// 任务ID
        /// </summary>
        public int MissionID { get; private set; }
        /// <summary>
        /// 任务是否完成
        /// </summary>
        public bool MissionStatus { get; private set; }
        /// <summary>
        /// 任务完成进度
        /// </summary>
        public int MissionRate { get; private set; }
        /// <summary>
        /// 任务信息
        /// </summary>
        public MissionInfoModel  MissionInfo
        {
            get
            {
                return Singleton<MissionInfoBll>.Instance.GetMissionInfo(MissionID);               
            }
        }

        /// <summary>
        /// Changes only this local copy; nothing is sent to the server.
        /// </summary>
        public void SetMissionStatsus( bool flag)
        {
            MissionStatus = flag;
        }
    }
}
