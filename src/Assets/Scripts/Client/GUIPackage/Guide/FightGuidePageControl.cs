/*
 * Drives the in-battle tutorial prompts. A static step id is written through SetID before the page
 * starts, copied into stepId in Start, and then passed by Update to Cin_nowStep every frame until
 * setID falls back to -1. Each step id picks a guide: grenade on a carrier, focus fire, healing
 * when hurt, rocket at a target, or mecha switch. A guide clones the relevant prop button over a
 * shade, draws a line from the hint box to a scene target and waits for a click.
 * OnClick_CloseItself hides the overlay and, by clearing stepId, sends the next dispatch into the
 * default branch, which resets setID.
 */
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Bll;

public class FightGuidePageControl : BasicPageControl {

    /// <summary>
    /// Copied from setID in Start; OnClick_CloseItself resets it to -1 for every id except 1006.
    /// </summary>
    public int stepId = -1;//当前步数

    public List<Parameters> newGuideList = new List<Parameters>();//筛选后新手引导表中的数据


    /// <summary>
    /// Refreshed from the game-win statistic each frame while IsGuide is set.
    /// </summary>
    bool IsWin;

    /// <summary>
    /// Set when a flagged guide starts; while true, Update polls the win flag and closes the guide
    /// once the battle is won.
    /// </summary>
    bool IsGuide;

    /// <summary>
    /// Inspector-assigned pieces of the overlay shared by every guide: the hint text and its box,
    /// the continue tip, the shade, the parent for cloned buttons, the pointer line and the target
    /// marker.
    /// </summary>
    [System.Serializable]//UI上的
    public class UIGuide
    {
        public Text Text_Guide;
        public GameObject guideImage;
        public GameObject continuClickTip;
        public GameObject guideText;
        public GameObject Shade;
        public GameObject provisionalButton;
        public GameObject lineTex;
        public GameObject Image_target;
    }

    //存储血量
    Text blood;

    /// <summary>
    /// Half the canvas width in reference units for a 720-unit-high canvas: Screen.width /
    /// Screen.height * 360, e.g. 1920x1080 gives 640; LineTip subtracts it to move the origin to
    /// the screen centre.
    /// </summary>
    float uguiX;

    public GameObject GuideImageButton;
    /// <summary>
    /// These flags enable the guides for step ids 1006, 1008 and 1012; the grenade guide clears
    /// yunbingche itself when no carrier is found.
    /// </summary>
    public bool yunbingche;
    public bool surname;
    public bool injured;
    public bool dancerKing;
    /// <summary>
    /// Seconds of game time accumulated by MechaOptionGuide before it shows anything.
    /// </summary>
    float time;


    /// <summary>
    /// Sub-step of the grenade guide, 1 to 3; OnClick_keepgoing and AllFightGuide (only for step
    /// 1006) each advance it by one.
    /// </summary>
    int nowStep = 1;
    public GameObject markButton;
    public GameObject temptemp;
    public UIGuide uiGuide;
    /// <summary>
    /// Read by Start into stepId; Update only dispatches while it is not -1, and the default branch
    /// of Cin_nowStep resets it.
    /// </summary>
    static int setID = -1;
    public static int SetID
    {
        set
        {
            setID = value;
        }
    }
    /// <summary>
    /// Cleared by MechaOptionGuide once the mecha-switch prompt has been built.
    /// </summary>
    public static bool MechaGuide{get;set;}


    #region 视变量
    /// <summary>
    /// 单例
    /// </summary>
    private static FightGuidePageControl instance;

    /// <summary>
    /// 视变量
    /// </summary>
    public static FightGuidePageControl Instance
    {
        get { return instance; }
    }
    #endregion

