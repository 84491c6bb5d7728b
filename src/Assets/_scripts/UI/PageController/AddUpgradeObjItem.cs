/*
 * Shows one chosen upgrade item in a slot and lets the player remove it or go pick another.
 * UpdateData stores the good and shows the filled view with its count and icon, or falls back to
 * the empty view when Number is 0. The decrease button lowers the count one at a time and switches
 * to the empty view at 0. It then hands the changed good back to UICommonPageData so the shared
 * choice list stays in step. The slot's StorageChooseType is what the storage page is told when
 * the player opens it from here.
 */
using System;
using System.Text;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class AddUpgradeObjItem : MonoBehaviour
{

    public UIAddUpgradeObjItem uiAddUpgradeObjItem;

    public UIWeaponUpgradeInfoItem uiWeaponUpgradeInfoItem;

    public UICommonPageData.StorageChooseType ThisStorageChooseType;

    /// <summary>
    /// Last good passed to UpdateData; the decrease button edits and republishes whatever was
    /// stored here.
    /// </summary>
    private UICommonPageData.ChooseGood ThisGoodData;



    [Serializable]
    public class UIAddUpgradeObjItem
    {

        public GameObject EmptyObj;

        public GameObject AddObj;

        public Image Image_Icon;

        public Text Text_Number;

    }

    [Serializable]
    public class UIWeaponUpgradeInfoItem
    {
        public Text Text_ChooseNumberRate;

        public Text Text_ChooseAddExp;

        public Text Text_NeededExp;

        public Text Text_MoneyCost;
    }


    public void SetEmpty()
    {
        // Unity object checks: a reference left unassigned in the inspector is skipped instead of
        // failing.
        if (uiAddUpgradeObjItem.AddObj)
        {
            uiAddUpgradeObjItem.AddObj.SetActive(false);
        }

        if (uiAddUpgradeObjItem.EmptyObj)
        {
            uiAddUpgradeObjItem.EmptyObj.SetActive(true);
        }
    }

    public void AddObject()
    {

    }

    public void UpdateData(UICommonPageData.ChooseGood gooddata)
    {
        ThisGoodData = gooddata;

        if (gooddata.Number != 0)
        {
            if (uiAddUpgradeObjItem.AddObj)
            {
                uiAddUpgradeObjItem.AddObj.SetActive(true);
            }

            if (uiAddUpgradeObjItem.EmptyObj)
            {
                uiAddUpgradeObjItem.EmptyObj.SetActive(false);
            }

            UpdateBasicData();
        }
        else
        {
            SetEmpty();
        }
    }

    private void UpdateBasicData()
    {

        if (uiAddUpgradeObjItem.Text_Number)
        {
            uiAddUpgradeObjItem.Text_Number.text = ThisGoodData.Number.ToString();
        }

        //加载图标展示
        if (uiAddUpgradeObjItem.Image_Icon)
        {
            // Each type builds the icon path differently: weapons load from the ShopWeapon folder,
            // mercenaries add the _S suffix to the name, and consumables use the name as is. Any
            // other type keeps the previous sprite.
            switch (ThisGoodData.Type)
            {
                //加载武器图标
                case UICommonPageData.ChooseGoodType.Weapon:
                    uiAddUpgradeObjItem.Image_Icon.sprite = UICommonUtils.LoadSprite(new StringBuilder("ShopWeapon/" + ThisGoodData.IconName));
                break;

                case UICommonPageData.ChooseGoodType.Mercenary:
                    uiAddUpgradeObjItem.Image_Icon.sprite = UICommonUtils.LoadSprite(new StringBuilder(ThisGoodData.IconName+"_S"));

                break;

                case UICommonPageData.ChooseGoodType.Consumption:
                uiAddUpgradeObjItem.Image_Icon.sprite = UICommonUtils.LoadSprite(ThisGoodData.IconName);

                break;

            }
        }
    }


    public void OnClick_DecreaseObjNumberOnce()
    {
        ThisGoodData.Number--;
        if (ThisGoodData.Number == 0)
        {
            this.SetEmpty();
        }
        else
        {
            if (uiAddUpgradeObjItem.Text_Number)
            {

                uiAddUpgradeObjItem.Text_Number.text = ThisGoodData.Number.ToString();
            }
        }

        UICommonPageData.Instance.UpdateChooseGoodDic(ThisGoodData);
    }


    public void OnClick_ChangeToChoosePage()
    {
        UICommonPageData.Instance.OnfocusStorageChoose_Type = ThisStorageChooseType;
        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page",false);
    }

    
    
}
