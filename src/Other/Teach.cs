/*
 * Runs a two-part in-game tutorial as a step machine held in the step field. Outside callers drive
 * it through UpdateTeach, which runs the sniper sequence when isStartSnipe is set and the shooting
 * sequence otherwise; each one switches on step. A step shows overlay pieces from the
 * FirstTeachPageControl found in the scene, often pauses the game with Time.timeScale 0 and sets
 * isTrigger to stop further dispatch. A click handler then calls NextStep, which hides the
 * overlay, resumes time, increments step and runs the next step at once. Gameplay code feeds
 * events in through the AI id, bullet, grenade and all-dead setters. Update only keeps the
 * overlay's particle effects animating while time is paused.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 做一套新手引导的界面交互系统 5.19
/// </summary>
public class Teach : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so Instance returns null to any caller that runs before this component's
    /// Start.
    /// </summary>
    private static Teach instance;
    public static Teach Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// 新手引导页面脚本
    /// </summary>
    private FirstTeachPageControl firstTeachPage;
    /// <summary>
    /// 新手引导管理脚本
    /// </summary>
    private FirstTeachManager firstTeachManager;
    /// <summary>
    /// Element 14 of UIOptionInfo.AllOptionObject, captured in SnipeGuideZero. Its activeSelf picks
    /// the zoomed or unzoomed branch in SnipeGuideFour, so it must be set before the sniper
    /// sequence reaches step 4.
    /// </summary>
    private GameObject shooting_InZoom;
    /// <summary>
    /// gui坐标转换参数
    /// </summary>
    private float uguiX;
    /// <summary>
    /// 克隆的按钮
    /// </summary>
    private GameObject tempButtom;

    /// <summary>
    /// Shared delay timer used by several steps. Most steps add Time.deltaTime, which is scaled and
    /// so stops growing while timeScale is 0. Because one field serves every step, each step that
    /// fires after a delay resets it to 0 so that the next delayed step starts from zero.
    /// </summary>
    private float time;
    /// <summary>
    /// 是否开启引导
    /// </summary>
    private bool isTrigger;
    /// <summary>
    /// Delegate wrapping OnClick_Text_Button, built in StepZero or SnipeGuideZero. It is added to
    /// Text_Button, shade, BoxButton and the cloned buttons, and removed from shade in
    /// RemoveOnClickListener. It stays null until one of those two setup steps has run.
    /// </summary>
    private UnityEngine.Events.UnityAction ButtonClose;
    #region 新手引导的触发条件
    /// <summary>
    /// 是否开始第二波引导
    /// </summary>
    private bool isSecondStep;
    /// <summary>
    /// Write-only from outside; StepSeven waits for it to become true and then clears it itself.
    /// </summary>
    public bool IsSecondStep
    {
        set { isSecondStep = value; }
    }
    /// <summary>
    /// 是否射击ai
    /// </summary>
    private bool isAimAI = true;
    /// <summary>
    /// StepThree advances as soon as this is false, and SnipeGuideFour uses it to choose between
    /// the aim prompts and the fire prompts. ResetGuideData sets it back to true.
    /// </summary>
    public bool IsAimAI
    {
        get { return isAimAI; }
        set { isAimAI = value; }
    }
    /// <summary>
    /// 死亡AI的Id
    /// </summary>
    private int deadAIID;
    /// <summary>
    /// 死亡AI的Id
    /// </summary>
    public int DeadAIID
    {
        // Reading through the property consumes the value: a non-zero id is returned once and the
        // field is cleared. For example, after setting 1000201 the first read gives 1000201 and
        // the second gives 0. The steps in this class read the field directly, so they never
        // consume it.
        get
        {
            if (deadAIID != 0)
            {
                int m_DeadAIID = deadAIID;
                deadAIID = 0;
                return m_DeadAIID;
            }
            else
            {
                return deadAIID;
            }
        }
        set { deadAIID = value; }
    }
    /// <summary>
    /// 新出现的AI的Id
    /// </summary>
    private int bornAIID;
    /// <summary>
    /// 新出现的AI的Id
    /// </summary>
    public int BornAIID
    {
        // Consume-on-read like DeadAIID: a non-zero id is returned once, then the field becomes 0.
        // The steps read bornAIID directly, so the arrow keeps tracking the same AI until the
        // setter replaces it.
        get
        {
            if (bornAIID != 0)
            {
                int m_BornAIID = bornAIID;
                bornAIID = 0;
                return m_BornAIID;
            }
            else
            {
                return bornAIID;
            }
        }
        set { bornAIID = value; }
    }
    /// <summary>
    /// 当前武器的子弹
    /// </summary>
    private int weaponNowbullet;
    /// <summary>
    /// 当前武器的子弹
    /// </summary>
    public int WeaponNowbullet
    {
        get { return weaponNowbullet; }
        set { weaponNowbullet = value; }
    }
    /// <summary>
    /// 武器最大载弹量
    /// </summary>
    private int weaponMaxbullet;
    /// <summary>
    /// 武器最大载弹量
    /// </summary>
    public int WeaponMaxbullet
    {
        get { return weaponMaxbullet; }
        set { weaponMaxbullet = value; }
    }
    /// <summary>
    /// 所有AI都死亡
    /// </summary>
    private bool isAllAIDead;
    /// <summary>
    /// AI是否都死亡
    /// </summary>
    public bool IsAllAIDead
    {
        // Read-and-clear: a true value is returned once and the flag drops to false. StepSix and
        // SnipeGuideFour read the field directly, so StepSix clears it by hand after it advances.
        get
        {
            if (isAllAIDead)
            {
                isAllAIDead = false;
                return true;
            }
            else
            {
                return isAllAIDead;
            }
        }
        set { isAllAIDead = value; }
    }
    /// <summary>
    /// 是否开启扔手雷
    /// </summary>
    private bool isThrowGrenade;
    public bool IsThrowGrenade
    {
        // Read-and-clear like IsAllAIDead. StepTen and StepEleven test the field itself, and
        // StepTen clears it after showing its prompt, so StepEleven waits for a fresh true value.
        get 
        {
            if (isThrowGrenade)
            {
                isThrowGrenade = false;
                return true;
            }
            else
            {
                return isThrowGrenade;
            }
        }
        set { isThrowGrenade = value; }
    }
    /// <summary>
    /// 是否开始狙击引导
    /// </summary>
    private bool isStartSnipe;
    /// <summary>
    /// Chooses the sequence in UpdateTeach. Both sequences share step, time and isTrigger, so
    /// switching the flag mid-sequence carries the current step number into the other switch.
    /// </summary>
    public bool IsStartSnipe
    {
        get { return isStartSnipe; }
        set { isStartSnipe = value; }
    }
    #endregion

    /// <summary>
    /// 引导步骤
    /// </summary>
    private int step;

    #region 射击引导
    /// <summary>
    /// 第一次的新手引导
    /// </summary>
    private bool firstTime = true;
    /// <summary>
    /// 是否是加过的步骤
    /// </summary>
    private bool hasNotDoAddStep = true;

    /// <summary>
    /// 进入关卡时配置的新手引导状态
    /// </summary>
    string teacherlevelid = string.Empty;

    #endregion

    #region 狙击引导

    /// <summary>
    /// 操作界面引导时间
    /// </summary>
    private float OperateTime;
    /// <summary>
    /// 操作界面引导标志位
    /// </summary>
    private bool OperateTeach;
    /// <summary>
    /// 首次进入狙击模式
    /// </summary>
    private bool isFirst = true;
    #endregion





    /// <summary>
    /// The singleton is set here rather than in Awake, and the FirstTeachManager must sit on the
    /// same GameObject. The real-time stamp is seeded so that the first particle delta is measured
    /// from this point.
    /// </summary>
    private void Start()
    {
        instance = this;
        firstTeachManager = GetComponent<FirstTeachManager>();
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

    

    /// <summary>
    /// No tutorial step runs from here; the steps only advance when UpdateTeach is called.
    /// </summary>
    void Update()
    {
        ParticleUpdata();
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    public void UpdateTeach()
    {
        //如果是开启狙击模式的新手引导
        if (isStartSnipe)
        {
            UpdateSnipeTeach();
        }
        else
        {
            UpdateFireTeach();
        }
        
    }

    /// <summary>
    /// 射击新手引导
    /// </summary>
    public void UpdateFireTeach()
    {
        //一直停留在击杀敌人的引导步骤，保证教学不会中断
        if (deadAIID == 1000204)
        {
            // Checked before the isTrigger gate, so this id overrides whatever step is in progress
            // on every call. It forces step 13 and clears the overlay until StepThirteen zeroes
            // deadAIID. CloseAllUIGuide needs firstTeachPage, so this branch relies on StepZero
            // having run.
            step = 13;
            isTrigger = false;

            CloseAllUIGuide();
        }

        
        //界面引导
        //出现开火引导时，不再执行操作引导
        if (isTrigger == true)
        {
            // A step that is waiting for a click keeps isTrigger true. Dispatch stays blocked
            // until NextStep clears it.
            return;
        }
        if (teacherlevelid == "10002")
        {
            // StepZero loads teacherlevelid on the first call. When it holds "10002", every later
            // call jumps to step 7 until StepSeven clears the field, which lets that path skip
            // steps 1 to 6.
            step = 7;
        }

        // Step 14 finishes the tutorial and StepFinsh sets step back to 0. Any other value above
        // 14 matches default and does nothing.
        switch (step)
        {
            case 0:
                StepZero();
                break;
            case 1:
                StepOne();
                break;
            case 2:
                StepTwo();
                break;
            case 3:
                StepThree();
                break;
            case 4:
                StepFour();
                break;
            case 5:
                StepFive();
                break;
            case 6:
                StepSix();
                break;
            case 7:
                StepSeven();
                break;
            case 8:
                StepEight();
                break;
            case 9:
                StepNine();
                break;
            case 10:
                StepTen();
                break;
            case 11:
                StepEleven();
                break;
            case 12:
                StepTwelve();
                break;
            case 13:
                StepThirteen();
                break;
            case 14:
                StepFinsh();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 操作引导
    /// </summary>
    public void StepZero()
    {
        // One-time setup that retries on each call until the overlay object exists. OperateTeach
        // switches to true here, which both marks setup as done and starts the timed control
        // walkthrough below.
        if (OperateTeach == false)
        {
            if (GameObject.Find("FirstTeachPage(Clone)/FirstTeachControl"))
            {
                firstTeachPage = GameObject.Find("FirstTeachPage(Clone)/FirstTeachControl").GetComponent<FirstTeachPageControl>();
                UIOptionInfo.Instance.CloseAllButton();
                CloseAllUIGuide();
                ButtonClose = new UnityEngine.Events.UnityAction(OnClick_Text_Button);
                AddListener();
                // Half the canvas width when the canvas is treated as 720 units tall. For example,
                // a 1920x1080 screen gives 1.7778 * 360 = 640. LineTip subtracts this and 360 to
                // move screen points to a centre origin.
                uguiX = Screen.width / (float)Screen.height * 360;
                InitImagePosition();
                string category = MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.BaseData.PlayerId + "TeacherLevel";
                // The key is the player's id followed by a suffix, so each player has a separate
                // value. "10001" is returned when no value is stored.
                teacherlevelid = PlayerPrefs.GetString(category, "10001");
                OperateTeach = true;
            }
        }
        // With this value the control walkthrough is skipped, and UpdateFireTeach moves straight
        // to step 7 on the next call.
        if (teacherlevelid == "10002")
        {
            return;
        }
        SetActiveUIGuide(firstTeachPage.uiGuide.OperateTeach);
        // One second of scaled time passes before the timed reveal starts.
        if (time < 1)
        {
            time += Time.deltaTime;
            return;
        }

        if (OperateTeach)
        {
            // OperateTime is not reset, so each threshold stays passed once reached. The left
            // caption appears after 2 s, its animation after 2.4 s, the right caption after 3 s,
            // its animation after 3.4 s, and the continue button after 4 s, which also pauses the
            // game.
            OperateTime += Time.deltaTime;
            if (OperateTime > 2)
            {
                SetActiveUIGuide(firstTeachPage.uiGuide.TextImageLeft);
            }
            if (OperateTime > 2.4)
            {
                firstTeachPage.uiGuide.OperateLeft.GetComponent<Animator>().enabled = true;
            }
           
            if (OperateTime > 3)
            {
                SetActiveUIGuide(firstTeachPage.uiGuide.TextImageRight);
            }
            if (OperateTime > 3.4)
            {
                firstTeachPage.uiGuide.OperateRight.GetComponent<Animator>().enabled = true;
            }
            if (OperateTime > 4)
            {
                SetActiveUIGuide(firstTeachPage.uiGuide.OperateGoOn);
                SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
                SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
                firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.OperateGoOn.transform.position;
                // Clicking OperateGoOn moves step 0 to step 1 through NextStep. This anonymous
                // lambda can only be detached by RemoveAllListeners on that button.
                firstTeachPage.uiGuide.OperateGoOn.GetComponent<Button>().onClick.AddListener(() => { NextStep(); });
                time = 0;
                Time.timeScale = 0;
                InputMouseLookInTouch.Instance.IsActive = false;
                InputInGameManager.ClearData();
                // Setting OperateTeach back to false stops this block from running again.
                // isTrigger holds the step until the click arrives.
                isTrigger = true;
                OperateTeach = false;
            }
        }
    }



    /// <summary>
    /// 初始化图片的位置
    /// </summary>
    public void InitImagePosition()
    {
        // Places each highlight frame over the real control taken from AllOptionObject. The
        // indices 3, 9, 8, 2 and 1 match the listNum values that TempButton later clones into
        // these same frames, so the two sets of indices must change together.
        firstTeachPage.uiGuide.Image_Fire.transform.position = UIOptionInfo.Instance.AllOptionObject[3].transform.position;
        firstTeachPage.uiGuide.Image_Hidden.transform.position = UIOptionInfo.Instance.AllOptionObject[9].transform.position;
        firstTeachPage.uiGuide.Image_Loading.transform.position = UIOptionInfo.Instance.AllOptionObject[8].transform.position;
        firstTeachPage.uiGuide.Image_MoveRight.transform.position = UIOptionInfo.Instance.AllOptionObject[2].transform.position;
        firstTeachPage.uiGuide.Image_MoveLeft.transform.position = UIOptionInfo.Instance.AllOptionObject[1].transform.position;
    }
    /// <summary>
    /// 文本信息
    /// </summary>
    public void StepOne()
    {
        // StepOne runs twice. The first click reaches NextStep while step is 1 and hasNotDoAddStep
        // is true, which clears the flag and calls StepOne again to show the second line. Only the
        // second click advances to step 2.
        if (hasNotDoAddStep)
        {
            firstTeachPage.uiGuide.textTip.text = "队长，欢迎前来进行射击训练。";
            //正式版的白板老师音效
            MusicManager.Instance.PlayTeachAudio("JX_2");
        }
        else
        {
            firstTeachPage.uiGuide.textTip.text = "我们首先学习瞄准和射击。";
            //正式版的白板老师音效
            MusicManager.Instance.PlayTeachAudio("JX_3");
        }

        // Text_Button carries ButtonClose from AddListener, so a click on it goes through
        // OnClick_Text_Button to NextStep.
        SetActiveUIGuide(firstTeachPage.uiGuide.continuClickTip);
        SetActiveUIGuide(firstTeachPage.uiGuide.textTip.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_Button);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.Text_Button.transform.position;

        // Pausing time and turning off look input stops the scene while the text is shown.
        // ClearData resets held movement and fire input so nothing carries over when play resumes.
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        InputInGameManager.ClearData();
        isTrigger = true;
        // StepOne records 1 on both passes.
        Singleton<DataMonitorManager>.Instance.RecordNewHand(1);
    }
    /// <summary>
    /// 准星的新手引导
    /// </summary>
    public void StepTwo()
    {
        // shade and BoxButton both get ButtonClose, so clicking either one dismisses the crosshair
        // explanation. RemoveOnClickListener later removes the shade's listener.
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxButton);
        firstTeachPage.uiGuide.Text_BoxGuide.text = "这是枪的准星!";
        //正式版的白板老师音效
        MusicManager.Instance.PlayTeachAudio("JX_4");
        // The line starts 160 units right of and 45 units below BoxGuide's local position and runs
        // to the local origin. For example, BoxGuide at (100, 200) gives a start at (260, 155).
        Vector3 lineEndPoint = new Vector3(firstTeachPage.uiGuide.BoxGuide.transform.localPosition.x + 160, firstTeachPage.uiGuide.BoxGuide.transform.localPosition.y - 45, 0);
        CalculateLine(lineEndPoint, Vector3.zero);
        firstTeachPage.uiGuide.shade.GetComponent<Button>().onClick.AddListener(ButtonClose);
        firstTeachPage.uiGuide.BoxButton.GetComponent<Button>().onClick.AddListener(ButtonClose);
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        InputInGameManager.ClearData();
        isTrigger = true;
    }
    /// <summary>
    /// 摇杆新手引导瞄准生成的ai
    /// </summary>
    public void StepThree()
    {
        // Runs on every UpdateTeach call while step is 3, because it never sets isTrigger. This
        // keeps the arrow following the live AI given by bornAIID.
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.JoyskitGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_Joyskit);
        LineTip(0, 1000101, "瞄准靶子，开火");

        //只在第一次播放
        if (firstTime)
        {
            // firstTime keeps the voice line from replaying on later calls of this step.
            firstTime = false;
            MusicManager.Instance.PlayTeachAudio("JX_5");
        }

        //打开需要显示的按键的开关
        UIOptionInfo.Instance.ShowButtonByName("Image_Joyskit");
        //显示新手需要玩家操作的按键
        firstTeachPage.uiGuide.JoyskitGuide.gameObject.transform.position = UIOptionInfo.Instance.GetButtonPostionBuyName("Image_Joyskit");

        //直接将难度设置为0
        PlayerPrefs.SetFloat("Slider_AimAt_value", 0f);
        PlayerPrefs.GetFloat("Slider_AimAt_value", 0f);

        //当玩家不再瞄准时，直接跳过这一步
        if (isAimAI == false)
        {
            // This step waits for outside code to set IsAimAI false. NextStep then runs StepFour
            // in the same call.
            NextStep();
        }
    }
    /// <summary>
    /// 开火按键的新手引导
    /// </summary>
    public void StepFour()
    {
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_Fire);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
        // Clones option 3, the fire control, into the Image_Fire frame. Clicking the clone runs
        // ButtonClose, which advances to step 5.
        TempButton(1, 3, "Button_Fire", "当准星变红，按住开火键进行射击", firstTeachPage.uiGuide.Image_Fire);
        isTrigger = true;
    }
    /// <summary>
    /// 完成第一个AI的新手引导
    /// </summary>
    public void StepFive()
    {
        //点击下蹲时ai会隐藏
        if (bornAIID == 1000102)
        {
            // When the newest AI has id 1000102, the crouch prompt waits 0.25 s of scaled time and
            // then replaces the aiming arrow. Otherwise the else branch keeps the arrow on the
            // current target.
            if (time < 0.25)
            {
                time += Time.deltaTime;
                return;
            }

            CloseAllUIGuide();
            SetActiveUIGuide(firstTeachPage.uiGuide.shade);
            SetActiveUIGuide(firstTeachPage.uiGuide.Image_Hidden);
            SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
            SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
            SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
            SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
            TempButton(1, 9, "Button_Hidden", "目标不在视野中，请下蹲重新观察", firstTeachPage.uiGuide.Image_Hidden);
            //正式版的白板老师音效
            MusicManager.Instance.PlayTeachAudio("JX_6");
            isTrigger = true;
            // The dead id is cleared, and time is reset so that later delayed steps start from
            // zero.
            deadAIID = 0;
            time = 0;
        }
        else
        {
            SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
            SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
            SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
            SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
            // The id must be non-zero and still present among living AIs. LineTip repeats the
            // presence check before it reads the head position.
            if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
            {

                LineTip(0, bornAIID, "瞄准靶子，开火");
            }
        }
    }
    /// <summary>
    /// 射击引导
    /// </summary>
    public void StepSix()
    {
        // NextStep runs first, so StepSeven's first call happens before the flag is cleared and
        // the buttons are closed. This is harmless because StepSeven returns early until its
        // one-second timer has passed.
        if (isAllAIDead)
        {
            NextStep();
            isAllAIDead = false;
            UIOptionInfo.Instance.CloseAllButton();
            Singleton<DataMonitorManager>.Instance.RecordNewHand(2);
        }
        else
        {
            SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
            SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
            SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
            SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
            if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
            {

                LineTip(0, bornAIID, "瞄准靶子，开火");
            }
        }
    }
    /// <summary>
    /// 视野控制的新手引导
    /// </summary>
    public void StepSeven()
    {
        // A one-second delay, then a wait until outside code sets IsSecondStep. Clearing
        // teacherlevelid afterwards stops UpdateFireTeach from forcing step 7, so the next click
        // can move on to step 8.
        if (time < 1)
        {
            time += Time.deltaTime;
            return;
        }

        if (isSecondStep == false)
        {
            return;
        }
        isSecondStep = false;
        teacherlevelid = string.Empty;
        //把结尾界面给关闭了，所以有可能连点两下死亡模式
        UIOptionInfo.Instance.CloseButtonByName("Button_MoveRight");

        // Turns the joystick, fire and crouch controls back on for the live-fire part. StepSix hid
        // every control when it completed.
        UIOptionInfo.Instance.ShowButtonByName("Image_Joyskit");
        UIOptionInfo.Instance.ShowButtonByName("Button_Fire");
        UIOptionInfo.Instance.ShowButtonByName("Button_Hidden");

        SetActiveUIGuide(firstTeachPage.uiGuide.continuClickTip);
        SetActiveUIGuide(firstTeachPage.uiGuide.textTip.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_Button);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        firstTeachPage.uiGuide.textTip.text = "接下来是实战训练。";
        //正式版的白板老师音效
        MusicManager.Instance.PlayTeachAudio("JX_7");
        firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.Text_Button.transform.position;
        time = 0 ;
        //开始新的新手引导
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        //初始化玩家的移动和开火状态
        InputInGameManager.ClearData();
        isTrigger = true;
    }
    /// <summary>
    /// 处理镜像问题
    /// </summary>
    public void StepEight()
    {
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        // Step 8 has two exits. One is the AI with id 1000201 dying. The other is the magazine
        // dropping more than ten rounds below full, so with 30 maximum a count of 19 advances and
        // 20 does not.
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID)&& bornAIID != 0)
        {
            LineTip(0, bornAIID, "左手瞄准，右手开火");
        }
        //首次击杀第二波AI时触发
        if (deadAIID == 1000201)
        {
            NextStep();
            return;
        }

        //打完第一枪时触发
        if (weaponNowbullet < weaponMaxbullet - 10 && weaponNowbullet != weaponMaxbullet)
        {
            NextStep();
            return;
        }
    }
    /// <summary>
    /// 末世生存的引导，填弹按钮的新手引导
    /// </summary>
    public void StepNine()
    {
        // A one-second delay after step 8. The reload prompt then clones option 8 into
        // Image_Loading and records 3.
        if (time < 1)
        {
            time += Time.deltaTime;
            return;
        }
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_Loading);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
        TempButton(1, 8, "Button_Loading", "点击这里填充子弹", firstTeachPage.uiGuide.Image_Loading);
        MusicManager.Instance.PlayTeachAudio("JX_8");
        isTrigger = true;
        time = 0;
        Singleton<DataMonitorManager>.Instance.RecordNewHand(3);
    }
    /// <summary>
    /// 末世生存的引导，手雷
    /// </summary>
    public void StepTen()
    {
        // Direction 1 puts the line on BoxGuide's right side. The arrow keeps updating each call
        // until outside code sets isThrowGrenade.
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
        {
            LineTip(1, bornAIID, "左手瞄准，右手开火");
        }
        if (isThrowGrenade == false)
        {
            return;
        }
        // A 0.5 s delay of scaled time before the dodge-right prompt pauses the game.
        if (time < 0.5)
        {
            time += Time.deltaTime;
            return;
        }
        CloseAllUIGuide();
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);

        SetActiveUIGuide(firstTeachPage.uiGuide.Image_MoveRight);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
        TempButton(1, 2, "Button_MoveRight", "小心手雷，向右边闪避", firstTeachPage.uiGuide.Image_MoveRight);
        MusicManager.Instance.PlayTeachAudio("JX_9");
        // Clearing the flag here means StepEleven waits for the next grenade signal, not this one.
        isThrowGrenade = false;
        isTrigger = true;
        time = 0;
    }
    /// <summary>
    /// 末世生存玩家避闪
    /// </summary>
    public void StepEleven()
    {
        // The move-left control stays hidden every call until StepEleven's own dodge-left prompt
        // shows it through TempButton.
        UIOptionInfo.Instance.CloseButtonByName("Button_MoveLeft");
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
        {
            LineTip(1, bornAIID, "瞄准，射击");
        }
        if (isThrowGrenade == false)
        {
            return;
        }
        if (time < 0.5)
        {
            time += Time.deltaTime;
            return;
        }
        CloseAllUIGuide();
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_MoveLeft);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
        // isRotate 0 mirrors the arrow and moves the caption to the right of the left-hand
        // control.
        TempButton(0, 1, "Button_MoveLeft", "小心手雷，向左边闪避", firstTeachPage.uiGuide.Image_MoveLeft);
        MusicManager.Instance.PlayTeachAudio("JX_10");
        isTrigger = true;
        time = 0;
        Singleton<DataMonitorManager>.Instance.RecordNewHand(4);
    }
    /// <summary>
    /// 生成AI，结束引导
    /// </summary>
    public void StepTwelve()
    {
        // Step 12 has no exit here. UpdateFireTeach moves on to step 13 when deadAIID becomes
        // 1000204, and the voice line plays on each call that finds the target alive.
        SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
        {
            LineTip(1, bornAIID, "瞄准，射击");
            MusicManager.Instance.PlayTeachAudio("JX_11");
        }
    }
    /// <summary>
    /// 播放音频，保持状态至新手引导结束
    /// </summary>
    public void StepThirteen()
    {
        // time is 0 only on the first call after the previous reset, so the voice line starts
        // once. The closing panel follows after 1.2 s of scaled time.
        if (time == 0)
        {
            MusicManager.Instance.PlayTeachAudio("JX_12");
        }
        if (time < 1.2)
        {
            time += Time.deltaTime;
            return;
        }
        SetActiveUIGuide(firstTeachPage.uiGuide.continuClickTip);
        SetActiveUIGuide(firstTeachPage.uiGuide.textTip.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_Button);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        firstTeachPage.uiGuide.textTip.text = "干得漂亮，迎接真正的挑战！";
        firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.Text_Button.transform.position;

        //开始新的新手引导
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        //初始化玩家的移动和开火状态
        InputInGameManager.ClearData();

        // Clearing deadAIID stops UpdateFireTeach from forcing step 13 again, so the click can
        // advance to step 14.
        deadAIID = 0;
        isTrigger = true;
        time = 0;
    }
    /// <summary>
    /// 新手引导完成，释放一系列资源
    /// </summary>
    public void StepFinsh()
    {
        //设置timeScale
        Time.timeScale = 1;
        // Removes every listener on Text_Button, including ButtonClose. A new run needs
        // AddListener called again, which the setup steps do.
        firstTeachPage.uiGuide.Text_Button.GetComponent<Button>().onClick.RemoveAllListeners();
        firstTeachPage.uiGuide.continuClickTip.gameObject.SetActive(false);

        // Returns the step machine to its starting state and marks the tutorial with 1000 in
        // TechDataConfigBll. IsNeedTeach is then set to 1 on the manager cached in Start.
        isTrigger = false;
        isAllAIDead = false;
        step = 0;
        Singleton<TechDataConfigBll>.Instance.SaveTeachGuid(1000);
        Singleton<TechDataConfigBll>.Instance.SetGuide(1000, 1);
        Singleton<DataMonitorManager>.Instance.RecordNewHand(5);
        firstTeachManager.IsNeedTeach = 1;
    }

    /// <summary>
    /// 末世求生的新手引导
    /// </summary>
    public void UpdateSnipeTeach()
    {
        // Uses the same isTrigger gate and step counter as the shooting sequence. Cases 7 and 8,
        // and any value not listed, do nothing.
        if (isTrigger == true)
        {
            return;
        }
        switch (step)
        {
            case 0:
                SnipeGuideZero();
                break;
            case 1:
                SnipeGuideOne();
                break;
            case 2:
                SnipeGuideTwo();
                break;
            case 3:
                SnipeGuideThree();
                break;
            case 4:
                SnipeGuideFour();
                break;
            case 5:
                SnipeGuideFive();
                break;
            case 6:
                SnipeGuideFinsh();
                break;
            case 7:
                break;
            case 8:
                break;
        }
    }
    /// <summary>
    /// 获得UI信息
    /// </summary>
    public void SnipeGuideZero()
    {
        //解决开启新手引导时进入末世求生闪动的问题
        if (time < 2)
        {
            // This delay adds Time.timeScale, not delta time. At a scale of 1 the first two calls
            // add 1 each and return, and the third call continues.
            time += Time.timeScale;
            return;
        }

        //关闭GameInfo部分，防止其对新手引导的干扰
        if (GameObject.Find("GameInfo_PVE") == null || !GameObject.Find("FirstTeachPage(Clone)/FirstTeachControl"))
        {
            // Setup waits until both the PVE info panel and the overlay exist. Once the panel is
            // deactivated, GameObject.Find can no longer return it, since Find only returns active
            // objects.
            return;
        }
        GameObject.Find("GameInfo_PVE").gameObject.SetActive(false);

        if (GameObject.Find("FirstTeachPage(Clone)/FirstTeachControl"))
        {
            //镜内射击的开关
            shooting_InZoom = UIOptionInfo.Instance.AllOptionObject[14];
            UIOptionInfo.Instance.CloseButtonByName("Button_Pause");
            firstTeachPage = GameObject.Find("FirstTeachPage(Clone)/FirstTeachControl").GetComponent<FirstTeachPageControl>();
            ButtonClose = new UnityEngine.Events.UnityAction(OnClick_Text_Button);
            isAllAIDead = false;
            AddListener();
            uguiX = Screen.width / (float)Screen.height * 360;
            // Option 7 is the weapon-switch control, the same index SnipeGuideTwo clones into this
            // frame.
            firstTeachPage.uiGuide.Image_ChangeWeapon.transform.position = UIOptionInfo.Instance.AllOptionObject[7].transform.position;
            // NextStep runs SnipeGuideOne within this call, and only after that is the timer set
            // back to 0.
            NextStep();
            time = 0;
        }
    }
    /// <summary>
    /// 狙击模式文本信息
    /// </summary>
    public void SnipeGuideOne()
    {
        // Text_Button got ButtonClose from AddListener during setup, so clicking this panel
        // advances to step 2.
        SetActiveUIGuide(firstTeachPage.uiGuide.continuClickTip);
        SetActiveUIGuide(firstTeachPage.uiGuide.textTip.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_Button);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        firstTeachPage.uiGuide.textTip.text = "很好，现在我们学习使用狙击枪!";
        firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.Text_Button.transform.position;
        isTrigger = true;
    }
    /// <summary>
    /// 引导切换武器
    /// </summary>
    public void SnipeGuideTwo()
    {
        SetActiveUIGuide(firstTeachPage.uiGuide.shade);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_ChangeWeapon);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
        // isRotate -1 flips the arrow vertically and puts the caption below. TempButton also
        // attaches ChangeWeapon because step is 2 and isStartSnipe is set.
        TempButton(-1, 7, "Button_ChangeWeapon", "点击这里切换枪械", firstTeachPage.uiGuide.Image_ChangeWeapon);
        isTrigger = true;
    }
    /// <summary>
    /// ads
    /// </summary>
    public void SnipeGuideThree()
    {
        SetActiveUIGuide(firstTeachPage.uiGuide.Image_ChangeWeapon);
        // The clone made by TempButton is named with Unity's "(Clone)" suffix. Removing its
        // EventTrigger and Button leaves it visible but inert inside Image_ChangeWeapon. Destroy
        // takes effect at the end of the frame.
        if (GameObject.Find("Button_ChangeWeapon(Clone)") != null)
        {
            //关闭狙击设置引导时的按钮
            GameObject arrow = GameObject.Find("Button_ChangeWeapon(Clone)");
            if (arrow.GetComponent<UnityEngine.EventSystems.EventTrigger>() != null)
            {
                Destroy(arrow.GetComponent<UnityEngine.EventSystems.EventTrigger>());
            }
            if (arrow.GetComponent<Button>() != null)
            {
                Destroy(arrow.GetComponent<Button>());
            }
            // NextStep hides this caption at once. SnipeGuideFour shows it again, in the same
            // position, when the scope first opens.
            firstTeachPage.uiGuide.text_Guide.text = "目标不再视野中，请下蹲重新观察";
            firstTeachPage.uiGuide.guideImageButton.transform.position = UIOptionInfo.Instance.GetButtonPostionBuyName("Button_Hidden");
            NextStep();
        }
    }
    /// <summary>
    /// 引导开火
    /// </summary>
    public void SnipeGuideFour()
    {
        // isAllAIDead is read directly and not cleared here, so it is still true when
        // ResetGuideData runs.
        if (isAllAIDead)
        {
            NextStep();
        }
        else
        {
            //需要射击ai时，再瞄准放大镜时出现下一步提示
            //需要瞄准ai时，走这个流程
            if (isAimAI)
            {
                //开镜部分出现时
                if (shooting_InZoom.gameObject.activeSelf)
                {
                    //出现瞄准放大镜提示
                    if (isFirst)
                    {
                        // isFirst limits the scope overlay to one build per zoom-in. Leaving the
                        // scope sets isFirst back to true, so the overlay is built again the next
                        // time the scope opens.
                        CloseAllUIGuide();
                        SetActiveUIGuide(firstTeachPage.uiGuide.Image_ChangeWeapon);
                        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
                        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
                        SetActiveUIGuide(firstTeachPage.uiGuide.guideText);
                        SetActiveUIGuide(firstTeachPage.uiGuide.text_Guide.gameObject);
                        // This is the same arrow and caption layout that TempButton uses for
                        // isRotate 1.
                        firstTeachPage.uiGuide.guideText.GetComponentInChildren<Image>().transform.localEulerAngles = new Vector3(0, 0, 0);
                        firstTeachPage.uiGuide.guideText.transform.localPosition = new Vector3(-225, 50, 0);
                        isFirst = false;
                    }
                }
                else
                {
                    isFirst = true;
                    CloseAllUIGuide();
                    SetActiveUIGuide(firstTeachPage.uiGuide.Image_ChangeWeapon);
                    SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
                    SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
                    SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
                    SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
                    if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
                    {
                        LineTip(0, bornAIID, "瞄准靶子!");
                    }
                }
            }
            //不瞄准，当作直接射击ai
            else
            {
                // In this branch the player fires without a separate aim phase. The overlay is
                // hidden while zoomed and an arrow labelled for firing is shown when not zoomed.
                isFirst = true;
                //开镜部分出现时
                if (shooting_InZoom.gameObject.activeSelf)
                {
                    CloseAllUIGuide();
                }
                else
                {
                    SetActiveUIGuide(firstTeachPage.uiGuide.Image_ChangeWeapon);
                    SetActiveUIGuide(firstTeachPage.uiGuide.BoxGuide);
                    SetActiveUIGuide(firstTeachPage.uiGuide.Text_BoxGuide.gameObject);
                    SetActiveUIGuide(firstTeachPage.uiGuide.LineText);
                    SetActiveUIGuide(firstTeachPage.uiGuide.Image_target);
                    if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) && bornAIID != 0)
                    {
                        LineTip(0, bornAIID, "开火!");
                    }
                }
            }
        }
    }
    /// <summary>
    /// 结束及新手引导
    /// </summary>
    public void SnipeGuideFive()
    {
        // A delay of 1.2 s of scaled time before the closing panel pauses the game. The click then
        // moves on to step 6.
        if (time < 1.2)
        {
            time += Time.deltaTime;
            return;
        }
        SetActiveUIGuide(firstTeachPage.uiGuide.continuClickTip);
        SetActiveUIGuide(firstTeachPage.uiGuide.textTip.gameObject);
        SetActiveUIGuide(firstTeachPage.uiGuide.Text_Button);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImageButton);
        SetActiveUIGuide(firstTeachPage.uiGuide.guideImage);
        firstTeachPage.uiGuide.textTip.text = "弹无虚发，继续战斗吧";
        firstTeachPage.uiGuide.guideImageButton.transform.position = firstTeachPage.uiGuide.Text_Button.transform.position;

        //开始新的新手引导
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        //初始化玩家的移动和开火状态
        InputInGameManager.ClearData();
        isTrigger = true;
    }
    /// <summary>
    /// 结束狙击模式的新手引导
    /// </summary>
    public void SnipeGuideFinsh()
    {
        //设置timeScale
        Time.timeScale = 1;

        // Unlike StepFinsh, this leaves isTrigger true and step at 6, so UpdateSnipeTeach stays
        // blocked until ResetGuideData runs. The value 1015 is saved, and the manager's
        // TriggerSnipeGuide is cleared.
        firstTeachPage.uiGuide.continuClickTip.gameObject.SetActive(false);

        isTrigger = true;
        //狙击模式中的任务id
        Singleton<TechDataConfigBll>.Instance.SaveTeachGuid(1015);
        //末世生存操作界面任务
        firstTeachManager.TriggerSnipeGuide = false;
    }
    /// <summary>
    /// 点击新手引导文本框的委托
    /// </summary>
    public void OnClick_Text_Button()
    {
        // Highlights and clone listeners are cleared before NextStep, because NextStep runs the
        // next step at once and that step may build new ones.
        RemoveOnClickListener();
        NextStep();
    }
    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {
        // Called by both setup steps. StepFinsh removes all listeners from Text_Button, so this
        // call is what puts ButtonClose back.
        firstTeachPage.uiGuide.Text_Button.GetComponent<Button>().onClick.AddListener(ButtonClose);
    }
    /// <summary>
    /// 移除进度条显示按钮的监听
    /// </summary>
    public void RemoveOnClickListener()
    {
        // Only the latest clone is reached through tempButtom. Any earlier clone keeps its
        // listeners but stays inside its hidden highlight frame.
        firstTeachPage.uiGuide.shade.GetComponent<Button>().onClick.RemoveListener(ButtonClose);
        if (tempButtom != null && tempButtom.GetComponent<Button>())
        {
            tempButtom.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (firstTeachPage.uiGuide.Image_Fire.gameObject.activeSelf)
        {
            firstTeachPage.uiGuide.Image_Fire.gameObject.SetActive(false);
        }
        if (firstTeachPage.uiGuide.Image_Hidden.gameObject.activeSelf)
        {
            firstTeachPage.uiGuide.Image_Hidden.gameObject.SetActive(false);
        }
        if (firstTeachPage.uiGuide.Image_Loading.gameObject.activeSelf)
        {
            firstTeachPage.uiGuide.Image_Loading.gameObject.SetActive(false);
        }
        if (firstTeachPage.uiGuide.Image_MoveLeft.gameObject.activeSelf)
        {
            firstTeachPage.uiGuide.Image_MoveLeft.gameObject.SetActive(false);
        }
        if (firstTeachPage.uiGuide.Image_MoveRight.gameObject.activeSelf)
        {
            firstTeachPage.uiGuide.Image_MoveRight.gameObject.SetActive(false);
        }
        if (firstTeachPage.uiGuide.shade.activeSelf)
        {
            firstTeachPage.uiGuide.shade.SetActive(false);
        }
    }
    /// <summary>
    /// 检测玩家的触摸状态
    /// </summary>
    public bool CheckInput()
    {
        // Returns true when either look axis reported by InputInGameManager is non-zero.
        float x = InputInGameManager.GetAxis("Mouse X");
        float y = InputInGameManager.GetAxis("Mouse Y");
        if (x != 0 || y != 0)
            return true;
        else
            return false;
    }
    /// <summary>
    /// 进入下一步
    /// </summary>
    public void NextStep()
    {
        //就再次处理一个步骤
        if (step == 1 && hasNotDoAddStep)
        {
            // The extra pass happens only at step 1, and only once, because the flag is cleared.
            // The step counter is left unchanged.
            hasNotDoAddStep = false;
            StepOne();
            return;
        }
        // The step's UI is hidden, time resumes and look input is re-enabled. Step then increments
        // and the next step runs within this same call, so its UI appears without waiting for
        // another UpdateTeach. A step that calls NextStep itself chains straight through.
        CloseAllUIGuide();
        Time.timeScale = 1;
        InputMouseLookInTouch.Instance.IsActive = true;
        step++;
        isTrigger = false;
        UpdateTeach();
    }
    /// <summary>
    /// 克隆按钮
    /// </summary>
    /// <param name="isRotate"></param>
    /// <param name="listNum"></param>
    /// <param name="btnName"></param>
    /// <param name="text"></param>
    /// <param name="obj"></param>
    public void TempButton(int isRotate, int listNum, string btnName, string text, GameObject obj)
    {
        // The game pauses and the real control named btnName is shown. The finger graphic is then
        // moved onto that control.
        Time.timeScale = 0;
        InputMouseLookInTouch.Instance.IsActive = false;
        //初始化玩家的移动和开火状态
        InputInGameManager.ClearData();
        UIOptionInfo.Instance.ShowButtonByName(btnName);
        firstTeachPage.uiGuide.guideImageButton.gameObject.transform.position = UIOptionInfo.Instance.GetButtonPostionBuyName(btnName);
        firstTeachPage.uiGuide.text_Guide.text = text;
        // isRotate 1 keeps the arrow as it is with the caption above-left, 0 mirrors it with the
        // caption above-right, and -1 flips it with the caption below-left. Any other value leaves
        // the previous layout in place.
        if (isRotate == 1)
        {
            firstTeachPage.uiGuide.guideText.GetComponentInChildren<Image>().transform.localEulerAngles = new Vector3(0, 0, 0);
            firstTeachPage.uiGuide.guideText.transform.localPosition = new Vector3(-225, 50, 0);
        }
        if (isRotate == 0)
        {
            firstTeachPage.uiGuide.guideText.GetComponentInChildren<Image>().transform.localEulerAngles = new Vector3(0, 180, 0);
            firstTeachPage.uiGuide.guideText.transform.localPosition = new Vector3(225, 50, 0);
        }
        if (isRotate == -1)
        {
            firstTeachPage.uiGuide.guideText.GetComponentInChildren<Image>().transform.localEulerAngles = new Vector3(180, 0, 0);
            firstTeachPage.uiGuide.guideText.transform.localPosition = new Vector3(-225, -50, 0);
        }
        // listNum indexes UIOptionInfo.AllOptionObject. tempButtom is overwritten on each call, so
        // it only refers to the most recent clone.
        tempButtom = (GameObject)UnityEngine.Object.Instantiate(UIOptionInfo.Instance.AllOptionObject[listNum].gameObject);
        tempButtom.gameObject.transform.SetParent(obj.transform);
        // The anchored position is zeroed first, and then the world position is set to the
        // frame's. Scale is forced to 1 because reparenting can leave a different local scale.
        tempButtom.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        tempButtom.gameObject.transform.position = obj.transform.position;
        tempButtom.gameObject.transform.localScale = Vector3.one;
        if (tempButtom.GetComponent<Button>())
        {
            tempButtom.GetComponent<Button>().onClick.AddListener(ButtonClose);
        }
        if (step == 2 && isStartSnipe)
        {
            // Only in the sniper sequence's weapon step does a click on the clone also send a
            // weapon switch.
            tempButtom.GetComponent<Button>().onClick.AddListener(ChangeWeapon);
        }
    }

    /// <summary>
    /// 切枪
    /// </summary>
    public void ChangeWeapon()
    {
        // Simulates one press and release by setting both flags on the switch input item. Nothing
        // happens if that input object is missing or inactive.
        if (GameObject.Find("InputDataCollect/ChangeWeapon"))
        {
            GameObject obj_charge3 = GameObject.Find("InputDataCollect/ChangeWeapon");
            obj_charge3.GetComponent<InputItemProperty>().down = true;
            obj_charge3.GetComponent<InputItemProperty>().up = true;
        }
    }

    /// <summary>
    /// 计算画线的开始信息
    /// </summary>
    /// <param name="v1">线的起始坐标，此时为文本提示框左侧底部坐标</param>
    /// <param name="v2">线到触发引导UI的距离</param>
    public void CalculateLine(Vector3 v1, Vector3 v2)
    {
        //初始化两个目标点之间的距离
        float distance = Mathf.Sqrt((v1.x - v2.x) * (v1.x - v2.x) + (v1.y - v2.y) * (v1.y - v2.y));
        // Only the line's height changes, to match the distance, and its width stays the same. For
        // example, v1 at (260, 155) and v2 at (0, 0) give a length of sqrt(91625), about 302.7.
        firstTeachPage.uiGuide.LineText.GetComponent<RectTransform>().sizeDelta = new Vector2(firstTeachPage.uiGuide.LineText.GetComponent<RectTransform>().sizeDelta.x, distance);
        //设置线条伸展方向，以向下为方向
        //Quaternion.FromToRotation()用于求某自定义方向对应的四元数
        Vector3 euler = Quaternion.FromToRotation(new Vector3(0, -1, 0), v2 - v1).eulerAngles;
        // The rotation turns the line's local down axis toward v2 - v1, so the line, placed at v1,
        // points at v2.
        firstTeachPage.uiGuide.LineText.transform.rotation = Quaternion.Euler(euler);
        //设置线条起始点
        firstTeachPage.uiGuide.LineText.gameObject.transform.localPosition = v1;
    }

    /// <summary>
    /// 出现一个新的AI时，用来标注AI目标部位和箭头绘制
    /// </summary>
    /// <param name="direction">要画箭头的方向</param>
    /// <param name="aiId"></param>
    /// <param name="text"></param>
    public void LineTip(int direction, int aiId, string text)
    {
        firstTeachPage.uiGuide.Text_BoxGuide.text = text;
        Vector3 lineEndPoint = new Vector3();
        if (direction == 0)
        {
            lineEndPoint = new Vector3(firstTeachPage.uiGuide.BoxGuide.transform.localPosition.x - 160, firstTeachPage.uiGuide.BoxGuide.transform.localPosition.y - 45, 0);
        }
        if (direction == 1)
        {
            lineEndPoint = new Vector3(firstTeachPage.uiGuide.BoxGuide.transform.localPosition.x + 160, firstTeachPage.uiGuide.BoxGuide.transform.localPosition.y - 45, 0);
        }
        //获取当前得分辨率
        CanvasScaler scaler = GameObject.Find("Canvas").gameObject.GetComponent<CanvasScaler>();
        // A linear blend of the width and height ratios, weighted by matchWidthOrHeight. For
        // example, a 1280x720 reference on a 1920x1080 screen gives 1.5 for any weight.
        float scale = Screen.width / scaler.referenceResolution.x * (1 - scaler.matchWidthOrHeight) + Screen.height / scaler.referenceResolution.y * scaler.matchWidthOrHeight;
        // The target is looked up by the bornAIID field. When that AI is gone, the caption is
        // updated but the marker and line keep their last positions.
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(bornAIID) == false)
        {
            return;
        }
        Vector2 vector2 = RectTransformUtility.WorldToScreenPoint(Camera.main, AIFactory.Instance.AllAliveAIDic[bornAIID].ObjHead.transform.position);
        vector2 = new Vector3(vector2.x / scale, vector2.y / scale, 0);
        // Converts screen pixels to canvas units with a centre origin. For example, a head at
        // (960, 540) on 1920x1080 with scale 1.5 becomes (640, 360), and subtracting (640, 360)
        // gives (0, 0).
        vector2 = new Vector3(vector2.x - uguiX, vector2.y - 360);
        firstTeachPage.uiGuide.Image_target.GetComponent<RectTransform>().anchoredPosition3D = vector2;
        // The line ends 55 units above the marker's centre instead of on it.
        vector2.y += 55;
        CalculateLine(lineEndPoint, vector2);
    }
    /// <summary>
    /// 隐藏所新手引导的部分
    /// </summary>
    public void CloseAllUIGuide()
    {
        // Needs firstTeachPage to be assigned, so it only works once a setup step has found the
        // overlay. The two control animators are disabled here and turned back on by StepZero's
        // timed reveal.
        firstTeachPage.uiGuide.BoxButton.SetActive(false);
        firstTeachPage.uiGuide.BoxGuide.SetActive(false);
        firstTeachPage.uiGuide.continuClickTip.SetActive(false);

        firstTeachPage.uiGuide.guideImage.SetActive(false);
        firstTeachPage.uiGuide.guideImageButton.SetActive(false);
        firstTeachPage.uiGuide.guideText.SetActive(false);

        firstTeachPage.uiGuide.Image_Fire.SetActive(false);
        firstTeachPage.uiGuide.Image_Hidden.SetActive(false);
        firstTeachPage.uiGuide.Image_Loading.SetActive(false);
        firstTeachPage.uiGuide.Image_MoveLeft.SetActive(false);
        firstTeachPage.uiGuide.Image_MoveRight.SetActive(false);
        firstTeachPage.uiGuide.Image_target.SetActive(false);
        firstTeachPage.uiGuide.LineText.SetActive(false);

        firstTeachPage.uiGuide.provisionalButton.SetActive(false);
        firstTeachPage.uiGuide.shade.SetActive(false);
        firstTeachPage.uiGuide.Text_BoxGuide.gameObject.SetActive(false);
        firstTeachPage.uiGuide.Text_Button.SetActive(false);
        firstTeachPage.uiGuide.text_Guide.gameObject.SetActive(false);
        firstTeachPage.uiGuide.textTip.gameObject.SetActive(false);

        firstTeachPage.uiGuide.JoyskitGuide.gameObject.SetActive(false);
        firstTeachPage.uiGuide.Image_ChangeWeapon.gameObject.SetActive(false);
        firstTeachPage.uiGuide.Image_Joyskit.gameObject.SetActive(false);

        firstTeachPage.uiGuide.TextImageLeft.gameObject.SetActive(false);
        firstTeachPage.uiGuide.OperateLeft.GetComponent<Animator>().enabled = false;
        firstTeachPage.uiGuide.TextImageRight.gameObject.SetActive(false);
        firstTeachPage.uiGuide.OperateRight.GetComponent<Animator>().enabled = false;
        firstTeachPage.uiGuide.OperateGoOn.gameObject.SetActive(false);
        firstTeachPage.uiGuide.OperateTeach.gameObject.SetActive(false);
    }
    /// <summary>
    /// 激活一个物体
    /// </summary>
    /// <param name="obj"></param>
    public void SetActiveUIGuide(GameObject obj)
    {
        // Null references are ignored and objects that are already active are left alone. Nothing
        // is ever deactivated here.
        if (obj == null)
        {
            return;
        }
        if (obj.activeSelf == false)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// 新手引导结束时重置数据
    /// </summary>
    public void ResetGuideData()
    {
        // Puts the manager back into its waiting state and clears the step, timer and event fields
        // of both sequences. The AI ids go through their setters, which simply store 0.
        if (FirstTeachManager.Instance)
        {
            FirstTeachManager.Instance.IsNeedTeach = 0;
            FirstTeachManager.Instance.SetTeachState(FirstTeachManager.FirstTeachState.WaitTeach);
        }
        time = 0;
        Time.timeScale = 1;
        isTrigger = false;
        step = 0;
        DeadAIID = 0;
        BornAIID = 0;
        isSecondStep = false;
        isThrowGrenade = false;
        isStartSnipe = false;
        isAimAI = true;
        isAllAIDead = false;
        isFirst = true;
        teacherlevelid = string.Empty;
    }

    /// <summary>
    /// Updated only while firstTeachPage exists, so the first delta after the overlay appears
    /// covers the whole time since Start.
    /// </summary>
    private float _timeAtLastFrame;
    /// <summary>
    /// delta time of current frame.
    /// </summary>
    private float _deltaTime;

    /// <summary>
    /// 克隆粒子系统的对象池
    /// </summary>
    private List<ParticleSystem> _Particle = new List<ParticleSystem>();
    /// <summary>
    /// 在特定时间更新克隆的UI粒子特效
    /// </summary>
    public void ParticleUpdata()
    {
        // The particle list is copied from the overlay once, on the first call after the page is
        // found. Later changes to the overlay's list are not picked up.
        if (firstTeachPage != null)
        {
            if (_Particle == null || _Particle.Count == 0)
            {
                for (int i = 0; i < firstTeachPage.uiGuide._Particle.Count; i++)
                {
                    ParticleSystem particle = firstTeachPage.uiGuide._Particle[i];
                    _Particle.Add(particle);
                }
            }

            // The delta comes from realtimeSinceStartup, so it keeps advancing while
            // Time.timeScale is 0.
            _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
            _timeAtLastFrame = Time.realtimeSinceStartup;

            if (Time.timeScale == 0)
            {
                for (int i = 0; i < _Particle.Count; i++)
                {
                    // While paused, each effect is moved forward by the real frame time without
                    // restarting and without its children, then kept playing. For example, a 0.016
                    // s real frame advances the particles 16 ms even at scale 0.
                    _Particle[i].Simulate(_deltaTime, false, false);
                    _Particle[i].Play();
                }
            }
        }
    }
}
