/*
 * Provides the sell-quantity panel nested under the info page. InitData receives the item's name,
 * owned count, unit price, currency, quality and icon, resets the quantity to 1 and renders. The
 * plus, minus and max buttons keep SoldNumber within the owned count, and UpdateData rewrites the
 * quantity field and the total price. Confirm sends the sale for the focused material and, on
 * success, flags materials for refresh and closes. Opening and closing slide the panel between x=0
 * and x=330, and the real deactivation waits AnimationTimer so the slide can finish.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;
using UnityEngine;

public class GoodSoldPageControl : BasicPageControl
{
    public UICommonAnimation ThisUICommonAnimation;
    private float AnimationTimer = 0.2f;

    /// <summary>
    /// Labels and images assigned in the inspector. InitData checks each one before use, but Awake
    /// and the click handlers use Text_SoldNumber without a check.
    /// </summary>
    [System.Serializable]
    public class UIGoodSold
    {
        public Text Text_Name;
        public Text Text_MaxNumber;
        public Text Text_SoldNumber;
        public Text Text_SoldTotalMoney;
        public Image Image_SoldType;
        public Image Image_SoldQulity;
        public Image Image_Sold;
    }

    public GoodSoldPageControl.UIGoodSold uiGoodSold;

    public void InitData(string name,int ownnumber,int soldmoney,ResourceTypeEnum soldType,int quilty,string iconName)
    {
        // Stores the limits the quantity buttons use. The quantity restarts at 1 for every new
        // item, even when ownnumber is 0.
        CanSoldMaxNumber = ownnumber;
        SoldMoney = soldmoney;
        SoldNumber = 1;
        if (uiGoodSold.Text_Name)
        {
            uiGoodSold.Text_Name.text = name;
            // The name colour and the quality frame come from the same value: quality 3 loads the
            // sprite Icon_Quality_3.
            uiGoodSold.Text_Name.color = UICommonUtils.GetColorByQuality(quilty);
        }
        if (uiGoodSold.Image_Sold)
        {
            uiGoodSold.Image_Sold.sprite = UICommonUtils.LoadSprite(iconName);
        }

        if (uiGoodSold.Image_SoldQulity)
        {
            uiGoodSold.Image_SoldQulity.sprite = UICommonUtils.LoadSprite(string.Format("Icon_Quality_{0}", quilty));
        }

        if (uiGoodSold.Text_MaxNumber)
        {
            uiGoodSold.Text_MaxNumber.text = ownnumber.ToString();
        }

        if (uiGoodSold.Image_SoldType)
        {
            // Only SoftMoney and HardMoney set a currency icon; any other type leaves the previous
            // sprite.
            switch (soldType)
            {
                case ResourceTypeEnum.SoftMoney:
                    uiGoodSold.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
                    break;
                case ResourceTypeEnum.HardMoney:
                    uiGoodSold.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_Gem");
                    break;
            }
        }
        UpdateData();
    }

    /// <summary>
    /// Writes the quantity into the InputField found in Awake, and the total as quantity times unit
    /// price. For example, 4 items at 25 shows 100.
    /// </summary>
    public void UpdateData()
    {
        if (uiGoodSold.Text_SoldNumber)
        {
            InputText.text = SoldNumber.ToString();
        }
        if (uiGoodSold.Text_SoldTotalMoney)
        {
            uiGoodSold.Text_SoldTotalMoney.text = (SoldNumber * SoldMoney).ToString();
        }
    }

    public override void SetPageActive()
    {
        // Activation comes before the slide-in so the panel is visible while it moves from x=0 to
        // x=330.
        base.SetPageActive();
        SetUIAnimationActive(true);
    }

    public override void SetPageDeactive()
    {
        // When the parent holds the info page, that page is deactivated too, so closing here
        // closes both.
        if (transform.parent.GetComponent<GoodInfoPageControl>())
        {
            transform.parent.GetComponent<GoodInfoPageControl>().SetPageDeactive();
        }
        SetUIAnimationActive(false);
        // Invoke by name waits AnimationTimer (0.2 s) for the slide-out, then RealSetPageDeactive
        // does the actual close.
        Invoke("RealSetPageDeactive", AnimationTimer);
    }

    /// <summary>
    /// GoodInfoPageControl.SetPageActive also calls this directly to close without animation. It
    /// resets the panel to its resting position so the next slide-in starts from x=0.
    /// </summary>
    public void RealSetPageDeactive()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        if (ThisUICommonAnimation)
        {
            ThisUICommonAnimation.transform.localPosition = new Vector3(0f, -360f, 0f);
        }
        base.SetPageDeactive();
    }
    /// <summary>
    /// true slides from x=0 to x=330 at y=-346, and false does the reverse. Both reuse one
    /// animation component, so From and To are rewritten before every play.
    /// </summary>
    private void SetUIAnimationActive(bool active)
    {
        if (ThisUICommonAnimation == null)
        {
            return;
        }
        if (active)
        {
            ThisUICommonAnimation.Form = new Vector3(0f, -346f, 0f);
            ThisUICommonAnimation.To = new Vector3(330f, -346f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
        else
        {
            ThisUICommonAnimation.To = new Vector3(0f, -346f, 0f);
            ThisUICommonAnimation.Form = new Vector3(330f, -346f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
    }
    /// <summary>
    /// Current quantity, unit price and owned count. InitData sets them, and the buttons and
    /// UpdateData read them.
    /// </summary>
    private int SoldNumber;
    private int SoldMoney;
    private int CanSoldMaxNumber;

    private InputField InputText;

    void Awake()
    {
        // The InputField is taken from the quantity label's parent, so the label must sit directly
        // under the input object.
        InputText = uiGoodSold.Text_SoldNumber.transform.parent.GetComponent<InputField>();
    }

    /// <summary>
    /// 改变出售数量
    /// </summary>
    public void OnClick_ChangeSoldNumber(int changevalue)
    {
        
        // The buttons start from the displayed text, not from SoldNumber, so the field must hold
        // an integer. -1 never goes below 1, so 1 stays 1. +1 caps at the owned count, so with 5
        // owned, 5 stays 5. Any other value jumps straight to the owned count.
        switch (changevalue)
        {
            case -1:
                int temp1 = int.Parse(uiGoodSold.Text_SoldNumber.text);
                temp1--;
                temp1 = Mathf.Min(temp1, CanSoldMaxNumber);
                temp1 = Mathf.Max(temp1, 0);
                SoldNumber = temp1;
                SoldNumber = Mathf.Max(1, SoldNumber);
                UpdateData();
                break;
            case 1:
                int temp = int.Parse(uiGoodSold.Text_SoldNumber.text);
                temp++;
                temp = Mathf.Min(temp, CanSoldMaxNumber);
                temp = Mathf.Max(temp, 0);
                SoldNumber = temp;
                SoldNumber = Mathf.Min(SoldNumber, CanSoldMaxNumber);
                UpdateData();
                break;
            default:
                SoldNumber = CanSoldMaxNumber;
                UpdateData();
                break;
        }
    }

    public void OnClick_SoldGoodConfirm()
    {
        // The quantity is re-read from the field and clamped to 0 through the owned count. For
        // example, typing 9 with 6 owned sells 6.
        SoldNumber = int.Parse(uiGoodSold.Text_SoldNumber.text);
        SoldNumber = Mathf.Max(SoldNumber, 0);
        SoldNumber = Mathf.Min(SoldNumber, CanSoldMaxNumber);

        ResultActionModel Result = null;
        // Each listed type number selects its own sell call, passing the focused id and the
        // clamped quantity.
        switch (UICommonPageData.Instance.OnfocusMaterial_Type)
        {
            case 3:
                Result = PlayerWeaponFragmentBll.SalePlayerWeaponFragment(UICommonPageData.Instance.OnfocusMaterial_Id, SoldNumber);
                break;
            case 5:
                Result = PlayerConsumeBll.SalePlayerConsume(UICommonPageData.Instance.OnfocusMaterial_Id, SoldNumber);
                break;
            case 4:
                Result = PlayerDefendComponentMatBll.SalePlayerDefendComponentMat(UICommonPageData.Instance.OnfocusMaterial_Id, SoldNumber);
                break;
            case 2:
                Result = PlayerWeaponComponentMatBll.SalePlayerWeaponComponentMat(UICommonPageData.Instance.OnfocusMaterial_Id, SoldNumber);
                break;
            case 11:
                Result = PlayerMechaMatBll.SalePlayerMechaMat(UICommonPageData.Instance.OnfocusMaterial_Id, SoldNumber);
                break;
        }

        // Only success is handled: the refresh flag is set, a tip is shown and the panel closes,
        // which also closes the parent info page.
        if (Result.IsSuccess)
        {
            UICommonPageData.Instance.IsUpdateMaterial = Result.IsSuccess;
            CommonToolPageManager.Instance.Current_Tips = "成功售出";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            SetPageDeactive();
        }
    }
}
