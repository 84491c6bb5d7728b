/*
 * Shows spawn tips and boss banners for AIs and records which tips each player has already seen.
 * Awake publishes the instance, wires the two public Action delegates to their handlers and loads
 * tip conditions from MonsterTipsBll. CheckCanShowTips decides for a level whether any tip could
 * appear and stores the answer in IshaveTips. Action_RunSecondPonit reads that flag when an AI
 * reaches point 1 and shows the matching tip. Seen state is kept in PlayerPrefs under
 * "playerId_ic", where 0 means unseen.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MelvaLio.Bll;
using System;

public class AIAppearControl : BasicPageControl
{
    public Text TipText;
    public GameObject BossTips;
    public static AIAppearControl Instance;
    public Action<AIFunction_Data> CreateAIAction;
    public Action<AIFunction_Data> CheckRunSecondPonit;
    public List<Parameters> conditionList;

    bool IshaveTips = false;
    string TipsPath;

    AIFunction_Data LS_Data;

    float Timer = 2.0f;

	// Use this for initialization
	void Awake ()
    {
        // Instance is overwritten on each Awake, so the most recently woken control is the one
        // others reach.
        Instance = this;
        CreateAIAction += Action_CreateAI;
        CheckRunSecondPonit += Action_RunSecondPonit;
        conditionList =Singleton<MonsterTipsBll>.Instance.MonsterTips;
	}
	
    void Action_CreateAI(AIFunction_Data aiData)
    {
        // LS_Data holds only the latest AI. FightFreshTouch, including the delayed call from
        // Action_RunSecondPonit, reads whichever AI was created last at the moment it runs.
        LS_Data = aiData;
        if (aiData.waveData.Property.MonsterType == AIMonsterType.BOSS)
        {
            GameAudioManager.Instance.PlayAudionOnce("CreateBoss");
        }
        FightFreshTouch();
    }

    void ShowNormalTips(string tips)
    {
        TipText.text = tips;
        TipText.gameObject.SetActive(true);
        // Each call schedules its own HideTips, so an earlier call's timer can hide a tip shown
        // shortly after it.
        Invoke("HideTips", Timer);
    }

    void ShowBossTips(string tips)
    {
        TipText.text = tips;
        TipText.gameObject.SetActive(true);
        BossTips.gameObject.SetActive(true);
        Invoke("HideTips", Timer);
    }

    void HideTips()
    {
        TipText.gameObject.SetActive(false);
        BossTips.gameObject.SetActive(false);
    }

    public void CheckCanShowTips(int level)
    {
        // A level qualifies if any of its conditions is either a boss entry, which shows on every
        // run, or a normal entry this player has not yet seen. The first such entry ends the
        // search.
        for (int i = 0; i < conditionList.Count; i++)
        {
            if (conditionList[i].GetInt("level") == level)
            {
                if (conditionList[i].GetInt("isBoss") != 0)
                {
                    IshaveTips = true;
                    return;
                }
                else
                {
                    TipsPath = string.Format("{0}_{1}", PlayerGameDataInfoBll.GetPlayerInfo().PlayerId, conditionList[i].GetInt("ic"));
                    int showTips = PlayerPrefs.GetInt(TipsPath, 0);
                    if (showTips == 0)
                    {
                        IshaveTips = true;
                        return;
                    }
                }
            }
        }
        // Reached only when no condition for the level qualifies, including when conditionList is
        // empty.
        IshaveTips = false;
    }

    void FightFreshTouch()
    {
        if (FightGuidePageControl.Instance)
        {
            if(LS_Data.getData.Type == (int)ObstacleType.MONSTER_NPC2)
            {
                FightGuidePageControl.Instance.surname = true;
            }
            if (LS_Data.getData.Type == (int)ObstacleType.MONSTER_NPC1)
            {
                FightGuidePageControl.Instance.dancerKing = true;
            }
        }
    }

    void Action_RunSecondPonit(AIFunction_Data aiData)
    {
        // Tips fire only when the AI reaches path point 1, and only for levels that
        // CheckCanShowTips approved.
        if (aiData.NowPoint != 1||!IshaveTips) return;
        for (int i = 0; i < conditionList.Count; i++)
        {
            if (conditionList[i].GetInt("ic") == aiData.waveData.IC)
            {
                Invoke("FightFreshTouch", 2.0f);
                TipsPath = string.Format("{0}_{1}", PlayerGameDataInfoBll.GetPlayerInfo().PlayerId, conditionList[i].GetInt("ic"));
                int showTips = PlayerPrefs.GetInt(TipsPath, 0);
                if (showTips == 0)
                {
                    ShowNormalTips(conditionList[i].GetUtfString("tips"));
                    // The normal tip is marked as seen right away, so it appears once per player
                    // and ic.
                    PlayerPrefs.SetInt(TipsPath, 1);
                    CameraFollowControl.Instance.SetCameraLookAtFocusAIActive(aiData.gameObject.transform);
                }
                // Boss entries show on every run; if the normal tip also just showed, the same
                // text is shown again with the boss banner added.
                if (conditionList[i].GetInt("isBoss") != 0)
                {
                    ShowBossTips(conditionList[i].GetUtfString("tips"));
                    CameraFollowControl.Instance.SetCameraLookAtFocusAIActive(aiData.gameObject.transform);
                }
            }
        }
    }
}
