/*
 * Shows what advancing the mercenary chosen for comparison costs and how many mercenaries have
 * been picked for it. InitData reads the shared CurrentCompare_EmployeeId, asks for the next
 * star-level cost and fills the labels. UpdateUpgraeData later rewrites the picked/max count and
 * the money cost, and ResumeData resets both to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MelvaLio.Model;

public class MercenaryAdvanceInfoItem : MonoBehaviour
{
    [Serializable]
    public class UIMercenaryAdvanceInfoItem
    {
        //选择数量
        public Text Text_ChooseNumberRate;

        /// <summary>
        /// 升级道具数量
        /// </summary>
        public Text Text_Count;

        /// <summary>
        /// 星级
        /// </summary>
        public Text Text_StarLevel;

        /// <summary>
        /// 星级图标
        /// </summary>
        public Image Image_StarIcon;

        /// <summary>
        /// 名称
        /// </summary>
        public Text Text_Name;

        public Text Text_Cost;
        public Text TextMercenaryUpgradeTip;
    }

    public UIMercenaryAdvanceInfoItem uiMercenaryAdvanceInfoItem;

    /// <summary>
    /// Denominator of the picked/max label. Start sets it to 1, and InitData sets it to the needed
    /// count.
    /// </summary>
    private int maxChooseNumber;

    void Start()
    {
        this.maxChooseNumber = 1;
    }

    /// <summary>
    /// 数据归零
    /// </summary>
    public void ResumeData()
    {
        UpdateUpgraeData(0, 0);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitData()
    {
        //获得之前选择的佣兵ID
        long playerEmployeeid = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        //如果没有人物信息，则不初始化
        if (MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeid) == null)
        {
            // Without a mercenary record nothing is shown or changed, and maxChooseNumber keeps
            // its old value.
            return;
        }

        //获得离下一个星级需要的佣兵数量
        PlayerEmployeeModel mercenary = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeid);
        var consump = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeUpgradeStarLevelCost(mercenary);
        // The value is at least 1, so the label never reads n/0: a cost of 0 mercenaries gives 1,
        // and a cost of 3 gives 3.
        maxChooseNumber = Mathf.Max(1, consump.EmpCount);

        //更新选择的数量
        if (uiMercenaryAdvanceInfoItem.Text_ChooseNumberRate)
        {
            uiMercenaryAdvanceInfoItem.Text_ChooseNumberRate.text = string.Format("{0}/{1}", UICommonPageData.Instance.TempChooseGoodList, maxChooseNumber);
        }

        string maxStarIcon = string.Empty;
        string currentstarIcon = string.Empty;
        int currentStarLevel = mercenary.CurrentLevel;
        // The helper derives the star icon name and the star number from the cost's star level.
        // These two values feed the star label, the icon and the tip below.
        UICommonUtils.GetStarModeByStarLevel(consump.EmpStarLevel, out maxStarIcon, out currentstarIcon, out currentStarLevel);

        if (uiMercenaryAdvanceInfoItem.Text_Count)
        {
            uiMercenaryAdvanceInfoItem.Text_Count.text = string.Format("建议添加{0}个", consump.EmpCount.ToString());
        }

        if (uiMercenaryAdvanceInfoItem.Text_StarLevel)
        {
            uiMercenaryAdvanceInfoItem.Text_StarLevel.text = currentStarLevel.ToString();
        }

        if (uiMercenaryAdvanceInfoItem.Image_StarIcon)
        {
            uiMercenaryAdvanceInfoItem.Image_StarIcon.sprite = UICommonUtils.LoadSprite(currentstarIcon);
        }

        if(uiMercenaryAdvanceInfoItem.Text_Name)
        {
            uiMercenaryAdvanceInfoItem.Text_Name.text = mercenary.EmployeeBaseProp.EmployeeName;
        }

        if(uiMercenaryAdvanceInfoItem.TextMercenaryUpgradeTip)
        {
            string reqTip = "星";
            // Above star level 5 the tip uses the moon tier word instead of the star word; for
            // example, EmpStarLevel 6 picks 月亮 and 5 keeps 星.
            if(consump.EmpStarLevel > 5)
            {
                reqTip = "月亮";
            }
            uiMercenaryAdvanceInfoItem.TextMercenaryUpgradeTip.text =  string.Format("建议添加{0}个{1}{2}{3}",consump.EmpCount,currentStarLevel,reqTip,mercenary.EmployeeBaseProp.EmployeeName) ;
        }
    }

    /// <summary>
    /// Called with the current pick count and price. ResumeData passes 0 and 0, giving 0/max and a
    /// cost of 0.
    /// </summary>
    public void UpdateUpgraeData(int choosenumber,int costmoney)
    {
        if (uiMercenaryAdvanceInfoItem.Text_ChooseNumberRate)
        {
            uiMercenaryAdvanceInfoItem.Text_ChooseNumberRate.text = string.Format("{0}/{1}", choosenumber, maxChooseNumber);
        }

        if (uiMercenaryAdvanceInfoItem.Text_Cost)
        {
            uiMercenaryAdvanceInfoItem.Text_Cost.text = costmoney.ToString();
        }
    }
}
