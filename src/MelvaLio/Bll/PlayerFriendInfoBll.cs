// The player's friends, online friends and friend applications: filled by the login data and the friend replies, asked by the friend pages
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// Keeps the friend state in memory. Results reach the pages through ProcessHandler, called
    /// with one of the names below and a payload: true, a success bool, or a ResultActionModel.
    /// Server replies come in through handlers registered with NetSupplement under message keys.
    /// Handlers for request replies unregister themselves when the reply arrives. The three push
    /// handlers registered in Start stay registered.
    /// </summary>
    public class PlayerFriendInfoBll : Singleton<PlayerFriendInfoBll>
    {
        /// <summary>
        /// These strings are the event names given to ProcessHandler. ServerReturnOnlineFriendList
        /// has the same text as the NetSupplement key used for the online-list reply.
        /// </summary>
        public readonly string ServerReturnFriendList = "ServerReturnFriendList";
        public readonly string ServerReturnMakeFriendMsgList = "ServerReturnMakeFriendMsgList";
        public readonly string SendMakeGameFriendApplyResponse = "SendMakeGameFriendApplyResponse";
        public readonly string ProcessMakeFriendMsgResponse = "ProcessMakeFriendMsgResponse";
        public readonly string DeleteFriendResponse = "DeleteFriendResponse";
        public readonly string ServerReturnOnlineFriendList = "ServerReturnOnlineFriendList";
        public readonly string PresentBatteryToFriendResponse = "PresentBatteryToFriendResponse";
        public readonly string FriendDeleteMsgResponse = "FriendDeleteMsgResponse";
        public readonly string NewMakeFriendApplyMsgArrive = "NewMakeFriendApplyMsgArrive";

        /// <summary>
        /// Keyed by friend type, then by the friend's player id. Null means no friend data has been
        /// loaded since the last clear, which is what CheckFriendListIsNull reports.
        /// </summary>
        private Dictionary<PlayerFriendTypeEnum, Dictionary<int, PlayerFriendInfoModel>> playerFriendDic;
        private List<FriendApplyMsgModel> friendApplyMsgList;
        /// <summary>
        /// Only one pending sender is held. A second agree or ignore before the reply overwrites
        /// it, and the reply then removes the message of the latest sender.
        /// </summary>
        private int processSenderId;
        /// <summary>
        /// Holds the id from the latest DeleteFriend call. The local entry is removed only once the
        /// server reports success.
        /// </summary>
        private int deleteFriendId;

        /// <summary>
        /// Null until the first online-list reply and after ClearFriendData. Each reply replaces
        /// the whole list.
        /// </summary>
        public List<PlayerFriendInfoModel> PlayerOnlineFriendList { get; private set; }

        /// <summary>
        /// These three messages arrive without a request from this client. Their handlers do not
        /// unregister themselves, unlike the reply handlers further down.
        /// </summary>
        public override void Start()
        {
            NetSupplement.UnregisterHandler("HandlerNewFriendInfo", HandleNewFriendInfo);
            NetSupplement.RegisterHandler("HandlerNewFriendInfo", HandleNewFriendInfo);
            NetSupplement.UnregisterHandler("HandlerNewMakeFriendMsg", HandleNewMakeFriendMsg);
            NetSupplement.RegisterHandler("HandlerNewMakeFriendMsg", HandleNewMakeFriendMsg);
            NetSupplement.UnregisterHandler("FriendDeleteSelfMsg", HandleFriendDeleteSelfMsg);
            NetSupplement.RegisterHandler("FriendDeleteSelfMsg", HandleFriendDeleteSelfMsg);
        }

        public void ClearFriendData()
        {
            // Everything returns to the "not received" null state, while the push handlers stay
            // registered.
            playerFriendDic = null;
            friendApplyMsgList = null;
            PlayerOnlineFriendList = null;
        }

        /// <summary>
        /// The friend table is rebuilt from the "gf" array, and only the GameFriend type is filled.
        /// Start runs afterwards, so the push handlers are in place once friend data exists.
        /// </summary>
        public void InitFriendData(ISFSObject friendObj)
        {
            playerFriendDic = new Dictionary<PlayerFriendTypeEnum, Dictionary<int, PlayerFriendInfoModel>>();
            playerFriendDic[PlayerFriendTypeEnum.GameFriend] = new Dictionary<int, PlayerFriendInfoModel>();
            ISFSArray gameFriendArr = friendObj.GetSFSArray("gf");
            for (int i = 0; i < gameFriendArr.Size(); i++)
            {
                AddFriend(PlayerFriendTypeEnum.GameFriend, new PlayerFriendInfoModel(gameFriendArr.GetSFSObject(i)));
            }
            Start();
        }

        public void InitFriendApplyMsgList(ISFSArray msgArr)
        {
            friendApplyMsgList = new List<FriendApplyMsgModel>();
            for (int i = 0; i < msgArr.Size(); i++)
            {
                friendApplyMsgList.Add(new FriendApplyMsgModel(msgArr.GetSFSObject(i)));
            }
        }

        public bool CheckFriendListIsNull()
        {
            return playerFriendDic == null;
        }

        public bool FriendApplyMsgListIsNull()
        {
            return friendApplyMsgList == null;
        }

        /// <summary>
        /// 好友列表(未收到时以空表作答)
        /// </summary>
        public void GetplayerFriendDic()
        {
            if (playerFriendDic == null)
            {
                playerFriendDic = new Dictionary<PlayerFriendTypeEnum, Dictionary<int, PlayerFriendInfoModel>>();
            }
            ProcessHandler(ServerReturnFriendList, true);
        }

        public List<PlayerFriendInfoModel> GetplayerFriendDic(PlayerFriendTypeEnum friendType)
        {
            if (playerFriendDic == null || !playerFriendDic.ContainsKey(friendType))
            {
                // A missing table or type gives an empty list rather than null. Found friends come
                // back in a new list.
                return new List<PlayerFriendInfoModel>();
            }
            return new List<PlayerFriendInfoModel>(playerFriendDic[friendType].Values);
        }

        public PlayerFriendInfoModel GetPlayerFriendInfoByFriendId(int friendId)
        {
            return GetPlayerFriendInfoByFriendId(PlayerFriendTypeEnum.GameFriend, friendId);
        }

        public PlayerFriendInfoModel GetPlayerFriendInfoByFriendId(PlayerFriendTypeEnum friendType, int friendId)
        {
            // Null when the table, the type or the id is missing.
            if (playerFriendDic == null || !playerFriendDic.ContainsKey(friendType) || !playerFriendDic[friendType].ContainsKey(friendId))
            {
                return null;
            }
            return playerFriendDic[friendType][friendId];
        }

        public PlayerWeaponModel GetPlayerFriendEmployeeUseWeapon(PlayerFriendTypeEnum friendType, int friendId, long playerEmployeeId)
        {
            PlayerFriendInfoModel friend = GetPlayerFriendInfoByFriendId(friendType, friendId);
            if (friend == null)
            {
                return null;
            }
            foreach (PlayerWeaponModel weapon in friend.FriendWeaponList)
            {
                // Only a weapon held by an employee whose id matches is returned. The first match
                // wins, and null means none.
                if (weapon.UserType == RoleTypeEnum.Employee && weapon.UserId == playerEmployeeId)
                {
                    return weapon;
                }
            }
            return null;
        }

        public void RemoveFriendInDic(int friendId)
        {
            if (playerFriendDic == null)
            {
                return;
            }
            // The id is removed from every friend type. Ids that are not present are ignored.
            foreach (Dictionary<int, PlayerFriendInfoModel> friends in playerFriendDic.Values)
            {
                friends.Remove(friendId);
            }
        }

        /// <summary>
        /// 好友申请消息(未收到时以空表作答)
        /// </summary>
        public List<FriendApplyMsgModel> GetFriendApplyMsgList()
        {
            // The first call while the list is null creates it empty and fires
            // ServerReturnMakeFriendMsgList once. Later calls find it non-null and just return it.
            // The list itself is returned, not a copy, so callers see later additions and
            // removals.
            if (friendApplyMsgList == null)
            {
                friendApplyMsgList = new List<FriendApplyMsgModel>();
                ProcessHandler(ServerReturnMakeFriendMsgList, true);
            }
            return friendApplyMsgList;
        }

        public ResultActionModel SendMakeGameFriendApply(int friendId)
        {
            ResultActionModel result = new ResultActionModel();
            NetSupplement.UnregisterHandler("SendMakeGameFriendApplyServerResponse", HandleSendMakeGameFriendApply);
            NetSupplement.RegisterHandler("SendMakeGameFriendApplyServerResponse", HandleSendMakeGameFriendApply);
            NetMessageHandle.Instance.RequestMakeGameFriendApply(friendId);
            // IsSuccess only means the request was sent. The real outcome comes later as a
            // ResultActionModel under SendMakeGameFriendApplyResponse.
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Agree and ignore share one reply key and handler. The handler does not tell them apart
        /// and only adds a friend when the reply carries "fris".
        /// </summary>
        public ResultActionModel AgreeFriendApplyMsg(int senderId)
        {
            processSenderId = senderId;
            NetSupplement.UnregisterHandler("ProcessMakeFriendMsg", HandleProcessMakeFriendMsg);
            NetSupplement.RegisterHandler("ProcessMakeFriendMsg", HandleProcessMakeFriendMsg);
            NetMessageHandle.Instance.RequestMakeFriendApplyOk(senderId);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        public ResultActionModel IgnoreFriendApplyMsg(int senderId)
        {
            processSenderId = senderId;
            NetSupplement.UnregisterHandler("ProcessMakeFriendMsg", HandleProcessMakeFriendMsg);
            NetSupplement.RegisterHandler("ProcessMakeFriendMsg", HandleProcessMakeFriendMsg);
            NetMessageHandle.Instance.RequestMakeFriendApplyIgnore(senderId);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        public ResultActionModel DeleteFriend(PlayerFriendTypeEnum friendType, int friendId)
        {
            deleteFriendId = friendId;
            NetSupplement.UnregisterHandler("DeleteFriend", HandleDeleteFriend);
            NetSupplement.RegisterHandler("DeleteFriend", HandleDeleteFriend);
            // The local table is left as it is until HandleDeleteFriend sees success.
            NetMessageHandle.Instance.RequestePlayerDeleteFriend(friendId);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        public ResultActionModel PresentBatteryToFriend(PlayerFriendTypeEnum friendType, int friendId)
        {
            NetSupplement.UnregisterHandler("PresentBattery", HandlePresentBattery);
            NetSupplement.RegisterHandler("PresentBattery", HandlePresentBattery);
            NetMessageHandle.Instance.RequestePresentBatteryToFriend(friendId);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// The result is not returned. It arrives in HandleOnlineFriendList and is read through
        /// PlayerOnlineFriendList.
        /// </summary>
        public void GetOnLineFriendList(int roomType)
        {
            NetSupplement.UnregisterHandler("ServerReturnOnlineFriendList", HandleOnlineFriendList);
            NetSupplement.RegisterHandler("ServerReturnOnlineFriendList", HandleOnlineFriendList);
            NetMessageHandle.Instance.RequestGetOnLineFriendList(roomType);
        }

        /// <summary>
        /// Both levels of the table are created on demand. Keying by FriendPlayerId means a friend
        /// who is added again replaces the earlier entry.
        /// </summary>
        private void AddFriend(PlayerFriendTypeEnum friendType, PlayerFriendInfoModel friend)
        {
            if (playerFriendDic == null)
            {
                playerFriendDic = new Dictionary<PlayerFriendTypeEnum, Dictionary<int, PlayerFriendInfoModel>>();
            }
            if (!playerFriendDic.ContainsKey(friendType))
            {
                playerFriendDic[friendType] = new Dictionary<int, PlayerFriendInfoModel>();
            }
            playerFriendDic[friendType][friend.FriendBaseInfo.FriendPlayerId] = friend;
        }

        private void RemoveApplyMsg(int senderId)
        {
            if (friendApplyMsgList != null)
            {
                // Every message from that sender is removed, not just the first.
                friendApplyMsgList.RemoveAll((msg) => msg.SenderId == senderId);
            }
        }

        private void HandleNewFriendInfo(object parameter)
        {
            PlayerFriendInfoModel friend = new PlayerFriendInfoModel(parameter as ISFSObject);
            AddFriend(PlayerFriendTypeEnum.GameFriend, friend);
            // The new friend's player id is used as the sender id, so any pending application from
            // that player is cleared.
            RemoveApplyMsg(friend.FriendBaseInfo.FriendPlayerId);
            ProcessHandler(ServerReturnFriendList, true);
        }

        private void HandleNewMakeFriendMsg(object parameter)
        {
            if (friendApplyMsgList == null)
            {
                friendApplyMsgList = new List<FriendApplyMsgModel>();
            }
            FriendApplyMsgModel msg = new FriendApplyMsgModel(parameter as ISFSObject);
            // An older application from the same sender is removed before the new one is appended.
            // This keeps one message per sender, with the newest at the end.
            RemoveApplyMsg(msg.SenderId);
            friendApplyMsgList.Add(msg);
            ProcessHandler(NewMakeFriendApplyMsgArrive, true);
        }

        private void HandleFriendDeleteSelfMsg(object parameter)
        {
            // The id of the player who removed this friendship is read from "fId".
            RemoveFriendInDic((parameter as ISFSObject).GetInt("fId"));
            ProcessHandler(FriendDeleteMsgResponse, true);
        }

        private void HandleSendMakeGameFriendApply(object parameter)
        {
            NetSupplement.UnregisterHandler("SendMakeGameFriendApplyServerResponse", HandleSendMakeGameFriendApply);
            ISFSObject response = parameter as ISFSObject;
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = response.GetBool("success");
            if (!result.IsSuccess)
            {
                // An error code is read only on failure, so a successful reply need not carry
                // "errCode".
                result.ErrorCode = response.GetInt("errCode");
            }
            ProcessHandler(SendMakeGameFriendApplyResponse, result);
        }

        private void HandleProcessMakeFriendMsg(object parameter)
        {
            NetSupplement.UnregisterHandler("ProcessMakeFriendMsg", HandleProcessMakeFriendMsg);
            ISFSObject response = parameter as ISFSObject;
            bool success = response.GetBool("success");
            if (success)
            {
                // Only on success is the pending sender's message dropped. The friend is added
                // only when the reply includes "fris".
                RemoveApplyMsg(processSenderId);
                if (response.ContainsKey("fris"))
                {
                    AddFriend(PlayerFriendTypeEnum.GameFriend, new PlayerFriendInfoModel(response.GetSFSObject("fris")));
                }
            }
            ProcessHandler(ProcessMakeFriendMsgResponse, success);
        }

        private void HandleDeleteFriend(object parameter)
        {
            NetSupplement.UnregisterHandler("DeleteFriend", HandleDeleteFriend);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
                // The friend is removed locally only after the server confirms. On failure the
                // table is unchanged and only the false result is reported.
                RemoveFriendInDic(deleteFriendId);
            }
            ProcessHandler(DeleteFriendResponse, success);
        }

        private void HandlePresentBattery(object parameter)
        {
            NetSupplement.UnregisterHandler("PresentBattery", HandlePresentBattery);
            ISFSObject response = parameter as ISFSObject;
            bool success = response.GetBool("success");
            if (success)
            {
                // The present record is updated from "re" only on success.
                PresentFriendBatteryRecordBll.SetRecord(response.GetSFSObject("re"));
            }
            ProcessHandler(PresentBatteryToFriendResponse, success);
        }

        private void HandleOnlineFriendList(object parameter)
        {
            NetSupplement.UnregisterHandler("ServerReturnOnlineFriendList", HandleOnlineFriendList);
            ISFSArray friendArr = (parameter as ISFSObject).GetSFSArray("fris");
            // A fresh list replaces the old one, so friends missing from this reply no longer
            // appear.
            PlayerOnlineFriendList = new List<PlayerFriendInfoModel>();
            for (int i = 0; i < friendArr.Size(); i++)
            {
                PlayerOnlineFriendList.Add(new PlayerFriendInfoModel(friendArr.GetSFSObject(i)));
            }
            ProcessHandler(ServerReturnOnlineFriendList, true);
        }
    }
}
