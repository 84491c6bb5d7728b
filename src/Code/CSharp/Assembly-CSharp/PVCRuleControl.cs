/*
 * Shows the rules page for PVC mode. Each time the page opens, Init fills the reward and rule
 * texts from GameRuleBll, and ShowExplain switches between explanation panels.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class PVCRuleControl : BasicPageControl {
	public System.Collections.Generic.List<GameObject> Explain;
	public Text RuleText;
	public Text RewardText;

	private void Start ()
	{
	
	}

	public override void SetPageActive()
	{
		Init();
		base.SetPageActive();
	}

	public override void SetPageDeactive()
	{
		base.SetPageDeactive();
	}

	public void OnClick_CloseItself()
	{
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
		CommonToolPageManager.Instance.CloseCurrentPage("PVCRulePage");
	}

	public void Init()
	{
		string content = GameRuleBll.Instance.GetRewardByGameModel((int)MelvaLio.Game.Model.GameModeEnum.PVC);
		// Empty content leaves the text as it was before.
		if (!string.IsNullOrEmpty(content))
		{
			RewardText.text = content;
		}
		string rule = GameRuleBll.Instance.GetRuleByGameModel((int)MelvaLio.Game.Model.GameModeEnum.PVC);
		if (!string.IsNullOrEmpty(rule))
		{
			RuleText.text = rule;
		}
	}

	public void ShowExplain(int Num)
	{
		GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);

		// Every panel is hidden, and its local y and z are reset to 0 while x is kept, before one
		// is shown.
		for (int i = 0; i < Explain.Count; i++)
		{
			if (Explain[i])
			{
				Explain[i].SetActive(false);
				Explain[i].transform.localPosition = new Vector3(Explain[i].transform.localPosition.x,0,0);
			}
		}
		// Num is 1-based, so Num 2 shows Explain[1]. A Num above the list count shows nothing.
		if ((Num <= Explain.Count) && Explain[Num - 1])
		{
			Explain[Num - 1].SetActive(true);
		}
	}
}
