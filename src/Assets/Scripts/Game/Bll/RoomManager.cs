// The team room the player is in (PVP with friends or GVE): its members and invites, from the room replies; pages listen to its events
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

/// <summary>
/// Tracks the one team room the local player belongs to. Each request method sends a message
/// through NetMessageHandle and keeps whatever the reply will need; the handlers registered in
/// Initialize read the matching reply, update the room id, type, role and seat-keyed member list,
/// then pass a result to ProcessHandler under the message's name for pages to react to. The
/// collections are created only in Initialize, together with that registration. Leaving a room sets
/// RoomId back to 0 and empties the members.
/// </summary>
public class RoomManager : Singleton<RoomManager>
{
    /// <summary>
    /// 处理邀请: 同意
    /// </summary>
    private const int InviteAgree = 1;

    /// <summary>
    /// These three are saved by the request methods and read by the matching reply handlers, which
    /// take them from here rather than from the reply: the room type asked for, the answer given to
    /// an invite, and the player to kick. A second request sent before the first reply arrives
    /// overwrites them.
    /// </summary>
    private RoomEnumType requestRoomType;
    private int processInviteResult;
    private int kickOutPlayerId;

    /// <summary>
    /// 0 when no room is held, since LeaveRoom sets it back to 0.
    /// </summary>
    public int RoomId { get; private set; }

    public RoomEnumType RoomType { get; private set; }

    /// <summary>
    /// Captain after creating a room, Member after joining one by accepting an invite; it is sent
    /// with the start and exit requests.
    /// </summary>
    public MemberEnumType MemberType { get; private set; }

    public DateTime RoomCreateTime { get; private set; }

    /// <summary>
    /// Members keyed by fight seat. The creator sits alone in seat 1 until a member list arrives,
    /// and each list from the server replaces the whole dictionary.
    /// </summary>
    public Dictionary<int, MemberModel> MemberDic { get; private set; }

    /// <summary>
    /// Received invites in arrival order; an invite is removed only when the reply to this player's
    /// answer succeeds.
    /// </summary>
    public List<RoomInviteModel> InvitePVPList { get; private set; }

    public string RefuseInviteName { get; private set; }

    /// <summary>
    /// Whether the last successfully processed invite was accepted.
    /// </summary>
    public bool IsAgree { get; private set; }

    /// <summary>
    /// 正在回复的邀请在InvitePVPList中的位置
    /// </summary>
    public int InviteResponse { get; set; }

    protected override void Initialize()
    {
        MemberDic = new Dictionary<int, MemberModel>();
        InvitePVPList = new List<RoomInviteModel>();
        NetSupplement.RegisterHandler("CreatePVPRoom", HandleCreatePVPRoom);
        NetSupplement.RegisterHandler("InviteFriendToPVP", HandleInviteFriendToPVP);
        NetSupplement.RegisterHandler("RefuseInvite", HandleRefuseInvite);
        NetSupplement.RegisterHandler("ProcessFriendInvite", HandleProcessFriendInvite);
        NetSupplement.RegisterHandler("GetNewMemberJoin", HandleGetNewMemberJoin);
        NetSupplement.RegisterHandler("PVPGameStart", HandlePVPGameStart);
        NetSupplement.RegisterHandler("ReadyStatuschange", HandleReadyStatuschange);
        NetSupplement.RegisterHandler("PVPExitRoom", HandlePVPExitRoom);
        NetSupplement.RegisterHandler("OtherExitRomm", HandleOtherExitRoom);
        NetSupplement.RegisterHandler("KickOutRoom", HandleKickOutRoom);
        NetSupplement.RegisterHandler("GetFriendPVPInviteResponce", HandleGetFriendPVPInvite);
    }

    /// <summary>
    /// Only sends the request, so the returned success says nothing about the server's answer,
    /// which arrives in HandleCreatePVPRoom; the room type is kept for that handler.
    /// </summary>
    public ResultActionModel RequestCreateRoom(RoomEnumType roomType, int sectionId)
    {
        requestRoomType = roomType;
        NetMessageHandle.Instance.RequestCreatePVPRoom((int)roomType, sectionId);
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = true;
        return result;
    }

