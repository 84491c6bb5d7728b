/*
 * Fills a friend's character detail panel from a PlayerEmployeeModel: name, level and fight power,
 * the weapon that character uses, its skill, and an optional large portrait. The weapon is looked
 * up from the game-friend data by player id and character id. When no weapon comes back, the
 * weapon widgets are hidden and fire power reads 0. The nested serializable classes only group the
 * Text and Image references set in the Inspector.
 */
using System;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;
using UnityEngine.UI;
using UnityEngine;
//显示好友信息的控制器
public class EmployeeInfoControl : MonoBehaviour
{
    [Serializable]
    public class FriendEmployeeInfo
    {
        public Text EmployeeName;
        public Text EmployeeLevel;
        public Text EmployeeFightPower;
        public Text EmployeeFirePower;
        public Image HeroModel;
    }
    [Serializable]
    public class FriendEmployeeWeapon
    {
        public Text WeaponName;
        public Text WeaponLevel;
        public Text WeaponFirePower;
        public Image WeaponIcon;
    }
    [Serializable]
    public class FriendEmployeeSkill
    {
        public Text SkillName;
        public Image SkillIcon;
        public Text SkillExplain;
    }

    public FriendEmployeeInfo friendEmployeeInfo;
    public FriendEmployeeWeapon friendEmployeeWeapon;
    public GameObject EPWeapon;
    public FriendEmployeeSkill friendEmployeeSkill;
    /// <summary>
    /// Overwritten at the start of each InitFriendEmployee call, before it is read.
    /// </summary>
    private PlayerWeaponModel EWeapon = new PlayerWeaponModel();
    //赋予好友角色信息
    public void InitFriendEmployee(PlayerEmployeeModel Employeemodel)
    {
        // Looked up under GameFriend only, whatever list the character came from; a null result
        // selects the hidden-weapon branch below.
        EWeapon = Singleton<PlayerFriendInfoBll>.Instance.GetPlayerFriendEmployeeUseWeapon(PlayerFriendTypeEnum.GameFriend, Employeemodel.PlayerId, Employeemodel.playerEmployeeId);
        friendEmployeeInfo.EmployeeName.text = Employeemodel.EmployeeBaseProp.EmployeeName;
        friendEmployeeInfo.EmployeeLevel.text = Employeemodel.CurrentLevel.ToString();
        friendEmployeeInfo.EmployeeFightPower.text = Employeemodel.EmployeeFightPower.ToString();
        // The weapon area stays active in both branches; only its inner widgets are toggled.
        this.EPWeapon.SetActive(true);
        if (EWeapon!=null)
        {
            friendEmployeeWeapon.WeaponIcon.gameObject.SetActive(true);
            friendEmployeeWeapon.WeaponFirePower.gameObject.SetActive(true);
            friendEmployeeWeapon.WeaponLevel.gameObject.SetActive(true);
            friendEmployeeWeapon.WeaponName.gameObject.SetActive(true);
            // The character's fire power is taken from the weapon, not from the character model.
            friendEmployeeInfo.EmployeeFirePower.text = EWeapon.WeaponFirePower.ToString();
            friendEmployeeWeapon.WeaponFirePower.text = EWeapon.WeaponFirePower.ToString();
            friendEmployeeWeapon.WeaponLevel.text = EWeapon.Level.ToString();
            friendEmployeeWeapon.WeaponName.text = EWeapon.WeaonBaseInfo.Name;
            friendEmployeeWeapon.WeaponIcon.sprite = UICommonUtils.LoadSprite(EWeapon.WeaonBaseInfo.Image);
        }
        else
        {
            friendEmployeeWeapon.WeaponIcon.gameObject.SetActive(false);
            friendEmployeeWeapon.WeaponFirePower.gameObject.SetActive(false);
            friendEmployeeWeapon.WeaponLevel.gameObject.SetActive(false);
            friendEmployeeWeapon.WeaponName.gameObject.SetActive(false);
            friendEmployeeInfo.EmployeeFirePower.text = "0";
        }
        // Skill fields are read without a null check, so EmployeeSkillInfo must be set.
        friendEmployeeSkill.SkillName.text = Employeemodel.EmployeeSkillInfo.Name;
        friendEmployeeSkill.SkillExplain.text = Employeemodel.EmployeeSkillInfo.Descript;
        friendEmployeeSkill.SkillIcon.sprite = UICommonUtils.LoadSprite(Employeemodel.EmployeeSkillInfo.SkillIconName);
        //加载角色模型图片
        if (friendEmployeeInfo.HeroModel)
            friendEmployeeInfo.HeroModel.sprite = UICommonUtils.LoadSprite (Employeemodel.EmployeeBaseProp.Image+"_M");
    }
}
