/*
 * Fills the advance info panel for the weapon currently focused in UICommonPageData. It shows the
 * weapon name, the level cap reached after advancing, and how many same-tier copies and other
 * materials are suggested. UpdateUpgraeData redraws the selection counter and the money cost as
 * materials are picked, and ResumeData resets both to zero. Every text and image field is optional
 * and is skipped when unassigned.
 */
using MelvaLio.Game.DataAnalytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Model.MF;


	public class WeaponAdvanceInfoItem : MonoBehaviour
	{
    [Serializable]
    public class UIWeaponAdvanceInfoItem
    {
        public Text Text_ChooseNumberRate;//选择进度百分比
        public Text Text_WeaponCount;//枪械数量
        public Text Text_WeaponStar;//武器星级
        public Image Image_StarLevel;//武器星级背景
        public Text Text_WeaponName;//武器名
        public Text Text_MoneyCost;//武器进阶所需要的金钱
        public Text Text_Tip;//等级提升至
        public Text Text_UpgradeTip;//需要材料
    }

    public UIWeaponAdvanceInfoItem uiWeaponAdvanceInfoItem;

    /// <summary>
    /// Denominator of the selection counter. Start sets it to 1; until Start runs it is 0.
    /// </summary>
    private int maxChooseNumber; //武器最大可选择数目

    // Use this for initialization
    void Start ()
    {
        maxChooseNumber = 1;
    }
	

    /// <summary>
    /// 重置
    /// </summary>
    public void ResumeData()
    {
        // Resets through the same path as a selection, so the counter reads "0/1" and the cost
        // reads "0".
        UpdateUpgraeData(0,0);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        //获取当前武器数据
        long presentWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        // Both the weapon record and its material cost list are keyed by the focused weapon id. A
        // null cost list leaves both material counts at zero.
        PlayerWeaponModel presentWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(presentWeaponId);
        List<WeaponColorLevelUpgradeCostModel> cost = PlayerWeaponBll.GetWeaponUpgradeColorLevelMatCost(presentWeaponId);

        string StarLevelSpritePath = string.Empty;
        int starLevelText = 0;
        //设置数据
        if (uiWeaponAdvanceInfoItem.Text_WeaponStar)
        {
            uiWeaponAdvanceInfoItem.Text_WeaponStar.text = starLevelText.ToString();
        }
        if (uiWeaponAdvanceInfoItem.Image_StarLevel)
        {
            uiWeaponAdvanceInfoItem.Image_StarLevel.sprite = UICommonUtils.LoadSprite(StarLevelSpritePath);
        }

        if (uiWeaponAdvanceInfoItem.Text_WeaponName)
        {
            uiWeaponAdvanceInfoItem.Text_WeaponName.text = presentWeapon.WeaonBaseInfo.Name;
        }
        //提示
        int levelTo = PlayerWeaponBll.GetWeaponColorLevelMapLevelLimit(presentWeapon.WeaonBaseInfo.StarLevel, (int)presentWeapon.Quality+1);
        if (uiWeaponAdvanceInfoItem.Text_Tip)
        {
            if (levelTo == 0)
                uiWeaponAdvanceInfoItem.Text_Tip.text = "枪械等级已达到上限";
            else
                uiWeaponAdvanceInfoItem.Text_Tip.text = string.Format("备注：进阶后等级上限可提升至{0}级", levelTo);
        }

        //提示材料
        int sameWeaponNum = 0;
        bool needTiMatNum = false;
        int TiMatNum = 0;
        if (cost != null)
        {
            // Weapon-type entries give the number of same-tier copies. Any other type counts as
            // the second material and switches the tip to its longer form. When several entries
            // share a kind the last one wins, e.g. Weapon 2 followed by another type 5 gives
            // counts 2 and 5.
            foreach(var item in cost)
            {
                if(item.MatType==(int)MaterialsTypeEnum.Weapon)
                {
                    sameWeaponNum = item.MatNum;
                }
                else
                {
                    needTiMatNum = true;
                    TiMatNum = item.MatNum;
                }
            }
        }
        if (uiWeaponAdvanceInfoItem.Text_UpgradeTip)
        {
            if (!needTiMatNum)
                uiWeaponAdvanceInfoItem.Text_UpgradeTip.text = string.Format("建议添加{0}把同阶{1}", sameWeaponNum, presentWeapon.WeaonBaseInfo.Name);
            else
                uiWeaponAdvanceInfoItem.Text_UpgradeTip.text = string.Format("建议添加{0}把同阶{1},{2}个钛合金", sameWeaponNum, presentWeapon.WeaonBaseInfo.Name,TiMatNum);
        }
    }

    /// <summary>
    /// 选择材料
    /// </summary>
    /// <param name="choosenumber"></param>
    /// <param name="costmoney"></param>
    public void UpdateUpgraeData(int choosenumber, int costmoney)
    {
        if (uiWeaponAdvanceInfoItem.Text_ChooseNumberRate)
        {
            //设置选择进度
            uiWeaponAdvanceInfoItem.Text_ChooseNumberRate.text = string.Format("{0}/{1}",choosenumber, maxChooseNumber);
        }
        if (uiWeaponAdvanceInfoItem.Text_MoneyCost)
        {
            uiWeaponAdvanceInfoItem.Text_MoneyCost.text = costmoney.ToString();
        }
    }
}
