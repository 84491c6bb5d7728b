/*
 * Displays a weapon won from a treasure box, read from UICommonPageData.TreasureBoxInfo.
 * Activation rebuilds the view before showing it. Old star icons are destroyed, the weapon is
 * looked up by the won material id, and the name, icon, type label, quality colour and star row
 * are filled. A sound then plays and the weapon view is shown with the mercenary view hidden.
 * Confirming clears the IsShowWeap flag and the current page name, then asks the page manager to
 * close this page by name.
 */
using MelvaLio.Bll.MF;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class GiftShowForWeaponPageController : BasicPageControl
{

    //武器展示赴
    public Image Image_Weapon;

    public Text Text_Level;

    public GameObject GridParent;
    public GameObject starSample;
    public GameObject moonSample;
    /// <summary>
    /// Star icons spawned by InitData; kept so the next activation can destroy them.
    /// </summary>
    private List<GameObject> StarLvList = new List<GameObject>();
    //武器展示赴

    public Text Text_WeaponName;
    public Text Text_WeaponType;
    public Image Image_Type;

    //切换到。佣兵或者武器
    public GameObject ShowWeaponPage;
    public GameObject ShowMercenaryPage;
    //切换到。佣兵或者武器

    #region PUBLIC METHOD
    public override void SetPageActive()
    {
        this.InitData();
        MusicManager.Instance.PlayOnceAudio("EnergyStation_Activate", true);
        ShowWeaponPage.SetActive(true);
        ShowMercenaryPage.SetActive(false);

        base.SetPageActive();
    }

    public void PageDeactive()
    {
        ShowWeaponPage.SetActive(false);
        ShowWeaponPage.SetActive(false);
        CommonToolPageManager.Instance.CloseCurrentPage("GiftShowForWeaponPage");
    }


    #endregion

    #region PRIVATE METHOD

    private void InitData()
    {

        if (StarLvList.Count > 0)
        {
            // i holds the count and StarSize walks 0..count-1, destroying each spawned icon before
            // the list is cleared.
            for (int i = StarLvList.Count, StarSize = 0; StarSize < i; StarSize++)
            {
                Destroy(StarLvList[StarSize]);
            }
            StarLvList.Clear();
        }
        LuckDrawRandomMatModel mLuckDrawMatModel = UICommonPageData.Instance.TreasureBoxInfo;
        WeaponBaseInfoModel mWeaponBaseInfoModel = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(mLuckDrawMatModel.MaterialId);

        // Renames this component's GameObject to the weapon name.
        this.name = mWeaponBaseInfoModel.Name;

        Image_Weapon.sprite = UICommonUtils.LoadSprite(mWeaponBaseInfoModel.Image);
        string Type = string.Empty;
        // Weapon types not listed here leave the type label empty.
        switch (mWeaponBaseInfoModel.WeaponType)
        {
            case WeaponTypeEnum.Rifle:
                Type = "突击步枪";
                break;
            case WeaponTypeEnum.SniperRifle:
                Type = "狙击枪";
                break;
            case WeaponTypeEnum.ShotGun:
                Type = "霰弹枪";
                break;
            case WeaponTypeEnum.MachineGun:
                Type = "机关枪";
                break;
        }

        Text_Level.text = mWeaponBaseInfoModel.StarLevel.ToString();
        Text_WeaponName.text = mWeaponBaseInfoModel.Name;
        Text_WeaponType.text = Type;
        Image_Type.color = UICommonUtils.GetColorByQuality(mLuckDrawMatModel.ColorLevel);

        GameObject oneStar = null;
        int weaponStarNumber = mWeaponBaseInfoModel.StarLevel;
        // From 6 stars up, moon icons are used and the count wraps into 1..5: 6 gives 1 moon, 7
        // gives 2, 10 gives 5, 11 gives 1.
        if (weaponStarNumber >= 6)
        {
            oneStar = moonSample;
            weaponStarNumber = (weaponStarNumber - 1) % 5 + 1;
        }
        else
        {
            oneStar = starSample;
        }

        for (int i = 0; i < weaponStarNumber; i++)
        {
            GameObject gb_icon =  GameObject.Instantiate(oneStar) as GameObject;
            RectTransform gridParent = GridParent.GetComponent<RectTransform>();
            gb_icon.transform.SetParent(gridParent);
            RectTransform gb_icon_rectTransform = gb_icon.GetComponent<RectTransform>();
            // Scale and position are reset after reparenting so each copy sits at unit scale
            // inside the grid.
            gb_icon_rectTransform.localScale = Vector3.one;
            gb_icon_rectTransform.localPosition = Vector3.zero;
            StarLvList.Add(gb_icon);
        }

    }

    #endregion

    #region INVOKED METHOD-通用按钮的时间

    public void Onclick_ComfirButton()
    {
        UICommonPageData.Instance.IsShowWeap = false;
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        this.PageDeactive();
    }
    #endregion

}
