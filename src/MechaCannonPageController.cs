/*
 * Handles the cannon training and stage-up buttons. Each button sets the OneFoster and UpStage
 * flags and sends an upgrade request with its own arguments. If the request is accepted
 * immediately, the button re-registers ActionMehcaUpGrade for the MechaCannonUpGrade event. The
 * response handler reads the flags left by the latest click to pick the tip and, after a stage-up,
 * opens the advance success popup. Page display is delegated to the MechaCannonPageInfo component
 * on the same GameObject.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

/// <summary>
/// 机甲火炮界面控制
/// </summary>
public class MechaCannonPageController : BasicPageControl {

public static MechaCannonPageController Instance
{
	get
	{
		return instance;
	}
}

/// <summary>
/// These flags are shared between clicks and responses; a second click before the response arrives
/// overwrites them.
/// </summary>
bool OneFoster = false;
bool UpStage = false;
private static MechaCannonPageController instance;

MechaCannonPageInfo page;

public override void SetPageActive()
{
	base.SetPageActive();
}

public override void SetPageDeactive()
{
	base.SetPageDeactive();
}

void Awake () 
{
	instance = this;
	// MechaCannonPageInfo must sit on the same GameObject, or the later page calls fail.
	page = gameObject.GetComponent<MechaCannonPageInfo>();
}

public void ButtonChangeCannon_OnClick()
{
	UICommonPageData.Instance.MechaOtherTypeID = 1;
	CommonToolPageManager.Instance.OpenToolPageWithName("MechaOtherPage",true);
}

public void ButtonCoin_OnClick()
{
	OneFoster = false;
	UpStage = false;
	// Arguments (1,1,1); the high button differs only in the first argument, and the one-shot
	// button uses 50 as the second.
	ResultActionModel ra = MechaSystemManager.Instance.RequestPlayerMechaCannonUpGrade(1, 1, 1);
	if (!ra.IsSuccess)
	{
		CommonToolPageManager.Instance.Current_Tips = ra.ErrorMsg;
		CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		return;
	}

	// Removing before adding keeps repeated clicks from layering registrations of the same
	// handler.
	MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
	MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
}

public void ButtonHigh_OnClick()
{
	OneFoster = false;
	UpStage = false;
	ResultActionModel ra = MechaSystemManager.Instance.RequestPlayerMechaCannonUpGrade(2, 1, 1);
	if (!ra.IsSuccess)
	{
		CommonToolPageManager.Instance.Current_Tips = ra.ErrorMsg;
		CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		return;
	}

	MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
	MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
}

public void ButtonOne_OnClick()
{
	OneFoster = true;
	UpStage = false;
	ResultActionModel ra = MechaSystemManager.Instance.RequestPlayerMechaCannonUpGrade(2, 50, 1);
	if (!ra.IsSuccess)
	{
		CommonToolPageManager.Instance.Current_Tips = ra.ErrorMsg;
		CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		return;
	}

	MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
	MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
}

public void ButtonUpStage_OnClick()
{
	// Only UpStage is set; OneFoster keeps the value from the previous click.
	UpStage = true;
	// The third argument is 2 here and 1 on every other button.
	ResultActionModel ra = MechaSystemManager.Instance.RequestPlayerMechaCannonUpGrade(2, 1,2);
	if (!ra.IsSuccess)
	{
		CommonToolPageManager.Instance.Current_Tips = ra.ErrorMsg;
		CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		return;
	}

	MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
	MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
}

public void ActionMehcaUpGrade(object obj)
{
	ResultActionModel ra = obj as ResultActionModel;
	// On success the handler removes itself; on failure it stays registered and handles the next
	// event too.
	if (ra != null && ra.IsSuccess)
	{

		MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaCannonUpGrade, ActionMehcaUpGrade);
		// The mecha page data is refreshed before the tip is shown.
		MechaPageController.Instance.UpdataMechaPageData();
		page.ShowTextTip(OneFoster, UpStage);
		if(UpStage)
		{
			MechaAdvanceSuccessControl.Instance.SetActiveMechaAdvanceSuccess(MechaAdvanceSuccessType.Cannon);
		}
	}
	else
	{
		CommonToolPageManager.Instance.Current_Tips = ra.ErrorMsg;
		CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
	}
}

public bool CheckCannonState()
{
	// Returns true when the upgrade model for the current cannon level has upGradeType 2.
	if (MechaSystemManager.Instance.GetMechaCannonUpGradeModel(MechaSystemManager.Instance.PlayerMechaCannon.cannonLevel).upGradeType == 2)
	{
		return true;
	}
	return false;
}

public void UpdataMechaCannonPage()
{
	page.UpdataCannonPage();
}

}
