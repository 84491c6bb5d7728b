/*
 * Tracks the player's consumable props during a match: it loads the current game mode's carried
 * loadout from GamePropBll, places each prop in one of four fight slots, and counts uses, pickups
 * and reload cooldowns. Listeners hear of every change only through the four public Action fields,
 * so they must subscribe before Start to see the initial slots. The usual order is IsPropCanUse,
 * then SetReadyToUsePropByFightCaseIndex to arm a prop and start its release countdown,
 * UpdateAudoActive polled each frame, and UsePropOnce when the prop fires, which reports the use
 * to the mode's manager.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;
using MelvaLio.Game.PVP;

public class GamePropManager : MonoBehaviour
{
    public GamePropManager()
    {
    }

    public static GamePropManager Instance
    {
        get
        {
            return GamePropManager.instance;
        }
    }

    public PropType CurrentActivePropType
    {
        get
        {
            return this.currentActivePropType;
        }
    }

    private void Awake()
    {
        GamePropManager.instance = this;
        // Pickup refreshing is delegated to a GamePropRefreshControl on this object or a child;
        // InitData, UpdateData and the RefreshProp methods only forward to it.
        this.propRefreshControl = base.transform.GetComponentInChildren<GamePropRefreshControl>();
        // The mode is read once; it picks both the loadout loaded in Start and where UsePropOnce
        // reports uses.
        this.currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }

    private void Start()
    {
        this.InitCarriedPropData();
        this.InitPropActionData();
    }

    private void Update()
    {
        this.UpdatePropCountTimer();
    }

    private void InitCarriedPropData()
    {
        // This is the list stored in GamePropBll, one prop id per loadout case; a mode with no
        // stored loadout gives null and the match starts with no props.
        this.carriedPropList = Singleton<GamePropBll>.Instance.GetCarriedPropByGameMode(this.currentGameMode);
        if (this.carriedPropList == null)
        {
            return;
        }
        this.gamePropDataList.Clear();
        int num = 0;
        for (int i = 0; i < this.carriedPropList.Count; i++)
        {
            // GetPropData returns the object cached in GamePropBll, so the writes below change
            // that shared instance. Id 0 has no data and is skipped, so fight slots are packed:
            // loadout [3, 0, 5] gives prop 5 UICaseId 2 but FightCaseId 1.
            GamePropData propData = Singleton<GamePropBll>.Instance.GetPropData(this.carriedPropList[i]);
            if (propData != null)
            {
                propData.UICaseId = i;
                propData.FightCaseId = num;
                num++;
                // At most five owned consumables enter the match; owning 8 gives Number 5.
                propData.Number = Mathf.Min(5, Singleton<PlayerData>.Instance.Get(MaterialsTypeEnum.Consumption, propData.Id));
                propData.TempNumber = 0;
                this.gamePropDataList.Add(propData);
            }
        }
        // Slots below this count hold loadout props; UsePropOnce only removes slots at or above
        // it.
        this.carriedInFightCount = this.gamePropDataList.Count;
    }

    private void InitPropActionData()
    {
        // All four fight slots are hidden first so unused ones stay hidden, then each loaded
        // prop's slot is shown with its counts.
        for (int i = 0; i < 4; i++)
        {
            if (this.OnPropShowChangeAction != null)
            {
                this.OnPropShowChangeAction(i, false);
            }
        }
        foreach (GamePropData gamePropData in this.gamePropDataList)
        {
            if (this.OnPropNumberChangeAction != null)
            {
                this.OnPropNumberChangeAction(gamePropData.FightCaseId, gamePropData.Name, gamePropData.Number, gamePropData.TempNumber);
            }
            if (this.OnPropShowChangeAction != null)
            {
                this.OnPropShowChangeAction(gamePropData.FightCaseId, true);
            }
        }
    }

    private void UpdatePropCountTimer()
    {
        for (int i = 0; i < this.gamePropDataList.Count; i++)
        {
            // Elapsed time grows by the frame time and listeners get elapsed/ReloadTime; the flag
            // clears once that reaches 1, yet that frame still reports, e.g. ReloadTime 2 and
            // elapsed 2.01 reports about 1.005.
            if (this.gamePropDataList[i].IsReloading)
            {
                this.gamePropDataList[i].ReloadPastTimer += Time.deltaTime;
                if (this.gamePropDataList[i].ReloadPastTimer >= this.gamePropDataList[i].ReloadTime)
                {
                    this.gamePropDataList[i].IsReloading = false;
                }
                if (this.OnPropLoadingAction != null)
                {
                    this.OnPropLoadingAction(this.gamePropDataList[i].FightCaseId, this.gamePropDataList[i].ReloadPastTimer / this.gamePropDataList[i].ReloadTime);
                }
            }
        }
    }

    public void InitData()
    {
        this.propRefreshControl.InitData();
    }

    public void UpdateData()
    {
        this.propRefreshControl.UpdateData();
    }

    /// <summary>
    /// Counts down the release window armed by SetReadyToUsePropByFightCaseIndex. Once it reaches
    /// zero it is clamped to 0, listeners hear the countdown is off, and this and every later call
    /// return true until a prop is armed again; before that it reports seconds left and returns
    /// false.
    /// </summary>
    public bool UpdateAudoActive()
    {
        this.autoActiveTimer -= Time.deltaTime;
        if (this.autoActiveTimer <= 0f)
        {
            this.autoActiveTimer = 0f;
            if (this.OnPropAutoActiveTimerChangeAction != null)
            {
                this.OnPropAutoActiveTimerChangeAction(false, 0f);
            }
            return true;
        }
        if (this.OnPropAutoActiveTimerChangeAction != null)
        {
            this.OnPropAutoActiveTimerChangeAction(true, this.autoActiveTimer);
        }
        return false;
    }

    public PropType GetPropTypeByFightCaseIndex(int fightcaseindex)
    {
        // Slots are found by FightCaseId, not list position, because removals leave gaps; an empty
        // slot gives PropType.NONE.
        GamePropData gamePropData = this.gamePropDataList.Find((GamePropData d) => d.FightCaseId == fightcaseindex);
        if (gamePropData == null)
        {
            return PropType.NONE;
        }
        return gamePropData.Type;
    }

    public bool IsPropCanUse(int fightcaseindex)
    {
        GamePropData gamePropData = this.gamePropDataList.Find((GamePropData d) => d.FightCaseId == fightcaseindex);
        return gamePropData != null && gamePropData.Number + gamePropData.TempNumber > 0 && !gamePropData.IsReloading;
    }

    /// <summary>
    /// Arms the prop in this slot and starts its countdown at ReleaseTime. The slot must hold a
    /// prop, as IsPropCanUse checks; otherwise Find returns null and reading Type throws
    /// NullReferenceException.
    /// </summary>
    public void SetReadyToUsePropByFightCaseIndex(int fightcaseindex)
    {
        GamePropData gamePropData = this.gamePropDataList.Find((GamePropData d) => d.FightCaseId == fightcaseindex);
        this.currentActivePropType = gamePropData.Type;
        this.autoActiveTimer = gamePropData.ReleaseTime;
        if (this.OnPropAutoActiveTimerChangeAction != null)
        {
            this.OnPropAutoActiveTimerChangeAction(true, this.autoActiveTimer);
        }
    }

    /// <summary>
    /// Spends one charge of the prop of this type, starts its reload, stops the armed countdown and
    /// reports the use; does nothing if no slot holds the type or it has no charges.
    /// </summary>
    public void UsePropOnce(PropType type)
    {
        GamePropData gamePropData = this.gamePropDataList.Find((GamePropData d) => d.Type == type);
        if (gamePropData == null)
        {
            return;
        }
        if (gamePropData.TempNumber <= 0 && gamePropData.Number <= 0)
        {
            return;
        }
        // Picked-up charges go first: Number 2 and TempNumber 1 become 2 and 0.
        if (gamePropData.TempNumber > 0)
        {
            gamePropData.TempNumber--;
        }
        else
        {
            gamePropData.Number--;
        }
        gamePropData.ReloadPastTimer = 0f;
        gamePropData.IsReloading = true;
        if (this.OnPropLoadingAction != null)
        {
            this.OnPropLoadingAction(gamePropData.FightCaseId, gamePropData.ReloadTime);
        }
        if (this.OnPropNumberChangeAction != null)
        {
            this.OnPropNumberChangeAction(gamePropData.FightCaseId, gamePropData.Name, gamePropData.Number, gamePropData.TempNumber);
        }
        if (this.OnPropAutoActiveTimerChangeAction != null)
        {
            this.OnPropAutoActiveTimerChangeAction(false, 0f);
        }
        // Only slots added mid-match by AddPropOnce vanish when empty; an empty loadout slot stays
        // shown. With two loadout props, a pickup in slot 2 is removed and hidden after its last
        // charge.
        if (gamePropData.TempNumber == 0 && gamePropData.Number == 0 && gamePropData.FightCaseId >= this.carriedInFightCount)
        {
            this.gamePropDataList.Remove(gamePropData);
            if (this.OnPropShowChangeAction != null)
            {
                this.OnPropShowChangeAction(gamePropData.FightCaseId, false);
            }
        }
        // PVC and PVE report to PVEManager, PVE and PVP record match statistics, PVP also counts
        // UseConsumeNum; other modes report nothing.
        switch (this.currentGameMode)
        {
            case MainGameMode.PVC:
                Singleton<PVEManager>.Instance.UseProp(gamePropData.Id, 1, this.currentGameMode);
                break;
            case MainGameMode.PVE:
                MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.SetMainPlayerPropData(gamePropData.Id);
                Singleton<PVEManager>.Instance.UseProp(gamePropData.Id, 1, this.currentGameMode);
                break;
            case MainGameMode.PVP:
                MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.SetMainPlayerPropData(gamePropData.Id);
                Singleton<PVPManager>.Instance.UseConsumeNum++;
                break;
        }
    }

    /// <summary>
    /// A pickup adds one temporary charge to any slot already holding this type, loadout or not.
    /// </summary>
    public void AddPropOnce(PropType type)
    {
        GamePropData gamePropData = this.gamePropDataList.Find((GamePropData d) => d.Type == type);
        if (gamePropData != null)
        {
            gamePropData.TempNumber++;
            if (this.OnPropNumberChangeAction != null)
            {
                this.OnPropNumberChangeAction(gamePropData.FightCaseId, gamePropData.Name, gamePropData.Number, gamePropData.TempNumber);
            }
            return;
        }
        GamePropData propData = Singleton<GamePropBll>.Instance.GetPropData((int)type);
        if (propData != null)
        {
            int fightCaseId = 0;
            // Otherwise the prop takes the lowest free slot from 0 to 3 with one temporary charge;
            // if all four are taken, fightCaseId stays 0.
            for (int i = 0; i < 4; i++)
            {
                if (!this.gamePropDataList.Exists((GamePropData d) => d.FightCaseId == i))
                {
                    fightCaseId = i;
                    break;
                }
            }
            propData.FightCaseId = fightCaseId;
            propData.Number = 0;
            propData.TempNumber = 1;
            this.gamePropDataList.Add(propData);
            if (this.OnPropShowChangeAction != null)
            {
                this.OnPropShowChangeAction(propData.FightCaseId, true);
            }
            if (this.OnPropNumberChangeAction != null)
            {
                this.OnPropNumberChangeAction(propData.FightCaseId, propData.Name, propData.Number, propData.TempNumber);
            }
        }
    }

    /// <summary>
    /// Only tells listeners the countdown is off; the armed type and timer keep their values.
    /// </summary>
    public void StopCurrentProp()
    {
        if (this.OnPropAutoActiveTimerChangeAction != null)
        {
            this.OnPropAutoActiveTimerChangeAction(false, 0f);
        }
    }

    public void RefreshProp_Get(PropType type, int pos)
    {
        this.propRefreshControl.RefreshProp_Get(type, pos);
    }

    public void RefreshProp_Tips(int playernumber)
    {
        this.propRefreshControl.UpdateRefreshPropAction();
    }

    private static GamePropManager instance;

    /// <summary>
    /// Gets the fight slot and the reload fraction from Update, or ReloadTime itself when
    /// UsePropOnce starts a reload.
    /// </summary>
    public Action<int, float> OnPropLoadingAction;

    public Action<int, bool> OnPropShowChangeAction;

    /// <summary>
    /// Gets fight slot, icon name, owned count and picked-up count.
    /// </summary>
    public Action<int, string, int, int> OnPropNumberChangeAction;

    /// <summary>
    /// Gets whether the release countdown runs and its seconds left.
    /// </summary>
    public Action<bool, float> OnPropAutoActiveTimerChangeAction;

    private GamePropRefreshControl propRefreshControl;

    private MainGameMode currentGameMode;

    private PropType currentActivePropType;

    private float autoActiveTimer;

    private int carriedInFightCount;

    private List<int> carriedPropList = new List<int>();

    private List<GamePropData> gamePropDataList = new List<GamePropData>();

}
