// The new-player guides: their steps and start triggers from the config tables, and which guides the player has done
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class TechDataConfigBll : Singleton<TechDataConfigBll>
    {
        /// <summary>
        /// Guide steps sorted by guide id and then stepId, so each guide's steps are in order.
        /// </summary>
        public List<Parameters> GuideConfig = new List<Parameters>();
        /// <summary>
        /// Keyed by the trigger row's id, which also becomes the TriggerModel's guide id. A
        /// repeated id keeps the last row.
        /// </summary>
        public Dictionary<int, TriggerModel> TriggerModelConfig = new Dictionary<int, TriggerModel>();
        /// <summary>
        /// Maps guide id to the status the server sent as "st".
        /// </summary>
        public Dictionary<int, int> GuideRecord = new Dictionary<int, int>();

        protected override void Initialize()
        {
            GuideConfig = GameBaseDal.GetData("select * from newguideconfig order by id, stepId");
            foreach (Parameters trigger in GameBaseDal.GetData("select * from guidetrigger"))
            {
                TriggerModelConfig[trigger.GetInt("id")] = new TriggerModel(trigger.GetInt("id"), trigger.GetUtfString("dataKey"), trigger.GetInt("value"));
            }
        }

        // The guides the server has on record for the player
        public void HandlerServerData(ISFSArray guideArr)
        {
            // Each server array replaces the whole record instead of merging into it.
            GuideRecord.Clear();
            for (int i = 0; i < guideArr.Size(); i++)
            {
                ISFSObject guide = guideArr.GetSFSObject(i);
                GuideRecord[guide.GetInt("id")] = guide.GetInt("st");
            }
        }

        public bool GuideIsToggle(int guideId)
        {
            // Any entry counts as done, whatever its status value.
            return GuideRecord.ContainsKey(guideId);
        }

        public void SetGuide(int guideId, int status)
        {
            // Changes only the local record; sending the change to the server is done separately
            // by SaveTeachGuid.
            GuideRecord[guideId] = status;
        }

        public void SaveTeachGuid(int guideId)
        {
            NetMessageHandle.Instance.RequestSaveNewPlayerTeachGuideRecord(guideId);
        }
    }
}