    /// <summary>
    /// Sends the current room id and type with this player's id, skin and leader fight power (cast
    /// to int); the answer comes back through HandleInviteFriendToPVP.
    /// </summary>
    public ResultActionModel RequestInviteFriendToPVP(int friendId)
    {
        PlayerGameDataInfoModel self = Singleton<PlayerData>.Instance.BaseData;
        NetMessageHandle.Instance.RequestInviteFriendToPVP(RoomId, self.PlayerId, friendId, (int)RoomType, self.SkinId,
            (int)PlayerGameDataInfoBll.GetLeaderFightPower());
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = true;
        return result;
    }

    /// <summary>
    /// result is the answer to the invite, and 1 means agree; it is kept for
    /// HandleProcessFriendInvite. InviteResponse must hold the invite's position in InvitePVPList
    /// before the reply arrives, because the handler removes the entry at that index.
    /// </summary>
    public void RequestProcessFriendInvite(int friendId, int roomId, int result)
    {
        processInviteResult = result;
        PlayerGameDataInfoModel self = Singleton<PlayerData>.Instance.BaseData;
        PlayerWeaponModel weapon = PlayerWeaponBll.GetLeaderPrimaryWeapon();
        NetMessageHandle.Instance.RequestProcessFriendInvite(self.PlayerId, self.SkinId, friendId, roomId, self.UserLevel, weapon.WeaponId,
            weapon.WeaponFirePower, PlayerGameDataInfoBll.GetLeaderFightPower(), self.NickName, result);
    }

    /// <summary>
    /// The reply is handled in HandlePVPGameStart, which raises StartPVP only when this player is
    /// the captain.
    /// </summary>
    public void RequestPVPGameStart()
    {
        NetMessageHandle.Instance.RequestPVPGameStart(Singleton<PlayerData>.Instance.BaseData.PlayerId, RoomId, (int)MemberType);
    }

    /// <summary>
    /// The room is dropped locally only when HandlePVPExitRoom gets a successful reply; the result
    /// returned here only means the request was sent.
    /// </summary>
    public ResultActionModel RequestExitRoom()
    {
        NetMessageHandle.Instance.RequestExitRoom(RoomId, (int)MemberType);
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = true;
        return result;
    }

    /// <summary>
    /// The id is kept because HandleKickOutRoom matches members against it, not against anything in
    /// the reply.
    /// </summary>
    public void RequestKickOutRoom(int playerId)
    {
        kickOutPlayerId = playerId;
        NetMessageHandle.Instance.RequestKickOutRoom(playerId);
    }

    /// <summary>
    /// errCode is read only when the reply reports failure, so ErrorCode keeps its default after a
    /// success.
    /// </summary>
    private static ResultActionModel ReadResult(ISFSObject response)
    {
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = response.GetBool("success");
        if (!result.IsSuccess)
        {
            result.ErrorCode = response.GetInt("errCode");
        }
        return result;
    }

    /// <summary>
    /// Replaces the whole member list with the reply's; each member goes under its FightSeat, so
    /// two entries with the same seat leave only the later one.
    /// </summary>
    private void ReadMembers(ISFSObject response)
    {
        MemberDic.Clear();
        ISFSArray memberArr = response.GetSFSArray("members");
        for (int i = 0; i < memberArr.Size(); i++)
        {
            MemberModel member = new MemberModel(memberArr.GetSFSObject(i));
            MemberDic[member.FightSeat] = member;
        }
    }

    /// <summary>
    /// Role and room type are left unchanged; only RoomId at 0 and an empty member list show that
    /// no room is held.
    /// </summary>
    private void LeaveRoom()
    {
        RoomId = 0;
        MemberDic.Clear();
    }

    /// <summary>
    /// On success this player becomes captain and the only member of the new room, in seat 1;
    /// listeners hear the result whether it succeeded or failed.
    /// </summary>
    private void HandleCreatePVPRoom(object parameter)
    {
        ISFSObject response = parameter as ISFSObject;
        ResultActionModel result = ReadResult(response);
        if (result.IsSuccess)
        {
            RoomId = response.GetInt("roomId");
            RoomType = requestRoomType;
            MemberType = MemberEnumType.Captain;
            RoomCreateTime = DateTime.Now;
            MemberDic.Clear();
            MemberDic[1] = new MemberModel(Singleton<PlayerData>.Instance.BaseData.PlayerId, 1);
        }
        ProcessHandler("CreatePVPRoom", result);
    }

    private void HandleInviteFriendToPVP(object parameter)
    {
        ProcessHandler("InviteFriendToPVP", ReadResult(parameter as ISFSObject));
    }

