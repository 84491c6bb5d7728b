/*
 * Drives a rules popup. On activation it fills the reward and rule texts for game model 1, and
 * keeps the previous text when a lookup returns null or empty. ShowExplain hides every explanation
 * panel, then shows one panel chosen by a 1-based number.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using UnityEngine.UI;

public class GVERules : BasicPageControl {
    public List<GameObject> Explain;
    public Text RuleText;
    public Text RewardText;
	// Use this for initialization
	void Start () {
	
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
        CommonToolPageManager.Instance.CloseCurrentPage("GVERulePage");
    }
	
    public void Init()
    {
        string reward = GameRuleBll.Instance.GetRewardByGameModel(1);
        if (!string.IsNullOrEmpty(reward))
        {
            RewardText.text = reward;
        }
        
        string rule = GameRuleBll.Instance.GetRuleByGameModel(1);
        if (!string.IsNullOrEmpty(rule))
        {
            RuleText.text = rule;
        }
    }

    public void ShowExplain(int Num)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        for (int i = 0; i < Explain.Count; i ++)
        {
            if (Explain[i])
            {
                Explain[i].SetActive(false);
                // Keeps the local x position and resets y and z to 0.
                Explain[i].transform.localPosition = new Vector3(Explain[i].transform.localPosition.x, 0, 0);
            }
        }

        // Num is 1-based, so Num 2 shows Explain[1]. A Num above Count leaves every panel hidden.
        if (Num <= Explain.Count && Explain[Num - 1])
        {
            Explain[Num - 1].SetActive(true);
        }
    }
}
