/*
 * Tracks the mecha's power value, stored on Mecha.Instance's data system, and mirrors it into UI
 * fill images. InitPowerForMecha must run first: it sets the static instance and looks up the
 * images under "Page_InGame" according to DataSystem.BattleType. Power rises through
 * StartPowerAutoAdd and PowerKillAdd, and falls through StartPowerAutoFalloff and through incoming
 * damage, which PlayerDecreaseHealth routes by battle type. Each change redraws a fill through one
 * of the UpdatePowerShow overloads, and the type 1 redraw switches the player back out of the
 * mecha when power runs out. In battle type 1, Update lets a "ChangeMode" button release enter the
 * mecha once the power coefficient reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerForMecha : MonoBehaviour
{
    private static PowerForMecha instance;
    private Image powerCoefficient;  //放在UIoption上面的显示
    [SerializeField]
    private Image battlePowerCoefficient; //机甲上的

    public static PowerForMecha Instance
    {
        get { return instance; }
    }


    public void InitPowerForMecha()
    {
        // The static instance is set here rather than in Awake, so Instance returns null until
        // this method runs.
        instance = this;
		if (DataSystem.BattleType == 0) {
            battlePowerCoefficient = GameObject.Find ("Page_InGame").transform.FindChild ("Option_Mecha/Power/battlePowerCoefficient").GetComponent<Image> ();
            UpdatePowerShow ();
		} 
		else if (DataSystem.BattleType == 1) {
			powerCoefficient = GameObject.Find ("Page_InGame").transform.FindChild ("Option/Button_ChangeMecha/powerCoefficient").GetComponent<Image> ();
            battlePowerCoefficient = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Power/battlePowerCoefficient").GetComponent<Image>();
            UpdatePowerShow(0);
        }
    }

    /// <summary>
    /// 开启能量值自动增加
    /// </summary>
    public void StartPowerAutoAdd(float add)
    {
        // During the mecha guide, power is forced to MaxPower, so the check below returns and
        // nothing is added.
        if (FightGuidePageControl.MechaGuide)
        {
            Mecha.Instance.GetDataSystem.NowPower = Mecha.Instance.GetDataSystem.MaxPower;
        }
        if (Mecha.Instance.GetDataSystem.NowPower >= Mecha.Instance.GetDataSystem.MaxPower)
        {
            return;
        }
        // Applying the change only on every 30th frame throttles it: at 60 frames per second, add
        // is applied twice a second. Adding stops once NowPower reaches MaxPower, but one step can
        // still carry it past MaxPower.
        if (Time.frameCount % 30 == 0)
        {
            Mecha.Instance.GetDataSystem.NowPower += add;
            UpdatePowerShow(0);
        }
    }

    /// <summary>
    /// 开启能量值消耗
    /// </summary>
    public void StartPowerAutoFalloff(float off)
    {
        // During the mecha guide, power is reset to MaxPower on every call, so any drop applied
        // below is undone on the next call.
        if (FightGuidePageControl.MechaGuide)
        {
            Mecha.Instance.GetDataSystem.NowPower = Mecha.Instance.GetDataSystem.MaxPower;
        }
        if (Mecha.Instance.GetDataSystem.NowPower <= 0)
        {
            return;
        }
        if (Time.frameCount % 30 == 0)
        {
            Mecha.Instance.GetDataSystem.NowPower -= off;
            UpdatePowerShow(1);
        }
    }

    /// <summary>
    /// 每击杀一个敌人时缓慢增加机甲存储值
    /// </summary>
    public void PowerKillAdd()
    {
        // Kill rewards are skipped while the bar is full or while IsAttack is set; otherwise each
        // kill adds KillPower in one step, with no frame throttle.
        if (Mecha.Instance.GetDataSystem.NowPower >= Mecha.Instance.GetDataSystem.MaxPower || Mecha.Instance.GetDataSystem.IsAttack)
        {
            return;
        }
        Mecha.Instance.GetDataSystem.NowPower += Mecha.Instance.GetDataSystem.KillPower;
        UpdatePowerShow(0);
    }
		
	void Update () {
		if (DataSystem.BattleType == 0)
		{
		} 
		else if (DataSystem.BattleType == 1) {//策略战中机甲变人
				if (InputInGameManager.GetButtonUp ("ChangeMode")) {
					// A coefficient below 1 ignores the button; the tip is closed before the model
					// swap.
					if (Mecha.Instance.GetDataSystem.GetPowerCoefficient < 1) {
						return;
					}
					UIOptionInfo.Instance.OpenChangeMechaTip (false);
					GamePlayerManager.Instance.ExchangeToMechaModel ();
				}
			}
    }

    private void PowerKillBattle(float dam)
    {
        if (Mecha.Instance.GetDataSystem.NowPower <= 0)
        {
            return;
        }
        // Damage is scaled by DamagePower before it drains power: for example, 20 damage with
        // DamagePower 0.5 removes 10 power. The result can go below zero, and the <= 0 checks
        // treat that the same as zero.
        Mecha.Instance.GetDataSystem.NowPower -= dam * Mecha.Instance.GetDataSystem.DamagePower;
        UpdatePowerShow(1);
    }

    /// <summary>
    /// Type 0 redraws powerCoefficient. Type 1 redraws battlePowerCoefficient and, once NowPower is
    /// at or below zero, swaps the mecha back to the player model. Any other type does nothing.
    /// </summary>
    private void UpdatePowerShow(int type)
    {
        if (type == 0)
        {
            powerCoefficient.fillAmount = Mecha.Instance.GetDataSystem.GetPowerCoefficient;
        }
        else if (type == 1)
        {
			battlePowerCoefficient.fillAmount = Mecha.Instance.GetDataSystem.GetPowerCoefficient;
            if (Mecha.Instance.GetDataSystem.NowPower <= 0)
            {
                GamePlayerManager.Instance.ExchanceMechaToPlayerModel();
            }
        }
    }

    private void PowerKill(float dam)
    {
        // With no power left, damage bypasses the power bar and goes straight to PlayerNowHP; once
        // HP is at or below zero, further hits are ignored.
        if (Mecha.Instance.GetDataSystem.NowPower <= 0)
        {
            if (Mecha.Instance.GetDataSystem.PlayerNowHP <= 0)
            {
                return;
            }

            Mecha.Instance.GetDataSystem.PlayerNowHP -= dam;

            if (Mecha.Instance.GetDataSystem.PlayerNowHP <= 0)
            {
                Debug.LogError("玩家死亡，游戏失败啦！");
            }
            UpdatePlayerUI();
            return;
        }
        Mecha.Instance.GetDataSystem.NowPower -= dam * Mecha.Instance.GetDataSystem.DamagePower;
        UpdatePowerShow();
    }

    /// <summary>
    /// Redraws only the battle fill, with no model swap, so PowerKill can leave NowPower at or
    /// below zero without leaving the mecha.
    /// </summary>
    private void UpdatePowerShow()
    {
        battlePowerCoefficient.fillAmount = Mecha.Instance.GetDataSystem.GetPowerCoefficient;
    }

    private void UpdatePlayerUI()
    {
 
    }

    /// <summary>
    /// Routes one hit by battle type: type 0 drains power and then HP through PowerKill, while type
    /// 1 drains power through PowerKillBattle.
    /// </summary>
    private void PlayerDecreaseHealth(DamageData data)
    {
        if (DataSystem.BattleType == 0)
        {
            PowerKill(data.Damage);
        }
        else if (DataSystem.BattleType == 1)
        {
            PowerKillBattle(data.Damage);
        }
    }
}
