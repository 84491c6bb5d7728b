/*
 * Keeps one role's health on its Unity object and handles incoming damage by game mode: PVC and
 * PVE apply it here at once, while PVP and GVE send blood commands through a match manager and
 * take absolute values back through the network update methods. Every health change goes through
 * one of the two UpdatePlayerHealth overloads, which raise OnPlayerHealthChangeAction, and
 * CheckPlayerDie then moves the role to DEATH. InitializePlayerData has to run first, and a
 * register method has to run before the network handlers fire, because it caches the
 * RoleStatusManager they use. After a death, SetReviveActive starts a countdown for the mode and
 * UpdateRevive drains it.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;

using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

using Sfs2X.Entities.Data;

using UnityEngine;

using Ints = System.Int32;
using Object = UnityEngine.Object;

public class RoleHealthControl : MonoBehaviour
{
    /// <summary>
    /// Revive waits in seconds, chosen by SetReviveActive for the current mode: GVE waits 30, PVP
    /// and PVC wait 3.
    /// </summary>
    private const float REVIVE_WAIT_TIMER_PVP = 3f;

    private const float REVIVE_WAIT_TIMER_GVE = 30f;

    private const float REVIVE_WAIT_TIMER_PVC = 3f;

    public delegate void PlayerHurtHander(int damage, DamageType type, Vector3 pos);

    /// <summary>
    /// Raised only from the PVP branch of PlayerDecreaseHealth, with the damage amount, its type
    /// and the hurt role's world position.
    /// </summary>
    public static event PlayerHurtHander PlayerHurt;

    /// <summary>
    /// Set by CheckPlayerDie; within this class only AddPlayerBloodToFull clears it.
    /// </summary>
    public bool isDead;

    private float maxPlayerBlood;

    /// <summary>
    /// Starts at zero, so InitializePlayerData fills it by adding the full maximum.
    /// </summary>
    private float nowPlayerBlood;

    public Transform PlayerCollider;

    public Transform PlayerHead;

    private bool isInvincible;

    private float revivePastTimer;

    /// <summary>
    /// Receives current blood, maximum blood and the source position, which is Vector3.zero when no
    /// position is known.
    /// </summary>
    public Action<float, float, Vector3> OnPlayerHealthChangeAction;

    /// <summary>
    /// Whole second last sent to OnReviveWaitTimerChangeAction, so UpdateRevive only fires the
    /// event when the truncated value changes.
    /// </summary>
    private int reviveShowTimer;

    public static Action<int> OnReviveWaitTimerChangeAction;

    private SimplePlayerData thisRoleData;

    private MainGameMode currentGameMode;

    private RolePropsControl EffectControl;

    private RoleStatusManager roleStatusManager;

    public bool IsDead => this.isDead;

    /// <summary>
    /// For example, 30 of 100 gives 0.3; CheckMercenarySkill compares this against NeedHelpPercent.
    /// </summary>
    public float PlayerBloodRation => this.nowPlayerBlood / this.maxPlayerBlood;

    public bool IsInvincible
    {
        get
        {
            return this.isInvincible;
        }
        set
        {
            this.isInvincible = value;
        }
    }

    public void InitializePlayerData(SimplePlayerData roledata)
    {
        this.thisRoleData = roledata;
        this.maxPlayerBlood = roledata.Blood;

        this.currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        // Health is still zero here, so adding the maximum fills it through the clamped path and
        // gives listeners a first change event.
        this.UpdatePlayerHealth(this.maxPlayerBlood, Vector3.zero);
        this.EffectControl = base.transform.GetComponent<RolePropsControl>();
    }

    public void PlayerDecreaseHealth(DamageData data)
    {
        // Damage is ignored unless the match is in the INGAME status.
        if (MainGameControl.Instance.gameStatus != MainGameControl.GameStatus.INGAME)
        {
            return;
        }

        // Dead, empty or invincible roles take no damage in any mode.
        if (this.isDead || this.nowPlayerBlood <= 0f || this.isInvincible)
        {
            return;
        }

        switch (this.currentGameMode)
        {
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                // The damage is applied first, so the mercenary check sees the lowered ratio.
                this.PlayerDecreaseHealth(data.DamageFrom, data.Damage, data.Type, data.DamageFromPosition);
                this.CheckMercenarySkill();
                break;
            case MainGameMode.PVP:

                // Kill data is recorded before the hit is applied when the hit would be lethal,
                // e.g. 20 blood and 25 damage gives -5.
                if (this.nowPlayerBlood - data.Damage <= 0f)
                {
                    MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetTempPVPKillData(
                        data.DamageFrom,
                        this.thisRoleData.PlayerID,
                        data.Type);
                }

                // In AI matches every hit is sent with the real attacker ID, and PlayerHurt fires
                // only for AI roles.
                if (PVPManager.Instance.IsAIModel)
                {
                    if (this.roleStatusManager.RoleData.IsAI)
                    {
                        if (PlayerHurt != null)
                        {
                            PlayerHurt(data.Damage, data.Type, this.transform.position);
                        }
                    }

                    MonoSingleton<PVPMatchManager>.Instance.SendBloodCommand(
                        data.Damage,
                        this.thisRoleData.PlayerID,
                        (int)data.Type,
                        data.DamageFrom);
                }
                else if (!this.thisRoleData.IsLocal)
                {
                    // Outside AI matches only hits on remote roles are sent, with the local
                    // player's ID as the source; this branch sends nothing for hits on the local
                    // role.
                    MonoSingleton<PVPMatchManager>.Instance.SendBloodCommand(
                        data.Damage,
                        this.thisRoleData.PlayerID,
                        (int)data.Type,
                        PlayerData.Instance.BaseData.PlayerId);
                    if (PlayerHurt != null)
                    {
                        PlayerHurt(data.Damage, data.Type, this.transform.position);
                    }
                }
                break;
            case MainGameMode.GVE:
                // Only the local role's damage is sent, and only while the GVE manager exists;
                // health does not change here.
                if (this.thisRoleData.IsLocal && MonoSingleton<GVEMatchManager>.Instance)
                {
                    MonoSingleton<GVEMatchManager>.Instance.SendBloodCommand(
                        data.Damage,
                        data.DamageFrom,
                        (int)data.Type);
                }
                break;
        }
    }

    /// <summary>
    /// Applies damage directly. The PVC/PVE branch and the PVP blood command handler use it, and in
    /// PVP it records the kill once the role dies.
    /// </summary>
    private void PlayerDecreaseHealth(Ints killid, Ints damage, DamageType type, Vector3 pos)
    {
        if (this.isDead || this.nowPlayerBlood <= 0f || this.isInvincible)
        {
            return;
        }

        // The clamp stops at zero, so overkill leaves 0 and CheckPlayerDie sees the death.
        this.UpdatePlayerHealth(-damage, pos);
        this.CheckPlayerDie();
        if (this.isDead && this.currentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetTempPVPKillData(
                killid,
                this.thisRoleData.PlayerID,
                type);
        }
    }

    /// <summary>
    /// Heals through the clamped update, so the result never goes past the maximum. The effect
    /// component is fetched again if it was missing at init. A local role in PVP or GVE also sends
    /// the heal as a blood command.
    /// </summary>
    public void AddPlayerBloodByValue(int addblood)
    {
        this.UpdatePlayerHealth(addblood, Vector3.zero);
        if (!this.EffectControl)
        {
            this.EffectControl = this.transform.GetComponent<RolePropsControl>();
        }

        if (this.EffectControl)
        {
            this.EffectControl.ShowPlusBloodEffect();
        }

        if (this.thisRoleData.IsLocal)
        {
            if (this.currentGameMode == MainGameMode.PVP)
            {
                // The amount is negated, so a 50 heal goes out as -50 damage with type 0, and the
                // role is both target and source.
                MonoSingleton<PVPMatchManager>.Instance.SendBloodCommand(
                    -addblood,
                    this.thisRoleData.PlayerID,
                    0,
                    this.thisRoleData.PlayerID);
            }
            else if (this.currentGameMode == MainGameMode.GVE)
            {
                MonoSingleton<GVEMatchManager>.Instance.SendBloodCommand(
                    -addblood,
                    this.thisRoleData.PlayerID,
                    0);
            }
        }
    }

    public void AddPlayerBloodByRate(float addrate)
    {
        // The result is truncated: a maximum of 250 at rate 0.15 gives 37.5, which becomes 37.
        Ints addblood = (Ints)(this.maxPlayerBlood * addrate);
        this.AddPlayerBloodByValue(addblood);
    }

    /// <summary>
    /// The clamp makes this exactly the maximum, whatever the current value; the role's status is
    /// not changed here.
    /// </summary>
    public void AddPlayerBloodToFull()
    {
        this.isDead = false; 
        this.UpdatePlayerHealth((int)this.maxPlayerBlood, Vector3.zero);
    }

    /// <summary>
    /// Returns false with no change when the role is dead, empty or invincible. Fractions are
    /// truncated toward zero. A negative value lowers health, but unlike PlayerDecreaseHealth it
    /// does not run the death check.
    /// </summary>
    public bool ChangePlayerBloodByValue(float bloodvalue)
    {
        if (this.isDead || this.nowPlayerBlood <= 0f || this.isInvincible)
        {
            return false;
        }

        this.AddPlayerBloodByValue((Ints)bloodvalue);
        return true;
    }

    /// <summary>
    /// Modes other than PVP, GVE and PVC leave the countdown as it was.
    /// </summary>
    public void SetReviveActive()
    {
        switch (this.currentGameMode)
        {
            case MainGameMode.PVP:
                this.revivePastTimer = REVIVE_WAIT_TIMER_PVP;
                break;
            case MainGameMode.GVE:
                this.revivePastTimer = REVIVE_WAIT_TIMER_GVE;
                break;
            case MainGameMode.PVC:
                this.revivePastTimer = REVIVE_WAIT_TIMER_PVC;
                break;
        }

        if (this.thisRoleData.IsLocal && OnReviveWaitTimerChangeAction != null)
        {
            OnReviveWaitTimerChangeAction(this.reviveShowTimer);
        }
    }

    /// <summary>
    /// Returns true once the countdown reaches zero. For 3 seconds at 0.5 seconds per frame: 2.5
    /// shows 2, 1.5 shows 1, 0.5 shows 0, then 0.0 reports 0 and returns true.
    /// </summary>
    public bool UpdateRevive()
    {
        this.revivePastTimer -= Time.deltaTime;
        if (this.revivePastTimer <= 0f)
        {
            if (this.thisRoleData.IsLocal && OnReviveWaitTimerChangeAction != null)
            {
                OnReviveWaitTimerChangeAction(0);
            }

            return true;
        }

        // The cast truncates toward zero, so 2.9 and 2.1 both show 2.
        if (this.reviveShowTimer != (Ints)this.revivePastTimer)
        {
            this.reviveShowTimer = (Ints)this.revivePastTimer;
            if (this.thisRoleData.IsLocal && OnReviveWaitTimerChangeAction != null)
            {
                OnReviveWaitTimerChangeAction(this.reviveShowTimer);
            }
        }

        return false;
    }

    private float NeedHelpPercent = 0.3f;

    /// <summary>
    /// Called only from the PVC/PVE branch, so in practice only PVE passes the mode check. Below
    /// 30% health, each main mercenary whose skill is PlusBlood uses it and its cooldown is shown.
    /// </summary>
    private void CheckMercenarySkill()
    {
        if (this.currentGameMode == MainGameMode.PVE || this.currentGameMode == MainGameMode.Dungeon)
        {
            if (!this.isDead && this.PlayerBloodRation < this.NeedHelpPercent)
            {
                List<GameObject> mercenarys = GamePlayerManager.Instance.MainMercenary;
                for (int i = 0; i < mercenarys.Count; ++i)
                {
                    MercenaryFunction mercenaryFunction =
                        mercenarys[i].GetComponent<MercenaryFunction>();
                    if (mercenaryFunction.GetSkill() == Skill.PlusBlood)
                    {

                        if (mercenaryFunction)
                        {
                            mercenaryFunction.UseSkill(Skill.PlusBlood);
                        }
                        MercenaryData data = mercenarys[i].GetComponent<MercenaryData>();
                        if (data)
                        {
                            UIMercenaryInfo.Mercenarycd(data.mercenaryModel.playerEmployeeId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds a signed change and clamps the result to 0..max. It raises no event when the change is
    /// zero or the clamp leaves the value unchanged: 90 of 100 plus 30 gives 100 with an event, but
    /// 100 plus 30 gives nothing.
    /// </summary>
    private void UpdatePlayerHealth(float bloodchange, Vector3 damagefrompos)
    {
        if (bloodchange != 0f)
        {
            float newBlood = this.nowPlayerBlood + bloodchange;
            newBlood = Mathf.Max(newBlood, 0f);
            newBlood = Mathf.Min(newBlood, this.maxPlayerBlood);
            if (this.nowPlayerBlood != newBlood)
            {
                this.nowPlayerBlood = newBlood;
                if (this.OnPlayerHealthChangeAction != null)
                {
                    this.OnPlayerHealthChangeAction(
                        this.nowPlayerBlood,
                        this.maxPlayerBlood,
                        damagefrompos);
                }
            }
        }
    }

    /// <summary>
    /// Sets an absolute value from the network with no clamp, then runs the death check. Dead,
    /// empty or invincible roles and equal values are ignored.
    /// </summary>
    private void UpdatePlayerHealth(float newblood)
    {
        if (this.isDead || this.nowPlayerBlood <= 0f || this.isInvincible
            || this.nowPlayerBlood == newblood)
        {
            return;
        }

        this.nowPlayerBlood = newblood;
        if (this.OnPlayerHealthChangeAction != null)
        {
            this.OnPlayerHealthChangeAction(
                this.nowPlayerBlood,
                this.maxPlayerBlood,
                Vector3.zero);
        }

        this.CheckPlayerDie();
    }

    private bool CheckPlayerDie()
    {
        if (this.nowPlayerBlood <= 0f)
        {
            // The status change happens before isDead is set, and each call at zero or below sends
            // DEATH again.
            this.transform.GetComponent<RoleStatusManager>().ChangePlayerStatus(PlayerStatus.DEATH);
            this.isDead = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Caches the RoleStatusManager that the handlers need and subscribes to both GVE commands;
    /// UnregisterGveHandler removes the same delegates.
    /// </summary>
    public void RegisterGveHandler()
    {
        this.roleStatusManager = base.transform.GetComponent<RoleStatusManager>();
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.BLOOD_ACTION, OnBloodCommandHandlerGve);
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.REVIVE_ACTION, OnReviveCommandHandlerGve);
    }

    public void UnregisterGveHandler()
    {
        // Unsubscribing is skipped when the manager no longer exists.
        if (MonoSingleton<GVEMatchManager>.Exists)
        {
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.BLOOD_ACTION, OnBloodCommandHandlerGve);
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.REVIVE_ACTION, OnReviveCommandHandlerGve);
        }
    }

    private void OnBloodCommandHandlerGve(ISFSObject parameter)
    {
        int killid = parameter.GetInt(GVEConst.BLOOD_KILL_NAME);
        Ints damageid = parameter.GetInt(GVEConst.BLOOD_DAMAGE_NAME);
        Ints damage = parameter.GetInt(GVEConst.BLOOD_DAMAGE);
        DamageType type = (DamageType)parameter.GetInt(GVEConst.BLOOD_DAMAGE_TYPE);
    }

    private void OnReviveCommandHandlerGve(ISFSObject parameter)
    {
        // Revive commands are matched by stance rather than player ID; a bunker number means the
        // role revives at that fort.
        int stance = parameter.GetInt(GVEConst.GVE_POSITION);

        if (this.roleStatusManager.RoleData.Stance == stance)
        {
            if (parameter.ContainsKey(GVEConst.UPDATE_BUNKERNUMBER))
            {
                int fortid = parameter.GetInt(PVPConst.UPDATE_BUNKERNUMBER);
                this.roleStatusManager.ReviveInPvp(fortid);
            }
            else
            {
                this.roleStatusManager.UpdateRevive();
            }
        }
    }

    /// <summary>
    /// Applies a server blood value to the role with this stance. A living role takes it directly;
    /// a dead role that is not invincible asks its status manager to revive when the value is
    /// nonzero.
    /// </summary>
    public void UpdateBloodToNetworkGve(int stance, int blood)
    {
        if (this.thisRoleData.Stance != stance)
        {
            return;
        }

        if (!this.isDead)
        {
            this.UpdatePlayerHealth(blood);
        }
        else if (this.isDead && blood != 0 && !this.isInvincible)
        {
            this.roleStatusManager.UpdateRevive();
            this.UpdatePlayerHealth(blood);
        }
    }

    public void RegisterPvpHandler()
    {
        this.roleStatusManager = base.transform.GetComponent<RoleStatusManager>();
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.BLOOD_ACTION, OnBloodCommandHandlerPvp);
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.REVIVE_ACTION, OnReviveCommandHandlerPvp);
    }

    public void UnregisterPvpHandler()
    {
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.BLOOD_ACTION, OnBloodCommandHandlerPvp);
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.REVIVE_ACTION, OnReviveCommandHandlerPvp);
        }
    }

    /// <summary>
    /// Matched by player ID, and ignored while dead. Non-negative damage goes through the direct
    /// damage path, and a negative value heals its magnitude: -50 heals 50.
    /// </summary>
    private void OnBloodCommandHandlerPvp(ISFSObject parameter)
    {
        int killid = parameter.GetInt(PVPConst.BLOOD_KILL_NAME);
        Ints damageid = parameter.GetInt(PVPConst.BLOOD_DAMAGE_NAME);
        Ints damage = parameter.GetInt(PVPConst.BLOOD_DAMAGE);
        DamageType type = (DamageType)parameter.GetInt(PVPConst.BLOOD_DAMAGE_TYPE);
        if (this.roleStatusManager.RoleData.PlayerID == damageid && !this.isDead)
        {
            if (damage >= 0)
            {
                this.PlayerDecreaseHealth(killid, damage, type, Vector3.zero);
            }
            else
            {
                this.AddPlayerBloodByValue(-damage);
            }
        }
    }

    private void OnReviveCommandHandlerPvp(ISFSObject parameter)
    {
        // Matched by owner ID; the bunker number arrives as a float and is truncated before the
        // revive.
        int id = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (this.roleStatusManager.RoleData.PlayerID == id)
        {
            float fortid = parameter.GetFloat(PVPConst.UPDATE_BUNKERNUMBER);
            // The flag is set before the revive call; nothing in this class reads or clears it.
            AutoChangePosition = true;
            this.roleStatusManager.ReviveInPvp((int)fortid);
        }
    }

    /// <summary>
    /// Same as UpdateBloodToNetworkGve, but the role is matched by player ID instead of stance.
    /// </summary>
    public void UpdateBloodToNetworkPvp(int id, int blood)
    {
        if (this.thisRoleData.PlayerID != id)
        {
            return;
        }

        if (!this.isDead)
        {
            this.UpdatePlayerHealth(blood);
        }
        else if (this.isDead && blood != 0 && !this.isInvincible)
        {
            this.roleStatusManager.UpdateRevive();
            this.UpdatePlayerHealth(blood);
        }
    }
    /// <summary>
    /// Set to true on each PVP revive command that matches this role.
    /// </summary>
    public bool AutoChangePosition = false;
}
