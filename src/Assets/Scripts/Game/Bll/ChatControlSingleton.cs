/*
 * Connects the player to the YunVa IM service and turns incoming or cached chat messages into rows
 * on the chat panel held in charControlInstance. InitYunVA initializes the SDK once, then logs in
 * with a JSON uid payload and joins three channel groups: world, team, and a legion group suffixed
 * with the player's legion ID. AddListener routes SDK friend and channel notifications to
 * OnP2PMessageNotify and OnChannelMessageNotify, which dispatch by wildcard to per-channel
 * handlers. Each handler adds one row to its channel list and one to the combined list. GetHistory
 * replays ChatMessageData.MessageList through the same handlers, so charControlInstance must be
 * assigned before it or any notification runs.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using YunvaIM;
using ProtocolEnum = YunvaIM.ProtocolEnum;

/// <summary>
/// Singleton holding the IM session flag and the chat panel reference; every display path below
/// dereferences charControlInstance once its type check passes.
/// </summary>
public class ChatControlSingleton : Singleton<ChatControlSingleton>
{
    private const uint YunvaAppId = 0u;

    /// <summary>
    /// Rows are created through this panel's worldScript, teamScript, legionScript, someScript and
    /// allScript, but stored in the lists on ChatControl.Instance.
    /// </summary>
    public ChatControl charControlInstance;
    /// <summary>
    /// Guards InitYunVA so SDK init and login run only once per session; ExitYunvaIm resets it so a
    /// later call starts a new session.
    /// </summary>
    private bool isInit;
    private float tempTime = 10f;
    private static Action<ImThirdLoginResp> td;

    /// <summary>
    /// Starts uninitialized so the first InitYunVA call performs the SDK setup.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        isInit = false;
    }

    public void InitYunVA()
    {
        if (isInit)
        {
            return;
        }
        // Only a zero return counts as success; any other result leaves isInit false, so the next
        // InitYunVA call tries again.
        var result = YunVaImSDK.instance.YunVa_Init(0, YunvaAppId, Application.persistentDataPath, false);
        if (result == 0)
        {
            isInit = true;
            // Login and the user-info commit happen only after a successful init, in that order.
            LogionYuVm();
            ChannelSDK.Instance.CommitUserInfo();
        }

    }

    /// <summary>
    /// Logs in under the current server's ID, sending the player's nickname and ID as a JSON string
    /// and subscribing to the three channel groups.
    /// </summary>
    public void LogionYuVm()
    {
        string playerName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        int playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
        string localServerId = DataControlCenter.Instance.ServerList.CurrentServer.ServerId.ToString();
        // Doubled braces are literal braces in string.Format; for example nickname Ann and ID 42
        // give {"nickname":"Ann","uid":"42"}.
        string uidData = string.Format("{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}", playerName, playerId);

        // These group strings must match the wildcards tested in SendMessageByOneself and
        // OnChannelMessageNotify; the legion group is plain concatenation, so LegionID 7 gives
        // "0x0037".
        string[] group = new string[3];
        group[0] = "0x001";
        group[1] = "0x002";
        group[2] = "0x003"+PlayerData.Instance.BaseData.LegionID;
        // The login callback ignores its result.
        YunVaImSDK.instance.YunVaOnLogin(uidData, localServerId, group, 0, data =>
        {
        });
    }

    /// <summary>
    /// Passes every cached message to all three handlers; each checks the runtime type and returns
    /// on a mismatch, so only the handler matching the message's type displays it, with the usual
    /// legion and room filtering.
    /// </summary>
    public void GetHistory()
    {
        for (int i = 0; i < ChatMessageData.MessageList.Count; i++)
        {
            OnChannelMessageNotify(ChatMessageData.MessageList[i]);
            OnP2PMessageNotify(ChatMessageData.MessageList[i]);
            SendMessageByOneself(ChatMessageData.MessageList[i]);
        }
    }


    /// <summary>
    /// Displays a locally stored MessageModel: the wildcard selects the channel list, and a row is
    /// added to the combined list even when no wildcard matches.
    /// </summary>
    public void SendMessageByOneself(object data)
    {
        if (!(data is ChatMessageData.MessageModel))
            return;
        var messageModel = ((ChatMessageData.MessageModel) data);
        int playerId = messageModel.playerId;
        int playerVipLv = messageModel.vipLv;
        string playerName = messageModel.nickName;
        int playerLv = messageModel.playerLv;
        string textMsg = messageModel.textMsg;
        ChannelIndex channel = messageModel.channel;
        // The row's look comes from messageModel.channel; the wildcard decides only which list
        // gets the extra row.
        string channelString = messageModel.wildcard;
        if (channelString == "0x001")
        {
            GameObject tempObj = charControlInstance.worldScript.CreateOneItem();
            ChatSimpleControl tempControl = tempObj.GetComponent<ChatSimpleControl>();
            tempControl.InitModel(playerId, channel, playerVipLv, playerName, playerLv, textMsg,
                charControlInstance.ShowPersonFunPage);
            ChatControl.Instance.worldItemList.Add(tempObj);
        }
        if (channelString == "0x002")
        {
            GameObject tempObj = charControlInstance.teamScript.CreateOneItem();
            ChatSimpleControl tempControl = tempObj.GetComponent<ChatSimpleControl>();
            tempControl.InitModel(playerId, channel, playerVipLv, playerName, playerLv, textMsg,
                charControlInstance.ShowPersonFunPage);
            ChatControl.Instance.teamItemList.Add(tempObj);
        }
        // The legion wildcard is rebuilt from the current LegionID, so a message stored under
        // another legion ID matches no channel list.
        string legionString = "0x003" + PlayerData.Instance.BaseData.LegionID;
        if (channelString == legionString)
        {
            GameObject tempObj = charControlInstance.legionScript.CreateOneItem();
            ChatSimpleControl tempControl = tempObj.GetComponent<ChatSimpleControl>();
            tempControl.InitModel(playerId, channel, playerVipLv, playerName, playerLv, textMsg,
                charControlInstance.ShowPersonFunPage);
            ChatControl.Instance.legionItemList.Add(tempObj);
        }

        if (channelString == "p2p")
        {
            GameObject tempObj = charControlInstance.someScript.CreateOneItem();
            ChatSimpleControl tempControl = tempObj.GetComponent<ChatSimpleControl>();
            tempControl.InitModel(playerId, channel, playerVipLv, playerName, playerLv, textMsg,
                charControlInstance.ShowPersonFunPage);
            ChatControl.Instance.someItemList.Add(tempObj);
        }

        //右侧全部
        GameObject tempAllObj = charControlInstance.allScript.CreateOneItem();
        ChatSimpleControl tempAllControl = tempAllObj.GetComponent<ChatSimpleControl>();
        tempAllControl.InitModel(playerId, channel, playerVipLv, playerName, playerLv, textMsg,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.allItemList.Add(tempAllObj);
    }

    #region 接口函数
    /// <summary>
    /// Subscribes both notify handlers and initializes ChatMessageData; RemoveListener passes the
    /// same method groups, which compare equal as delegates, so it unsubscribes them.
    /// </summary>
    public void AddListener()
    {
        EventListenerManager.AddListener(ProtocolEnum.IM_CHAT_FRIEND_NOTIFY, OnP2PMessageNotify);
        EventListenerManager.AddListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, OnChannelMessageNotify);
        ChatMessageData.Init();
    }

    public void RemoveListener()
    {
        EventListenerManager.RemoveListener(ProtocolEnum.IM_CHAT_FRIEND_NOTIFY, OnP2PMessageNotify);
        EventListenerManager.RemoveListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, OnChannelMessageNotify);
    }


    /// <summary>
    /// Shows a legion message as a row in the legion list and in the combined list, then forwards
    /// the same values to UpdateOtherPageChat.
    /// </summary>
    public void OnLegionMessageNotify(ImChannelMessageNotify channelNotify)
    {
        //接受消息
        string nickName = channelNotify.nickname;
        string messageBody = channelNotify.messageBody;
        int messageType = (int)channelNotify.messageType;
        int userId = (int)channelNotify.userId;
        // ext1 must start with "playerId;vipLv;playerLv", e.g. "42;3;60" gives ID 42, VIP 3, level
        // 60; fewer fields throw IndexOutOfRangeException and non-numeric fields throw
        // FormatException before any row is created.
        string[] currentStrs = channelNotify.ext1.Split(';');
        int playerId = int.Parse(currentStrs[0]);
        int playerVipLv = int.Parse(currentStrs[1]);
        int playerLv = int.Parse(currentStrs[2]);

        GameObject tempLeObj = charControlInstance.legionScript.CreateOneItem();
        ChatSimpleControl tempLeControl = tempLeObj.GetComponent<ChatSimpleControl>();
        tempLeControl.InitModel(playerId, ChannelIndex.Legion, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.legionItemList.Add(tempLeObj);
        
        //右侧全部
        GameObject tempAllObj = charControlInstance.allScript.CreateOneItem();
        ChatSimpleControl tempAllControl = tempAllObj.GetComponent<ChatSimpleControl>();
        tempAllControl.InitModel(playerId, ChannelIndex.Legion, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.allItemList.Add(tempAllObj);
        charControlInstance.UpdateOtherPageChat(playerId,ChannelIndex.Legion, playerVipLv, nickName, playerLv, messageBody,charControlInstance.ShowPersonFunPage);
    }

    /// <summary>
    /// Same flow as the legion handler but for the team list; the room ID in ext1's fourth field
    /// has already been checked by OnChannelMessageNotify.
    /// </summary>
    public void OnTeamMessageNotify(ImChannelMessageNotify channelNotify)
    {
        //接受消息
        string nickName = channelNotify.nickname;
        string messageBody = channelNotify.messageBody;
        int messageType = (int) channelNotify.messageType;
        int userId = (int) channelNotify.userId;
        string[] currentStrs = channelNotify.ext1.Split(';');
        int playerId = int.Parse(currentStrs[0]);
        int playerVipLv = int.Parse(currentStrs[1]);
        int playerLv = int.Parse(currentStrs[2]);

        GameObject tempTeObj = charControlInstance.teamScript.CreateOneItem();
        ChatSimpleControl tempTeControl = tempTeObj.GetComponent<ChatSimpleControl>();
        tempTeControl.InitModel(playerId, ChannelIndex.Team, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.teamItemList.Add(tempTeObj);
        
        //右侧全部
        GameObject tempAllObj = charControlInstance.allScript.CreateOneItem();
        ChatSimpleControl tempAllControl = tempAllObj.GetComponent<ChatSimpleControl>();
        tempAllControl.InitModel(playerId, ChannelIndex.Team, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.allItemList.Add(tempAllObj);
        charControlInstance.UpdateOtherPageChat(playerId,ChannelIndex.Team, playerVipLv, nickName, playerLv, messageBody,charControlInstance.ShowPersonFunPage);
    }

    /// <summary>
    /// Same flow as the legion handler but for the world list, with no extra filtering.
    /// </summary>
    public void OnWorldMessageNotify(ImChannelMessageNotify channelNotify)
    {
        //接受消息
        string nickName = channelNotify.nickname;
        string messageBody = channelNotify.messageBody;
        int messageType = (int)channelNotify.messageType;
        int userId = (int)channelNotify.userId;
        string[] currentStrs = channelNotify.ext1.Split(';');
        int playerId = int.Parse(currentStrs[0]);
        int playerVipLv = int.Parse(currentStrs[1]);
        int playerLv = int.Parse(currentStrs[2]);

        GameObject tempWoObj = charControlInstance.worldScript.CreateOneItem();
        ChatSimpleControl tempWoControl = tempWoObj.GetComponent<ChatSimpleControl>();
        tempWoControl.InitModel(playerId, ChannelIndex.World, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.worldItemList.Add(tempWoObj);
        
        //右侧全部
        GameObject tempAllObj = charControlInstance.allScript.CreateOneItem();
        ChatSimpleControl tempAllControl = tempAllObj.GetComponent<ChatSimpleControl>();
        tempAllControl.InitModel(playerId, ChannelIndex.World, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.allItemList.Add(tempAllObj);
        charControlInstance.UpdateOtherPageChat(playerId,ChannelIndex.World, playerVipLv, nickName, playerLv, messageBody,charControlInstance.ShowPersonFunPage);
    }

    /// <summary>
    /// Routes a channel notification by wildcard; legion is tested first and every branch returns,
    /// so at most one handler runs, and unmatched wildcards are dropped.
    /// </summary>
    public void OnChannelMessageNotify(object data)
    {
        if (!(data is ImChannelMessageNotify))
            return;
        ImChannelMessageNotify channelNotify = data as ImChannelMessageNotify;
        string channelString = channelNotify.wildcard;
        // ext1 is split before routing, so every channel notification needs an ext1 value.
        string[] ext1 = channelNotify.ext1.Split(';');
        if (channelString == "0x003" + PlayerData.Instance.BaseData.LegionID)
        {
            OnLegionMessageNotify(channelNotify);
            return;
        }

        if (channelString == "0x002")
        {
            // Team messages carry a room ID as the fourth ext1 field, e.g. "42;3;60;105" gives
            // 105; they are shown only when it equals RoomManager.Instance.RoomId, otherwise
            // dropped.
            int roomID = int.Parse(ext1[3]);
            if (roomID == RoomManager.Instance.RoomId)
            {
                OnTeamMessageNotify(channelNotify);    
            }
            return;
        }

        if (channelString == "0x001")
        {
            OnWorldMessageNotify(channelNotify);
        }
    }

    /// <summary>
    /// Shows a private message from another player as a FromSomeOne row in the private and combined
    /// lists, unless the sender is blacklisted.
    /// </summary>
    public void OnP2PMessageNotify(object data)
    {
        if (!(data is ImChatFriendNotify))
            return;
        ImChatFriendNotify t = (ImChatFriendNotify) data;
        P2PChatMsg p2PChatMsg = t.chatMsg;
        string nickName = p2PChatMsg.name;
        int userId = p2PChatMsg.userID;
        string messageBody = p2PChatMsg.data;
        // ext1 is parsed before the blacklist check, so a malformed ext1 throws even when the
        // sender is blocked.
        string[] currentStrs = p2PChatMsg.ext1.Split(';');
        int playerId = int.Parse(currentStrs[0]);
        int playerVipLv = int.Parse(currentStrs[1]);
        int playerLv = int.Parse(currentStrs[2]);
        // The blacklist is matched against the IM userID, not the playerId parsed from ext1.
        if (CheckIsBlackId(userId))
            return;
        GameObject tempFromObj = charControlInstance.someScript.CreateOneItem();
        ChatSimpleControl tempFromControl = tempFromObj.GetComponent<ChatSimpleControl>();
        tempFromControl.InitModel(playerId, ChannelIndex.FromSomeOne, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.someItemList.Add(tempFromObj);
        
        //右侧全部
        GameObject tempAllObj = charControlInstance.allScript.CreateOneItem();
        ChatSimpleControl tempAllControl = tempAllObj.GetComponent<ChatSimpleControl>();
        tempAllControl.InitModel(playerId, ChannelIndex.FromSomeOne, playerVipLv, nickName, playerLv, messageBody,
            charControlInstance.ShowPersonFunPage);
        ChatControl.Instance.allItemList.Add(tempAllObj);
        charControlInstance.UpdateOtherPageChat(playerId,ChannelIndex.FromSomeOne, playerVipLv, nickName, playerLv, messageBody,charControlInstance.ShowPersonFunPage);
    }

    /// <summary>
    /// Linear scan that returns true at the first BlackId equal to id; an empty blacklist gives
    /// false.
    /// </summary>
    private bool CheckIsBlackId(int id)
    {
        List<BlackPlayerModel> tempBlackList = BlackListBll.Instance.GetBlackList();
        foreach (var model in tempBlackList)
        {
            if (model.BlackId == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears isInit before logging out so the next InitYunVA call runs init and login again.
    /// </summary>
    public void ExitYunvaIm()
    {
        isInit = false;
        YunVaImSDK.instance.YunVaLogOut();
    }

    #endregion
}
