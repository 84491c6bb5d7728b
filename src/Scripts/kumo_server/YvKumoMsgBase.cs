/*
 * Turns a numeric command id from the IM library into a message object. GetMsg switches on the id
 * and constructs the matching YunvaMsgBase subclass, handing it the raw parser; an id with no case
 * yields null. The subclass constructors do the parsing, and ImUploadLocationResp, for one, also
 * queues itself on YunVaImInterface.eventQueue, so building the object is what delivers the event.
 */
using YunvaIM;
using UnityEngine;

public class YunvaMsgBase
{
    /// <summary>
    /// Subclass constructors such as ImUploadLocationResp's call no base constructor explicitly, so
    /// they rely on this parameterless one being accessible.
    /// </summary>
    public YunvaMsgBase()
    {

    }

    /// <summary>
    /// Parser arrives as object; ImUploadLocationResp unboxes it with (uint)Parser, which throws
    /// InvalidCastException if anything other than a boxed uint is passed.
    /// </summary>
    public static YunvaMsgBase GetMsg(uint CmdId, object Parser)
    {
        switch ( CmdId )
        {
            case 69635:
                return new ImThirdLoginResp(Parser);
            case 73729:
                return new ImFriendAddResp(Parser);
            case 73730:
                return new ImFriendAddNotify(Parser);
            case 73732:
                return new ImFriendAcceptResp(Parser);
            case 73734:
                return new ImFriendDelResp(Parser);
            // Two ids build the same class, ImFriendSearchResp; the second argument tells it which
            // protocol, recommend or search, it answers.
            case 73737:
                return new ImFriendSearchResp(Parser,ProtocolEnum.IM_FRIEND_RECOMMAND_RESP);
            case 73753:
                return new ImFriendSearchResp(Parser, ProtocolEnum.IM_FRIEND_SEARCH_RESP);
            case 73745:
                return new ImFriendOperResp(Parser);
            case 73761:
                return new ImUserGetInfoResp(Parser);
            case 86018:
                return new ImCloudMsgNotify(Parser);
            case 73735:
                return new ImFriendDelNotify(Parser);
            case 73746:
                return new ImFriendListNotify(Parser);
            case 73747:
                return new ImFriendBlackListNotify(Parser);
            case 81923:
                return new ImChatFriendNotify(Parser);
            case 86020:
                return new ImCloudMsgLimitResp(Parser);
            case 86021:
                return new ImCloudmsgLimitNotify(Parser);

            case 81924:
                return new ImChatFriendResp(Parser);
            case 90116:
                return new ImChannelMessageNotify(Parser);
            case 90113:
                return new ImChannelGetInfoResp(Parser);
            case 90128:
                return new ImChannelSendMsgResp(Parser);
            case 90118:
                return new ImChannelHistoryMsgResp(Parser);
            case 102402:
                return new ImRecordStopResp(Parser);
            case 102409:
                return new ImSpeechStopResp(Parser);
            case 102404:
                return new ImRecordFinishPlayResp(Parser);
            case 69654:
                return new ImNetStateNotify(Parser);
            case 102421:
                return new ImRecordVolumeNotify(Parser);
            case 69651:
                return new ImReconnectionNotify(Parser);
            case 102417:
                return new ImUploadFileResp(Parser);
            case 102419:
                return new ImDownLoadFileResp(Parser);
            case 73748:
                return new ImFriendNearListNotify(Parser);
            case 102422:
                return new ImPlayPercentNotify(Parser);
            case 69653:
                return new ImGetThirdBindInfoResp(Parser);
            case 73767:
                return new ImRemoveContactesResp(Parser);
            case 90130:
                return new ImChannelMotifyResp(Parser);
            case 90131:
                return new ImChannelPushMsgNotify(Parser);

            // The location ids sit in the 98305 to 98323 block; 98323 is listed before 98313 and
            // 98321, but case order has no effect on which one matches.
            case 98305:
                return new ImUploadLocationResp(Parser);
            case 98307:
                return new ImGetLocationResp(Parser);
            case 98309:
                return new  ImSearchAroundResp(Parser);
            case 98311:
                return new ImShareLocationResp(Parser);
            case 98323:
                return new ImLBSSetLocatingTypeResp(Parser);
            case 98313:
                return new ImLBSGetSpportLangResp(Parser);
            case 98321:
                return new ImLBSSetLocalLangResp(Parser);

            case 90133:
                return new ImChannelGetParamResp(Parser);
            case 90120:
                return new ImChannelLoginResp(Parser);
           
            // Null is the result for any unhandled id, so callers must check before using the
            // message.
            default:
                return null;
         }    
    }
}
