/*
 * Represents one member slot on the team page. Each click handler highlights its own frame, hides
 * the frames of the other members in TeamConntroller.ShowTeamList and updates TeamConntroller for
 * the selected member type.
 */
using UnityEngine;
using UnityEngine.UI;
public class TeamerShowImages : MonoBehaviour
{
	public Image IconSprite;//队员的头像
	public GameObject FrameActive;//队员的激活框

	public bool IsLock;
	public void ClickGoThePlayerPage()
	{
		TeamConntroller.Instance.SetPlayerWeaponValue();
		TeamConntroller.Instance.ChangeMarceneryButton.gameObject.SetActive(false);
		FrameActive.SetActive(true);
		// PlayerInfoController.SetAllInfo reads this flag to choose the player layout.
		TeamConntroller.Instance.IsPlayer = true; 
		foreach (var item in TeamConntroller.Instance.ShowTeamList) 
		{
			// Frames are compared by reference, so only this slot's frame stays on.
			if(item.FrameActive!=this.FrameActive)
			{
				item.FrameActive.SetActive(false);
			}	
		}
	}
	public void ClickGoTheMercenaryPage()
	{
		FrameActive.SetActive(true);
		TeamConntroller.Instance.ChangeMarceneryButton.gameObject.SetActive(true);
		TeamConntroller.Instance.SetMercenaryValue();
		TeamConntroller.Instance.IsPlayer = false; 
		foreach (var item in TeamConntroller.Instance.ShowTeamList) 
		{
			if(item.FrameActive!=this.FrameActive)
			{
				item.FrameActive.SetActive(false);
			}	
		}
	}
	/// <summary>
	/// Unlike the other two handlers, this one leaves IsPlayer as it is and loads no values.
	/// </summary>
	public void ClickGoTheCarPage()
	{
		FrameActive.SetActive(true);
		TeamConntroller.Instance.ChangeMarceneryButton.gameObject.SetActive(true);
		foreach (var item in TeamConntroller.Instance.ShowTeamList) 
		{
			if(item.FrameActive!=this.FrameActive)
			{
				item.FrameActive.SetActive(false);
			}	
		}
	}
}
