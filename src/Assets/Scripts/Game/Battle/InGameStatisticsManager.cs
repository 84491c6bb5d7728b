/*
 * Collects battle statistics and pushes them to UI listeners through its Action fields.
 * InitializeData subscribes to static AI, bunker and player damage events, and the AI handlers
 * route each event by the mode set in SetCurrentGameMode. PVE and PVC go to one set of records and
 * GVE to another. Each counted AI kill, which in GVE means only the local player's kills, extends
 * a combo that a repeating timer clears after seven seconds with no new kill. PVP counts arrive
 * from outside through UpdatePlayerData and SetTempPVPKillData. UpdateTeamData and CheckGameOver
 * then sum those counts by team and pick the winner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Base.Timer;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using MelvaLio.Commom;

/// <summary>
/// 游戏统计管理类，负责分数、伤害、杀敌等记录
/// </summary>
public class InGameStatisticsManager
{
    /// <summary>
    /// Length of the combo window in seconds; with the 100 ms tick set in CreateCommonCountTimer,
    /// the window ends after 7 * 10 = 70 ticks.
    /// </summary>
    private const float COMMON_COUNT_TIMER = 7f;
    /// <summary>
    /// Points per step of the PVE headshot streak, so the third headshot kill in a row scores 3 *
    /// 120 = 360.
    /// </summary>
    private const int HEADKILL_SCORE = 120;
    /// <summary>
    /// Points per combo step for non-headshot PVE kills, so the fourth kill of a combo scores 4 *
    /// 50 = 200.
    /// </summary>
    private const int COMMONKILL_SCORE = 50;
    /// <summary>
    /// Kill limits exposed through CurrentPVPKillCount_Limit: pvpmode 2 or 3 selects 5, and pvpmode
    /// 4 or 5 selects 10.
    /// </summary>
    private const int PVPKILLCOUNT_LIMIT_2P = 5;
    private const int PVPKILLCOUNT_LIMIT_4P = 10;
    
	private MainGameMode currentMainGameMode;
    /// <summary>
    /// Recreated for every combo kill; its Elapsed handler runs the combo countdown.
    /// </summary>
    private MonoTimer gameCommonCountTimer;
    /// <summary>
    /// Kills in the current combo; set back to 0 when the combo timer runs out or the data is
    /// reset.
    /// </summary>
    private int currentCommboNumber;
    /// <summary>
    /// Consecutive headshot kills in PVE; any non-headshot, non-suicide kill sets it back to 0.
    /// </summary>
    private int headKillCount;

    public System.Action<int> OnCommonNumberChangeAction;
    public System.Action<float, float> OnCommonTimerChangeAction;
    public System.Action<DamageType, int> OnDamageTypeChangeAction;
    public System.Action<int, DamageType, Vector3> OnScoreChangeAction;
    public System.Action<int, DamageType, Vector3> OnDamageChangeAction;
    public System.Action<int, int> OnTeamKillCountChangeAction;
    public System.Action<int, int, DamageType> OnKillInfoChangeAction;
	public InGameStatisticsData CommonStatisticsData = new InGameStatisticsData();
    public InGameStatisticsDataInPVE StatisticsDataInPVE = new InGameStatisticsDataInPVE();
    /// <summary>
    /// Starts at the two-player limit; SetCurrentGameMode changes it only for pvpmode 2 to 5, so
    /// any other value keeps the last limit chosen.
    /// </summary>
    private int currentPVPKillCount_Limit = PVPKILLCOUNT_LIMIT_2P;
    public InGameStatisticsDataInPVP StatisticsDataInPVP = new InGameStatisticsDataInPVP();
    /// <summary>
    /// Both dictionaries are keyed by the dead player's id and hold the latest killer and damage
    /// type; a new kill of the same player overwrites the entry.
    /// </summary>
    public Dictionary<int, int> TempPVPKillIdDic = new Dictionary<int, int>();
    public Dictionary<int, DamageType> TempPVPKillTypeDic = new Dictionary<int, DamageType>();
    public InGameStatisticsDataInGVE StatisticsDataInGVE = new InGameStatisticsDataInGVE();
    /// <summary>
    /// Handlers are added to static events, not replaced, so a second call would make every hurt
    /// and death be counted twice.
    /// </summary>
    public void InitializeData()
    {
        AIFunction_Data.AIHurt += this.SetAIHurtCommon;
        AIFunction_Data.AIDead += this.SetAIDeadCommon;
        BunkerControl.BunkerDead += this.SetBunkerDead;
        RoleHealthControl.PlayerHurt += this.SetPlayerHurt;
        AIFunction_Data.AIHurtShow += this.SetAIHurtShowCommon;
    }

    /// <summary>
    /// Clears both streaks and the per-mode records; the PVP temp kill dictionaries, the kill limit
    /// and any running combo timer are left as they are.
    /// </summary>
    public void ResumeData()
    {
        headKillCount = 0;
        currentCommboNumber = 0;
        CommonStatisticsData.ClearData();
        StatisticsDataInPVE.ClearData();
        StatisticsDataInPVP.ClearData();
        StatisticsDataInGVE.ClearData();
    }

    /// <summary>
    /// Resets all data before switching mode. Example: PVP with pvpmode 4 sets the limit to 10,
    /// while GVE and other modes keep the current limit.
    /// </summary>
    public void SetCurrentGameMode(MainGameMode mode, int pvpmode)
    {
        ResumeData();
        currentMainGameMode = mode;
        switch (currentMainGameMode)
        {
            case MainGameMode.PVP:
                if (pvpmode == 2 || pvpmode == 3)
                {
                    currentPVPKillCount_Limit = PVPKILLCOUNT_LIMIT_2P;
                }
                else if (pvpmode == 4 || pvpmode == 5)
                {
                    currentPVPKillCount_Limit = PVPKILLCOUNT_LIMIT_4P;
                }
                break;
            case MainGameMode.GVE:
                break;
        }
    }

    /// <summary>
    /// Only GVE has per-round start data; other modes do nothing here.
    /// </summary>
    public void SetInitGameData()
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.GVE:
                StatisticsDataInGVE.InitGameData();
                break;
        }
    }

    /// <summary>
    /// Makes the same GVE call as SetEndGameData but without the PVE case, for the end of a smaller
    /// round.
    /// </summary>
    public void SetSmallEndGameData()
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.GVE:
                StatisticsDataInGVE.EndGameData();
                break;
        }
    }

    public void SetEndGameData()
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.GVE:
                StatisticsDataInGVE.EndGameData();
                break;
            case MainGameMode.PVE:
                StatisticsDataInPVE.EndGameData();
                break;
        }
    }

    public int CurrentCommboNumber
    {
        get { return currentCommboNumber; }
    }

    /// <summary>
    /// Runs on each timer tick and reads IntervalCount as elapsed 100 ms ticks. At 70 ticks the
    /// combo drops to 0 and listeners receive 0. Before that they receive the seconds left: 25
    /// ticks gives 7 - 2.5 = 4.5 out of 7.
    /// </summary>
    private void ClearCommonCountEvent(object source, ElapsedEventArgs e)
    {
        if (e.IntervalCount >= COMMON_COUNT_TIMER * 10)
        {
            currentCommboNumber = 0;
            if (OnCommonNumberChangeAction != null)
            {
                OnCommonNumberChangeAction(0);
            }
        }
        else
        {
            if (OnCommonTimerChangeAction != null)
            {
                OnCommonTimerChangeAction(COMMON_COUNT_TIMER - (e.IntervalCount * 0.1f), COMMON_COUNT_TIMER);
            }
        }
    }

    private void CreateCommonCountTimer()
    {
        // Stopping the old timer before making a new one means each kill restarts the 7-second
        // window instead of an older countdown running on.
        if (gameCommonCountTimer != null)
        {
            gameCommonCountTimer.Stop();
        }
        gameCommonCountTimer = new MonoTimer(COMMON_COUNT_TIMER);
        gameCommonCountTimer.AutoReset = true;
        gameCommonCountTimer.IgnoreTimeScale = false;
        gameCommonCountTimer.Interval = 100L;
        gameCommonCountTimer.Start();
        gameCommonCountTimer.Elapsed += ClearCommonCountEvent;
        gameCommonCountTimer.Enabled = true;
    }

    /// <summary>
    /// Stores the outcome and times. A defeat reason set earlier is kept. Otherwise, a loss with
    /// pasttimer &gt;= totaltimer (for example 180 of 180) counts as a timeout, and an earlier loss
    /// counts as health running out. PVC and PVE also copy win and time into the main player's
    /// record.
    /// </summary>
    public void SetCommonStaticData(bool win, float pasttimer, float totaltimer)
    {
        CommonStatisticsData.GameWin = win;
        CommonStatisticsData.GameUseTimer = pasttimer;
        CommonStatisticsData.GameTotalTimer = totaltimer;
        if (win == false && CommonStatisticsData.GameDefeatReason == DefeatReason.NONE)
        {
            if (pasttimer >= totaltimer)
            {
                CommonStatisticsData.GameDefeatReason = DefeatReason.TIMER_OFF;
            }
            else
            {
                CommonStatisticsData.GameDefeatReason = DefeatReason.BLOOD_OVER;
            }
        }

        switch (currentMainGameMode)
        {
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                StatisticsDataInPVE.MainPlayerData.GameWin = win;
                StatisticsDataInPVE.MainPlayerData.GameUseTimer = pasttimer;
                break;
        }
    }

    /// <summary>
    /// PVC shares the PVE records; AI hurts and deaths in other modes, such as PVP, are not
    /// recorded.
    /// </summary>
    private void SetAIHurtCommon(DamageData bulletdata)
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                this.SetAIHurt_InPVE(bulletdata);
                break;
            case MainGameMode.GVE:
                this.SetAIHurt_InGVE(bulletdata);
                break;
        }
    }

    private void SetAIDeadCommon(DamageData bulletdata, int aiid)
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                this.SetAIDead_InPVE(bulletdata, aiid);
                break;
            case MainGameMode.GVE:
                this.SetAIDead_InGVE(bulletdata, aiid);
                break;
        }
    }

    /// <summary>
    /// Shows damage only when its source id equals the local player's id from PlayerData, whatever
    /// the game mode.
    /// </summary>
    private void SetAIHurtShowCommon(DamageData bulletdata)
    {
        if (bulletdata.DamageFrom == Singleton<PlayerData>.Instance.BaseData.PlayerId)
        {
            if (OnDamageChangeAction != null)
            {
                OnDamageChangeAction(bulletdata.Damage, bulletdata.Type, bulletdata.DamagePosition);
            }
        }
    }

    /// <summary>
    /// Counts an AI kill for PVE and PVC without checking who dealt it. Suicides return before
    /// anything changes, so they neither add to the combo nor break it. Every other kill adds to
    /// the combo and to the kill count per AI type from AIFactory. It also either extends the
    /// headshot streak or resets it.
    /// </summary>
    public void SetAIDead_InPVE(DamageData bulletdata, int aiid)
    {
        if (bulletdata.Type == DamageType.SUICIDE)
        {
            return;
        }

        int showcount = 0;
        int typecount = AIFactory.Instance.GetTypeByIC(aiid);
        currentCommboNumber++;
        // showcount holds the combo length and is replaced below by the headshot streak when this
        // kill is a headshot; OnDamageTypeChangeAction receives it.
        showcount = currentCommboNumber;
        StatisticsDataInPVE.MainPlayerData.MaxComboNumber = Mathf.Max(StatisticsDataInPVE.MainPlayerData.MaxComboNumber, currentCommboNumber);
        if (OnCommonNumberChangeAction != null)
        {
            OnCommonNumberChangeAction(currentCommboNumber);
        }

        if (StatisticsDataInPVE.MainPlayerData.KillAIDic.ContainsKey(typecount))
        {
            StatisticsDataInPVE.MainPlayerData.KillAIDic[typecount]++;
        }
        else
        {
            StatisticsDataInPVE.MainPlayerData.KillAIDic.Add(typecount, 1);
        }

        int score = 0;
        if (bulletdata.Type == DamageType.HEAD_DAMAGE || bulletdata.Type == DamageType.HEAD_DEADLINESS)
        {
            StatisticsDataInPVE.MainPlayerData.HeadShotNumber++;
            headKillCount++;
            StatisticsDataInPVE.MainPlayerData.MaxHeadShotNumber = Mathf.Max(StatisticsDataInPVE.MainPlayerData.MaxHeadShotNumber, headKillCount);
            showcount = headKillCount;

            // Headshots are also counted per AI type, alongside the per-type kill counts above.
            if (StatisticsDataInPVE.MainPlayerData.HeadShotNumberDepthDic.ContainsKey(typecount))
            {
                StatisticsDataInPVE.MainPlayerData.HeadShotNumberDepthDic[typecount]++;
            }
            else
            {
                StatisticsDataInPVE.MainPlayerData.HeadShotNumberDepthDic.Add(typecount, 1);
            }
        }
        else
        {
            headKillCount = 0;
        }

        // Headshots score by streak and other kills by combo, and each goes into its own total.
        // Example: a headshot at streak 2 gives 2 * 120 = 240, and a body kill at combo 3 gives 3
        // * 50 = 150.
        if (bulletdata.Type == DamageType.HEAD_DAMAGE || bulletdata.Type == DamageType.HEAD_DEADLINESS)
        {
            score = headKillCount * HEADKILL_SCORE;
            StatisticsDataInPVE.MainPlayerData.AddHeadShotTotalScore += score;
        }
        else
        {
            score = currentCommboNumber * COMMONKILL_SCORE;
            StatisticsDataInPVE.MainPlayerData.AddComboTotalScore += score;
        }
        // There is no score popup for the first kill of a combo, though its score is still added
        // to the totals.
        if (OnScoreChangeAction != null && currentCommboNumber != 1)
        {
            if (bulletdata.Type != DamageType.HEAD_DAMAGE || bulletdata.Type != DamageType.HEAD_DEADLINESS)
            {
                OnScoreChangeAction(score, bulletdata.Type, bulletdata.DamageScreenPosition);
            }
        }

        if (OnDamageTypeChangeAction != null)
        {
            OnDamageTypeChangeAction(bulletdata.Type, showcount);
        }

        CreateCommonCountTimer();
    }

    /// <summary>
    /// Adds every hit to the total and to a per-source sum keyed by the damage source id, and shows
    /// it whoever dealt it.
    /// </summary>
    public void SetAIHurt_InPVE(DamageData bulletdata)
    {
        StatisticsDataInPVE.TotalDamage += bulletdata.Damage;
        if (StatisticsDataInPVE.TeamDamageDic.ContainsKey(bulletdata.DamageFrom))
        {
            StatisticsDataInPVE.TeamDamageDic[bulletdata.DamageFrom] += bulletdata.Damage;
        }
        else
        {
            StatisticsDataInPVE.TeamDamageDic.Add(bulletdata.DamageFrom, bulletdata.Damage);
        }

        if (OnDamageChangeAction != null)
        {
            OnDamageChangeAction(bulletdata.Damage, bulletdata.Type, bulletdata.DamagePosition);
        }
    }

    /// <summary>
    /// Counts destroyed bunkers per bunker id in the PVE main player record, whatever the current
    /// mode.
    /// </summary>
    public void SetBunkerDead(int bunkerid)
    {
        if (StatisticsDataInPVE.MainPlayerData.WorldMaterialsDic.ContainsKey(bunkerid))
        {
            StatisticsDataInPVE.MainPlayerData.WorldMaterialsDic[bunkerid]++;
        }
        else
        {
            StatisticsDataInPVE.MainPlayerData.WorldMaterialsDic.Add(bunkerid, 1);
        }
    }

    /// <summary>
    /// These flags are only ever set to true here, never back to false.
    /// </summary>
    public void SetWeaponIsUse(bool mainweapon)
    {
        if (mainweapon)
        {
            StatisticsDataInPVE.MainPlayerData.PremaryWeaponIsUse = true;
        }
        else
        {
            StatisticsDataInPVE.MainPlayerData.SecondWeaponIsUse = true;
        }
    }

    public int CurrentPVPKillCount_Limit
    {
        get { return currentPVPKillCount_Limit; }
    }

    /// <summary>
    /// Player damage goes to the same display listener as AI damage, with no mode or source check.
    /// </summary>
    public void SetPlayerHurt(int damage, DamageType type, Vector3 pos)
    {
        if (OnDamageChangeAction != null)
        {
            OnDamageChangeAction(damage, type, pos);
        }
    }

    public void SetTempPVPKillData(int killid, int deadid, DamageType killtype)
    {
        if (this.TempPVPKillIdDic.ContainsKey(deadid))
        {
            this.TempPVPKillIdDic[deadid] = killid;
        }
        else
        {
            this.TempPVPKillIdDic.Add(deadid, killid);
        }

        if (this.TempPVPKillTypeDic.ContainsKey(deadid))
        {
            this.TempPVPKillTypeDic[deadid] = killtype;
        }
        else
        {
            this.TempPVPKillTypeDic.Add(deadid, killtype);
        }

    }

    /// <summary>
    /// Announces a new death. If the player is unknown, or their stored death count differs from
    /// deadcount, the last stored killer and type are sent. This must run before UpdatePlayerData
    /// stores the new count; after that the counts match and nothing is sent. Example: a stored
    /// count of 2 and a deadcount of 3 send the kill once. A deadcount of 0, or a death with no
    /// stored killer, sends nothing.
    /// </summary>
    public void UpdateKillData(int id, int deadcount)
    {
        if (deadcount == 0)
        {
            return;
        }

        if (this.StatisticsDataInPVP.PlayerDataDic.ContainsKey(id) == false || this.StatisticsDataInPVP.PlayerDataDic[id].DeadCount != deadcount)
        {
            if (this.TempPVPKillIdDic.ContainsKey(id) == false || this.TempPVPKillTypeDic.ContainsKey(id) == false)
            {
                return;
            }

            int killid = this.TempPVPKillIdDic[id];
            DamageType type = this.TempPVPKillTypeDic[id];
            if (OnKillInfoChangeAction != null)
            {
                OnKillInfoChangeAction(killid, id, type);
            }
        }
    }

    /// <summary>
    /// The score argument is stored as the kill count, and an unknown id gets a new entry.
    /// </summary>
    public void UpdatePlayerData(int id, int score, int dead)
    {
        if (StatisticsDataInPVP.PlayerDataDic.ContainsKey(id))
        {
            StatisticsDataInPVP.PlayerDataDic[id].KillCount = score;
            StatisticsDataInPVP.PlayerDataDic[id].DeadCount = dead;
        }
        else
        {
            StatisticsBasicDataInPVP newdata = new StatisticsBasicDataInPVP();
            newdata.KillCount = score;
            newdata.DeadCount = dead;
            StatisticsDataInPVP.PlayerDataDic.Add(id, newdata);
        }
    }

    /// <summary>
    /// Rebuilds both team totals from zero on each call. It sums every player entry, split by
    /// GamePlayerManager's own-team check, then sends the own and enemy kill totals.
    /// </summary>
    public void UpdateTeamData()
    {
        StatisticsDataInPVP.TeamOwnData.DeadCount = 0;
        StatisticsDataInPVP.TeamOwnData.KillCount = 0;
        StatisticsDataInPVP.TeamEnemyData.DeadCount = 0;
        StatisticsDataInPVP.TeamEnemyData.KillCount = 0;
        foreach (KeyValuePair<int, StatisticsBasicDataInPVP> pair in StatisticsDataInPVP.PlayerDataDic)
        {
            if (GamePlayerManager.Instance.CheckIsInOwnTeam(pair.Key))
            {
                StatisticsDataInPVP.TeamOwnData.DeadCount += pair.Value.DeadCount;
                StatisticsDataInPVP.TeamOwnData.KillCount += pair.Value.KillCount;
            }
            else
            {
                StatisticsDataInPVP.TeamEnemyData.DeadCount += pair.Value.DeadCount;
                StatisticsDataInPVP.TeamEnemyData.KillCount += pair.Value.KillCount;
            }
        }

        if (OnTeamKillCountChangeAction != null)
        {
            OnTeamKillCountChangeAction(StatisticsDataInPVP.TeamOwnData.KillCount, StatisticsDataInPVP.TeamEnemyData.KillCount);
        }
    }

    /// <summary>
    /// Decides the winner by team kills. More kills set own Win and call SetGameOver(true); fewer
    /// or equal kills call SetGameOver(false), and a tie leaves both Win flags false. Example: 7 to
    /// 5 is a win and 5 to 5 a draw. The flags are written on the singleton's statistics manager,
    /// not through this.
    /// </summary>
    public void CheckGameOver()
    {
        this.UpdateTeamData();
        if (this.StatisticsDataInPVP.TeamOwnData.KillCount > this.StatisticsDataInPVP.TeamEnemyData.KillCount)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win = true;
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win = false;
            MainGameControl.Instance.SetGameOver(true);
        }
        else if (this.StatisticsDataInPVP.TeamOwnData.KillCount < this.StatisticsDataInPVP.TeamEnemyData.KillCount)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win = false;
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win = true;
            MainGameControl.Instance.SetGameOver(false);
        }
        else if (this.StatisticsDataInPVP.TeamOwnData.KillCount == this.StatisticsDataInPVP.TeamEnemyData.KillCount)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win = false;
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win = false;
            MainGameControl.Instance.SetGameOver(false);
            return;
        }
    }

    /// <summary>
    /// Counts the kill for whoever dealt it and creates an entry on first sight. Only the local
    /// player's kills extend the combo, its best value and the timer, and only they reach the
    /// listeners.
    /// </summary>
    public void SetAIDead_InGVE(DamageData bulletdata, int aiid)
    {
        int keyroleid = bulletdata.DamageFrom;
        int typecount = AIFactory.Instance.GetTypeByIC(aiid);
        if (!StatisticsDataInGVE.PlayerDataDic.ContainsKey(bulletdata.DamageFrom))
        {
            StatisticsBasicDataInGVE data = new StatisticsBasicDataInGVE();
            StatisticsDataInGVE.PlayerDataDic.Add(bulletdata.DamageFrom, data);
        }
        
        StatisticsDataInGVE.PlayerDataDic[keyroleid].KillCount++;
        if (GamePlayerManager.Instance.IsLocalPlayer(keyroleid))
        {
            currentCommboNumber++;
            StatisticsDataInGVE.PlayerDataDic[keyroleid].MaxCommonKillCount = Mathf.Max(StatisticsDataInGVE.PlayerDataDic[keyroleid].MaxCommonKillCount, currentCommboNumber);
            CreateCommonCountTimer();
        }
        

        if (GamePlayerManager.Instance.IsLocalPlayer(keyroleid))
        {
            if (OnCommonNumberChangeAction != null)
            {
                OnCommonNumberChangeAction(currentCommboNumber);
            }

            if (OnDamageTypeChangeAction != null)
            {
                OnDamageTypeChangeAction(bulletdata.Type, currentCommboNumber);
            }

            int score = 0;

            if (OnScoreChangeAction != null)
            {
                // The headshot flag is 1 only for HEAD_DAMAGE, and HEAD_DEADLINESS passes 0. The
                // score is computed only when a score listener exists, and it is not stored here.
                int headshotflag = (bulletdata.Type == DamageType.HEAD_DAMAGE ? 1 : 0);
                AIMonsterType type = AIFactory.Instance.GetMonsterTypeByIC(aiid);
                score = GameScoreRuleManager.Instance.GetEnemyScore_GVE(currentCommboNumber, headshotflag, type);
                // As in PVE, the first kill of a combo shows no score.
                if (currentCommboNumber != 1)
                {
                    if (bulletdata.Type != DamageType.HEAD_DAMAGE || bulletdata.Type != DamageType.HEAD_DEADLINESS)
                    {
                        OnScoreChangeAction(score, bulletdata.Type, bulletdata.DamageScreenPosition);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Damage from every player goes into the totals and per-player entries, and a new entry starts
    /// with the first hit's damage. Only the local player's damage is shown.
    /// </summary>
    public void SetAIHurt_InGVE(DamageData bulletdata)
    {
        StatisticsDataInGVE.TotalDamage += bulletdata.Damage;
        if (StatisticsDataInGVE.PlayerDataDic.ContainsKey(bulletdata.DamageFrom))
        {
            StatisticsDataInGVE.PlayerDataDic[bulletdata.DamageFrom].TotalDamage += bulletdata.Damage;
        }
        else
        {
            StatisticsBasicDataInGVE data = new StatisticsBasicDataInGVE();
            data.TotalDamage = bulletdata.Damage;
            StatisticsDataInGVE.PlayerDataDic.Add(bulletdata.DamageFrom, data);
        }

        if (GamePlayerManager.Instance.IsLocalPlayer(bulletdata.DamageFrom))
        {
            if (OnDamageChangeAction != null)
            {
                OnDamageChangeAction(bulletdata.Damage, bulletdata.Type, bulletdata.DamagePosition);
            }
        }
    }
}
