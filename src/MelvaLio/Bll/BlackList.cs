/*
 * Keeps the client's copy of the player's block list and the number of blocks made today.
 * InitBlakcList must fill the list from server data before SetPlayerInBlackList or
 * RemovePlayerInBlackList is called, because both read the list. Those two methods check limits
 * locally and then send a request. The server's replies arrive in the handlers registered by
 * Initialize, which update the list and notify listeners through ProcessHandler under the "sbl" or
 * "removeresult" key.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家黑名单管理类
    /// </summary>
    public class BlackListBll : MelvaLio.Base.Utils.Singleton<BlackListBll>
    {
        /// <summary>
        /// Key of the integer error code in a failed server response; both response handlers copy
        /// it into ResultActionModel.ErrorCode.
        /// </summary>
        public const string errorcode = "ecode";  
        /// <summary>
        /// Key passed to ProcessHandler after every block response, whether it succeeded or failed.
        /// </summary>
        public const string setblacklist = "sbl"; 
        /// <summary>
        /// Key passed to ProcessHandler after every unblock response, whether it succeeded or
        /// failed.
        /// </summary>
        public const string removeresult = "removeresult";
        /// <summary>
        /// Compared with todaySetBlackCount before a request is sent; with 10 blocks already made
        /// today, 10 &gt;= 10 and the request is refused with 61004.
        /// </summary>
        public const int EveryDayMaxSetBlackCount = 10;
        /// <summary>
        /// Compared with the list size; once the list holds 30 entries, further requests are
        /// refused with 61005.
        /// </summary>
        public const int BlackListMaxCount = 30;
        private List<BlackPlayerModel> blacklist;
        /// <summary>
        /// Raised by one on each successful block response in Action_SetBlackList.
        /// </summary>
        public int todaySetBlackCount;//今天拉黑次数
        public BlackListBll()
        {
        }

        /// <summary>
        /// 获取玩家黑名单列表
        /// </summary>
        /// <returns></returns>
        public List<BlackPlayerModel> GetBlackList()
        {
            // Returns the live list, so callers see later changes; it is null until InitBlakcList
            // has run.
            return blacklist;
        }

        /// <summary>
        /// 获得今天拉黑好友次数
        /// </summary>
        /// <returns></returns>
        public int GetTodaySetBlackCount()
        {
            return todaySetBlackCount;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The server command names differ from the listener keys above: replies to
            // "setblacklist" go to Action_SetBlackList and replies to "removeblacklist" go to
            // Action_RemoveBlackList.
            NetSupplement.RegisterHandler("setblacklist", new ResponseHandlerDelegate(Action_SetBlackList));
            NetSupplement.RegisterHandler("removeblacklist", new ResponseHandlerDelegate(Action_RemoveBlackList));
        }
        /// <summary>
        /// 通过服务器数据 初始化
        /// </summary>
        /// <param name="obj"></param>
        public void InitBlakcList(ISFSArray obj)
        {
            ISFSArray array = obj;
            // A fresh list replaces any earlier one, so a second call discards the previous
            // entries instead of merging with them.
            blacklist = new List<BlackPlayerModel>();
            for (int i = 0; i < array.Count; i++)
            {
                BlackPlayerModel model = new BlackPlayerModel(array.GetSFSObject(i));
                blacklist.Add(model);
            }
        }
        /// <summary>
        /// 请求拉黑某人
        /// </summary>
        /// <param name="playerId"></param>
        public ResultActionModel SetPlayerInBlackList(int playerId)
        {
            // Checks run in this order: self, daily limit, list size. The first one that fails
            // sets IsSuccess to false with its code, and no request is sent.
            ResultActionModel model = new ResultActionModel();
            //如果是自己
            if (PlayerGameDataInfoBll.GetPlayerInfo().PlayerId == playerId)
            {
                model.IsSuccess = false;
                model.ErrorCode = 61007;
                return model;
            }
            //检测今天是否能把拉黑
            if (todaySetBlackCount >= EveryDayMaxSetBlackCount)
            {
                model.IsSuccess = false;
                model.ErrorCode = 61004;//今天已经不能拉人入黑名单
                return model;
            }
            //判断黑名单是否已满
            if (blacklist.Count >= BlackListMaxCount)
            {
                model.IsSuccess = false;
                model.ErrorCode = 61005;//黑名单已满
                return model;
            }
            // Success here only means the request was sent; the block itself is applied in
            // Action_SetBlackList when the server answers.
            NetMessageHandle.Instance.ReqestSetBlackList(playerId);
            model.IsSuccess = true;
            return model;
        }

        /// <summary>
        /// 响应拉黑动作
        /// </summary>
        /// <param name="obj"></param>
        private void Action_SetBlackList(object obj)
        {
            ISFSObject sfsObj = (ISFSObject)obj;
            ResultActionModel rm = new ResultActionModel();
            bool b = sfsObj.GetBool("success");
            if (b)
            {
                // "newdata" describes the new entry. The player is removed from the friend
                // dictionary, counted toward today's limit, and appended without checking for an
                // existing entry with the same BlackId.
                BlackPlayerModel bpm = new BlackPlayerModel(sfsObj.GetSFSObject("newdata"));
                PlayerFriendInfoBll.Instance.RemoveFriendInDic(bpm.BlackId);
                todaySetBlackCount += 1;
                blacklist.Add(bpm);
                rm.IsSuccess = true;
                ProcessHandler(setblacklist, rm);
            }
            else
            {
                rm.IsSuccess=false;
                rm.ErrorCode = sfsObj.GetInt(errorcode);
                ProcessHandler(setblacklist, rm);
            }
        }

        /// <summary>
        /// 请求移除黑名单里的某人
        /// </summary>
        /// <param name="playerId"></param>
        public ResultActionModel RemovePlayerInBlackList(int playerId)
        {
            ResultActionModel rm = new ResultActionModel();
            // Only ids already in the local list are sent to the server; any other id fails at
            // once with 61006.
            BlackPlayerModel obj = blacklist.Find((item) => { return item.BlackId == playerId; });
            if (obj == null) {
                rm.IsSuccess = false;
                rm.ErrorCode = 61006;//该玩家不在黑名单里
                return rm;
            }
            NetMessageHandle.Instance.ReqestRemovePlayerInBlackList(playerId);
            rm.IsSuccess = true;
            return rm;
        }

        /// <summary>
        /// 移除黑名单
        /// </summary>
        /// <param name="obj"></param>
        private void Action_RemoveBlackList(object obj)
        {
            ISFSObject sfsObj = (ISFSObject)obj;
            bool b = sfsObj.GetBool("success");
            ResultActionModel rm = new ResultActionModel();
            if (b)
            {
                // The entry removed is the one named by the server's "bId", not the id that was
                // requested; if no entry matches, the list is unchanged but success is still
                // reported.
                int blackId = (sfsObj).GetInt("bId");
                BlackPlayerModel bpm = blacklist.Find((item) => { return item.BlackId == blackId; });
                if (bpm != null) {
                    blacklist.Remove(bpm);
                }
                rm.IsSuccess = true;
                ProcessHandler(removeresult, rm);
            }
            else
            {
                rm.IsSuccess = false;
                rm.ErrorCode = (sfsObj).GetInt(errorcode);
                ProcessHandler(removeresult, rm);
            }
        }
    }
}
