/*
 * Keeps the weapon HUD in step with the player's RoleAttackControl. InitData subscribes two
 * handlers: one redraws the icons and ammo text of the current and second weapon when weapons
 * change, the other updates the ammo count, dims the reload group when the magazine is full and
 * copies the counts into the Teach singleton. Each UI reference is checked before use, so any of
 * them may be left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIWeaponInfo : UIBasicInfo
{
    public Text Text_WeaponBulletNumber;
    public Text Text_WeaponBulletNumber2;
    public CanvasGroup Group_WeaponLoading;
    public Button ButtonLoading;
    public Image Image_WeaponIcon;
    public GameObject Obj_SecondWeapon;
    public GameObject Obj_ExChangeWeaponButton;
    public Image Image_SceondWeaponIcon;
    private bool initOnce = true;
    public override void InitData(GameObject player)
    {
        //初始化枪械
        RoleAttackControl AttackControl = player.GetComponent<RoleAttackControl>();
        // Each call adds the handlers again, and nothing in this class removes them.
        AttackControl.OnCurrentWeaponChangeAction += OnCurrentWeaponChange;
        AttackControl.OnBulletNumberChangeAction += OnBulletNumberChange;
    }
    private void OnCurrentWeaponChange(WeaponBaseData data1,WeaponBaseData data2)
    {
        //更新界面
        if(data1!=null)
        {
            if (Image_WeaponIcon)
            {
                // The icon is taken from the SpriteRenderer of a GameObject loaded from Sprite/
                // plus the weapon's Name under Resources, so such a prefab must exist for every
                // weapon.
                Image_WeaponIcon.sprite = (Resources.Load("Sprite/"+data1.Name) as GameObject).GetComponent<SpriteRenderer>().sprite;
            }
            if (Text_WeaponBulletNumber)
            {
                // Shows loaded over capacity; 12 rounds in a 30-round weapon reads 12/30.
                Text_WeaponBulletNumber.text = string.Format("{0}/{1}",data1.CurrentBulletNumber,data1.BulletNumber);
            }
        }
        // Without a second weapon, the swap button and second slot are hidden and the second ammo
        // text is cleared.
        if (data2 != null)
        {
            if (Image_SceondWeaponIcon)
            {
                Image_SceondWeaponIcon.sprite = (Resources.Load("Sprite/" + data2.Name) as GameObject).GetComponent<SpriteRenderer>().sprite;
            }
            if (Text_WeaponBulletNumber2)
            {
                Text_WeaponBulletNumber2.text = string.Format("{0}/{1}", data2.CurrentBulletNumber, data2.BulletNumber);
            }
            if (Obj_ExChangeWeaponButton)
            {
                Obj_ExChangeWeaponButton.SetActive(true);
            }
            if (Obj_SecondWeapon)
            {
                Obj_SecondWeapon.SetActive(true);
            }
        }
        else
        {
            if (Obj_ExChangeWeaponButton)
            {
                Obj_ExChangeWeaponButton.SetActive(false);
            }
            if (Obj_SecondWeapon)
            {
                Obj_SecondWeapon.SetActive(false);
            }
            if (Text_WeaponBulletNumber2)
            {
                Text_WeaponBulletNumber2.text = string.Empty;
            }
        }
        
    }
    private void OnBulletNumberChange(int nowbullet, int maxbullet)
    {
        if (Text_WeaponBulletNumber)
        {
            Text_WeaponBulletNumber.text = string.Format("{0}/{1}", nowbullet, maxbullet);
        }
        // Reloading is offered whenever the count differs from the maximum; 30/30 dims the group
        // to alpha 0.4 and disables the button, while 29/30 shows it at full alpha with the button
        // enabled.
        bool canLoading=nowbullet!=maxbullet;
        if (Group_WeaponLoading)
        {
            if (canLoading)
            {
                Group_WeaponLoading.alpha = 1;
                if (ButtonLoading)
                {
                    ButtonLoading.enabled = true;
                }
            }
            else
            {
                Group_WeaponLoading.alpha = 0.4f;
                if (ButtonLoading)
                {
                    ButtonLoading.enabled = false;
                }
            }
        }
        // The counts are copied only when a Teach instance exists.
        if (Teach.Instance)
        {
            Teach.Instance.WeaponNowbullet = nowbullet; 
            Teach.Instance.WeaponMaxbullet = maxbullet;
        }
    }
}
