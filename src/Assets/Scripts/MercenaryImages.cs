/*
 * Represents one mercenary portrait that the player can toggle as the chosen swap target on
 * MercenaryCamp. Selecting one clears the mark on every other portrait.
 */
using UnityEngine;
using UnityEngine.UI;
//雇佣兵头像的参数注入
public class MercenaryImages : MonoBehaviour {

	public Text Power;
	public Image MercenaryIcon;
	public Image MercenaryType;
	public Text MercenaryName;
	//等级
	public Text MercenaryLevel;
	bool IsChoice = false;
	public GameObject ChoiceMark;//选中的时候的标记
	/// <summary>
	/// Copies this portrait's name and parsed power into MercenaryCamp.TheChoice, or resets
	/// TheChoice on a second click. In both cases it then refreshes the comparison text.
	/// </summary>
	public void ChoiceMe()
	{
		if(!IsChoice)
		{
			//取消其他头像的选中状态
			foreach (MercenaryImages other in FindObjectsOfType<MercenaryImages>())
			{
				// The loop also clears this object's own flag, and the toggle at the end sets it
				// back to true.
				other.IsChoice = false;
				other.ChoiceMark.SetActive(false);
			}
			//赋值
			MercenaryCamp.Instance.TheChoice.name = MercenaryName.text;
			// Strips the label and all spaces, so "战力 6212" becomes "6212", which parses to 6212.
			// Any other leftover text makes int.Parse throw.
			string PowerText = Power.text.Replace("战力",string.Empty).Replace(" ",string.Empty);
			MercenaryCamp.Instance.TheChoice.power = int.Parse(PowerText);
			ChoiceMark.SetActive(true);
			//激活更换的按钮和对比的界面
			MercenaryCamp.Instance.ChoiceActive.SetActive(true);
		}
		else
		{
			//重置值
			MercenaryCamp.Instance.TheChoice = new BasiInfoImages();
			ChoiceMark.SetActive(false);
			MercenaryCamp.Instance.ChoiceActive.SetActive(false);
		}
		IsChoice = !IsChoice;
		MercenaryCamp.Instance.SetShowCompared();
	}
}
