/*
 * Runs the GVE death overlay, which has two layouts: the local player waiting to revive, and the
 * whole team wiped. Server commands from GVEMatchManager and the local revive-wait event switch
 * between them through SetPageActive. Once per second, an invoked tick counts down the team-wipe
 * timer. Each frame, Update checks whether the team is still wiped and runs the post-revive
 * invulnerability display. Handlers are registered only when the current mode is GVE.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using Sfs2X.Entities.Data;
using MelvaLio.Base.Utils;
using UnityEngine.UI;

public class UIReviveInGVE : MonoBehaviour 
{
    public GameObject Obj_RevivePage;
    public GameObject Obj_LocalDead;
    public GameObject Obj_AllDead;
    public GameObject wudi;
    public Image Image_Time;
    public Text Text_AcedTimer;
    public Text Text_ReviveCoinNeed;

    /// <summary>
    /// localDead tracks whether the local player is waiting to revive, and AcedDead tracks whether
    /// the team-wipe layout is active. Together they pick which layout to restore when one state
    /// ends.
    /// </summary>
    private bool localDead = false;
    private bool AcedDead = false;
    /// <summary>
    /// The mode is captured on enable so OnDisable removes exactly the handlers OnEnable added,
    /// even if the mode changes later.
    /// </summary>
    private MainGameMode currentGameMode;
    private UnityEngine.UI.GraphicRaycaster mainPageRaycaster;
    private float aceLeftTimer = 30f;
    /// <summary>
    /// Seconds remaining in the post-revive invulnerability display; reset to 3 each time it ends.
    /// </summary>
    private float wudiTime = 3f;

    void OnEnable()
    {
        currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        if (currentGameMode == MainGameMode.GVE)
        {
            MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.GVE_ACED_COMMAND, OnAcedCommandHandlerGve);
            MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.REVIVE_ACTION, OnReviveCommandHandlerGve);
            RoleHealthControl.OnReviveWaitTimerChangeAction += UpdateLocalWaitTimer;
        }

        // Clears any team-wipe tick still scheduled on this component, so an enable never starts
        // with a stale countdown.
        CancelInvoke("UpdateAcedWaitTimer");
    }

    void OnDisable()
    {
        if (currentGameMode == MainGameMode.GVE)
        {
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.GVE_ACED_COMMAND, OnAcedCommandHandlerGve);
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.REVIVE_ACTION, OnReviveCommandHandlerGve);
            RoleHealthControl.OnReviveWaitTimerChangeAction -= UpdateLocalWaitTimer;
        }
    }

    void Start()
    {
        mainPageRaycaster = GameObject.Find("Canvas").
            GetComponent<UnityEngine.UI.GraphicRaycaster>();
    }

    private void SetPageActive(bool active, bool deadall)
    {
        if (Obj_RevivePage)
        {
            Obj_RevivePage.SetActive(active);
        }

        if (mainPageRaycaster)
        {
            // The main canvas raycaster is disabled while the page is open, so touches cannot
            // reach the controls underneath.
            mainPageRaycaster.enabled = !active;
        }

        if (active)
        {
            if (Text_ReviveCoinNeed)
            {
                int _cost = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.
                    RevivePlayerCost(MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.Stance);
                Text_ReviveCoinNeed.text = string.Format("X{0}", _cost);
            }

            if (deadall)
            {
                if (Obj_LocalDead)
                {
                    Obj_LocalDead.SetActive(false);
                }

                if (Obj_AllDead)
                {
                    Obj_AllDead.SetActive(true);
                }
            }
            else
            {
                if (Obj_LocalDead)
                {
                    Obj_LocalDead.SetActive(true);
                }

                if (Obj_AllDead)
                {
                    Obj_AllDead.SetActive(false);
                }
            }
        }

        if (UICameraControl.Instance)
        {
            UICameraControl.Instance.SetEffectActive("GrayscaleEffect", active);
        }
    }

    //等待服务器返回“复活倒计时”参数，刷新倒计时
    private void UpdateLocalWaitTimer(int time)
    {
        // During a team wipe this shares Text_AcedTimer with the wipe countdown, so local wait
        // times are ignored to keep the wipe countdown on screen.
        if (AcedDead) return;

        // Only the first wait-time report opens the page in the local-dead layout; later reports
        // just refresh the text.
        if (!localDead)
        {
            SetPageActive(true, false);
            localDead = true;
        }
     
        //刷新倒计时
        if (Text_AcedTimer)
        {
            Text_AcedTimer.text = string.Format("{0} 秒", time);
        }       
    }

    private void UpdateAcedWaitTimer()
    {
        if(AcedDead && Text_AcedTimer)
        {
            // Counts whole seconds down and clamps at zero, so the display never goes negative.
            aceLeftTimer--;
            aceLeftTimer = Mathf.Max(0f, aceLeftTimer);

            Text_AcedTimer.text = string.Format("{0} 秒", aceLeftTimer);
        }
    }

    #region 服务器消息
    //服务器返回“团灭命令”（所有角色死亡，参数：死亡时间）
    private void OnAcedCommandHandlerGve(ISFSObject parameter)
    {
        Debug.LogError("OnAcedCommandHandlerGve!!!");
        if (parameter.ContainsKey(GVEConst.GVE_ACED_TIMER))
        {
            int acedtimer = parameter.GetInt(GVEConst.GVE_ACED_TIMER);
            // A repeated wipe command while already wiped is ignored, so the countdown is not
            // restarted.
            if (!AcedDead)
            {
                AcedDead = true;
                // Integer division turns milliseconds into whole seconds. For example, 30500
                // becomes 30. The tick fires immediately and subtracts one, so the first value
                // shown is 29.
                aceLeftTimer = acedtimer/1000;
                SetPageActive(true, true);
                InvokeRepeating("UpdateAcedWaitTimer", 0, 1f);
            }
        }
    }

    //服务器返回“复活”
    private void OnReviveCommandHandlerGve(ISFSObject parameter)
    {
        int posi = parameter.GetInt(GVEConst.GVE_POSITION);
        // A revive of the local player closes the page, clears both flags and starts the
        // invulnerability display. A teammate's revive ends only the wipe, falling back to the
        // local-dead layout if the local player is still down.
        if (GamePlayerManager.Instance.IsLocalPlayer(posi))
        {
            SetPageActive(false, true);
            localDead = false;
            AcedDead = false;
            CancelInvoke("UpdateAcedWaitTimer");
            wudi.SetActive(true);
        }
        else
        {
            AcedDead = false;
            CancelInvoke("UpdateAcedWaitTimer");
            if (localDead)
            {
                SetPageActive(true, false);
            }
        }

        GamePlayerManager.Instance.IsACED = false;
    }

    public void OnClick_RevivePlayer()
    {
        Debug.LogError(string.Format("复活玩家{0}", MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.Stance));
        bool success = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.RevivePlayer(MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.Stance);

        if (!success)
        {
            ErrorNoticeControl.Instance.SetFudongTips("复活币数量不足！！");
        }
    }
    #endregion 服务器消息

    void Update()
    {
        // The invulnerability bar drains over 3 seconds. For example, after 1.5 seconds the fill
        // is 0.5. At zero the display hides and the timer resets for the next revive.
        if (wudi.active)
        {
            wudiTime -= Time.deltaTime;
            Image_Time.fillAmount = wudiTime/3f;
            if (wudiTime <= 0f)
            {
                wudi.SetActive(false);
                wudiTime = 3f;
            }
        }

        UpdateAcedDead();
    }

    #region 若玩家复活则关闭团灭ui
    //检查队伍中存活的玩家
    private void UpdateAcedDead()
    {
        // While wiped, the player manager is polled every frame. Once it reports the wipe over,
        // the tick stops and the page either returns to the local-dead layout or closes.
        if (!AcedDead) return;

        AcedDead = GamePlayerManager.Instance.CheckAcedDead();
        if (!AcedDead)
        {
            Debug.LogError("有连线玩家血量不为0 去掉团灭ui");
            CancelInvoke("UpdateAcedWaitTimer");
            if (localDead)
            {
                SetPageActive(true, false);
            }
            else
            {
                SetPageActive(false, false);
            }
        }
    }
    #endregion

}
