// The collect-words activity: the word groups the server sends and the taking of a group's reward for its words (consumables).
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class CollWordActivityBll : Singleton<CollWordActivityBll>
    {
        /// <summary>
        /// This stays null until the first CollWordActivity message arrives, and
        /// GetWordGroupModelList returns null until then.
        /// </summary>
        private List<WordGroupModel> wordGroupModelList;

        /// <summary>
        /// Unregistering first keeps a repeated Start from registering the same handler a second
        /// time.
        /// </summary>
        public override void Start()
        {
            NetSupplement.UnregisterHandler("CollWordActivity", HandleCollWordActivity);
            NetSupplement.RegisterHandler("CollWordActivity", HandleCollWordActivity);
            NetSupplement.UnregisterHandler("TakeCollWordReword", HandleTakeCollWordReword);
            NetSupplement.RegisterHandler("TakeCollWordReword", HandleTakeCollWordReword);
        }

        public List<WordGroupModel> GetWordGroupModelList()
        {
            return wordGroupModelList;
        }

        public bool RewardCanTake(int id)
        {
            // A group is found by its Serials. A list not yet loaded and an unknown id both give
            // false.
            WordGroupModel group = wordGroupModelList == null ? null : wordGroupModelList.Find((g) => g.Serials == id);
            if (group == null)
            {
                return false;
            }
            // Every word must be held in at least its required number. If a word needs 2 and the
            // player has 1, or has none, the result is false; a group with no words gives true.
            foreach (MaterialsItem word in group.WordGroup)
            {
                PlayerConsumeModel consume = PlayerConsumeBll.GetPlayerConsumeModel(word.MaterialsId);
                if (consume == null || consume.Number < word.MaterialsNum)
                {
                    return false;
                }
            }
            return true;
        }

        public void TakeCollWordReward(int id)
        {
            // This only sends the request, without checking RewardCanTake. The outcome comes back
            // through HandleTakeCollWordReword as the TakeCollWordReward event.
            NetMessageHandle.Instance.TakeCollWordReword(id);
        }

        private void HandleCollWordActivity(object parameter)
        {
            ISFSObject sfsObj = parameter as ISFSObject;
            ISFSArray groups = sfsObj.GetSFSArray("wordGroups");
            // Each message replaces the whole list.
            wordGroupModelList = new List<WordGroupModel>();
            for (int i = 0; i < groups.Size(); i++)
            {
                wordGroupModelList.Add(new WordGroupModel(groups.GetSFSObject(i)));
            }
            ProcessHandler("InitCollWordActivity", true);
        }

        private void HandleTakeCollWordReword(object parameter)
        {
            ISFSObject sfsObj = parameter as ISFSObject;
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = sfsObj.GetBool("success");
            if (!result.IsSuccess)
            {
                // errCode is read only when success is false.
                result.ErrorCode = sfsObj.GetInt("errCode");
            }
            ProcessHandler("TakeCollWordReward", result);
        }
    }
}
