/*
 * Runs a step-by-step newcomer tutorial over the game's UI. Each step is a Parameters entry from
 * the guide configuration, keyed by "id" and "stepId". The current chain id and step are kept in
 * PlayerPrefs under keys built from the leader's id, and every step lookup reads them back from
 * there. A step goes through ActionGuide and then, half a second later, StartGuide: it either
 * shows a character dialog, advanced by OnClick_keepgoing, or names a target that LateUpdate polls
 * until it stops moving, after which GuideButton highlights it. Clicking the highlighted target
 * restores it and calls NextClick, which advances the step or finishes the chain; a separate idle
 * timer in LateUpdate calls IsGoNoteCompleGuide.
 */
using System;
using MelvaLio.Bll;
using System.Collections.Generic;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Reached through the static Instance set in Awake; the last instance to wake replaces any earlier
/// one.
/// </summary>
public class FreshmanGuidePageControl : BasicPageControl
{
    public static FreshmanGuidePageControl Instance;

    /// <summary>
    /// Every guide step from TechDataConfigBll; lookups match "id" and "stepId", and Find returns
    /// the first entry that matches.
    /// </summary>
    public List<Parameters> newGuideList = new List<Parameters>();
    /// <summary>
    /// Grows only until it reaches 0.15 s and is never reset here, so target polling is delayed
    /// once after this component starts.
    /// </summary>
    private float WaitPointTimer;
    /// <summary>
    /// True while LateUpdate waits for the current step's target to exist and stop moving.
    /// </summary>
    private bool IsWaitPostionwending;
    /// <summary>
    /// Target world position sampled on the previous polled LateUpdate; StartGuide resets it to
    /// zero.
    /// </summary>
    private Vector3 Oldpt;

    private bool tempCheck;

    /// <summary>
    /// Chain id and step of the step last started by StartGuide; the close and continue handlers
    /// use them for per-chain special cases.
    /// </summary>
    private int nowId { get; set; }

    private int nowStep { get; set; }

    private int isRotation { get; set; }

    /// <summary>
    /// Name of the current step's target object, taken from the config "mark" field and used by
    /// GameObject.Find and the special-case checks.
    /// </summary>
    private string mark = "mark";
    /// <summary>
    /// PlayerPrefs keys for the current chain id and step; Awake suffixes them with the leader's
    /// id, so each leader keeps separate progress.
    /// </summary>
    private string GuideID;
    private string GuideSteps;
    private string textTip = "textTip";

    /// <summary>
    /// Kept in fields so the same delegate objects are passed to AddListener and later to
    /// RemoveListener.
    /// </summary>
    private UnityAction ButtonClose;
    private UnityAction<bool> ToggleClose;
    private UnityAction NotForceClose;
    private GameObject tempTaskBar;

    /// <summary>
    /// Original placement of the forced target, so OnClick_CloseItself can put it back.
    /// </summary>
    private SaveOldGameObj saveOldGemeObj;

    /// <summary>
    /// Inspector-assigned parts of the guide overlay: the shade, the pointer image, the text
    /// bubble, the dialog tip and the container the forced target is lifted into.
    /// </summary>
    [Serializable]
    public class UIGuide
    {
        public GameObject shade;
        public GameObject guideText;
        public Text text_Guide;
        public GameObject guideImage;
        public Text textTip;
        public Image imagePeople;
        public GameObject continuClickTip;
        public GameObject provisionalButton;
        public GameObject guideImageButton;
        public GameObject Location;
    }
    public UIGuide uiGuide;
    /// <summary>
    /// Object currently highlighted; it is looked up by name and may be null until it exists in the
    /// scene.
    /// </summary>
    public GameObject markButton;

    private bool startSnipeGuide = false;
    /// <summary>
    /// True from StartGuide until NextClick finishes a chain.
    /// </summary>
    private bool guiding = false;
    private Parameters GuideItem;
    /// <summary>
    /// Holds either a copied mode image placed on the shade or the task bar back button used by
    /// non-forced steps; both cases share this one field.
    /// </summary>
    private GameObject clonebtn;
    /// <summary>
    /// Set while a mode-image copy exists, so OnClick_CloseItself knows to destroy it.
    /// </summary>
    private bool specialCaseForPVEorPVPorCT = false;

