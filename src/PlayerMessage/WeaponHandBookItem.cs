/*
 * One cell of the weapon handbook. Init looks up the weapon model by id and keeps it in
 * weaponInfo. It fills the icon, the star slider, a name and frame coloured by quality, the type
 * icon and the owned indicator. SetWeaponActive serves the page's type tabs. The click handler
 * stores the id in UICommonPageData and opens "WeaponInfoPage", which reads that id. The other
 * methods read weaponInfo, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;


public class WeaponHandBookItem : MonoBehaviour
{
    /// <summary>
    /// 武器图鉴跳转UI索引
    /// </summary>
    [System.Serializable]
    public class UIWeaponHandBook
    {
        public Image Image_Icon;
        public Text Text_Grade;
        public Image Image_IsHave;
        public Text Text_IsHave;
        public Text Text_Name;
        public Image Image_Type;
        public Slider Slide_StarNum;
        public Image Quality;
    }
    public UIWeaponHandBook uiWeapon;

    /// <summary>
    /// Set by Init and read by the filter, the click handler and the type-icon lookup.
    /// </summary>
    private WeaponBaseInfoModel weaponInfo;
    public void Init(int weaponId)
    {
        weaponInfo = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(weaponId);
        
        if (weaponInfo != null)
        {
            if (uiWeapon.Image_Icon)
            {
                uiWeapon.Image_Icon.sprite = UICommonUtils.LoadSprite( weaponInfo.Image);
            }
            if (uiWeapon.Slide_StarNum)
            {
                // The slider value is the star level itself; the slider's range comes from its own
                // settings.
                uiWeapon.Slide_StarNum.value = weaponInfo.StarLevel;
            }
            if (uiWeapon.Text_Name)
            {
                uiWeapon.Text_Name.text = UICommonUtils.GetLevelName(weaponInfo.Name, weaponInfo.ColorLevelLimit);
            }
            if (uiWeapon.Quality)
            {
                uiWeapon.Quality.color = UICommonUtils.GetColorByQuality(weaponInfo.ColorLevelLimit);
            }
            if (uiWeapon.Image_Type)
            {
                uiWeapon.Image_Type.sprite = UICommonUtils.LoadSprite(SwichWeaponType());
            }
            if (uiWeapon.Image_IsHave)
            {
                // An owned weapon hides the image and shows the text; an unowned one does the
                // reverse. Text_IsHave is set only when Image_IsHave is assigned.
                if (PlayerWeaponBll.PlayerHaverWeapon(weaponInfo.Id))
                {
                    uiWeapon.Image_IsHave.gameObject.SetActive(false);
                    uiWeapon.Text_IsHave.gameObject.SetActive(true);
                }
                else 
                {
                    uiWeapon.Image_IsHave.gameObject.SetActive(true);
                    uiWeapon.Text_IsHave.gameObject.SetActive(false);
                }
            }
        }
    }

    public bool SetWeaponActive(int type)
    {
        // Type 0 shows every item and counts it as visible; any other type is compared with the
        // weapon type's integer value.
        if (type == 0)
        {
            gameObject.SetActive(true);
            return true;
        }
        if ((int)weaponInfo.WeaponType == type)
        {
            gameObject.SetActive(true);
            return true;
        }
        else
        {
            gameObject.SetActive(false);
            return false;
        }
    }

    public void OnClick_GotoWeaponMore()
    {
        // The id is stored before the page opens, so WeapomInfoPageControl.UpdateData reads this
        // weapon.
        UICommonPageData.Instance.chooseWeaponId = weaponInfo.Id;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponInfoPage", true);
    }

    public string SwichWeaponType()
    {
        // Maps four weapon types to sprite names; any other type returns null, which is passed on
        // to LoadSprite.
        switch (weaponInfo.WeaponType)
        { 
            case WeaponTypeEnum.MachineGun:
                return "WeaponComponent4_6";
            case WeaponTypeEnum.Rifle:
                return "WeaponComponent1_6";
            case WeaponTypeEnum.ShotGun:
                return "WeaponComponent3_6";
            case WeaponTypeEnum.SniperRifle:
                return "WeaponComponent1_3";
            default:
                return null;
        }
    }
}