    #region  视图函数
    /// <summary>
    /// 设置界面启动  重载
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
    }
    /// <summary>
    /// 设置界面关闭  重载
    /// </summary>
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    #endregion

    #region 流逻程控

    #region 关卡Id判断流程
    /// <summary>
    /// 第几关开始
    /// </summary>
    public void Cin_nowStep(int stepId)
    {

        // Runs every frame from Update, so each guide method must tolerate repeated calls; ids
        // 1006, 1008 and 1012 act only when their flag is set, while 1010 and 1028 always run.
        switch (stepId)
        {
            case 1006://播放运兵车
            
                if (yunbingche) { 
                    HandbombGuide(nowStep);
                    IsGuide = true;
                }
                break;
            case 1008://播放水货的集火模式
                if (surname)
                {
                    FocusFireGuide();
                    IsGuide = true;
                }

                break;
            // Nothing here sets IsGuide; the health check repeats every frame until
            // CureOneSelfGuide clears stepId.
            case 1010:
                CheckBlood();
                break;

            case 1012:
                if (dancerKing)
                {
                    RpgGuide();
                    IsGuide = true;
                }
                break;
            case 1014:
                {
                    break;
                }
            case 1028:
               
                MechaOptionGuide();
                break;
            // Any id without a case, including -1 after a guide closes, lands here; clearing setID
            // stops Update from calling this method on later frames, while the assignment to
            // stepId changes only the parameter.
            default:
                setID = -1;
                stepId = -1;
              break;

        }

        
    }
    #endregion

    #region 引导方法
    /// <summary>
    /// 手榴弹引导
    /// </summary>
    public void HandbombGuide(int NowStep)
    {
        // Called every frame while stepId is 1006. Step 1 shows the continue tip and sets
        // IsGamePause. OnClick_keepgoing moves to step 2, which clones the grenade button and,
        // through AllFightGuide, moves to step 3. Step 3 only keeps the pointer line on the
        // carrier.
        SetPageActive();

        //初始引导
        if (NowStep == 1)
        {
            //操作文字引导显示
            uiGuide.guideText.gameObject.SetActive(false);
            uiGuide.continuClickTip.gameObject.SetActive(true);
            uiGuide.continuClickTip.transform.Find("Text_Tip").GetComponent<Text>().text = "瞄准运兵车，用手雷摧毁它";
            InGameDataSingleton.Instance.IsGamePause = true;
        }
        //设置目的地位置及文字引导
        else if (NowStep == 2)
        {
            Time.timeScale = 1;
            // The carrier may sit under either of two parent objects, so both paths are tried; if
            // neither exists, the guide closes and yunbingche is cleared so case 1006 stops
            // acting.
            GameObject obj = GameObject.Find("1010404" + "/" + "yunbingche_T");
            if (obj == null)
            {
                obj = GameObject.Find("1010410" + "/" + "yunbingche_T");
            }
            if (obj == null)
            {
                OnClick_CloseItself();
                yunbingche = false;
                return;
            }
            // E.g. a grenade in the second slot gives index 1 and the name Button_Prop1; with no
            // grenade slot the name becomes Button_Prop-1, and AllFightGuide does nothing unless
            // such an object exists.
            int index = GetButton(PropType.Grenade);

            string tempStr = "Button_Prop" + index;

            string strText = "瞄准目标，投掷手雷";
            uiGuide.Shade.gameObject.SetActive(true);
            LineTip(0, obj, strText);

            // Step 2 repeats every frame until AllFightGuide finds the button and advances
            // nowStep.
            AllFightGuide(tempStr, strText);

           

        }
        //设置目的地位置及文字引导
        else if (NowStep == 3)
        {
           
            // While the carrier under the first parent exists, the line follows it and the method
            // returns early; otherwise the overlay is hidden and the second parent is checked the
            // same way.
            if (GameObject.Find("1010404" + "/" + "yunbingche_T"))
            {

                GameObject newObj = GameObject.Find("1010404" + "/" + "yunbingche_T");
                
                LineTip(0, newObj, "瞄准目标，投掷手雷");
                return;
            }
            else
            {
                SetPageDeactive(uiGuide.lineTex);
                SetPageDeactive(uiGuide.guideText);
                SetPageDeactive(uiGuide.Image_target);
            }

            if (GameObject.Find("1010410" + "/" + "yunbingche_T"))
            {

                GameObject newObj = GameObject.Find("1010410" + "/" + "yunbingche_T");
                LineTip(0, newObj, "瞄准目标，投掷手雷");

            }
            else
            {
                SetPageDeactive(uiGuide.lineTex);
                SetPageDeactive(uiGuide.guideText);
                SetPageDeactive(uiGuide.Image_target);
            }

        }
    }

    /// <summary>
    /// 集火引导
    /// </summary>
    public void FocusFireGuide()
    {
        //按道具的顺序进行设定，获得集火模式的道具到底在3个技能道具中的哪一个顺位
        int index = GetButton(PropType.PointFire);

        //获得id
        string tempStr = "Button_Prop" + index;

        string strText = "瞄准目标集火";

        //加载集火按钮引导
        if (GuideImageButton.activeSelf == false)
        {
            // GuideImageButton stays active while the prompt is up, so the button is cloned only
            // on the first frame of each showing.
            AllFightGuide(tempStr, strText);
        }

        //引导目的的设置
        if (GameObject.Find("1010609" + "/" + "hanfei_T"))
        {


    

            // The line points at the ObjHead of the AIFunction_Data on the target's parent, not at
            // the found object itself.
            GameObject AI = GameObject.Find("1010609" + "/" + "hanfei_T");
            GameObject Ai1 = AI.transform.parent.gameObject;
            LineTip(0, Ai1.GetComponent<AIFunction_Data>().ObjHead, strText);



        }
        else
        { 
         
            SetPageDeactive(GuideImageButton);
            SetPageDeactive(uiGuide.lineTex);
            SetPageDeactive(uiGuide.guideText);
            SetPageDeactive(uiGuide.Image_target);

            // Once the target is gone, setting stepId to -1 lets Cin_nowStep's default branch
            // clear setID on the next frame.
            stepId = -1;

        }

    }

    /// <summary>
    /// 自救引导
    /// </summary>
    public void CureOneSelfGuide()
    {

        //按道具的顺序进行设定，获得回复生命点道具到底在3个技能道具中的哪一个顺位
        int index = GetButton(PropType.Medikit);

        //获得id
        string tempStr = "Button_Prop" + index;

        string strText = "点击恢复生命";

        AllFightGuide(tempStr, strText);

        IsGuide = true;

        // Clearing stepId at once means the heal prompt is set up a single time; the next dispatch
        // resets setID.
        stepId = -1;
    }
    /// <summary>
    /// 检查血量
    /// </summary>
    public void CheckBlood()
    {
        string[] strings = null;
        // The first call only caches the health label, so the comparison starts on the following
        // frame.
        if (!blood)
        {
            if (GameObject.Find("Slider_Health/Text_Blood") != null)
            {
                blood = GameObject.Find("Slider_Health/Text_Blood").GetComponent<Text>();
            }
        }
        else
        {

            // The label is read as "current/max": "80/100" shows the heal prompt because 80 < 100,
            // while "100/100" does nothing and the check repeats next frame.
            strings = blood.text.Split('/');
            if (strings.Length >= 2 && int.Parse(strings[0]) < int.Parse(strings[1]))
            {
                CureOneSelfGuide();
            }

        }

    }

    /// <summary>
    /// 引导RPG
    /// </summary>
    public void RpgGuide()
    {
        //按道具的顺序进行设定，获得火箭筒道具到底在3个技能道具中的哪一个顺位
        int index = GetButton(PropType.Rocket);

        //获得id
        string tempStr = "Button_Prop" + index;

        string strText = "瞄准秃鹫，发射火箭筒";

        if (GuideImageButton.activeSelf == false)
        {
            AllFightGuide(tempStr, strText);
        }



        if (GameObject.Find("1010813" + "/" + "DancerKing_T"))
        {

            GameObject AI = GameObject.Find("1010813" + "/" + "DancerKing_T");
            GameObject Ai1 = AI.transform.parent.gameObject;
            LineTip(0, Ai1.GetComponent<AIFunction_Data>().ObjHead, strText);

        }
        else
        {
            SetPageDeactive(GuideImageButton);
            SetPageDeactive(uiGuide.lineTex);
            SetPageDeactive(uiGuide.guideText);
            SetPageDeactive(uiGuide.Image_target);
            stepId = -1;
        }

    }

    /// <summary>
    /// 狙击枪引导
    /// </summary>
    /// <param name="NowStep"></param>
    public void SnipeGunGuide(int NowStep)
    {

        switch (NowStep)
        {
            case 1:

                break;
            case 2:

                break;
            case 3:

                break;
            case 4:

                break;
            case 5:

                break;
            case 6:

                break;
            case 7:

                break;

        }
    }

    #endregion

    /// <summary>
    /// 机甲操作引导
    /// </summary>
    public void MechaOptionGuide()
    {

        // The wait is counted across frames in the time field, so the prompt appears only after
        // case 1028 has been dispatched for 2 seconds of game time.
        if (time < 2)
        {
            time += Time.deltaTime;
            return;
        }

        string tempStr = null;

        if (GameObject.Find("Button_ChangeMecha"))
        {
            uiGuide.Shade.SetActive(true);

            tempStr = "Button_ChangeMecha";

            string strText = "点击切换机甲战斗";

            if (GuideImageButton.activeSelf == false)
            {
                AllFightGuide(tempStr, strText);
                // The step id is saved on the frame the prompt is first built, so it is recorded
                // whether or not the player taps it.
                SaveTeachGuid(stepId);
                MechaGuide = false;//机甲操作已引导完成
                
                
            }

        }
        else
        {
            // Without the mecha button the overlay is hidden but stepId stays 1028, so the check
            // repeats each frame.
            SetPageDeactive(GuideImageButton);
            SetPageDeactive(uiGuide.lineTex);
            SetPageDeactive(uiGuide.guideText);
            SetPageDeactive(uiGuide.Image_target);
   
        }

    }

    /// <summary>
    /// Hides the shade and hands the step id to TechDataConfigBll for saving.
    /// </summary>
    public void SaveTeachGuid(int stepId)
    {
        uiGuide.Shade.SetActive(false);
        Singleton<TechDataConfigBll>.Instance.SaveTeachGuid(stepId);
    }

    #region 功能函数

    /// <summary>
    /// 按道具的顺序进行设定，获得对应道具的位置
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetButton(PropType type)
    {
        // Checks the three fight prop slots in order and returns the first whose type matches, or
        // -1 if none does.
        for (int i = 0; i < 3; i++)
        {
            if (GamePropManager.Instance.GetPropTypeByFightCaseIndex(i) == type)
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// 技能引导操作设定
    /// </summary>
    /// <param name="tempStr"></param>
    /// <param name="strText"></param>
    public void AllFightGuide(string tempStr, string strText)
    {

        //查找要克隆的按钮
        markButton = GameObject.Find(tempStr.Trim());
        // Does nothing when the named object is missing or has no Button, so callers simply retry
        // on later frames.
        if (markButton != null && markButton.GetComponent<Button>() != null)
        {
            //开启所有流程显示
            GuideImageButton.gameObject.SetActive(true);

            //三角文本显示
            uiGuide.guideText.gameObject.SetActive(true);

            // The clone is placed exactly over the real button, GuideImageButton is moved to the
            // same spot, and the clone is reparented under provisionalButton with its scale reset
            // to 1.
            GameObject temptemp = Object.Instantiate(markButton) as GameObject;
            temptemp.transform.position = markButton.transform.position;
            GuideImageButton.transform.position = temptemp.transform.position;
            temptemp.transform.SetParent(uiGuide.provisionalButton.transform);
            temptemp.transform.localScale = new Vector3(1, 1, 1);

            //文字引导设置

            uiGuide.Text_Guide.GetComponent<Text>().text = strText;

            // The hint box is 100 units wider than the text's preferred width and 100 high, e.g. a
            // 240-wide text gives 340x100; the first Image found on guideText or its children gets
            // the same size.
            uiGuide.guideText.GetComponent<RectTransform>().sizeDelta = new Vector2(100 + uiGuide.Text_Guide.preferredWidth, 100f);

            uiGuide.guideText.GetComponentInChildren<Image>().GetComponent<RectTransform>().sizeDelta = uiGuide.guideText.GetComponent<RectTransform>().sizeDelta;


            // Each call adds another listener to the shared GuideImageButton; clicking it or the
            // clone closes the guide.
            GuideImageButton.GetComponent<Button>().onClick.AddListener(delegate () { OnClick_CloseItself(); });
            temptemp.GetComponent<Button>().onClick.AddListener(delegate () { OnClick_CloseItself(); });

            // Pointing GuideImageButton's target graphic at the clone's graphic makes its press
            // and highlight tints show on the clone.
            GuideImageButton.GetComponent<Button>().targetGraphic = temptemp.GetComponent<Button>().targetGraphic;

            // Only the grenade guide advances here, from step 2 to step 3.
            if (stepId == 1006)
            {
                nowStep += 1;
            }

        }





    }

    /// <summary>
    /// Hides the whole overlay, lifts IsGamePause and restores timeScale to 1. stepId is kept for
    /// 1006 so the grenade guide can reach step 3; any other id becomes -1, which ends dispatch on
    /// the next frame.
    /// </summary>
    public void OnClick_CloseItself()
    {

        uiGuide.Image_target.SetActive(false);
        uiGuide.lineTex.gameObject.SetActive(false);
        uiGuide.Shade.gameObject.SetActive(false);
        uiGuide.guideText.gameObject.SetActive(false);
        uiGuide.continuClickTip.gameObject.SetActive(false);
        uiGuide.guideText.gameObject.SetActive(false);
        InGameDataSingleton.Instance.IsGamePause = false;
        GuideImageButton.gameObject.SetActive(false);
        if (stepId != 1006)
        {
            stepId = -1;
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// Moves the grenade guide from step 1 to step 2, swapping the continue tip for the hint text.
    /// </summary>
    public void OnClick_keepgoing()
    {
        nowStep++;
        uiGuide.guideText.gameObject.SetActive(true);
        uiGuide.continuClickTip.gameObject.SetActive(false);
    }

    #region 单线
    /// <summary>
    /// 设置线段
    /// </summary>
    public void CalculateLine(Vector3 v1, Vector3 v2)
    {
        // Only x and y count, e.g. v1 (0,0) and v2 (30,40) give d = 50, which becomes the line's
        // height.
        float d = Mathf.Sqrt(0 + (v1.x - v2.x) * (v1.x - v2.x)
                                    + (v1.y - v2.y) * (v1.y - v2.y)
            );

        uiGuide.lineTex.GetComponent<RectTransform>().sizeDelta = new Vector2(uiGuide.lineTex.GetComponent<RectTransform>().sizeDelta.x, d);

        // FromToRotation turns the line's local down axis onto v2 - v1, so its stretched height
        // runs from v1 toward v2.
        uiGuide.lineTex.transform.rotation = Quaternion.Euler(Quaternion.FromToRotation(new Vector3(0, -1, 0), v2 - v1).eulerAngles);




        //这个点会随端偏移，需要算好偏移量
        uiGuide.lineTex.gameObject.transform.localPosition = v1;


    }

    /// <summary>
    /// 设置文字提示
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="AIObj"></param>
    /// <param name="text"></param>
    public void LineTip(int direction, GameObject AIObj, string text)
    {


        uiGuide.Text_Guide.text = text;

        //偏移量
        Vector3 temp1 = new Vector3();


        if (direction == 0)
        {

            temp1 = new Vector3(uiGuide.guideText.transform.localPosition.x - 160, uiGuide.guideText.transform.localPosition.y - 45, 0);

        }

        if (direction == 1)
        {

            temp1 = new Vector3(uiGuide.guideText.transform.localPosition.x + 160, uiGuide.guideText.transform.localPosition.y - 45, 0);

        }

        /////世界坐标转屏幕坐标
        // 获得画布的设定
        CanvasScaler canvasScaler = GameObject.Find("Canvas").gameObject.GetComponent<CanvasScaler>();
        //获取画布的参考分辨率
        float x = canvasScaler.referenceResolution.x;
        float y = canvasScaler.referenceResolution.y;
        //获取真实的用户设备分辨率  设计分辨率/用户分辨率

        float standard = Screen.width / canvasScaler.referenceResolution.x * (1 - canvasScaler.matchWidthOrHeight)
            + Screen.height / canvasScaler.referenceResolution.y * (canvasScaler.matchWidthOrHeight);
        Vector2 unitPosition1 = RectTransformUtility.WorldToScreenPoint(Camera.main, AIObj.transform.position);

        // Dividing by the factor turns pixels into canvas units, and subtracting uguiX and 360
        // moves the origin to the centre: the centre pixel (960,540) at 1920x1080 becomes
        // (640,360), then (0,0).
        unitPosition1 = new Vector3(unitPosition1.x / standard, unitPosition1.y / standard, 0);

        //Ui是按1280*720的设定,在不同分辨率中进行缩放，起始位置是（0,0），由于我设定的Ｕｉ是平分成２份，所以偏移量除以２可以获得从屏幕中间开始的具体坐标

        unitPosition1 = new Vector3(unitPosition1.x - uguiX, unitPosition1.y - 360);

        /////////Y轴要考虑ＵＩ的所在位置来向下偏移
        unitPosition1.y -= 20;

        //y轴要考虑Ui的所在位置
        uiGuide.Image_target.GetComponent<RectTransform>().anchoredPosition3D = unitPosition1;

        // The target marker sits 20 below the projected point, and the line ends 45 above it (-20
        // + 65).
        unitPosition1.y += 65;
        /////世界坐标转屏幕坐标

        //画线
        CalculateLine(temp1, unitPosition1);
        uiGuide.lineTex.SetActive(true);

        uiGuide.guideText.SetActive(true);

        uiGuide.Image_target.SetActive(true);

    }
    #endregion
    /// <summary>
    /// 关闭引导界面
    /// </summary>
    /// <param name="obj"></param>
    public void SetPageDeactive(GameObject obj)
    {
        // Deactivates only the given object and only when it is active; unlike the parameterless
        // overload, the page itself stays as it is.
        if (obj.activeSelf)
        {
            obj.SetActive(false);
        }
    }

    #endregion

    #region 视图生命周期

    void Awake()
    {
        // Instance points at the most recently awakened page.
        instance = this;
        //先读取新手引导表里的数据，筛选出用的
        newGuideList = Singleton<TechDataConfigBll>.Instance.GuideConfig;

     

        uguiX = (float)Screen.width / (float)Screen.height * 360f;
        // The page starts hidden; Start shows it again only for a handled step id.
        base.SetPageDeactive();
    }

    public void Start()
    {
        stepId = setID;
        // 1014 has a case in Cin_nowStep but does not open the page here.
        if(stepId == 1006 || stepId == 1008 || stepId == 1010 || stepId == 1012 || stepId == 1028){
            SetPageActive();
        }
    }
    public void Update()
    {

        // Pressing M forces step 1010, the health check, whatever the current step is.
        if (Input.GetKeyDown(KeyCode.M))
        {
            setID = 1010;
            stepId = setID;
        }

        // Once the battle is won, the open guide is closed and polling stops.
        if (IsGuide)
        {
            IsWin = InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin;

            if (IsWin)
            {

                OnClick_CloseItself();
                IsGuide = false;
            }


        }
        if (setID == -1)
            return;

        Cin_nowStep(stepId);

    }
    #endregion


    #endregion

}
