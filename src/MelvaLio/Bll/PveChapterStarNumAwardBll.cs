// The star boxes of each PVE chapter: what each holds and whether the player took it, from the login data and the take reply.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 章节星数奖励业务
    /// </summary>
    public class PveChapterStarNumAwardBll : Singleton<PveChapterStarNumAwardBll>
    {
        /// <summary>
        /// Event name under which HandleTakeAward reports the bool outcome through ProcessHandler;
        /// listeners subscribe to it to learn whether a take succeeded.
        /// </summary>
        public readonly string TakePveStarNumAwardServerResponse = "TakePveStarNumAwardServerResponse";

        /// <summary>
        /// Server reply name; HandleTakeAward is registered for it only between sending a take
        /// request and receiving its reply.
        /// </summary>
        private const string PlayerTakePveStarNumAwardResponse = "PlayerTakePveStarNumAwardResponse";

        private List<PveChapterStarNumAwardModel> awardList = new List<PveChapterStarNumAwardModel>();

        /// <summary>
        /// The award of the pending request, set just before sending so the reply handler knows
        /// which box to mark taken and which materials to grant.
        /// </summary>
        private PveChapterStarNumAwardModel takingAward;

        public void InitData(ISFSArray arr)
        {
            // Clearing first makes each InitData replace the list instead of appending to it.
            awardList.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                awardList.Add(new PveChapterStarNumAwardModel(arr.GetSFSObject(i)));
            }
        }

        public List<PveChapterStarNumAwardModel> GetAwardList(int chapter, int hardType)
        {
            // FindAll returns a new list, so sorting it by AwardType in ascending order does not
            // reorder awardList.
            List<PveChapterStarNumAwardModel> list = awardList.FindAll(model => model.Chapter == chapter && model.HardType == hardType);
            list.Sort((a, b) => a.AwardType.CompareTo(b.AwardType));
            return list;
        }

        public PveChapterStarNumAwardModel GetAwardList(int chapter, int hardType, int awardType)
        {
            // Returns the first box matching all three keys, or null when none matches.
            return awardList.Find(model => model.Chapter == chapter && model.HardType == hardType && model.AwardType == awardType);
        }

        /// <summary>
        /// 玩家在该章该难度得到的总星数
        /// </summary>
        public int GetPlayerChapterStarNum(int chapter, int hardType)
        {
            int starNum = 0;
            // Adds up StarNum over every record in this chapter whose HardLevel, cast to int,
            // equals hardType; three sections with 3, 2 and 1 stars give 6.
            foreach (PlayerPveRecordModel record in PlayerPveRecordBll.GetPlayerAllRecord())
            {
                if (record.Chapters == chapter && (int)record.HardLevel == hardType)
                {
                    starNum += record.StarNum;
                }
            }
            return starNum;
        }

        public bool CheckPlayerCanTakeAward(int chapter, int hardType, int awardType)
        {
            PveChapterStarNumAwardModel award = GetAwardList(chapter, hardType, awardType);
            // The box must exist, must not be taken yet, and the chapter's stars must reach
            // NeedStarNum; with 6 stars and a need of 6 the result is true.
            return award != null && !award.PlayerIsTake && GetPlayerChapterStarNum(chapter, hardType) >= award.NeedStarNum;
        }

        /// <summary>
        /// 请求领取星数宝箱，结果由TakePveStarNumAwardServerResponse通知(bool)
        /// </summary>
        public ResultActionModel PlayerTakeAward(int chapter, int hardType, int awardType)
        {
            ResultActionModel result = new ResultActionModel();
            // Checking locally first means no request is sent for a box that cannot be taken;
            // IsSuccess true only says the request went out.
            if (!CheckPlayerCanTakeAward(chapter, hardType, awardType))
            {
                result.IsSuccess = false;
                result.LogMsg = "星数不足或已领取";
                return result;
            }
            takingAward = GetAwardList(chapter, hardType, awardType);
            // The handler is registered before the request is sent, so the reply cannot arrive
            // before anyone listens for it.
            NetSupplement.RegisterHandler(PlayerTakePveStarNumAwardResponse, HandleTakeAward);
            NetMessageHandle.Instance.RequestPlayerTakePveStarNumReward(chapter, hardType, awardType);
            result.IsSuccess = true;
            return result;
        }

        private void HandleTakeAward(object parameter)
        {
            // Unregistering first ties each registration to exactly one reply.
            NetSupplement.UnregisterHandler(PlayerTakePveStarNumAwardResponse, HandleTakeAward);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
                takingAward.PlayerIsTake = true;
                // AwardMatDic maps material type to a map of material id to count; each id and
                // count pair is granted through PlayerData.AddMaterial.
                foreach (KeyValuePair<int, Dictionary<int, int>> mat in takingAward.AwardMatDic)
                {
                    foreach (KeyValuePair<int, int> item in mat.Value)
                    {
                        Parameters param = new Parameters();
                        param.PutInt("matType", mat.Key);
                        param.PutInt("matId", item.Key);
                        param.PutInt("matCount", item.Value);
                        PlayerData.Instance.AddMaterial(param);
                    }
                }
            }
            // Listeners hear a failure too; in that case takingAward stays untaken and no
            // materials are added.
            ProcessHandler(TakePveStarNumAwardServerResponse, success);
        }
    }
}
