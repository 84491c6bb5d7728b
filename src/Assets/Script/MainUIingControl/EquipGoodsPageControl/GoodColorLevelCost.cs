/*
 * Fills one cost slot of a weapon color-level upgrade with an icon, a name, a have/need count and
 * a quality frame. Init takes one of two paths. Weapon materials read the focused weapon from
 * UICommonPageData, while other materials read PrimaryData parameters and PlayerData counts. Both
 * paths wire press and release on the EventTrigerListener, so holding the slot opens
 * DropGoodsInfoPage beside it and releasing closes it. The two click methods write the focused
 * material into UICommonPageData before opening that page.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;
using System.Collections.Generic;
using MelvaLio.Model.MF;

public class GoodColorLevelCost : MonoBehaviour
{

    public Image Image_Icon;
    public Text Text_Name;
    public Text Text_Count;
    public Image Image_Quality;

    public void Init(WeaponColorLevelUpgradeCostModel weaponColorLevelMode)
    {
        Parameters param1 = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)weaponColorLevelMode.MatType, weaponColorLevelMode.MatId);

        if (weaponColorLevelMode.MatType == (int)MaterialsTypeEnum.WEAPON)
        {
            // The weapon shown is the one currently focused in UICommonPageData, not anything in
            // weaponColorLevelMode, so that focus must be set before Init.
            long id = UICommonPageData.Instance.OnfocusWeapon_Id;
            var mode = PlayerWeaponBll.GetPlayerWeaponInfo(id);

            if (Image_Icon)
            {
                Image_Icon.sprite = UICommonUtils.LoadSpriteCubeWeapon(mode.WeaonBaseInfo.Image);
            }
            if (Text_Name)
            {
                Text_Name.text = UICommonUtils.GetColorLevelName(mode, weaponColorLevelMode.CostWeaponColorLevel);
            }
            if (Text_Count)
            {
                List<PlayerWeaponModel> lis = new List<PlayerWeaponModel>();
                lis = PlayerWeaponBll.GetWeaponColorLevelUpgradeMatWeaponList(id);
                // The count turns green when enough weapons qualify and red otherwise; for
                // example, 2 owned against MatNum 3 shows a red "2/3".
                if (lis.Count >= weaponColorLevelMode.MatNum)
                {
                    Text_Count.text = string.Format("<color=#30e300>{0}/{1}</color>", lis.Count, weaponColorLevelMode.MatNum);
                }
                else
                {
                    Text_Count.text = string.Format("<color=#e00000>{0}/{1}</color>", lis.Count, weaponColorLevelMode.MatNum);
                }
            }

            if (Image_Quality)
            {
                Image_Quality.sprite = UICommonUtils.GetWeaponRang(weaponColorLevelMode.CostWeaponColorLevel);
            }
            else
            {
                // With no Image_Quality assigned, the object's own Image is used and cached in the
                // field, so later Init calls take the first branch.
                Image_Quality = GetComponent<Image>();
                if (Image_Quality)
                {
                    Image_Quality.sprite = UICommonUtils.GetWeaponRang(weaponColorLevelMode.CostWeaponColorLevel);
                }
            }

            // Assigning with = replaces any earlier handler, so calling Init again rewires the
            // slot rather than stacking handlers.
            GetComponent<EventTrigerListener>().OnDown = delegate ()
            {
                // transform.position is read when the press happens, so the page opens beside the
                // slot's position at that moment.
                OnClick_WeaponInfoByColor(mode.WeaponId, transform.position, weaponColorLevelMode.CostWeaponColorLevel);
            };

            GetComponent<EventTrigerListener>().OnUp = delegate ()
            {
                CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
            };
        }
        else
        {
            //添加判空
            if (param1 == null)
                return;

            if (Image_Icon)
            {
                if (param1.ContainsKey("iconName"))
                {
                    Image_Icon.sprite = UICommonUtils.LoadSprite(param1.GetUtfString("iconName"));
                }

            }

            if (Text_Count)
            {
                var count = 0;
                count = Singleton<PlayerData>.Instance.Get((MaterialsTypeEnum)weaponColorLevelMode.MatType, weaponColorLevelMode.MatId);
                if (count >= weaponColorLevelMode.MatNum)
                {
                    Text_Count.text = string.Format("<color=#30e300>{0}/{1}</color>",count, weaponColorLevelMode.MatNum);
                }
                else
                {
                    Text_Count.text = string.Format("<color=#e00000>{0}/{1}</color>", count, weaponColorLevelMode.MatNum);
                }
            }

            if (Image_Quality)
            {
                Image_Quality.sprite = UICommonUtils.GetGoodsRang(param1.GetInt("quality"));
            }
            else
            {
                Image_Quality = GetComponent<Image>();
                if (Image_Quality)
                {
                    Image_Quality.sprite = UICommonUtils.GetGoodsRang(param1.GetInt("quality"));
                }
            }

            GetComponent<EventTrigerListener>().OnDown = delegate ()
            {
                Onclick_DropGoodsInfo(weaponColorLevelMode.MatId, weaponColorLevelMode.MatType, transform.position);
            };

            GetComponent<EventTrigerListener>().OnUp = delegate ()
            {
                CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
            };
        }

    }


    //显示掉落物品信息
    public void Onclick_DropGoodsInfo(int id,int type,Vector3 pt)
    {
        // Places the shared info page 15 units left of and 12 units above the pressed slot, and
        // stores id and type for that page to read.
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = pt + new Vector3(-15, 12, 0);
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);
    }

    public void OnClick_WeaponInfoByColor(int id, Vector3 pt,int quality)
    {
        // Unlike Onclick_DropGoodsInfo, this also sets the quality and IsNeedGrade in
        // UICommonPageData; the other method leaves those values as they were.
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = pt + new Vector3(-15, 12, 0);
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.WEAPON;
        UICommonPageData.Instance.OnfocusMaterial_Qu = quality;
        UICommonPageData.Instance.IsNeedGrade = true;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);
    }

}