    private void HandleRefuseInvite(object parameter)
    {
        // Keeps the name sent with the refusal, so a page can read it later as well as receive it
        // with the event.
        RefuseInviteName = (parameter as ISFSObject).GetUtfString("name");
        ProcessHandler("RefuseInvite", RefuseInviteName);
    }

    private void HandleProcessFriendInvite(object parameter)
    {
        ISFSObject response = parameter as ISFSObject;
        ResultActionModel result = ReadResult(response);
        if (result.IsSuccess)
        {
            // The answered invite is found through InviteResponse and removed whether it was
            // accepted or refused.
            RoomInviteModel invite = InvitePVPList[InviteResponse];
            InvitePVPList.RemoveAt(InviteResponse);
            IsAgree = processInviteResult == InviteAgree;
            // Accepting moves this player into the inviter's room as a plain member, with the
            // member list taken from the reply.
            if (IsAgree)
            {
                RoomId = invite.RoomID;
                RoomType = (RoomEnumType)invite.PVPType;
                MemberType = MemberEnumType.Member;
                RoomCreateTime = DateTime.Now;
                ReadMembers(response);
            }
        }
        ProcessHandler("ProcessFriendInvite", result);
    }

    private void HandleGetNewMemberJoin(object parameter)
    {
        ISFSObject response = parameter as ISFSObject;
        ResultActionModel result = ReadResult(response);
        if (result.IsSuccess)
        {
            // A new member's arrival brings the full member list, which replaces the current one.
            ReadMembers(response);
        }
        ProcessHandler("GetNewMemberJoin", result);
    }

    private void HandlePVPGameStart(object parameter)
    {
        ResultActionModel result = ReadResult(parameter as ISFSObject);
        ProcessHandler("PVPGameStart", result);
        // Every member hears PVPGameStart; only the captain also gets StartPVP, raised after that
        // and only when the start succeeded.
        if (result.IsSuccess && MemberType == MemberEnumType.Captain)
        {
            ProcessHandler("StartPVP", true);
        }
    }

    private void HandleReadyStatuschange(object parameter)
    {
        ISFSObject response = parameter as ISFSObject;
        int playerId = response.GetInt("playerId");
        // The ready flag is set on each member whose PlayerID matches (1 is ready, any other value
        // is not ready); the event reports success even if no member matched.
        foreach (MemberModel member in MemberDic.Values)
        {
            if (member.PlayerID == playerId)
            {
                member.IsReady = response.GetInt("ready") == 1;
            }
        }
        ResultActionModel result = new ResultActionModel();
        result.IsSuccess = true;
        ProcessHandler("ReadyStatuschange", result);
    }

    private void HandlePVPExitRoom(object parameter)
    {
        ResultActionModel result = ReadResult(parameter as ISFSObject);
        if (result.IsSuccess)
        {
            LeaveRoom();
        }
        ProcessHandler("PVPExitRoom", result);
    }

    /// <summary>
    /// 他人退出房间: type为1时房间解散
    /// </summary>
    private void HandleOtherExitRoom(object parameter)
    {
        ISFSObject response = parameter as ISFSObject;
        int type = response.GetInt("type");
        int playerId = response.GetInt("playerId");
        // Keys are copied first because removing from a Dictionary while enumerating it throws.
        foreach (int seat in new List<int>(MemberDic.Keys))
        {
            if (MemberDic[seat].PlayerID == playerId)
            {
                MemberDic.Remove(seat);
            }
        }
        if (type == 1)
        {
            LeaveRoom();
        }
        // The leaving player is removed before the room itself is dropped; listeners receive the
        // type, not a result.
        ProcessHandler("OtherExitRomm", type);
    }

    private void HandleKickOutRoom(object parameter)
    {
        ResultActionModel result = ReadResult(parameter as ISFSObject);
        if (result.IsSuccess)
        {
            // Removes the player saved by RequestKickOutRoom, matched by PlayerID; the keys are
            // copied for the same reason as in HandleOtherExitRoom.
            foreach (int seat in new List<int>(MemberDic.Keys))
            {
                if (MemberDic[seat].PlayerID == kickOutPlayerId)
                {
                    MemberDic.Remove(seat);
                }
            }
        }
        ProcessHandler("KickOutRoom", result);
    }

    private void HandleGetFriendPVPInvite(object parameter)
    {
        // Invites are appended, so the list keeps arrival order; listeners get the raw reply
        // object.
        InvitePVPList.Add(new RoomInviteModel(parameter as ISFSObject));
        ProcessHandler("GetFriendPVPInviteResponce", parameter);
    }
}
