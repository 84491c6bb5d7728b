/*
 * Shows the waiting screen while a PVP match is searched for, and starts, times out or cancels
 * that search. On activation it either runs a network speed test through PVPMatchManager or goes
 * straight to RealInitData. The speed test result decides between starting the search and showing
 * a network warning, from which the player can continue or cancel. RealInitData resets the timers,
 * sends the match request to PVPManager for modes 1 and 2, and starts the wait animations. Update
 * counts the elapsed time, falls back to an AI match in mode 1 past the limit, and optionally
 * gives up. The "OnPvpMatchResponse" handler stops the timer and starts the match.
 */
using System;
using MelvaLio.Commom;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.InGame.Data;

/// <summary>
/// PVP检测对手页面脚本 PVPGameCheckEnemyPageControl
/// </summary>
public class PVPGameCheckEnemyPageControl : BasicPageControl
{
    /// <summary>
    /// Given in seconds, this is the limit for both the AI fallback and auto-quit, and it is also
    /// the value shown as the average wait.
    /// </summary>
    const int CHECK_WAIT_TIMER = 30;  //等待对手时间上限

    #region 内部类模型

    [Serializable]
    public class UICheckEnemy
    {
        public Text Text_WaitLeftTimer; //已经等待时间
        public Text Text_WaitCommonTimer;//总共等待时间
        public Text Text_Tips;  //Tips用来在成功的时间显示提示信息

        public GameObject Obj_CancleButton; //取消匹配按钮

        public GameObject Obj_NetworkWarmming;  //网速问题的提示文本

    }
    [Serializable]
    public class EffectCheckEnemy
    {
        public UICommonAnimation UIAni_Team1; //内部进度动画1
        public UICommonAnimation UIAni_Team2; //内部进度动画2
        public UICommonAnimation UIAni_VS;  //VS动画

    }

    #endregion

    /* 逻辑增加 创建个该界面唯一instance，存在Mono生命周期内
     * 在匹配时需要中断发送时，将改变量设为false！
     * */
    private static PVPGameCheckEnemyPageControl instance;
    /// <summary>
    /// Set in Awake, so it is null before any instance wakes and refers to the last one that did.
    /// </summary>
    public static PVPGameCheckEnemyPageControl Instance
    {
        get
        {
            return instance;
        }
    }

    public int PVPGameMode = 1;   //1代表比分，2代表峰值比拼;3代表限时赛
    private bool matchingPVP;
    /// <summary>
    /// Within this class it is written only by OnClick_CancleCheck, which sets it to false.
    /// </summary>
    public bool MatchingPVP
    {
        get
        {
            return matchingPVP;
        }
        set
        {
            matchingPVP = value;
        }
    }

    public bool AutoQuit = false;//设置匹配时间太长时自动退出到BattleReady页面
    float checkTotaltimer; //匹配时间总计时
    float checkPastTimer;  //匹配已经过去时间
    /// <summary>
    /// Gates Update. It is true from RealInitData until a match succeeds, the player cancels or the
    /// search times out.
    /// </summary>
    bool isActive = false;

    /// <summary>
    /// Nothing in this class changes it, so the AI fallback in Update is always checked.
    /// </summary>
    private bool AIMatchIsActive = true;       //Ai匹配是否开启

    /// <summary>
    /// When false, one activation skips the speed test and the flag is then set back to true.
    /// </summary>
    public bool UseSpeedTest = true;

    public UICheckEnemy uiCheckEnemy;
    public EffectCheckEnemy effectCheckEnemy;

    GameTeamInfoItem gameTeamInfoItem;

