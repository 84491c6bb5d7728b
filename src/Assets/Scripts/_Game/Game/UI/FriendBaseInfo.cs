/*
 * Fills a friend's profile card and 3D preview from a PlayerFriendInfoModel. Each text or image
 * field is optional and is filled only when assigned. It then asks ShowModelController for a
 * character model chosen by skin id. If the friend has a primary weapon, it searches that model's
 * hierarchy for a "WeaponPoint" transform and attaches the weapon model there.
 */
using System;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
public class FriendBaseInfoControl : MonoBehaviour {
    [Serializable]
    public class FriendBasicInfoItem
    {
        public Text Friend_Id;
        public Text Friend_Name;
        public Text Friend_Level;
        public Text Friend_FightPower;
        public Text Friend_FirePower;
        public Image Friend_Image;
        public RectTransform ImageHero;
    }
    public FriendBasicInfoItem friendBasicInfoItem;

    /// <summary>
    /// Set only by Findjoint2Point and never cleared, so it keeps the last found point across
    /// InitData calls.
    /// </summary>
    private Transform HandPos;

    public void InitData(PlayerFriendInfoModel FriendInfo)
    {
        if (friendBasicInfoItem.Friend_Id) {
            friendBasicInfoItem.Friend_Id.text =string.Format("ID:{0}",  FriendInfo.FriendBaseInfo.FriendPlayerId.ToString());
		}
		if (friendBasicInfoItem.Friend_Name) {
			friendBasicInfoItem.Friend_Name.text = FriendInfo.FriendBaseInfo.FriendNickName;
		}
		if (friendBasicInfoItem.Friend_Level) {
			friendBasicInfoItem.Friend_Level.text = FriendInfo.FriendBaseInfo.FriendLevel.ToString ();
		}
		if (friendBasicInfoItem.Friend_FightPower) {
			friendBasicInfoItem.Friend_FightPower.text = FriendInfo.FriendFightPower.ToString ();
		}
		if (friendBasicInfoItem.Friend_FirePower) {
			friendBasicInfoItem.Friend_FirePower.text = FriendInfo.FriendFirePower.ToString ();
		}
		if (friendBasicInfoItem.Friend_Image) {
			friendBasicInfoItem.Friend_Image.sprite = UICommonUtils.LoadSprite (UICommonUtils.GetPlayerPhoto(FriendInfo.FriendBaseInfo.SkinId));
		}
        string ModelName = string.Empty;
        // Skin id 1 selects Hero_1; every other id, including 0, selects Hero_2.
        if (FriendInfo.FriendBaseInfo.SkinId==1)
        {
            ModelName = "Player/Hero_1";
        }
        else
        {
            ModelName = "Player/Hero_2";
        }
        ShowModelController.Instance.Creat3DShow(ModelName);
        //加载武器
        string WeaponModelName = string.Empty;
        PlayerWeaponModel PlayerUseWeapon = FriendInfo.FriendPrimaryWeapon;
        // With no primary weapon, the body model stays without a weapon.
        if (PlayerUseWeapon == null)
            return;
        WeaponModelName = "Weapons/" + PlayerUseWeapon.WeaonBaseInfo.Image;
        //寻找模型上的手部的位置
        Findjoint2Point(ShowModelController.Instance.CurrentPeopleObj);
        if (HandPos)
        {
            ShowModelController.Instance.Creat3DWeaponWithPeople(WeaponModelName, HandPos);
        }
    }
    //在模型上寻找手部
    void Findjoint2Point(GameObject PeopleModle)
    {
        // Depth-first search over all descendants. When several are named WeaponPoint, the last
        // one visited wins, because the loop keeps going after a match. A match's own children are
        // not searched.
        int LenthT = PeopleModle.transform.childCount;
        if (LenthT > 0)
        {
            for (int i = 0; i < LenthT; i++)
            {
                Transform LenthTransT = PeopleModle.transform.GetChild(i);
                if (LenthTransT.name == "WeaponPoint")
                {
                    HandPos = LenthTransT;
                }
                else
                {
                    Findjoint2Point(LenthTransT.gameObject);
                }
            }
        }
    }
}