    [Serializable]
    public class usingNotCompleButton
    {
        public GameObject Image_Button_PVEGame;

        public GameObject Button_BattlePrepare;
        public GameObject Button_ChooseFriend;

    }
    public usingNotCompleButton NotCompleButton;

    private List<GameObject> guide_x =new List<GameObject>();
    private GameObject guide_1;
    private GameObject guide_2;
    private GameObject guide_3;
    /// <summary>
    /// Cleared while a step runs and set again when a chain finishes; IsGoNoteCompleGuide checks
    /// it.
    /// </summary>
    private bool EnableNotCompleGuide = true;

    /// <summary>
    /// OpenUpdata gates the idle timer in LateUpdate; OpenTime counts seconds without touches.
    /// </summary>
    private bool OpenUpdata = true;
    private float OpenTime = 0;

    int handleID = 1001;

    /// <summary>
    /// Must run before any guide call, because it builds the PlayerPrefs keys and loads the step
    /// list; both read the leader base info at wake time.
    /// </summary>
    private void Awake() {
        Instance = this;
        this.newGuideList = TechDataConfigBll.Instance.GuideConfig;

        GuideID = string.Format("GuideID{0}", PlayerGameDataInfoBll.GetLeaderBaseInfo().Id); ;
        GuideSteps = string.Format("GuideSteps{0}", PlayerGameDataInfoBll.GetLeaderBaseInfo().Id);

        InitNotCompleGuide();
        this.ButtonClose = OnClick_CloseItself;
        this.ToggleClose = OnClick_CloseItselfs;
        this.NotForceClose = NotForceGuide;
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    /// <summary>
    /// Returns early when the page is already hidden, so repeated calls do not close the
    /// NewGuidePage tool page again.
    /// </summary>
    public override void SetPageDeactive()
    {
        if (!this.PageObj.gameObject.activeSelf)
            return;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("NewGuidePage");
    }

    public bool StartSnipeGuide { get { return this.startSnipeGuide; } }

    /// <summary>
    /// Polls every configured trigger model once by calling its Update.
    /// </summary>
    public void CheckGuideCondition()
    {
        foreach (TriggerModel item in TechDataConfigBll.Instance.TriggerModelConfig.Values)
        {
            item.Update();
        }
    }
    /// <summary>
    /// Starts chain id at step 1: records the id for FightGuidePageControl and in PlayerPrefs, then
    /// shows the first UI step. Chain 1028 only sets FightGuidePageControl.MechaGuide and shows no
    /// UI step here.
    /// </summary>
    public void HandleGuideStart(int id)
    {
        this.SetPageActive();
        FightGuidePageControl.SetID = id;
        PlayerPrefs.SetInt(GuideID, id);
        PlayerPrefs.SetInt(GuideSteps, 1);
        if (id == 1028)
        {
            FightGuidePageControl.MechaGuide = true;
        }
        else
        {
            StartGuideInit();
        }

    }

    /// <summary>
    /// Reads the chain id back from PlayerPrefs (default 1) instead of taking a parameter, so it
    /// relies on HandleGuideStart having stored it.
    /// </summary>
    private void StartGuideInit()
    {
        int tempgId = PlayerPrefs.GetInt(GuideID, 1);
        Parameters guide = newGuideList.Find(p => p.GetInt("id") == tempgId && p.GetInt("stepId") == 1);
        this.ActionGuide(guide);
    }
    public bool Guiding { get { return this.guiding; } }
    /// <summary>
    /// Shows the shade at once and starts the step 0.5 s later through Invoke. The step is held in
    /// the GuideItem field, so if a second call comes inside that delay, both pending starts use
    /// the newer step.
    /// </summary>
    public void ActionGuide(Parameters GuideItem)
    {
        this.GuideItem = GuideItem;
        this.uiGuide.shade.gameObject.SetActive(true);
        Invoke("DelayStartGuide", 0.5f);
    }
    private void DelayStartGuide()
    {
        this.StartGuide(GuideItem);
    }

    /// <summary>
    /// Completes the current step and moves on. Chain 1015 only raises FirstTeachManager's snipe
    /// trigger and returns without saving or advancing; chain 1017 raises the PVP trigger and then
    /// continues. A step with isKeyStep 1 reports the chain id to the server. nextStep 0 ends the
    /// chain; any other value advances to stepId + 1, so step 2 of chain 1005 leads to step 3 of
    /// 1005, and steps must be numbered consecutively.
    /// </summary>
    public void NextClick()
    {
       //是否是最终提示
        int tempId = PlayerPrefs.GetInt(GuideID,1);
        // Read without a default, so a missing key gives step 0.
        var steps = PlayerPrefs.GetInt(GuideSteps);
        Parameters guide = newGuideList.Find(p => p.GetInt("id") == tempId && p.GetInt("stepId") == steps);
        if (guide.GetInt("id") == 1015)
        {
            FirstTeachManager.Instance.TriggerSnipeGuide = true;
            return;
        }
        else if (guide.GetInt("id") == 1017)
        {
            FirstTeachManager.Instance.TriggerPVPGuide = true;
        }

        if (guide.GetInt("isKeyStep") == 1)
        {
            NetMessageHandle.Instance.RequestSaveNewPlayerTeachGuideRecord(tempId);
        }

        if (guide.GetInt("nextStep") == 0)
        {
            FinishGuideID();
            IsOpenTaskBar();
            // Re-arms the idle timer and the idle guide that StartGuide and IsGoNoteCompleGuide
            // may have switched off.
            this.OpenUpdata =true;
            this.EnableNotCompleGuide = true;
            this.guiding = false;
            return;
        }
        else
        {
            steps += 1;
            PlayerPrefs.SetInt(GuideSteps, steps);
            Parameters guide2 = newGuideList.Find(p => p.GetInt("id") == tempId && p.GetInt("stepId") == steps);
            this.ActionGuide(guide2);
       }
    }
    /// <summary>
    /// 关闭整条引导链
    /// </summary>
    public void FinishGuideID()
    {
        // Hides the shade before handing the chain id and the value 1 to
        // TechDataConfigBll.SetGuide.
        this.uiGuide.shade.gameObject.SetActive(false);
        TechDataConfigBll.Instance.SetGuide(PlayerPrefs.GetInt(GuideID), 1);
    }

    /// <summary>
    /// Applies one step. For voice, voice1 alone plays as a teach clip, and voice1 with voice2
    /// queues both; a missing value or the text "null" counts as absent. Dialog steps (isShowPeople
    /// 1) show the character tip and wait for OnClick_keepgoing. Other steps name a target in mark;
    /// this method only looks it up and arms polling, and LateUpdate calls GuideButton once the
    /// target is still.
    /// </summary>
    public void StartGuide(Parameters guide )
    {
        IsOpenTaskBar();
        this.nowId = guide.GetInt("id");
        this.nowStep = guide.GetInt("stepId");
        this.guiding = true;
        this.EnableNotCompleGuide = false;

        if (guide.GetUtfString("voice1") != null && guide.GetUtfString("voice1")!="null")
        {
            if (guide.GetUtfString("voice2") != null && guide.GetUtfString("voice2") != "null")
            {
                MusicManager.Instance.PlayQueueAudio(guide.GetUtfString("voice1"));
                MusicManager.Instance.PlayQueueAudio(guide.GetUtfString("voice2"));
            }
            else
            {
                MusicManager.Instance.PlayTeachAudio(guide.GetUtfString("voice1"));
            }
        }

       
        //判断是不是引导人对话方式
        if (guide.GetInt("isShowPeople") == 1)
        {
            this.textTip = guide.GetUtfString("guideText");
            GuideContinuClickTip(this.textTip, guide.GetInt("id"));
            this.uiGuide.guideImageButton.SetActive(false);

            
            DeactiveNotCompleGuide();
            return;
        }


        //取出标记mark
      
        this.mark = guide.GetUtfString("mark");
      
        // Runs before the target lookup below, so any list change it makes is done before the name
        // is searched.
        SpecialCase(mark);
       
        this.markButton = GameObject.Find(mark);
        this.uiGuide.shade.gameObject.SetActive(true);
        // Oldpt is zeroed so the first polled sample differs from it, unless the target sits
        // exactly at the origin.
        this.IsWaitPostionwending = true;
        this.Oldpt = Vector3.zero;
    }
    /// <summary>
    /// 特殊情况
    /// </summary>
    public void SpecialCase(string mark)
    {
        // Prop_1 to Prop_4 call SetEquipmentPropListIdDown with their own number; Prop_2 then also
        // calls it with 4, and Prop_4 then calls PropListMoveUp. Every branch expects
        // PrepareProp_Control to be in the scene.
        if (mark == "Prop_3")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.SetEquipmentPropListIdDown(3);
        }
        if (mark == "Prop_1")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.SetEquipmentPropListIdDown(1);
        }
        if (mark == "Prop_2")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.SetEquipmentPropListIdDown(2);
        }
        if (mark == "Prop_4")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.SetEquipmentPropListIdDown(4);
        }

        if (mark == "Prop_4")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.PropListMoveUp();
        }
        if (mark == "Prop_2")
        {
            PreparePropPageControl ppp = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>();
            ppp.SetEquipmentPropListIdDown(4);
        }

    }
    public void CheckMark(string mark)
    {
      
        // Stops the 1v1 page's Animator, if that page is found, before the target is highlighted.
        if (mark == "Mode1_1V1")
        {
            GameObject pvpge = GameObject.Find("11_PVPGame/PVPGame_Page");
            if(pvpge!=null)
            pvpge.GetComponent<Animator>().enabled=false;
        }

    }
    /// <summary>
    /// 引导按钮 文字 是否镜像x
    /// </summary>
    /// <param name="mark"></param>
    /// <param name="textGuide"></param>
    /// <param name="isRotation"></param>
    public void GuideButton(string mark, string textGuide, int isRotation,int isForce)
    {
        // Highlights the polled target. With isForce 1 the target is lifted above the shade and
        // only its click advances; with isForce 0 the shade is hidden and the pointer just sits on
        // the target. Returns at once while the dialog tip is showing, since that step is advanced
        // by its own button.
        if (this.uiGuide.continuClickTip.activeSelf)
        {
            return;
        }
        // Mission_1 is looked up by its full path first, and by its bare name only if that fails.
        if (mark == "Mission_1")
        {
            markButton = GameObject.Find("ChapterList/Chapter_1/MissionList/MissionListParent/Mission_1");
            if (markButton==null)
            {
                markButton = GameObject.Find(mark);
            }
        }
        if (markButton != null)
        {
            if (isForce == 1)
            {
                // Saves position and parent so OnClick_CloseItself can return the target.
                this.saveOldGemeObj = new SaveOldGameObj();
                saveOldGemeObj.oldlocalPosition = markButton.transform.localPosition;
                saveOldGemeObj.oldPosition = markButton.transform.position;
                saveOldGemeObj.parentObj = this.markButton.transform.parent.gameObject;
                // The parent's layout group is switched off so that taking the child out does not
                // reflow its siblings; only the first found, vertical or else grid, is touched.
                if (this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>() != null)
                {
                    this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>().enabled = false;
                }
                else if(this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>() != null)
                {
                    this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>().enabled = false;
                }

                // SetParent keeps world position by default; setting the position again pins the
                // target to the saved spot.
                markButton.transform.SetParent(this.uiGuide.provisionalButton.transform);
                this.markButton.transform.position = saveOldGemeObj.oldPosition;

                // The pointer is attached to the target to zero its anchored position there, then
                // moved to the target's new parent further down.
                this.uiGuide.guideImage.transform.SetParent(this.markButton.transform);
                this.uiGuide.guideImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                this.uiGuide.guideImageButton.gameObject.SetActive(true);
                this.uiGuide.guideText.gameObject.SetActive(true);
                this.uiGuide.shade.gameObject.SetActive(true);


                // A guideText of "0" means no text bubble.
                if (textGuide == "0")
                {
                    this.uiGuide.guideText.gameObject.SetActive(false);
                }
                else
                {
                    // isRotation picks the bubble side. With 1 the bubble is unrotated at (120,
                    // 120). With 0 the bubble is turned 180° about Y at (-120, 120) and the text
                    // is turned 180° about Y again, so the two turns cancel and it reads normally.
                    // With -1 both are turned 180° about Z at (-120, -120), which again cancels
                    // for the text. Other values keep whatever the previous step set.
                    if (isRotation == 1)
                    {
                        this.uiGuide.guideText.transform.localEulerAngles = new Vector3(0, 0, 0);
                        this.uiGuide.guideText.GetComponentInChildren<Text>().transform.localEulerAngles = new Vector3(0, 0, 0);
                        this.uiGuide.guideText.transform.localPosition = new Vector3(120, 120, 0);
                    }

                    if (isRotation == 0)
                    {
                        this.uiGuide.guideText.transform.localEulerAngles = new Vector3(0, 180, 0);
                        this.uiGuide.guideText.GetComponentInChildren<Text>().transform.localEulerAngles = new Vector3(0, 180, 0);
                        this.uiGuide.guideText.transform.localPosition = new Vector3(-120, 120, 0);
                    }

                    if (isRotation == -1)
                    {
                        this.uiGuide.guideText.transform.localEulerAngles = new Vector3(0, 0, 180);
                        this.uiGuide.guideText.GetComponentInChildren<Text>().transform.localEulerAngles = new Vector3(0, 0, 180);
                        this.uiGuide.guideText.transform.localPosition = new Vector3(-120, -120, 0);
                    }


                    this.uiGuide.guideText.gameObject.SetActive(true);
                    this.uiGuide.guideText.GetComponentInChildren<Text>().text = textGuide;
                    // Width follows the text: a preferred width of 180 gives a 280 by 100 bubble.
                    this.uiGuide.guideText.GetComponent<RectTransform>().sizeDelta = new Vector2(100 + this.uiGuide.text_Guide.preferredWidth, 100);
                }

                // Only the first match gets a listener, checked in this order: a Button on the
                // target, a child Button, a Toggle, a child Toggle. Toggles use the bool handler.
                if (this.markButton.GetComponent<Button>())
                {
                    this.markButton.GetComponent<Button>().onClick.AddListener(ButtonClose);
                }
                else if (this.markButton.GetComponentInChildren<Button>())
                {
                    this.markButton.GetComponentInChildren<Button>().onClick.AddListener(ButtonClose);
                }
                else if (this.markButton.GetComponent<Toggle>())
                {
                    this.markButton.GetComponent<Toggle>().onValueChanged.AddListener(ToggleClose);
                }
                else if (this.markButton.GetComponentInChildren<Toggle>())
                {
                    this.markButton.GetComponentInChildren<Toggle>().onValueChanged.AddListener(ToggleClose);
                }

                // The target's parent is now provisionalButton, so the pointer ends up there and
                // keeps its world position.
                this.uiGuide.guideImage.transform.SetParent(this.markButton.transform.parent);
                SpecialCaseForPVEorPVPorCT(mark);

            }

            // Non-forced hint: the shade is off so the rest of the UI stays usable, and clicking
            // either the target's own Button or the task bar back button advances.
            if (isForce == 0)
            {
                if (textGuide == "0")
                {
                    this.uiGuide.guideText.gameObject.SetActive(false);
                }
                else
                {
                    
                    this.uiGuide.guideText.gameObject.SetActive(true);
                    this.uiGuide.guideText.GetComponentInChildren<Text>().text = textGuide;
                }

                this.uiGuide.shade.gameObject.SetActive(false);
                this.uiGuide.guideImage.gameObject.SetActive(true);
                this.uiGuide.guideImage.transform.SetParent(this.markButton.transform);
                this.uiGuide.guideImage.transform.localPosition = Vector3.zero;
                this.uiGuide.guideImage.transform.localScale = Vector3.one;
                this.uiGuide.guideImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                this.uiGuide.guideText.GetComponent<RectTransform>().sizeDelta = new Vector2(100 + this.uiGuide.text_Guide.preferredWidth, 100);

                if (this.markButton.GetComponent<Button>())
                {
                    this.markButton.GetComponent<Button>().onClick.AddListener(NotForceClose);
                }
                // clonebtn is reused for the back button here, so NotForceGuide can remove the
                // listener from it.
                if (GameObject.Find("0_TaskBar/TaskBar_Page/TitleBG/TopLeft/Button_Back"))
                {
                    this.clonebtn = GameObject.Find("0_TaskBar/TaskBar_Page/TitleBG/TopLeft/Button_Back");
                    this.clonebtn.GetComponent<Button>().onClick.AddListener(NotForceClose);
                }
            }




        }
      
    }

    /// <summary>
    /// Detaches the pointer and both NotForceClose listeners before advancing, so a later step does
    /// not fire again through them.
    /// </summary>
    public void NotForceGuide()
    {
        this.uiGuide.guideImage.transform.SetParent(this.uiGuide.provisionalButton.transform);
        if (this.markButton.GetComponent<Button>())
        {
            this.markButton.GetComponent<Button>().onClick.RemoveListener(NotForceClose);
        }
        if (this.clonebtn != null && this.clonebtn.GetComponent<Button>())
        {
            this.clonebtn.GetComponent<Button>().onClick.RemoveListener(NotForceClose);
        }
        NextClick();
        
    }

    /// <summary>
    /// For the three mode buttons, copies the matching Image_Button_ object and places it at the
    /// original's world position under the same parent. It then moves the copy onto the shade,
    /// keeping that position, so it is drawn with the shade. OnClick_CloseItself destroys the copy.
    /// </summary>
    public void SpecialCaseForPVEorPVPorCT(string mark)
    {
        if (mark == "Button_PVEGame")
        {
            GameObject cloneimage = GameObject.Find("Image_Button_PVEGame");
            this.clonebtn = Instantiate(cloneimage) as GameObject;
            this.clonebtn.transform.SetParent(cloneimage.transform.parent);
            this.clonebtn.transform.position = cloneimage.transform.position;
            this.clonebtn.transform.localScale = Vector3.one;
            this.clonebtn.transform.SetParent(this.uiGuide.shade.transform);
            this.specialCaseForPVEorPVPorCT = true;
        }
        if (mark == "Button_PVPGame")
        {
            GameObject cloneimage = GameObject.Find("Image_Button_PVPGame");
            this.clonebtn = Instantiate(cloneimage) as GameObject;
            this.clonebtn.transform.SetParent(cloneimage.transform.parent);
            this.clonebtn.transform.position = cloneimage.transform.position;
            this.clonebtn.transform.localScale = Vector3.one;
            this.clonebtn.transform.SetParent(this.uiGuide.shade.transform);
            this.specialCaseForPVEorPVPorCT = true;
        }
        if (mark == "Button_CTGame")
        {
            GameObject cloneimage = GameObject.Find("Image_Button_CTGame");
            this.clonebtn = Instantiate(cloneimage) as GameObject;
            this.clonebtn.transform.SetParent(cloneimage.transform.parent);
            this.clonebtn.transform.position = cloneimage.transform.position;
            this.clonebtn.transform.localScale = Vector3.one;
            this.clonebtn.transform.SetParent(this.uiGuide.shade.transform);
            this.specialCaseForPVEorPVPorCT = true;
        }
    }

    /// <summary>
    /// Ids 1004, 1005 and 1026 use the Story_langya portrait; all other ids use Hero3_M.
    /// </summary>
    public void GuideContinuClickTip(string textTip, int Id)
    {
        if (Id == 1004 || Id == 1005 || Id == 1026)
            this.uiGuide.imagePeople.sprite = UICommonUtils.LoadSprite("Story_langya");

        else
            this.uiGuide.imagePeople.sprite = UICommonUtils.LoadSprite("Hero3_M");

        this.uiGuide.guideText.gameObject.SetActive(false);
        this.uiGuide.continuClickTip.gameObject.SetActive(true);
        this.uiGuide.continuClickTip.transform.Find("Text_Tip").GetComponent<Text>().text = textTip;
    }
    /// <summary>
    /// Click handler for forced steps. It must follow a forced GuideButton, because it reads
    /// saveOldGemeObj. It removes any mode-image copy, returns the pointer and the target to where
    /// they were, hides the overlay, runs per-mark page changes and then calls NextClick.
    /// </summary>
    public void OnClick_CloseItself()
    {
        tempCheck = true;
        if (specialCaseForPVEorPVPorCT)
        {
            Destroy(this.clonebtn);
            this.specialCaseForPVEorPVPorCT = false;
        }


        this.uiGuide.guideImage.transform.SetParent(this.uiGuide.provisionalButton.transform);

        // The parent's layout group is switched back on here and for Mission_1 below; for other
        // marks it is left as GuideButton set it.
        if (mark == "PlayerMission_101001")
        {
            if (this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>() != null)
            {
                this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>().enabled = true;
            }
            else if (this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>() != null)
            {
                this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>().enabled = true;
            }
        }
        
        // The world position overrides the local one just set; SetParent then keeps that world
        // position under the old parent.
        this.markButton.transform.localPosition = this.saveOldGemeObj.oldlocalPosition;
        this.markButton.transform.position = this.saveOldGemeObj.oldPosition;
        this.markButton.transform.SetParent(this.saveOldGemeObj.parentObj.transform);


        this.uiGuide.guideImageButton.gameObject.SetActive(false);

        // Removes ButtonClose only from a Button; toggle listeners are removed in
        // OnClick_CloseItselfs before it calls here.
        if (this.markButton.GetComponent<Button>())
        {
            this.markButton.GetComponent<Button>().onClick.RemoveListener(ButtonClose);
        }
        else if (this.markButton.GetComponentInChildren<Button>())
        {
            this.markButton.GetComponentInChildren<Button>().onClick.RemoveListener(ButtonClose);
        }

        this.uiGuide.guideImageButton.gameObject.SetActive(false);

        this.uiGuide.guideText.gameObject.SetActive(false);
        this.uiGuide.shade.gameObject.SetActive(false);

        // Some closing marks also return to MainUI_Page: Button_Sure always, btn_Close only in
        // chain 1026, and Button_Close only in chain 1005.
        if (mark == "Button_Sure")
        {
            AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
        }
        if (mark == "btn_Close")
        {
            if (nowId == 1026)
            {
                AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
            }
        }
        if (mark == "Button_Close")
        {
            if (nowId == 1005)
            {
                AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
            }
        }

        if (mark == "Mission_1")
        {
            // Puts Mission_1 first among its siblings before the layout group is turned back on.
            markButton.transform.SetSiblingIndex(0);

            if (this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>() != null)
            {
                this.saveOldGemeObj.parentObj.GetComponent<VerticalLayoutGroup>().enabled = true;
            }
            else if(this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>() != null)
            {
                this.saveOldGemeObj.parentObj.GetComponent<GridLayoutGroup>().enabled = true;
            }
        }

        NextClick();
    }
    /// <summary>
    /// Toggle handler that runs on any value change, whatever ra is. It removes ToggleClose from
    /// the target's Toggle, or else from a child Toggle, before the shared close logic.
    /// </summary>
    public void OnClick_CloseItselfs(bool ra)
    {
        if (markButton.GetComponent<Toggle>())
        { 
            markButton.GetComponent<Toggle>().onValueChanged.RemoveListener(ToggleClose);
        }
        else
        {
            markButton.GetComponentInChildren<Toggle>().onValueChanged.RemoveListener(ToggleClose);
        }

        OnClick_CloseItself();
    }
    /// <summary>
    /// Continue button of the dialog tip. In chain 1026 step 1 it first focuses the leader's
    /// primary weapon and opens the NewWeaponUpGrade page.
    /// </summary>
    public void OnClick_keepgoing()
    {
        this.uiGuide.continuClickTip.gameObject.SetActive(false);

        if (nowId == 1026)
        {
            if (nowStep == 1)
            {
                UICommonPageData.Instance.OnfocusWeapon_Id = PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId;
                CommonToolPageManager.Instance.OpenToolPageWithName("NewWeaponUpGrade", true);
            }
        }

        NextClick();
    }
    public void StartNotCompleGuide()
    {
       
    }

    public void ActiveNotCompleGuide()
    {
        guide_1.gameObject.SetActive(true);
        guide_2.gameObject.SetActive(true);
        guide_3.gameObject.SetActive(true);

    }

    public void DeactiveNotCompleGuide()
    {
      
    
    }

    public void InitNotCompleGuide()
    {

    }

    public void FindCloneGuideImage()
    {
        if (guide_x.Count == 0)
        {

        }
        else
        {
            for (int i = 0; i < guide_x.Count; i++)
            {
                if (guide_x[i] == null)
                {
                    return;
                }
            }
        }


    }
    public void DestroyNotCompleGuide()
    {
        GameObject.Destroy(guide_1);
        GameObject.Destroy(guide_2);
        GameObject.Destroy(guide_3);
    }
    /// <summary>
    /// Below level 5, an enabled idle guide is started, and a disabled one is hidden with the timer
    /// reset. The timer is not reset in the enabled case, so LateUpdate keeps calling here every
    /// frame while idle. From level 5 up, the idle timer is switched off until NextClick finishes a
    /// chain.
    /// </summary>
    public void IsGoNoteCompleGuide()
    {
        if (Level() < 5 )
        {
            if (EnableNotCompleGuide)
            {
                StartNotCompleGuide();
            }
            if (!EnableNotCompleGuide)
            {
                DeactiveNotCompleGuide();
                OpenTime = 0;
            }
        }
        else
        {
            DeactiveNotCompleGuide();
            OpenUpdata = false;
            OpenTime = 0;

        }
    }

    /// <summary>
    /// No player info counts as level 0, which is below the idle-guide cutoff of 5.
    /// </summary>
    public int Level()
    {
        if (PlayerGameDataInfoBll.GetPlayerInfo() != null)
            return PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
        return 0;
    }

    public void Update()
    {
    }

    /// <summary>
    /// Only switches off the task bar's particles, and only when the task bar control exists.
    /// </summary>
    public void IsOpenTaskBar()
    {
        tempTaskBar = GameObject.Find("0_TaskBar/TaskBar_Control");
        if (tempTaskBar != null)
            tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleDeActive();
    }

    /// <summary>
    /// Pressing Q starts chain 1017 at any time, ahead of the startup delay.
    /// </summary>
    private void LateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Q))
            HandleGuideStart(1017);
        if (WaitPointTimer < 0.15f)
        {
            WaitPointTimer += Time.deltaTime;
            return;
        }

        // Target polling for the current step. While the target is missing, the shade stays off
        // and the name is searched again each frame.
        if (IsWaitPostionwending)
        {
            if (this.markButton == null)
            {
                this.markButton = GameObject.Find(mark);
                this.uiGuide.shade.SetActive(false);
                // Returning here also skips the idle timer for this frame.
                return;
            }
            this.uiGuide.shade.SetActive(true);
            // The target counts as settled when its position equals the last sample; a panel
            // passing x 0, 300, 310, 310 is handled on the second 310.
            if (this.Oldpt == this.markButton.transform.position)
            {
                IsWaitPostionwending = false;
                //特殊勾选
                CheckMark(mark);

                var tempgId = PlayerPrefs.GetInt(GuideID,1);
                // Reads the step back from PlayerPrefs to get the text, rotation and force values
                // for GuideButton.
                var steps = PlayerPrefs.GetInt(GuideSteps, 1);
                Parameters guide = newGuideList.Find(p => p.GetInt("id") == tempgId && p.GetInt("stepId") == steps);
                GuideButton(mark, guide.GetUtfString("guideText"), guide.GetInt("isRotation"), guide.GetInt("isForce"));

            }
            else
            {
                this.Oldpt = this.markButton.transform.position;
            }
        }

        // Idle timer: seconds with no touches add up, and past 5 s IsGoNoteCompleGuide runs every
        // frame; any touch resets the count.
        if (OpenUpdata)
        {
            if (Input.touchCount == 0)
            {
                OpenTime += Time.deltaTime;
            }
            if (OpenTime > 5)
            {
                IsGoNoteCompleGuide();
            }
        }
        if (Input.touchCount > 0)
        {
            OpenTime = 0;
        }

    }
    /// <summary>
    /// Snapshot of a forced target's original placement, filled in GuideButton and read in
    /// OnClick_CloseItself.
    /// </summary>
    public class SaveOldGameObj
    {
        public Vector3 oldlocalPosition;
        public Vector3 oldPosition;
        public GameObject parentObj;
    }
}
