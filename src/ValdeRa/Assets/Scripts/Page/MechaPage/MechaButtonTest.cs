/*
 * Plays the button sound, casts index to MechaPageIndex to pick the subpage, then switches to
 * MechaMainPage.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class MechaButtonTest : BasicPageControl {

	public void TestOnclik(int index)
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

		MechaPageController.Instance.mechaPageIndex = (MechaPageController.MechaPageIndex)index;
		AllPageManager.Instance.ChangePageWithButtonClick("MechaMainPage", false);


	}

}
