/*
 * Shows the soft and hard currency panels while the popup is active, hides them when it is
 * deactivated, and forwards the two buy buttons to the task bar. Each buy click first reactivates
 * the popup.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;

public class PopUpBuyMoneyBox : BasicPageControl {

    public TaskBarPageControl taskBar;
    public GameObject softMoney;
    public GameObject hardMoney;
    string Text_Tips;

    public override void SetPageActive() {
        base.SetPageActive();
        // An empty tip is replaced with a default message; a null value is kept as it is.
        Text_Tips = CommonToolPageManager.Instance.Current_Tips;
        if (Text_Tips == string.Empty)
        {
            Text_Tips = "未知错误";
        }
        softMoney.SetActive(true);
        hardMoney.SetActive(true);
	}

	public override void SetPageDeactive () {
        softMoney.SetActive(false);
        hardMoney.SetActive(false);
        base.SetPageDeactive();
	}

    public void BuySoftMoney()
    {
        // Calls SetPageActive again, which re-shows both currency panels, before handing the click
        // to the task bar.
        SetPageActive();
        taskBar.OnClick_HardMoneyToSoftMoneyPage();
    }

    public void BuyHardMoney()
    {
        SetPageActive();
        taskBar.OnClick_BuyHardMoney();
    }
}
