/*
 * Builds a friend's profile from one server object: base info, fight and fire power, an optional
 * primary weapon, a weapon list, and mercenaries keyed by playerEmployeeId. The collections are
 * created before any key checks. A reply without weapons or employees therefore leaves them empty,
 * and only FriendPrimaryWeapon can stay null.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 好友信息：基本信息、主武器与佣兵
    /// </summary>
    public class PlayerFriendInfoModel
    {
        public PlayerFriendInfoModel(ISFSObject sfsObj)
        {
            FriendBaseInfo = new FriendBaseInfoModel(sfsObj);
            // Unlike the optional keys below, fightPower and firePower are read without a
            // ContainsKey check.
            FriendFightPower = sfsObj.GetDouble("fightPower");
            FriendFirePower = sfsObj.GetDouble("firePower");
            FriendEmployeeDic = new Dictionary<long, PlayerEmployeeModel>();
            FriendWeaponList = new List<PlayerWeaponModel>();
            if (sfsObj.ContainsKey("primaryWeapon"))
            {
                FriendPrimaryWeapon = new PlayerWeaponModel(sfsObj.GetSFSObject("primaryWeapon"));
            }
            if (sfsObj.ContainsKey("weapons"))
            {
                ISFSArray weapons = sfsObj.GetSFSArray("weapons");
                for (int i = 0; i < weapons.Size(); i++)
                {
                    // Weapons are added in the order of the reply array.
                    FriendWeaponList.Add(new PlayerWeaponModel(weapons.GetSFSObject(i)));
                }
            }
            if (sfsObj.ContainsKey("employees"))
            {
                ISFSArray arr = sfsObj.GetSFSArray("employees");
                for (int i = 0; i < arr.Size(); i++)
                {
                    PlayerEmployeeModel employee = new PlayerEmployeeModel(arr.GetSFSObject(i));
                    // Assigning by key means that a repeated playerEmployeeId keeps the later
                    // entry, where Add would throw.
                    FriendEmployeeDic[employee.playerEmployeeId] = employee;
                }
            }
        }

        public FriendBaseInfoModel FriendBaseInfo { get; private set; }

        public double FriendFightPower { get; private set; }

        public double FriendFirePower { get; private set; }

        public PlayerWeaponModel FriendPrimaryWeapon { get; private set; }

        public Dictionary<long, PlayerEmployeeModel> FriendEmployeeDic { get; private set; }

        public List<PlayerWeaponModel> FriendWeaponList { get; private set; }
    }
}
