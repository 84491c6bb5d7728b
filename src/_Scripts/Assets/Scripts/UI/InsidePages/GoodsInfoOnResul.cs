/*
 * Fills one reward cell on a result screen from a goods parameter set: the count from matCount, a
 * weapon-fragment marker, an icon and a grade frame.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Bll.MF;
using UnityEngine.UI;

public class GoodsInfoOnResul : MonoBehaviour
{

    #region FIELD

    public Text GoodsValue;
    public Image GoodsIcon;
    public Image GoodsGrade;
    public GameObject WeaponFragmentIcon;

    #endregion
    #region INVOKED METHOD

    public void InitDate(Parameters goodsValue, string iconName, int gradeLevel)
    {
        if (GoodsValue)
        {
            GoodsValue.text = goodsValue.GetInt("matCount").ToString();
        }
        // Each widget is optional and null-checked; the marker is reset before being shown for
        // fragments.
        if (WeaponFragmentIcon)
        {
            WeaponFragmentIcon.SetActive(false);
            if (goodsValue.GetInt("matType") == (int)MaterialsTypeEnum.WeaponFragment)
            {
                WeaponFragmentIcon.SetActive(true);
            }
        }
        // The icon is assigned only when LoadSprite finds a sprite for the name; weapons and
        // fragments then use the cube-weapon loader instead.
        if (UICommonUtils.LoadSprite(iconName))
        {
            if (goodsValue.GetInt("matType") == (int)MaterialsTypeEnum.Weapon ||
                goodsValue.GetInt("matType") == (int)MaterialsTypeEnum.WeaponFragment)
            {
                GoodsIcon.sprite = UICommonUtils.LoadSpriteCubeWeapon(iconName);
            }
            else
            {
                GoodsIcon.sprite = UICommonUtils.LoadSprite(iconName);
            }
        }
        if (GoodsGrade)
        {
            GoodsGrade.sprite = UICommonUtils.GetGoodsRang(gradeLevel);
        }
    }
    /// <summary>
    /// Overload that ignores goodsId and delegates to the three-argument version.
    /// </summary>
    public void InitDate(Parameters goodsValue, string iconName, int gradeLevel, int goodsId)
    {
        InitDate(goodsValue, iconName, gradeLevel);
    }

    #endregion
}
