/*
 * Shows a success popup for a mecha star-up or a cannon advance. SetActiveMechaAdvanceSuccess
 * fills the image and text for the chosen type and then opens the page. Opening hides MechaPage
 * and shows the shared UnitShade from MechaOtherPageControl, and closing reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class MechaAdvanceSuccessControl : BasicPageControl 
{

public static MechaAdvanceSuccessControl Instance
{
	get 
	{
		return instacne;
	}
}

/// <summary>
/// Assigned in Awake; Instance is null until then.
/// </summary>
static MechaAdvanceSuccessControl instacne;

public GameObject MechaPage;
public Text TextTip;
public Image ImageMecha;
public Image ImageCannon;


public override void SetPageActive()
{
	MechaPage.SetActive(false);
	MechaOtherPageControl.Instance.UnitShade.SetActive(true);
	base.SetPageActive();
}

public override void SetPageDeactive()
{
	MechaPage.SetActive(true);
	MechaOtherPageControl.Instance.UnitShade.SetActive(false);
	base.SetPageDeactive();
}

public void SetActiveMechaAdvanceSuccess(MechaAdvanceSuccessType type)
{
	switch (type)
	{
		case MechaAdvanceSuccessType.Mecha:
			ActiveMecha();
			break;
		case MechaAdvanceSuccessType.Cannon:
			ActiveCannon();
			break;
		// Any other type still opens the popup with its previous contents.
		default:
			break;
	}
	SetPageActive();
}

public void ActiveMecha()
{
	ImageMecha.gameObject.SetActive(true);
	ImageCannon.gameObject.SetActive(false);
	TextTip.text = "机甲升星成功";
	// The sprite name is "Mecha" followed by the id, so MechaID 2 loads "Mecha2".
	ImageMecha.sprite = UICommonUtils.LoadSprite("Mecha"+MechaPageModel.Instance.MechaID);
}

public void ActiveCannon()
{
	ImageMecha.gameObject.SetActive(false);
	ImageCannon.gameObject.SetActive(true);
	TextTip.text = "火炮升阶成功";
	// Uses the same "Artillery_0" naming as the cannon list icons.
	ImageCannon.sprite = UICommonUtils.LoadSprite("Artillery_0"+MechaPageModel.Instance.CannonID);
}

public void SetDeActiveMechaAdvanceSuccess()
{
	SetPageDeactive();
}

void Awake () {
	instacne = this;
}

}
