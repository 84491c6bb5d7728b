/*
 * Fills the weapon detail panel for UICommonPageData.Instance.chooseWeaponId. Activation runs
 * UpdateData before the base class shows the page. UpdateData gets the base info model, the
 * weapon's initial-value dictionary, and the property dictionary at the model's level and colour
 * limits, and returns if the model or the properties are null. Fire power is computed from the
 * dictionary and the other stats go through GetPropPercent. PageDeactive closes "WeaponInfoPage"
 * and clears the manager's page name without calling base.SetPageDeactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;

public class WeapomInfoPageControl : BasicPageControl
{
    /// <summary>
    /// 武器详细信息UI显示
    /// </summary>
    [System.Serializable]
    public class UIWeaponInfo
    {
        public Text Text_Fire;
        public Text Text_Damage;
        public Text Text_Penetrate;
        public Text Text_CriticalProbably;
        public Text Text_RateOfFire;
        public Text Text_ClipSize;
        public Text Text_ReloadTime;
        public Text Text_Precision;
        public Text Text_Recoil;
        public Text Text_Distance;

        public Image Image_Icon;
        public Text Text_Name;
        public Text Text_Describe;
    }
    public UIWeaponInfo uiWeaponinfo;

    public override void SetPageActive()
    {
        UpdateData();
        base.SetPageActive();
    }

    public void PageDeactive()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("WeaponInfoPage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    public void UpdateData()
    {
        WeaponBaseInfoModel m = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(UICommonPageData.Instance.chooseWeaponId);
        if (m == null)
        {
            return;
        }


        Dictionary<string, double> PropInitValDic = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(UICommonPageData.Instance.chooseWeaponId);

        Dictionary<string, double> WeaponFullProp = new Dictionary<string, double>();
        // The model's LevelLimit is passed as both the second and the fourth argument, with
        // ColorLevelLimit between them.
        WeaponFullProp = WeaponBaseInfoBll.Instance.GetWeaponProp(m.Id, m.LevelLimit, m.ColorLevelLimit, m.LevelLimit);
        if (WeaponFullProp == null)
        {
            return;
        }
        if (uiWeaponinfo.Text_Fire)
        {
            uiWeaponinfo.Text_Fire.text = string.Format("{0}", WeaponBaseInfoBll.Instance.CalcWeaponFirePower(WeaponFullProp));
        }

        if (uiWeaponinfo.Text_Damage)
        {
            if (WeaponFullProp.ContainsKey("atk"))
            {
                 // Damage is the GetPropPercent result measured against the initial values,
                 // written without a "%" sign.
                 uiWeaponinfo.Text_Damage.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "atk", PropInitValDic));
            }

        }

        if (uiWeaponinfo.Text_Penetrate)
        {
            // Penetration and crit use the two-argument form and get a "%" suffix.
            uiWeaponinfo.Text_Penetrate.text = string.Format("{0}%",UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "per"));
        }

        if (uiWeaponinfo.Text_CriticalProbably)
        {
            uiWeaponinfo.Text_CriticalProbably.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "crit"));
        }

        if (uiWeaponinfo.Text_RateOfFire)
        {
            // Rate of fire, clip, reload, precision and recoil pass PropInitValDic and are written
            // without "%".
            uiWeaponinfo.Text_RateOfFire.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "speed", PropInitValDic));
        }

        if (uiWeaponinfo.Text_ClipSize)
        {
            uiWeaponinfo.Text_ClipSize.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "clip", PropInitValDic));
        }

        if (uiWeaponinfo.Text_ReloadTime)
        {
            uiWeaponinfo.Text_ReloadTime.text =string.Format("{0}", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "res", PropInitValDic));
        }

        if (uiWeaponinfo.Text_Precision)
        {
            uiWeaponinfo.Text_Precision.text =string.Format("{0}", UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "hit", PropInitValDic)) ;
        }

        if (uiWeaponinfo.Text_Recoil)
        {
            uiWeaponinfo.Text_Recoil.text =string.Format("{0}",UICommonPageData.Instance.GetPropPercent(WeaponFullProp, "str", PropInitValDic)) ;
        }
        if (uiWeaponinfo.Text_Distance)
        {
            // Distance is the fixed text "50" for every weapon.
            uiWeaponinfo.Text_Distance.text = string.Format("{0}", "50");
        }

        if (uiWeaponinfo.Image_Icon)
        {

            // The icon loads m.Image as is, with no suffix added.
            uiWeaponinfo.Image_Icon.sprite = UICommonUtils.LoadSprite(m.Image);
        }

        if (uiWeaponinfo.Text_Name)
        {
            uiWeaponinfo.Text_Name.text = m.Name;
        }

        if (uiWeaponinfo.Text_Describe)
        {
            uiWeaponinfo.Text_Describe.text = string.Format("武器描述：{0}", m.Descript);
        }
    }

}
