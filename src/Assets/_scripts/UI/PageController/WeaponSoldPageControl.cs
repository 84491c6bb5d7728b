/*
 * Shows the focused weapon on the sell page and sells it on confirm. The GoodWeaponItem is found
 * on the same object in Start; if the page is activated before Start runs, InitData skips the
 * fill. A successful sale shows a tip, closes the page and goes back through the return-button
 * navigation. A failure only shows a tip and leaves the page open.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

//有关武器出售界面的PageControl方法
public class WeaponSoldPageControl : BasicPageControl
{

    private GoodWeaponItem goodWeaponItem;

    //开始的时候首先将需求物品附加上去
    private void Start () 
	{
        goodWeaponItem = transform.GetComponent<GoodWeaponItem>();
	}

    //激活界面方法//
	public override void SetPageActive()
	{
		this.InitData();
		base.SetPageActive();
	}
 

    private void InitData()
    {
        if (goodWeaponItem)
        {
            goodWeaponItem.UpdateData(UICommonPageData.Instance.OnfocusWeapon_Id);
        }
    }


    // ----------------主菜单的一些东西
    //关闭当前界面啦-->在每个按钮总指定辽
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        CommonToolPageManager.Instance.CloseCurrentPage("WeaponSoldPage");

        base.SetPageDeactive();
    }

    //出售武器的时候，就这样子干行啦~
    public void OnClick_SoldWeapon()
    {

        ResultActionModel model = PlayerWeaponBll.SalePlayerWeapon(UICommonPageData.Instance.OnfocusWeapon_Id);

        if (model.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "出售成功！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            OnClick_CloseItself();
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "出售失败！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }


    }

}
