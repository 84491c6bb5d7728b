/*
 * Shows, for one player weapon, the level, upgrade status, icon and next-level material costs of
 * six weapon components on Inspector-set rows. Rows are matched to components by their integer
 * PartType. The weapon is given either by id, which loads its model, or by model, which supplies
 * its id. Both overloads then call the parameterless UpdateData. That method reads each
 * component's level from the model and passes it to UpdatePartData. UpdatePartData reloads the
 * model by the stored id, so the id must be set before it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.Model;
using MelvaLio.Bll;

public class WeaponPartsInfoItem : MonoBehaviour
{
    /// <summary>
    /// 当前武器ID 。
    /// </summary>
    private long playerWeaponid = 0;

    /// <summary>
    /// On BigPage an upgradable part shows a green "can upgrade" label instead of its level.
    /// SmallPage always shows the level.
    /// </summary>
    public PartPage NowPage;

    public enum PartPage
    {
        BigPage=0,
        SmallPage=1,
    }

    //枪的属性数据
    private PlayerWeaponModel property;

    /// <summary>
    /// Serializable so the rows can be filled in the Inspector. PartType must equal the int value
    /// of a WeaponComponentTypeEnum member for the row to be found.
    /// </summary>
    [System.Serializable]
    public class UIPartsInfoItem
    {
        public string PartName;
        public int PartType;
        public Text Text_Name;
        public Text Text_Level;
        public Text Text_Add_Level;
        public Image Image_CanUpgrade;
        public Image Image_Icon_Item;
        public Image Image_Icon_Shadow;
        /// <summary>
        /// Slots for the next-level material costs. Slots beyond the number of cost entries are
        /// hidden.
        /// </summary>
        public List<UpgradeComponentItem> ComponentList = new List<UpgradeComponentItem>();
    }

    public List<UIPartsInfoItem> UIPartsInfoItemList = new List<UIPartsInfoItem>();

    /// <summary>
    /// Stores the id before redrawing, because UpdatePartData reloads the model through it.
    /// </summary>
    public void UpdateData(long weaponid)
    {
        playerWeaponid = weaponid;
        property = PlayerWeaponBll.GetPlayerWeaponInfo(weaponid);

        UpdateData();
    }

    public void UpdateData(PlayerWeaponModel prop)
    {

        property = prop;

        // A null model leaves the stored id and every row unchanged.
        if (property == null)
        {
            return;
        }

        this.playerWeaponid = property.PlayerWeaponId;

        UpdateData();
    }

    public void UpdateData()
    {
        // The indexer needs all six component keys in the dictionary; a missing key throws
        // KeyNotFoundException.
        Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> dictionary = property.WeaponComponentDic;
        UpdatePartData(WeaponComponentTypeEnum.GUNSCOPE, dictionary[WeaponComponentTypeEnum.GUNSCOPE].Level);
        UpdatePartData(WeaponComponentTypeEnum.GUNBODY, dictionary[WeaponComponentTypeEnum.GUNBODY].Level);
        UpdatePartData(WeaponComponentTypeEnum.CLIPSIZE, dictionary[WeaponComponentTypeEnum.CLIPSIZE].Level);
        UpdatePartData(WeaponComponentTypeEnum.MUZZLE, dictionary[WeaponComponentTypeEnum.MUZZLE].Level);
        UpdatePartData(WeaponComponentTypeEnum.BULLET, dictionary[WeaponComponentTypeEnum.BULLET].Level);
        UpdatePartData(WeaponComponentTypeEnum.GUNSTOCK, dictionary[WeaponComponentTypeEnum.GUNSTOCK].Level);
    }

    private void UpdatePartData(WeaponComponentTypeEnum type, int level)
    {
        // Takes the first row whose PartType equals the enum's int value. If no row matches, this
        // component is skipped.
        UIPartsInfoItem uiove = UIPartsInfoItemList.Find
        (
            (UIPartsInfoItem i) =>
            {
                return i.PartType == (int)(type);
            }
        );
        if (uiove == null)
        {
            return;
        }

        // Replaces the model passed in with a fresh lookup by id. If that lookup returns null, the
        // row is left untouched.
        property = PlayerWeaponBll.GetPlayerWeaponInfo(this.playerWeaponid);
        if (property == null)
        {
            return;
        }

        if (uiove.Text_Level)
        {
            // This text may be replaced below by the upgradable label.
            uiove.Text_Level.text = string.Format("等级:{0}", level);
        }

        if (uiove.Text_Add_Level)
        {
            // Shows the next level; for example, level 3 shows "4". It is visible only when the
            // part can be upgraded.
            uiove.Text_Add_Level.text = (level + 1).ToString();
        }

        if (uiove.Image_Icon_Item)
        {
            // If the loader returns null, the current icon and shadow sprites are kept. The shadow
            // always copies the item sprite.
            if (UICommonUtils.LoadWeaponPartSprite(property.WeaonBaseInfo.WeaponType, type) != null)
            {
                uiove.Image_Icon_Item.sprite = UICommonUtils.LoadWeaponPartSprite(property.WeaonBaseInfo.WeaponType, type);
                if (uiove.Image_Icon_Shadow)
                {
                    uiove.Image_Icon_Shadow.sprite = uiove.Image_Icon_Item.sprite;
                }
            } 
        }

        bool isCanUpgradeLevel = PlayerWeaponBll.CanUpgradWeaponComponentLevel(this.playerWeaponid, type).IsSuccess;

        // For example, an upgradable part on SmallPage still shows "等级:n".
        if (isCanUpgradeLevel && this.NowPage == PartPage.BigPage)
        {
            if (uiove.Text_Level)
            {
                uiove.Text_Level.text = string.Format("{0}", "<color=#30e300>可升级</color>");
            }
        }
        else
        {
            if (uiove.Text_Level)
            {
                uiove.Text_Level.text = string.Format("等级:{0}", level);
            }
        }

        if (uiove.Image_CanUpgrade)
        {
            uiove.Image_CanUpgrade.gameObject.SetActive(isCanUpgradeLevel);
        }
        if (uiove.Text_Add_Level)
        {
            uiove.Text_Add_Level.gameObject.SetActive(isCanUpgradeLevel);
        }

        // The cost is for level + 1. Keys are material ids and values are counts, and they fill
        // slots in the dictionary's key order. For example, two cost entries and four slots show
        // slots 0 and 1 and hide slots 2 and 3.
        Dictionary<int, int> dictionary2 = PlayerWeaponBll.GetUpgradeWeaponComponentMatCost(this.playerWeaponid, type, level + 1);
        List<int> list = new List<int>();
        foreach (int i in dictionary2.Keys)
        {
            list.Add(i);
        }
        for (int j = 0; j < uiove.ComponentList.Count; j++)
        {
            if (j < list.Count)
            {
                uiove.ComponentList[j].gameObject.SetActive(true);
                uiove.ComponentList[j].UpdateData(list[j], dictionary2[list[j]], 0);
            }
            else
            {
                uiove.ComponentList[j].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns 0 when the key is absent instead of throwing.
    /// </summary>
    public double GetDictionaryValueByKey(Dictionary<string, double> dictionary, string keyConstant)
    {
        double result = 0;
        if (dictionary.ContainsKey(keyConstant))
        {
            result = dictionary[keyConstant];
        }
        return result;
    }
}