    /// <summary>
    /// gameTeamInfoItem is used in InitData and RealInitData without a null check, so the page
    /// needs a GameTeamInfoItem among its children.
    /// </summary>
    void Awake()
    {
        instance = this;
        gameTeamInfoItem = this.transform.GetComponentInChildren<GameTeamInfoItem>();
    }
    void OnEnable()
    {

        // Both handlers are removed in OnDisable, guarded by Exists checks so that a manager that
        // no longer exists is not accessed.
        Singleton<PVPManager>.Instance.RegisterHandler("OnPvpMatchResponse", ChechEnemySuccess);

        MonoSingleton<PVPMatchManager>.Instance.AddMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
    }
    void OnDisable()
    {
        if (Singleton<PVPManager>.Exists)
        {
            Singleton<PVPManager>.Instance.UnregisterHandler("OnPvpMatchResponse", ChechEnemySuccess);
        }
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
        }
    }

    /// <summary>
    /// 每次开启界面将总的计时器更新以及已经过计时器置零
    /// </summary>
    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// 关闭页面时将UI状态还原
    /// </summary>
    public override void SetPageDeactive()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);

        base.SetPageDeactive();
    }

    /// <summary>
    /// 计算匹配时间若超出匹配时间退出页面
    /// </summary>
    void Update()
    {
        if (!isActive)
            return;
        // Elapsed time is a float total in seconds, reset to 0 by RealInitData and by each cancel
        // or timeout path.
        checkPastTimer = checkPastTimer + Time.deltaTime;
        if (AIMatchIsActive)
        {
            if (PVPGameMode == 1)   //暂时开启对AI的连接方法加入匹配规则失常
            {
                // This is re-checked every frame, so EnterPVPMatchAI is called again on any frame
                // past the limit where IsWaitResponse is false.
                if (checkPastTimer >= checkTotaltimer   //等待时间过长
                    && !Singleton<PVPManager>.Instance.IsWaitResponse) //单向逻辑不需要等服务器回应
                {
                    Singleton<PVPManager>.Instance.EnterPVPMatchAI();
                }
            }
        }
        if (AutoQuit)
        {
            // CheckEnemyError clears isActive, so the timeout fires once per search.
            if (checkPastTimer >= checkTotaltimer)  //积分赛玩的时候等待时间过长会自动退出！
            {
                CheckEnemyError();
            }
        }

        if (uiCheckEnemy.Text_WaitLeftTimer)
        {
            // The elapsed time is truncated to whole seconds before formatting.
            string leftText = UICommonUtils.GetTimerBySecond((int)checkPastTimer);
            uiCheckEnemy.Text_WaitLeftTimer.text = string.Format("当前等待时间{0}", leftText);
        }
    }
    /// <summary>
    /// 用来处理匹配出错
    /// </summary>
    void CheckEnemyError()
    {
        //通知服务器已经取消匹配
        isActive = false;
        // Aborts the search and resets the timers, then calls the base SetPageDeactive directly,
        // so this class's override that hides the network warning is skipped.
        Singleton<PVPManager>.Instance.AbortPvpMatching();

        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        CommonToolPageManager.Instance.Current_Tips = "匹配超时！！失败！！";
        CommonToolPageManager.Instance.OpenToolPageWithName("CommonWarmmingPage", true);
        base.SetPageDeactive();
    }
    /// <summary>
    /// 用户主动取消匹配
    /// </summary>
    public void OnClick_CancleCheck()
    {
        // Besides aborting, this clears PVPManager.IsWaitResponse, hides the warning and closes
        // the page. It then reactivates the object named "TaskBar_Control", which must exist in
        // the scene.
        matchingPVP = false;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        //通知服务器已经取消匹配
        Singleton<PVPManager>.Instance.AbortPvpMatching();

        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        Singleton<PVPManager>.Instance.IsWaitResponse = false;

        if (uiCheckEnemy.Obj_NetworkWarmming)
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);

        base.SetPageDeactive();
        GameObject.Find("TaskBar_Control").GetComponent<TaskBarPageControl>().SetPageActive();
    }

    /// <summary>
    /// 点击继续匹配按钮
    /// </summary>
    public void OnClick_GoOnCheck()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);

        // Starts the search directly, going past a slow speed-test result.
        RealInitData();
    }

    #region 第三方匹配连接 ActionScribe
    /// <summary>
    /// 执行匹配成功的
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    void ChechEnemySuccess(object parameter)
    {
        // Starts the match through PVPMatchManager and clears isActive, so Update stops the AI
        // fallback and timeout.
        Debug.LogError("匹配成功 间隔时间后进入游戏");
        //开启检测对手成功的粒子
        this.gameObject.GetComponent<CreateParticleItem>().CreateUIParticle();

        if (uiCheckEnemy.Text_Tips)
        {
            uiCheckEnemy.Text_Tips.text = "匹配成功 即将进入游戏！！！";
        }

        if (uiCheckEnemy.Obj_CancleButton)
        {
            uiCheckEnemy.Obj_CancleButton.SetActive(false);
        }

        if (gameTeamInfoItem)
        {
            gameTeamInfoItem.UpdateData();
        }

        MonoSingleton<PVPMatchManager>.Instance.StartMatch();

        isActive = false;
    }

    /// <summary>
    /// 初始化数据 进入界面时发送匹配请求
    /// </summary>
    void InitData()
    {
        // Passes twice the mode number (mode 1 gives 2, mode 3 gives 6). RealInitData repeats the
        // call.
        gameTeamInfoItem.InitData(PVPGameMode * 2);

        if (UseSpeedTest)
        {
            // With the test enabled, the search waits for the "SpeedTestFinished" message.
            MonoSingleton<PVPMatchManager>.Instance.StartSpeedTest();
        }
        else
        {
            RealInitData();
            UseSpeedTest = true;
        }
    }

    void RealInitData()
    {
        // Timing starts for every mode, but a match request is sent here only in modes 1 and 2.
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = true;

        if (PVPGameMode == 1 || PVPGameMode == 2)
        {
            Singleton<PVPManager>.Instance.Start();

            //各子游戏的积分赛平均积分即时拉取 发送拉取积分服务器请求
            bool isTeach = FirstTeachManager.Instance.TriggerPVPGuide;
            // The guide match is one-shot: the flag is cleared right after the teach match is
            // requested.
            if (!isTeach)
            {
                Singleton<PVPManager>.Instance.EnterPvpMatch(PVPGameMode);
            }
            else
            {
                Singleton<PVPManager>.Instance.EnterTeachPvpMatch();
                FirstTeachManager.Instance.TriggerPVPGuide = false;
            }
        }

        gameTeamInfoItem.InitData(PVPGameMode * 2);


        // Always shows CHECK_WAIT_TIMER, because checkTotaltimer has just been set to it.
        if (uiCheckEnemy.Text_WaitCommonTimer)
        {
            string commonText = UICommonUtils.GetTimerBySecond((int)checkTotaltimer);
            uiCheckEnemy.Text_WaitCommonTimer.text = string.Format("平均等待时间{0}", commonText);
        }
        //播放动画
        if (effectCheckEnemy.UIAni_Team1)
        {
            effectCheckEnemy.UIAni_Team1.PlayForward();
        }
        if (effectCheckEnemy.UIAni_Team2)
        {
            effectCheckEnemy.UIAni_Team2.PlayForward();
        }
        if (effectCheckEnemy.UIAni_VS)
        {
            effectCheckEnemy.UIAni_VS.PlayForward();
        }
    }
    /// <summary>
    /// parameters[0] must be a boxed float. A delay below SystemConfig.pvpNetSpeedThreshold starts
    /// the search. Otherwise the warning is shown and the page waits for OnClick_GoOnCheck or
    /// OnClick_CancleCheck.
    /// </summary>
    void OnSpeedTestFinishedHandler(params object[] parameters)
    {
        float delay = (float)parameters[0];

        if (delay < SystemConfig.pvpNetSpeedThreshold)
        {
            if (uiCheckEnemy.Obj_NetworkWarmming)
                uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);

            RealInitData();
        }
        else
        {
            if (uiCheckEnemy.Obj_NetworkWarmming)
                uiCheckEnemy.Obj_NetworkWarmming.SetActive(true);
        }

    }

    #endregion
}
