/*
 * Shows property differences from a DifferentWeaponPropCompareResultModel on eight labels, reading
 * either its current-level or its full-level difference dictionary. UpdateData picks the
 * dictionary and passes each property key with its label to UpdateOneProperData. That method hides
 * the label when the difference is zero or absent, and otherwise shows the magnitude with an icon
 * chosen by sign. Unassigned labels are skipped throughout.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using System.Collections.Generic;
using MelvaLio.Bll;
public class WeaponCompareItem : MonoBehaviour
{
    /// <summary>
    /// Inspector group of the eight difference labels. Each may hold an Image on itself or a child,
    /// which receives the sign icon.
    /// </summary>
    [System.Serializable]
    public class UIWeaponCompareItem
    {
        public Text Text_Compare_Damage;//攻击力
        public Text Text_Compare_ReloadTime;//换弹时间
        public Text Text_Compare_CriticalProbably;//暴击概率
        public Text Text_Compare_RateOfFire;//射速
        public Text Text_Compare_ClipSize;//容弹量
        public Text Text_Compare_Precision;//精度
        public Text Text_Compare_Penetrate;//穿透
        public Text Text_Compare_Recoil;//后坐力
    }
    public UIWeaponCompareItem uiWeaponCompareItem;

    public void UpdateData(long weaponl, long weaponr)
    {
    }
    /// <summary>
    /// currentdata true reads CurrentLevelPropValDiffDic and false reads FullLevelPropValDiffDic.
    /// The same eight keys map to the same labels either way, so a new property needs a line in
    /// both branches.
    /// </summary>
    public void UpdateData(DifferentWeaponPropCompareResultModel differentmodel, bool currentdata)
    {
        if (currentdata)
        {
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kAtk, uiWeaponCompareItem.Text_Compare_Damage);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kRes, uiWeaponCompareItem.Text_Compare_ReloadTime);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kCrit, uiWeaponCompareItem.Text_Compare_CriticalProbably);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kSpeed, uiWeaponCompareItem.Text_Compare_RateOfFire);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kClip, uiWeaponCompareItem.Text_Compare_ClipSize);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kHit, uiWeaponCompareItem.Text_Compare_Precision);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kPer, uiWeaponCompareItem.Text_Compare_Penetrate);
            UpdateOneProperData(differentmodel.CurrentLevelPropValDiffDic, WeaponPropertyNameConst.kStr, uiWeaponCompareItem.Text_Compare_Recoil);
        }
        else
        {
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kAtk, uiWeaponCompareItem.Text_Compare_Damage);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kRes, uiWeaponCompareItem.Text_Compare_ReloadTime);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kCrit, uiWeaponCompareItem.Text_Compare_CriticalProbably);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kSpeed, uiWeaponCompareItem.Text_Compare_RateOfFire);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kClip, uiWeaponCompareItem.Text_Compare_ClipSize);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kHit, uiWeaponCompareItem.Text_Compare_Precision);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kPer, uiWeaponCompareItem.Text_Compare_Penetrate);
            UpdateOneProperData(differentmodel.FullLevelPropValDiffDic, WeaponPropertyNameConst.kStr, uiWeaponCompareItem.Text_Compare_Recoil);
        }
    }

    /// <summary>
    /// A missing key counts as 0 and hides the label, just like a real zero difference. The value
    /// is converted from double to float first, so only an exact float zero hides it. For −12.5 the
    /// label shows "12.5" with an icon picked from the negative value; +12.5 shows the same text
    /// with the icon for a positive value.
    /// </summary>
    private void UpdateOneProperData(Dictionary<string, double> LevelPropValDiffDic, string key, Text uitext)
    {
        float diffnumber = 0;
        if (LevelPropValDiffDic.ContainsKey(key))
        {
            diffnumber = (float)LevelPropValDiffDic[key];
        }
        if (uitext)
        {
            if (diffnumber == 0)
            {
                uitext.gameObject.SetActive(false);
            }
            else
            {
                uitext.text = Mathf.Abs(diffnumber).ToString();
                // The first Image on the label's object or its children gets the sprite. A label
                // without one shows just the number.
                if (uitext.GetComponentInChildren<Image>())
                {
                    uitext.GetComponentInChildren<Image>().sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlusOrDecreaseIconNameBuValue(diffnumber));
                }
                uitext.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides all eight labels, skipping unassigned ones. UpdateOneProperData shows any label again
    /// once its difference is nonzero.
    /// </summary>
    private void EmptyData()
    {
        if (uiWeaponCompareItem.Text_Compare_Damage)
        {
            uiWeaponCompareItem.Text_Compare_Damage.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_ReloadTime)
        {
            uiWeaponCompareItem.Text_Compare_ReloadTime.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_CriticalProbably)
        {
            uiWeaponCompareItem.Text_Compare_CriticalProbably.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_RateOfFire)
        {
            uiWeaponCompareItem.Text_Compare_RateOfFire.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_ClipSize)
        {
            uiWeaponCompareItem.Text_Compare_ClipSize.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_Precision)
        {
            uiWeaponCompareItem.Text_Compare_Precision.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_Penetrate)
        {
            uiWeaponCompareItem.Text_Compare_Penetrate.gameObject.SetActive(false);
        }
        if (uiWeaponCompareItem.Text_Compare_Recoil)
        {
            uiWeaponCompareItem.Text_Compare_Recoil.gameObject.SetActive(false);
        }
    }
}
