/*
 * Shows the upgrade summary for the weapon held in UICommonPageData.Instance.OnfocusWeapon_Id.
 * InitData writes how much experience is still needed and a tip with the level limit.
 * UpdateUpgraeData writes the chosen count against the maximum, the money cost, the added
 * experience and a progress slider. ResumeData resets those four displays to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;

public class WeaponUpgradeInfoItem : MonoBehaviour {

    [System.Serializable]
    public class UIWeaponUpgradeInfoItem
    {
        public Text Text_ChooseNumberRate;
        public Text Text_ChooseAddExp;
        public Text Text_NeededExp;
        public Text Text_MoneyCost;
        public Text Text_Tip;
        public Slider Slider_NextLevelExp;
    }

    public UIWeaponUpgradeInfoItem uiWeaponUpgradeInfoItem;

    private int maxChooseNumber;

	void Start () {
        // Set only in Start, so an update before Start shows "n/0".
        this.maxChooseNumber = 6;
	}
    
    /// <summary>
    /// 重置数据
    /// </summary>
    public void ResumeData()
    {
        UpdateUpgraeData(0, 0, 0);
    }

	public void InitData()
    {
        long weaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        var property = PlayerWeaponBll.GetPlayerWeaponInfo(weaponId);
        if (property == null)
        {
            return;
        }
        // Needed exp is the level's exp value minus the current exp; for example, 500 - 320 = 180.
        int NeededExp = PlayerWeaponBll.GetWeaponLevelExpVal(weaponId) - property.ExpValue;
        if (uiWeaponUpgradeInfoItem.Text_NeededExp)
        {
            uiWeaponUpgradeInfoItem.Text_NeededExp.text = NeededExp.ToString();
        }
        if (uiWeaponUpgradeInfoItem.Text_Tip)
        {
            // The level limit is looked up from the weapon's star level and its quality cast to
            // int.
            uiWeaponUpgradeInfoItem.Text_Tip.text = string.Format("备注：等级提升到{0}级可进阶", PlayerWeaponBll.GetWeaponColorLevelMapLevelLimit(property.WeaonBaseInfo.StarLevel, (int)property.Quality));
        }
    }
    			
	public void UpdateUpgraeData(int choosenumber, int costmoney, int addexp)
    {
        if (uiWeaponUpgradeInfoItem.Text_ChooseNumberRate)
        {
            uiWeaponUpgradeInfoItem.Text_ChooseNumberRate.text = string.Format("{0}/{1}", choosenumber, this.maxChooseNumber);
        }
        if (uiWeaponUpgradeInfoItem.Text_MoneyCost)
        {
            // The cost is converted to float and then to text; for example, 1200 shows as "1200".
            uiWeaponUpgradeInfoItem.Text_MoneyCost.text = costmoney * 1.0f + "";
        }
        if (uiWeaponUpgradeInfoItem.Text_ChooseAddExp)
        {
            uiWeaponUpgradeInfoItem.Text_ChooseAddExp.text = addexp.ToString();
        }
        if (uiWeaponUpgradeInfoItem.Slider_NextLevelExp)
        {
            var property = PlayerWeaponBll.GetPlayerWeaponInfo(UICommonPageData.Instance.OnfocusWeapon_Id);
            // Progress is (added + current exp) / level exp; for example, (100 + 320) / 500 =
            // 0.84. The Slider clamps the value to its own range.
            float allExp = PlayerWeaponBll.GetWeaponLevelExpVal(UICommonPageData.Instance.OnfocusWeapon_Id);
            // A zero level exp sets the slider to 0 so that it never divides by zero.
            if (allExp != 0)
            {
                uiWeaponUpgradeInfoItem.Slider_NextLevelExp.value = (addexp + property.ExpValue) / allExp;
            }
            else
            {
                uiWeaponUpgradeInfoItem.Slider_NextLevelExp.value = 0;
            }

        }
    }
}
