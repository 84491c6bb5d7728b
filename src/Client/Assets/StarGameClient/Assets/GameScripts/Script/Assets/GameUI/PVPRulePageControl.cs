/*
 * Shows the PVP rules page. Each activation fills the rule and reward texts from the game-rule
 * business layer for the PVP mode. ShowExplain hides every explanation panel and then shows the
 * one picked by a 1-based number. Closing clears the tool page manager's current page name and
 * asks it to close the page by name.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Game.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PVPRulePageControl : BasicPageControl
{
    public List<GameObject> Explain;
    public Text RuleText, RewardText;
    void Start()
    {

    }
    public override void SetPageActive()
    {
        // Texts are filled before the base call makes the page visible.
        this.Init();
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        CommonToolPageManager.Instance.CloseCurrentPage("PVPRulePage");
    }

    public void Init()
    {

        string rewardtext = GameRuleBll.Instance.GetRewardByGameModel((int)GameModeEnum.PVP);
        // A null or empty result leaves whatever text the label already shows.
        if (!string.IsNullOrEmpty(rewardtext))
        {
            RewardText.text = rewardtext;
        }
        string ruletext = GameRuleBll.Instance.GetRuleByGameModel((int)GameModeEnum.PVP);
        if (!string.IsNullOrEmpty(ruletext))
        {
            RuleText.text = ruletext;
        }
    }
    /// <summary>
    /// 显示规则
    /// </summary>
    /// <param name="Num"></param>
    public void ShowExplain(int Num)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        for (int i = 0; i < Explain.Count; i++)
        {
            if (Explain[i])
            {
                Explain[i].SetActive(false);
                // Keeps x and resets y and z to 0, so each panel sits at y 0 when it is shown
                // again.
                Explain[i].transform.localPosition = new Vector3(Explain[i].transform.localPosition.x, 0, 0);
            }
        }
        // Num is 1-based: Num 2 shows Explain[1], and a Num above Count shows nothing.
        if (Num <= Explain.Count)
        {
            if (Explain[Num - 1])
            {
                Explain[Num - 1].SetActive(true);
            }
        }
    }
}
