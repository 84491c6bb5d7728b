/*
 * Thin query layer over PlayerFriendInfoBll for friend lists, one friend's characters and friend
 * requests, plus selection ids shared through the singleton. Integer friend types are cast
 * straight to PlayerFriendTypeEnum.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;
//好友系统:处理好友系统中数据
public class FriendSystem : Singleton<FriendSystem> {
    public int SelectFriendID { get; set; }
    public int SelectFriendEmployeeSize { get; set; }
    public int DelectFriendID { get; set; }
    //获得全部可邀请好友信息
    public List<PlayerFriendInfoModel> GetAllFriendData(int FriendType)
    {
        List<PlayerFriendInfoModel> AllFriendDate = Singleton<PlayerFriendInfoBll>.Instance.GetplayerFriendDic((PlayerFriendTypeEnum)FriendType);
        return AllFriendDate;
    }
    public PlayerFriendInfoModel GetGameFriendDate(int Type,int Num)
    {
        List<PlayerFriendInfoModel> AllFriendDate = new List<PlayerFriendInfoModel>();
        // Only types 1 to 3 are accepted; others return null. Num is an index into that list and
        // is not range-checked, so it must be below GetFriendNum(Type).
        if (Type <= 0 || Type >= 4)
        {
            return null;
        }
        else
        {
            AllFriendDate = GetAllFriendData(Type);
        }
       return AllFriendDate[Num];
    }
    public int GetFriendNum(int Type)
    {
        // A null list counts as zero friends; otherwise the list is fetched again to read its
        // count.
        if (GetAllFriendData(Type)==null)
        {
            return 0;
        }
        else
        {
            List<PlayerFriendInfoModel> AllFriendDate = new List<PlayerFriendInfoModel>();
            AllFriendDate = GetAllFriendData(Type);
            return AllFriendDate.Count;
        }
    }
    //根据好友信息模型获得好友角色信息
    public Dictionary<long, PlayerEmployeeModel> GetFriendEmployee(int FriendType,int ID)
    {
        // Dereferences the lookup result directly, so the ID must name an existing friend of that
        // type.
        Dictionary<long, PlayerEmployeeModel> EmployeeData = SetIDGetFriend(FriendType,ID).FriendEmployeeDic;
        return EmployeeData;
    }
    //通过ID设置好友
    public PlayerFriendInfoModel SetIDGetFriend(int FriendType,int ID)
    {
        PlayerFriendInfoModel playerFriendInfoModel = Singleton<PlayerFriendInfoBll>.Instance.GetPlayerFriendInfoByFriendId((PlayerFriendTypeEnum)FriendType, ID);
        return playerFriendInfoModel;
    }
    //获得全部好友申请数据
    public List<FriendApplyMsgModel> GetAllApplyMsg()
    {
        return Singleton<PlayerFriendInfoBll>.Instance.GetFriendApplyMsgList();
    }
    public FriendApplyMsgModel GetApplyMsg(int Num)
    {
        // Num indexes the request list without a check.
        return GetAllApplyMsg()[Num];
    }
}
