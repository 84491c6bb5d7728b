/*
 * Holds the display data for one member of a room: id, skin, level, ready flag, seat, weapon
 * image, fire and fight power, and name. Three constructors fill it from a friend record, from the
 * local player's own data, or from a server SFSObject. Only IsReady has a public setter, so it is
 * the only value that can change after construction.
 */
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using UnityEngine;
namespace MelvaLio.Model
{
    public class MemberModel
    {
        public MemberModel(int playerid)
        {
            PlayerID = playerid;
            IsReady = false;
            // Every field comes from the friend record for this id; the member always starts not
            // ready in seat 1.
            PlayerFriendInfoModel friendmodel = Singleton<PlayerFriendInfoBll>.Instance.GetPlayerFriendInfoByFriendId(playerid);
            SkinID = friendmodel.FriendBaseInfo.SkinId;
            Level = friendmodel.FriendBaseInfo.FriendLevel;
            Icon_Weapon = friendmodel.FriendPrimaryWeapon.WeaonBaseInfo.Image;
            FirePower = friendmodel.FriendFirePower;
            FightPower = friendmodel.FriendFightPower;
            Name = friendmodel.FriendBaseInfo.FriendNickName;
            FightSeat = 1;
        }

        //为主角专用的
        public MemberModel(int playerid, int fightSeat)
        {
            PlayerID = playerid;
            SkinID = Singleton<PlayerData>.Instance.BaseData.SkinId;
            Level = Singleton<PlayerData>.Instance.BaseData.UserLevel;
            IsReady = false;
            FightSeat = fightSeat;
            // The leader's primary weapon is looked up twice, once for its image and once for its
            // fire power.
            Icon_Weapon = PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaonBaseInfo.Image;
            FirePower = PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaponFirePower;
            FightPower = PlayerGameDataInfoBll.GetLeaderFightPower();
            Name = Singleton<PlayerData>.Instance.BaseData.NickName;
        }
        public MemberModel(ISFSObject obj)
        {
            int ready = obj.GetInt("ready");
            // A ready value of 1 means ready; any other value means not ready.
            IsReady = ready == 1 ? true : false;
            Level = obj.GetInt("level");
            PlayerID = obj.GetInt("clientId");
            SkinID = obj.GetInt("skinId");
            FightSeat = obj.GetInt("fightSeat");
            int weaponID = obj.GetInt("weaponId");
            // Only the weapon id is sent, so the image is resolved locally from the weapon base
            // info.
            WeaponBaseInfoModel model = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(weaponID);
            Icon_Weapon = model.Image;
            FirePower = obj.GetDouble("firePower");
            FightPower = obj.GetDouble("fightPower");
            Name = obj.GetUtfString("nickName");
        }

        /// <summary>
        /// Leaves every property at its default: 0, false, or null.
        /// </summary>
        public MemberModel()
        {
        }

        public int PlayerID { get; private set; }

        public int SkinID { get; private set; }

        public bool IsReady { get; set; }

        public int Level { get; private set; }

        public int FightSeat { get; private set; }

        public string Icon_Weapon { get; private set; }

        public double FirePower { get; private set; }

        public double FightPower { get; private set; }

        public string Name { get; private set; }
    }
}
