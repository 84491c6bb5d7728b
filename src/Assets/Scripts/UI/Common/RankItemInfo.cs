/*
 * Fills one row of a leaderboard list. A row can be built in three ways: Init takes a server
 * Parameters record, InitArmy takes a legion model, and UpdateMyInfomation builds the row whose
 * GameObject is named "MySelf" from the local player data and the rank positions held in the
 * RankBll and LegionSystemManager singletons. OnEnable subscribes to rank-data return events,
 * choosing them by which widgets the prefab has assigned, and OnDisable removes the same
 * subscriptions. Each event runs one handler that rebuilds the player's own row. Positions 1 to 3
 * show a "Rank_N" sprite in place of the number text, and clicking another player's row opens the
 * friend info page.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Game.PVC;
using MelvaLio.Model;
using System.Collections.Generic;
using System;

/// <summary>
/// All widget references come from the inspector and any of them may be left empty. Each use tests
/// the reference first through Unity's implicit bool, which is false for an unassigned or destroyed
/// object.
/// </summary>
public class RankItemInfo : MonoBehaviour {
    /// <summary>
    /// Widgets for player rankings. Which of them are assigned decides both what Init writes and
    /// which rank events OnEnable subscribes to.
    /// </summary>
    public UIRankItemInfo uiRankItemInfo;
    /// <summary>
    /// Widgets for legion rankings, used by InitArmy and by the legion part of UpdateMyInfomation.
    /// </summary>
    public ArmyUI armyUI;

    /// <summary>
    /// Rebuilds the player's own row right away so it is current when shown, then subscribes so
    /// that later server replies refresh it again.
    /// </summary>
    void OnEnable()
    {
        // The player's own row is recognised only by this GameObject name, and UpdateMyInfomation
        // checks the same name again.
        if (gameObject.name == "MySelf")
        {
            UpdateMyInfomation();
        }

        // Each board subscribes only when its value widget exists. For example, a prefab with just
        // Text_Power listens only to the fight-power return.
        if (uiRankItemInfo.Text_Level)
        {
            // Each event registered here goes to PlayerLevelRankDataServerReturn, whichever board
            // raised it.
            Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PlayerLevelRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_PVCScore)
        {
            Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.ChallengeScoreRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_PVPScore)
        {
            Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PvpGradeScoreRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_Power)
        {
            Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PlayerFightPowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_Fire)
        {
            Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PlayerFirePowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        // The legion board uses LegionSystemManager's rank-data event instead of a RankBll one.
        if (armyUI.Text_ArmyRankNum)//军团的排名排行 
        {
            Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.GetLegionRankData, PlayerLevelRankDataServerReturn);
        }
    }

    /// <summary>
    /// Tests exactly the same conditions as OnEnable, so each registration is matched by one
    /// removal, provided the widget references do not change while the row is enabled.
    /// </summary>
    void OnDisable()
    {
        if (uiRankItemInfo.Text_Level)
        {
            Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerLevelRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_PVCScore)
        {
            Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.ChallengeScoreRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_PVPScore)
        {
            Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PvpGradeScoreRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_Power)
        {
            Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerFightPowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (uiRankItemInfo.Text_Fire)
        {
            Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerFirePowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        }
        if (armyUI.Text_ArmyRankNum)
        {
            Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager>.Instance.GetLegionRankData, PlayerLevelRankDataServerReturn);
        }
    }

    /// <summary>
    /// Ignores the event payload and rebuilds from the singletons' current state. For rows not
    /// named "MySelf", UpdateMyInfomation returns without doing anything, so those rows react to no
    /// event.
    /// </summary>
    public void PlayerLevelRankDataServerReturn(object obj)
    {
        UpdateMyInfomation();
    }

    /// <summary>
    /// Copies each known key in parameters into its widget if that widget is assigned. A missing
    /// key leaves its widget unchanged, and a null parameters returns before anything is touched.
    /// </summary>
    public void Init(Parameters parameters)
    {
        if (parameters == null)
        {
            return;
        }
        // Click handling is set up only when the record has a playerId. The nickname defaults to
        // an empty string when "nickName" is absent.
        if (parameters.ContainsKey("playerId"))
        {
            int playerId = parameters.GetInt("playerId");
            string name = string.Empty;
            if (parameters.ContainsKey("nickName"))
            {
                name = parameters.GetUtfString("nickName");
            }
            // Removing the old listeners first means calling Init again on the same row replaces
            // the click target instead of adding a second one. The lambda captures the local
            // playerId and name of this call.
            if (GetComponent<Button>() != null)
            {
                GetComponent<Button>().onClick.RemoveAllListeners();
                GetComponent<Button>().onClick.AddListener(() => OnClick_GoToFriendInfoPage(playerId, name));
            }
        }
        // Every rank-number text that is assigned gets the same "rowNo" value, read as a long.
        if (uiRankItemInfo.Text_RankNum && parameters.ContainsKey("rowNo"))
        {
            uiRankItemInfo.Text_RankNum.text = string.Format("{0}", parameters.GetLong("rowNo"));
        }
        if (uiRankItemInfo.Text_PVPRankNum && parameters.ContainsKey("rowNo"))
        {
            uiRankItemInfo.Text_PVPRankNum.text = string.Format("{0}", parameters.GetLong("rowNo"));
        }
        if (uiRankItemInfo.Text_PowerRankNum && parameters.ContainsKey("rowNo"))
        {
            uiRankItemInfo.Text_PowerRankNum.text = string.Format("{0}", parameters.GetLong("rowNo"));
        }
        if (uiRankItemInfo.Text_FireRankNum && parameters.ContainsKey("rowNo"))
        {
            uiRankItemInfo.Text_FireRankNum.text = string.Format("{0}", parameters.GetLong("rowNo"));
        }
        if (uiRankItemInfo.Text_PVCRankNum && parameters.ContainsKey("rowNo"))
        {
            uiRankItemInfo.Text_PVCRankNum.text = string.Format("{0}", parameters.GetLong("rowNo"));
        }
        if (uiRankItemInfo.Text_PlayerName && parameters.ContainsKey("nickName"))
        {
            uiRankItemInfo.Text_PlayerName.text = string.Format("{0}", parameters.GetUtfString("nickName"));
        }
        // Chooses between the medal and the number. For example, rowNo 2 loads sprite "Rank_2",
        // shows it, and hides the number texts, while rowNo 7 hides the medal and shows the number
        // texts, which already read "7".
        if (uiRankItemInfo.Image_Star && parameters.ContainsKey("rowNo"))
        {
            if (parameters.GetLong("rowNo") > 3)
            {
                uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                if (uiRankItemInfo.Text_RankNum)
                {
                    uiRankItemInfo.Text_RankNum.gameObject.SetActive(true);
                }
                if (uiRankItemInfo.Text_PVPRankNum)
                {
                    uiRankItemInfo.Text_PVPRankNum.gameObject.SetActive(true);
                }
                if (uiRankItemInfo.Text_PowerRankNum)
                {
                    uiRankItemInfo.Text_PowerRankNum.gameObject.SetActive(true);
                }
                if (uiRankItemInfo.Text_FireRankNum)
                {
                    uiRankItemInfo.Text_FireRankNum.gameObject.SetActive(true);
                }
                if (uiRankItemInfo.Text_PVCRankNum)
                {
                    uiRankItemInfo.Text_PVCRankNum.gameObject.SetActive(true);
                }
            }
            else
            {
                string sprName = string.Format("Rank_{0}", parameters.GetLong("rowNo"));
                uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                if (uiRankItemInfo.Text_RankNum)
                {
                    uiRankItemInfo.Text_RankNum.gameObject.SetActive(false);
                }
                if (uiRankItemInfo.Text_PVPRankNum)
                {
                    uiRankItemInfo.Text_PVPRankNum.gameObject.SetActive(false);
                }
                if (uiRankItemInfo.Text_PowerRankNum)
                {
                    uiRankItemInfo.Text_PowerRankNum.gameObject.SetActive(false);
                }
                if (uiRankItemInfo.Text_FireRankNum)
                {
                    uiRankItemInfo.Text_FireRankNum.gameObject.SetActive(false);
                }
                if (uiRankItemInfo.Text_PVCRankNum)
                {
                    uiRankItemInfo.Text_PVCRankNum.gameObject.SetActive(false);
                }
            }
        }
        // The level text is written only when the "userlevel" key is present.
        if (uiRankItemInfo.Text_Level && parameters.ContainsKey("userlevel"))
        {
            uiRankItemInfo.Text_Level.text = string.Format("{0}", parameters.GetInt("userlevel"));
        }
        if (uiRankItemInfo.Text_VIPLevel && parameters.ContainsKey("uservipLevel"))
        {
            // The VIP text gets a "V" prefix, so a uservipLevel of 5 is shown as "V5".
            uiRankItemInfo.Text_VIPLevel.text = string.Format("V{0}", parameters.GetInt("uservipLevel"));
        }
        // The "scroe" key is read as seconds and formatted by GetTimerBySecond after the
        // clear-time label. The "sectionId" key only gates this branch and its value is not read.
        if (uiRankItemInfo.Text_PVCScore && parameters.ContainsKey("scroe") && parameters.ContainsKey("sectionId"))
        {
            uiRankItemInfo.Text_PVCScore.text = string.Format("通关时间：{0}", UICommonUtils.GetTimerBySecond(parameters.GetInt("scroe")));
        }
        // The PVP score reads the same "scroe" key, shown as a plain integer.
        if (uiRankItemInfo.Text_PVPScore && parameters.ContainsKey("scroe"))
        {
            uiRankItemInfo.Text_PVPScore.text = string.Format("{0}", parameters.GetInt("scroe"));
        }
        if (uiRankItemInfo.Text_PVPName)
        {
            // Looks up the grade row for "grade" in PvpDataBll and shows its "name" entry.
            Parameters data = Singleton<PvpDataBll>.Instance.GetGradeData(parameters.GetInt("grade"));
            uiRankItemInfo.Text_PVPName.text = string.Format("{0}", data.GetUtfString("name"));
        }
        if (uiRankItemInfo.Text_Power && parameters.ContainsKey("fightpower"))
        {
            uiRankItemInfo.Text_Power.text = string.Format("{0}", parameters.GetInt("fightpower"));
        }
        if (uiRankItemInfo.Text_Fire && parameters.ContainsKey("firepower"))
        {
            uiRankItemInfo.Text_Fire.text = string.Format("{0}", parameters.GetInt("firepower"));
        }
        if (uiRankItemInfo.Image_Head)
        {
            // Maps "iconId" through GetPlayerPhoto to a sprite name, then loads that sprite.
            uiRankItemInfo.Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(parameters.GetInt("iconId")));
        }
    }

    /// <summary>
    /// Fills one legion row from the model. The legion widgets are only written when assigned, but
    /// the model itself is read without a null check.
    /// </summary>
    public void InitArmy(LegionRankDataModel data)
    {
        if (armyUI.Image_Army)
        {
            //军团队徽
            armyUI.Image_Army.sprite = UICommonUtils.LoadSprite(data.LegionIcon);
        }
        if (armyUI.Image_ArmyGrade)
        {
            //军衔图片
            armyUI.Image_ArmyGrade.sprite = UICommonUtils.LoadSprite("Dan_"+ data.LegionRank);
        }
        //军团段位名称
        string gradeName = string.Empty;
        // Maps legion ranks 1 to 6 to their grade labels. Any other value leaves gradeName empty,
        // so the grade text is cleared.
        switch (data.LegionRank)
        {
            case 1:
                gradeName = "青铜";
                break;
            case 2:
                gradeName = "白银";
                break;
            case 3:
                gradeName = "黄金";
                break;
            case 4:
                gradeName = "白金";
                break;
            case 5:
                gradeName = "钻石";
                break;
            case 6:
                gradeName = "金钻";
                break;
        }
        if(armyUI.Image_ArmyGradeName)
        {
            armyUI.Image_ArmyGradeName.text = gradeName;
        }
        if(armyUI.Image_ArmyName)
        {
            armyUI.Image_ArmyName.text = data.LegionName;
        }
        if(armyUI.Image_ArmyScore)
        {
            // LegionActivePoint is shown with its default ToString formatting.
            armyUI.Image_ArmyScore.text = data.LegionActivePoint.ToString();
        }

        if (armyUI.Text_ArmyRankNum)
        {
            // The number is written first. For rankings 1 to 3 the medal sprite is then loaded and
            // the number text is hidden, while any other ranking, including 0, hides the medal.
            armyUI.Text_ArmyRankNum.text = string.Format("{0}", data.Ranking);
            if (uiRankItemInfo.Image_Star)
            {
                if(data.Ranking > 3 || data.Ranking < 1)
                {
                    uiRankItemInfo.Image_Star.gameObject.SetActive(false);               
                }
                else
                {
                    uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                    string sprName = string.Format("Rank_{0}", data.Ranking);
                    uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                    armyUI.Text_ArmyRankNum.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the "MySelf" row from local data. It returns early when no player info is
    /// available. Image_Star is shared by every rank section below, and they run in order, so when
    /// several rank texts are assigned, the last section that reaches it decides the medal's sprite
    /// and visibility.
    /// </summary>
    public void UpdateMyInfomation()
    {
        if (gameObject.name == "MySelf")
        {
            PlayerGameDataInfoModel data = PlayerGameDataInfoBll.GetPlayerInfo();
            if (data == null)
            {
                return;
            }

            // Level rank. The position is written as a number, then replaced by the not-ranked
            // label when it is below 1. For example, 0 shows the label and hides the medal, 2
            // shows "Rank_2" and hides the text, and 15 shows "15" with no medal.
            if (uiRankItemInfo.Text_RankNum)
            {
                uiRankItemInfo.Text_RankNum.text =
                    string.Format("{0}", Singleton<RankBll>.Instance.CurrentPlayerLevelRankPosition);
                if(Singleton<RankBll>.Instance.CurrentPlayerLevelRankPosition < 1)
                {
                    uiRankItemInfo.Text_RankNum.text =
                    string.Format("{0}", "未上榜");
                }
                if (uiRankItemInfo.Image_Star)
                {
                    if (Singleton<RankBll>.Instance.CurrentPlayerLevelRankPosition > 3 ||
                    Singleton<RankBll>.Instance.CurrentPlayerLevelRankPosition < 1)
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                    }
                    else
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                        string sprName = string.Format("Rank_{0}", Singleton<RankBll>.Instance.CurrentPlayerLevelRankPosition);
                        uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                        uiRankItemInfo.Text_RankNum.gameObject.SetActive(false);
                    }
                }
            }
            // PVP grade-score rank. It follows the same below-1 and 1-to-3 rules, but picks the
            // text with if/else instead of overwriting it.
            if (uiRankItemInfo.Text_PVPRankNum)
            {
                if(Singleton<RankBll>.Instance.CurrentPlayerGradeScoreRank < 1)
                {
                    uiRankItemInfo.Text_PVPRankNum.text =
                    string.Format("{0}", "未上榜");
                }
                else
                {
                    uiRankItemInfo.Text_PVPRankNum.text =
                    string.Format("{0}", Singleton<RankBll>.Instance.CurrentPlayerGradeScoreRank);
                }
                if (uiRankItemInfo.Image_Star)
                {
                    if (Singleton<RankBll>.Instance.CurrentPlayerGradeScoreRank > 3 ||
                    Singleton<RankBll>.Instance.CurrentPlayerGradeScoreRank < 1)
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                    }
                    else
                    {
                        string sprName = string.Format("Rank_{0}", Singleton<RankBll>.Instance.CurrentPlayerGradeScoreRank);
                        uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                        uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                        uiRankItemInfo.Text_PVPRankNum.gameObject.SetActive(false);
                    }
                }
                
            }
            // Fight-power rank, following the same rules as the sections above.
            if (uiRankItemInfo.Text_PowerRankNum)
            {
                if(Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank < 1)
                {
                    uiRankItemInfo.Text_PowerRankNum.text =
                    string.Format("{0}", "未上榜");
                }
                else
                {
                    uiRankItemInfo.Text_PowerRankNum.text =
                    string.Format("{0}", Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank);
                }

                if (uiRankItemInfo.Image_Star)
                {
                    if (Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank > 3 ||
                    Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank < 1)
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                    }
                    else
                    {
                        string sprName = string.Format("Rank_{0}", Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank);
                        uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                        uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                        uiRankItemInfo.Text_PowerRankNum.gameObject.SetActive(false);
                    }
                }         
            }
            // Fire-power rank, following the same rules as the sections above.
            if (uiRankItemInfo.Text_FireRankNum)
            {
                uiRankItemInfo.Text_FireRankNum.text =
                    string.Format("{0}", Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank);
                if(Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank < 1)
                {
                    uiRankItemInfo.Text_FireRankNum.text =
                    string.Format("{0}", "未上榜");
                }
                if (uiRankItemInfo.Image_Star)
                {
                    if (Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank > 3 ||
                    Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank < 1)
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                    }
                    else
                    {
                        string sprName = string.Format("Rank_{0}", Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank);
                        uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                        uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                        uiRankItemInfo.Text_FireRankNum.gameObject.SetActive(false);
                    }
                }          
            }
            // Challenge-score rank, following the same rules as the sections above.
            if (uiRankItemInfo.Text_PVCRankNum)
            {
                uiRankItemInfo.Text_PVCRankNum.text =
                    string.Format("{0}", Singleton<RankBll>.Instance.CurrentPlayerChallengeScoreRank);
                if(Singleton<RankBll>.Instance.CurrentPlayerChallengeScoreRank < 1)
                {
                    uiRankItemInfo.Text_PVCRankNum.text =
                    string.Format("{0}", "未上榜");
                }
                if (uiRankItemInfo.Image_Star)
                {
                    if (Singleton<RankBll>.Instance.CurrentPlayerChallengeScoreRank > 3 ||
                    Singleton<RankBll>.Instance.CurrentPlayerChallengeScoreRank < 1)
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                    }
                    else
                    {
                        uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                        string sprName = string.Format("Rank_{0}", Singleton<RankBll>.Instance.CurrentPlayerChallengeScoreRank);
                        uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                        uiRankItemInfo.Text_PVCRankNum.gameObject.SetActive(false);
                    }
                }            
            }

            // The player counts as having no legion only when both the legion ranking and the
            // LegionID are 0. A legion member with ranking 0 takes the else branch and sees the
            // not-ranked label.
            if (Singleton<LegionSystemManager>.Instance.SelfLegionRanking == 0 && Singleton<PlayerData>.Instance.BaseData.LegionID == 0)
            {
                if (armyUI.HaveArmy)
                {
                    armyUI.HaveArmy.gameObject.SetActive(false);
                }
                if (armyUI.NoArmy)
                {
                    armyUI.NoArmy.gameObject.SetActive(true);
                }
            }
            else
            {
                if (armyUI.HaveArmy)
                {
                    armyUI.HaveArmy.gameObject.SetActive(true);
                }
                if (armyUI.NoArmy)
                {
                    armyUI.NoArmy.gameObject.SetActive(false);
                }
                if (armyUI.Text_ArmyRankNum)
                {
                    armyUI.Text_ArmyRankNum.text =
                        string.Format("{0}", Singleton<LegionSystemManager>.Instance.SelfLegionRanking);
                    if (Singleton<LegionSystemManager>.Instance.SelfLegionRanking < 1)
                    {
                        armyUI.Text_ArmyRankNum.text =
                        string.Format("{0}", "未上榜");
                    }
                    if (uiRankItemInfo.Image_Star)
                    {
                        if (Singleton<LegionSystemManager>.Instance.SelfLegionRanking > 3 ||
                        Singleton<LegionSystemManager>.Instance.SelfLegionRanking < 1)
                        {
                            uiRankItemInfo.Image_Star.gameObject.SetActive(false);
                        }
                        else
                        {
                            uiRankItemInfo.Image_Star.gameObject.SetActive(true);
                            string sprName = string.Format("Rank_{0}", Singleton<LegionSystemManager>.Instance.SelfLegionRanking);
                            uiRankItemInfo.Image_Star.sprite = UICommonUtils.LoadSprite(sprName);
                            armyUI.Text_ArmyRankNum.gameObject.SetActive(false);
                        }
                    }
                }
                // The icon is replaced only when its name is non-null and the sprite actually
                // loads, so a failed load keeps the previous sprite. LoadSprite is called a second
                // time for the assignment.
                if (armyUI.Image_Army)
                {
                    if(Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon != null &&
                        UICommonUtils.LoadSprite(Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon) !=null)
                    {
                        armyUI.Image_Army.sprite = UICommonUtils.LoadSprite(Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon);
                    }
                }
                if (armyUI.Image_ArmyGrade)
                {
                    // Like the icon, the grade sprite "Dan_" plus the rank is assigned only when
                    // that sprite loads.
                    if(UICommonUtils.LoadSprite("Dan_" +Singleton<LegionSystemManager>.Instance.LegionBaseInfo.Rank) != null)
                    {
                        armyUI.Image_ArmyGrade.sprite = UICommonUtils.LoadSprite("Dan_" + Singleton<LegionSystemManager>.Instance.LegionBaseInfo.Rank);
                    }
                }
                //军团段位名称
                string gradeName = string.Empty;
                int myRank = Singleton<LegionSystemManager>.Instance.LegionBaseInfo.Rank;
                // Uses the same 1 to 6 grade-label mapping as InitArmy, with an empty label for
                // other ranks.
                switch (myRank)
                {
                    case 1:
                        gradeName = "青铜";
                        break;
                    case 2:
                        gradeName = "白银";
                        break;
                    case 3:
                        gradeName = "黄金";
                        break;
                    case 4:
                        gradeName = "白金";
                        break;
                    case 5:
                        gradeName = "钻石";
                        break;
                    case 6:
                        gradeName = "金钻";
                        break;
                }
                if (armyUI.Image_ArmyGradeName)
                {
                    armyUI.Image_ArmyGradeName.text = gradeName;
                }
                if (armyUI.Image_ArmyName)
                {
                    armyUI.Image_ArmyName.text = Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionName;
                }
                if (armyUI.Image_ArmyScore)
                {
                    armyUI.Image_ArmyScore.text = Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionActivePoint.ToString();
                }
            }
            // The fire-power value prefers the player's own row in the downloaded rank list,
            // because rank N sits at index N-1. For example, rank 4 with 10 rows reads result[3].
            // When the player is unranked or beyond the list, the leader's primary weapon fire
            // power is shown if a weapon exists.
            PlayerWeaponModel weaponData = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            List<Parameters> result = new List<Parameters>();
            // The empty list created above is replaced at once by the RankBll data.
            result = Singleton<RankBll>.Instance.GetPlayerFirePowerRankData();
            if (Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank > 0 && result.Count >= Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank)
            {
                if (result[Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank - 1].ContainsKey("firepower")&&uiRankItemInfo.Text_Fire)
                {
                    uiRankItemInfo.Text_Fire.text = string.Format("{0}", result[Singleton<RankBll>.Instance.CurrentPlayerFirePowerRank - 1].GetInt("firepower"));
                }
            }
            else
            {
                if (weaponData != null)
                {
                    if(uiRankItemInfo.Text_Fire)
                    {
                        uiRankItemInfo.Text_Fire.text = string.Format("{0}", weaponData.WeaponFirePower);
                    }
                    
                }
            }
            List<Parameters> result_1 = new List<Parameters>();
            result_1 = Singleton<RankBll>.Instance.GetPlayerFightPowerRankData();
            // Fight power follows the same rule, with GetLeaderFightPower as the fallback. That
            // value is a double formatted with default formatting.
            if (Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank > 0 && result_1.Count >= Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank)
            {
                if (result_1[Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank - 1].ContainsKey("fightpower")&&uiRankItemInfo.Text_Power)
                {
                    uiRankItemInfo.Text_Power.text = string.Format("{0}", result_1[Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank - 1].GetInt("fightpower"));
                }
            }
            else
            {
                double pow = PlayerGameDataInfoBll.GetLeaderFightPower();
                if (uiRankItemInfo.Text_Power)
                {
                    uiRankItemInfo.Text_Power.text = string.Format("{0}", pow);
                }
            }
            if (uiRankItemInfo.Text_PlayerName)
            {
                uiRankItemInfo.Text_PlayerName.text = string.Format("{0}", data.NickName);
            }
            if (uiRankItemInfo.Image_Head)
            {
                // The player's own head icon comes from SkinId, whereas Init uses the record's
                // "iconId".
                uiRankItemInfo.Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(data.SkinId));
            }
            if (uiRankItemInfo.Text_Level)
            {
                uiRankItemInfo.Text_Level.text = string.Format("{0}", data.UserLevel);
            }
            if (uiRankItemInfo.Text_VIPLevel)
            {
                uiRankItemInfo.Text_VIPLevel.text = string.Format("V{0}", data.UserVIPLevel);
            }
            string pvcSectionName = Singleton<PVCManager>.Instance.GetPlayerMaxSectionName();
            string sectionGrade = Singleton<PVCManager>.Instance.GetPlayerMaxSectionGrade();
            // Shows the section name plus its grade. When the name is empty or contains the
            // not-cleared text, only the not-cleared text is shown.
            if (uiRankItemInfo.Text_PVCSectionName)
            {
                if (!String.IsNullOrEmpty(pvcSectionName) && !pvcSectionName.Contains("尚未成功通关"))
                {
                    uiRankItemInfo.Text_PVCSectionName.text = string.Format("{0} {1}", pvcSectionName, sectionGrade);
                }
                else
                {
                    uiRankItemInfo.Text_PVCSectionName.text = string.Format("{0}", "尚未成功通关");
                }
            }
            string sectionTimer = Singleton<PVCManager>.Instance.GetPlayerMaxSectionTime();
            if (uiRankItemInfo.Text_PVCScore)
            {
                // Any value other than the exact not-cleared text goes to int.Parse, so it must be
                // a string of integer seconds. The not-cleared case clears the score text.
                if(sectionTimer != "尚未成功通关")
                {
                    uiRankItemInfo.Text_PVCScore.text = string.Format("通关时间：{0}", UICommonUtils.GetTimerBySecond(int.Parse(sectionTimer)));
                }
                else
                {
                    uiRankItemInfo.Text_PVCScore.text = string.Format("{0}", string.Empty);
                }             
            }
            if (uiRankItemInfo.Text_PVPScore)
            {
                // The PVP grade name is only refreshed when the PVP score text is also assigned.
                // The grade comes from the player's Grade and the score from GradeScore.
                if (uiRankItemInfo.Text_PVPName)
                {
                    Parameters gradeData = Singleton<PvpDataBll>.Instance.GetGradeData(data.Grade);
                    uiRankItemInfo.Text_PVPName.text = string.Format("{0}", gradeData.GetUtfString("name"));
                }
                uiRankItemInfo.Text_PVPScore.text = string.Format("{0}", data.GradeScore);
            }
        }
    }

    /// <summary>
    /// 打开好友数据界面
    /// </summary>
    public void OnClick_GoToFriendInfoPage(int ID,string name)
    {
        // Ignores clicks on the player's own row, detected either by the "MySelf" name or by a
        // matching player id.
        PlayerGameDataInfoModel data = PlayerGameDataInfoBll.GetPlayerInfo();
        if (gameObject.name == "MySelf" || ID == data.PlayerId)
        {
            return;
        }
        // The selected id and name are stored in the shared singletons before the page change, so
        // the friend info page can read them when it opens.
        Singleton<FriendSystem>.Instance.SelectFriendID = ID;
        UICommonPageData.Instance.CurrentBlackFriendId = ID;
        UICommonPageData.Instance.CurrentBlackFriendName = name;
        AllPageManager.Instance.ChangePageWithButtonClick("FriendInfo_Page", false);
    }


    /// <summary>
    /// Serializable so Unity exposes these fields as a nested group in the inspector. Each prefab
    /// assigns only the widgets its board uses.
    /// </summary>
    [Serializable]
    public class UIRankItemInfo
    {
        /// <summary>
        /// A single medal image shared by the player rank sections and the legion rank section.
        /// </summary>
        public Image Image_Star;
        public Text Text_RankNum;
        public Text Text_PVPRankNum;
        public Text Text_PowerRankNum;
        public Text Text_FireRankNum;
        public Text Text_PVCRankNum;
        public Image Image_Head;
        public Text Text_PlayerName;
        public Text Text_Army;
        public Text Text_Level;
        public Text Text_VIPLevel;
        public Text Text_PVCScore;
        public Text Text_PVPScore;
        public Image Image_PVPGradeIcon;
        public Text Text_PVPName;
        public Text Text_Power;
        public Text Text_Fire;
        public Text Text_PVCSectionName;
    }
    /// <summary>
    /// Legion widgets. Text_ArmyRankNum also decides whether OnEnable subscribes to the legion rank
    /// event.
    /// </summary>
    [Serializable]
    public class ArmyUI
    {
        public Text Text_ArmyRankNum;
        public Image Image_Army;
        public Image Image_ArmyGrade;
        public Text Image_ArmyGradeName;
        public Text Image_ArmyName;
        public Text Image_ArmyScore;
        /// <summary>
        /// HaveArmy and NoArmy are switched as an opposite pair in UpdateMyInfomation, depending on
        /// whether the player belongs to a legion.
        /// </summary>
        public GameObject HaveArmy;
        public Text NoArmy;
    }
}
