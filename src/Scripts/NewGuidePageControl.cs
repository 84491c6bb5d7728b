/*
 * Runs the new-player tutorial overlay. HandleGuideStart maps a guide id to a start index into
 * newGuideList, which Awake takes from TechDataConfigBll.GuideConfig, and calls Init. Init skips
 * recorded, reconnect and repeated steps, lays out the hint bubble and starts the SetTime
 * coroutine. SetTime waits until the GameObject named by the step's mark exists and places a
 * pointer image over it. For forced steps and toggles it also puts a clone of the target above a
 * shade and forwards clicks to the original and to ClickNextStep. Update keeps each clone aligned
 * with its original. ClickNextStep advances UICommonPageData.newGuideId and either runs the next
 * entry with the same id or closes the guide.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Game.DataAnalytics;
using UnityEngine.UI;
using FightGuide.Data;

/// <summary>
/// 新手引导界面控制。
/// </summary>
public class NewGuidePageControl : BasicPageControl
{
    /// <summary>
    /// Cleared at the start of every SetTime and set only for guide 1001 when its mark is
    /// Button_ChooseFriend.
    /// </summary>
    public bool Steping { get { return steping; } }
    private bool steping = false;
    public RuntimeAnimatorController Finger;
    public RuntimeAnimatorController Circle;
    public GameObject NewGuidePage;
    private GameObject PVP_Object;
    public GameObject Mode1_1V1;
    private Canvas lastCanvas;
    /// <summary>
    /// tempstr holds the current step's mark name after SetTime's remapping; ClickNextStep reads
    /// it.
    /// </summary>
    private string tempstr, textstr;
    /// <summary>
    /// Set by HandleGuideStart(1004) and consumed once by OnClick_Keepgoing.
    /// </summary>
    bool IStake = false;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one referenced.
    /// </summary>
    public static NewGuidePageControl Instance;
    [Serializable]
    public class UIGuide
    {
        public Text Text_Guide;
        /// <summary>
        /// Only element 0 is used, as the template for pointer copies and as the image that gets
        /// mirrored.
        /// </summary>
        public List<GameObject> Image_GuideList = new List<GameObject>();
        public GameObject guideImage;
        public GameObject continuClickTip;
        public GameObject guideText;
        public GameObject Shade ;
        public Image lineTex;
    }
    public UIGuide uiGuide;
    /// <summary>
    /// The object the current step points at; Init resets it to temptemp and SetTime replaces it
    /// with the found object.
    /// </summary>
    public GameObject markButton;
    public GameObject temptemp;
    /// <summary>
    /// Clones of the target toggle or button, placed on the guide page; ClickNextStep destroys
    /// them.
    /// </summary>
    private GameObject tempToggle;
    private GameObject tempButton;
    /// <summary>
    /// The last guide that passed Init's record checks; Update reads it every frame.
    /// </summary>
    private Parameters m_guide;

    /// <summary>
    /// Ordered steps. Consecutive entries with the same "id" form one guide, and
    /// UICommonPageData.newGuideId indexes into this list.
    /// </summary>
    public List<Parameters> newGuideList = new List<Parameters>();

    void Awake()
    {
        Instance = this;
        newGuideList = TechDataConfigBll.Instance.GuideConfig;
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// Static key "id___stepId", for example "1004___2", shared by all instances. When Init sees
    /// the same key again it only re-shows the page.
    /// </summary>
    static string lastGuideStep = string.Empty;
    public void Init(Parameters guide)
    {
        if (guide.GetInt("id") == 1014 && TechDataConfigBll.Instance.GuideRecord.ContainsKey(1014))
            return; // 疲劳引导，如果已经引导过一次了，就不要继续显示
        if (TechDataConfigBll.Instance.GuideRecord.ContainsKey(guide.GetInt("id")))
            return; //重连之后，显示的是请求重连前的上一条引导，此时不应该为“已引导过”，导致新手引导进入死循环
        m_guide = guide;
        // In scene index 2, Init keeps m_guide but stops before saving the step or touching the
        // UI.
        if (Application.loadedLevel == 2)
            return;
        // Saved before the reconnect check, so a skipped reconnect step is still written to
        // PlayerPrefs.
        PlayerPrefs.SetInt("NowStep",guide.GetInt("id"));
        if (guide.GetInt("isReconnect") == 1 && guide.GetInt("isReconnectPass") == 1)
            return;
        if (lastGuideStep.Equals(guide.GetInt("id") + "___" + guide.GetInt("stepId")))
        {
            SetPageActive();
            return;
        }
        lastGuideStep = guide.GetInt("id") + "___" + guide.GetInt("stepId");
        markButton = temptemp;
        // isShowPeople steps show only the tap-to-continue tip; SetTime is started only in the
        // else branch, so no pointer or clone is made here.
        if (guide.GetInt("isShowPeople") == 1)
        {
            uiGuide.guideText.SetActive(false);
            uiGuide.continuClickTip.SetActive(true);
            uiGuide.continuClickTip.transform.Find("Text_Tip").GetComponent<Text>().text = guide.GetUtfString("guideText");
            NewGuidePageControl2.non_compulsory = false;
        }
        else
        {
            uiGuide.guideText.SetActive(true);
            uiGuide.continuClickTip.SetActive(false);
            // A guideText of "0" means no speech bubble; the pointer image is reset to an
            // unrotated state.
            if (guide.GetUtfString("guideText") == "0")
            {
                uiGuide.guideText.SetActive(false);
                uiGuide.Image_GuideList[0].transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                uiGuide.guideText.SetActive(true);
                if(uiGuide.Text_Guide)
                    uiGuide.Text_Guide.text = guide.GetUtfString("guideText");
                if (uiGuide.guideText)
                {
                    // isRotation mirrors the pointer for Button_Close steps other than stepId 10;
                    // other rotated steps mirror the bubble background and place it at x 200.
                    // Unrotated steps put the bubble at x -200.
                    if (guide.GetInt("isRotation") == 1)
                    {
                        if (guide.GetUtfString("mark") == "Button_Close" && guide.GetInt("stepId") != 10)
                        {
                            uiGuide.Image_GuideList[0].transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            uiGuide.Image_GuideList[0].transform.localEulerAngles = new Vector3(0, 0, 0);
                            uiGuide.guideText.transform.Find("Image_BG").transform.localEulerAngles = new Vector3(0, 180, 0);
                            uiGuide.guideText.transform.localPosition = new Vector3(200, 40, 0);
                        }
                    }
                    else
                    {
                        uiGuide.Image_GuideList[0].transform.localEulerAngles = new Vector3(0, 0, 0);
                        uiGuide.guideText.transform.Find("Image_BG").transform.localRotation = new Quaternion(0, 0, 0, 0);
                        uiGuide.guideText.transform.localPosition = new Vector3(-200, 40, 0);
                    }
                    // The bubble width follows the text: a preferredWidth of 240 gives 340 wide,
                    // and the height is fixed at 100.
                    uiGuide.guideText.GetComponent<RectTransform>().sizeDelta = new Vector2(100 + uiGuide.Text_Guide.preferredWidth, 100);
                }
            }
            // Started by name with the guide as its argument, so the target lookup can span
            // several frames.
            StartCoroutine("SetTime", guide);
        }
    }

    public IEnumerator SetTime(Parameters guide)
    {
        steping = false;
        // Guide 1012 first deactivates prop 4 on the battle-prepare page.
        if (guide.GetInt("id") == 1012)
        {   
            GameObject.Find("18_BattlePrepare/BattlePrepare_Control/PrepareProp_Control").GetComponent<PreparePropPageControl>().SetPropidDeactive(4);
        }
        tempstr = guide.GetUtfString("mark");
        // For guide 1017 a Button_ChooseFriend mark is redirected to Button_Game1V1.
        if (guide.GetInt("id") == 1017 && tempstr == "Button_ChooseFriend")
            tempstr = "Button_Game1V1";
        markButton = GameObject.Find(tempstr.Trim());
        if (guide.GetInt("id") == 1001 && tempstr == "Button_ChooseFriend")
            steping = true;
        // GameObject.Find returns only active objects, so the coroutine keeps waiting one frame at
        // a time until an active object with that name appears.
        while (markButton == null)
        {
            yield return 1;
            markButton = GameObject.Find(tempstr.Trim());
        }
        if(markButton != null)
        {
            // A target with a Button takes this branch; any other target is treated as a Toggle
            // below.
            if (markButton.GetComponent<Button>() != null)
            {
                // The pointer copy inherits the template's anchors under the template's parent,
                // then is moved to PageObj with centred anchors and put at the target's world
                // position.
                GameObject tempGuide = null;
                if (tempGuide == null)
                    tempGuide = Instantiate(uiGuide.Image_GuideList[0].gameObject) as GameObject;
                tempGuide.transform.SetParent(uiGuide.Image_GuideList[0].transform.parent);
                tempGuide.transform.localScale = new Vector3(1, 1, 1);
                tempGuide.transform.GetComponent<RectTransform>().anchorMax = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().anchorMax;
                tempGuide.transform.GetComponent<RectTransform>().anchorMin = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().anchorMin;
                tempGuide.transform.GetComponent<RectTransform>().pivot = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().pivot;

                tempGuide.gameObject.SetActive(true);

                tempGuide.transform.SetParent(PageObj.transform);
                tempGuide.transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                tempGuide.transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                tempGuide.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

                tempGuide.transform.position = markButton.transform.position;
                
                // Its own Canvas with overrideSorting and sortingOrder 2 makes the pointer draw
                // above sibling UI whatever its place in the hierarchy.
                if (tempGuide.GetComponent<Canvas>() == null)
                {
                    tempGuide.AddComponent<Canvas>();
                    tempGuide.GetComponent<Canvas>().gameObject.SetActive(true);
                    tempGuide.GetComponent<Canvas>().overrideSorting = true;
                    tempGuide.GetComponent<Canvas>().sortingOrder = 2;
                }
                // Only forced button steps show the shade and clone the target. Non-forced buttons
                // get the pointer alone, and this method hooks no ClickNextStep for them.
                if (guide.GetInt("isForce") == 1)
                {
                    uiGuide.Shade.SetActive(true);
                    NewGuidePageControl2.non_compulsory = false;
                    // Button_PVEGame's parent gets one sorting Canvas, guarded by lastCanvas so it
                    // is added only once.
                    if (guide.GetUtfString("mark") == "Button_PVEGame" && lastCanvas == null)
                    {
                        lastCanvas = markButton.transform.parent.gameObject.AddComponent<Canvas>();
                        lastCanvas.overrideSorting = true;
                    }
                    // The clone is first parented beside the original so the copied
                    // anchoredPosition, sizeDelta and pivot mean the same thing; it is then moved
                    // to the NewGuideControl page.
                    tempButton = Instantiate(markButton) as GameObject;
                    var recttran = tempButton.GetComponent<RectTransform>();
                    var focusrect = markButton.GetComponent<RectTransform>();
                    tempButton.gameObject.transform.SetParent(markButton.transform.parent);
                    recttran.transform.position = focusrect.transform.position;
                    recttran.anchoredPosition = focusrect.anchoredPosition;
                    recttran.sizeDelta = focusrect.sizeDelta;
                    recttran.transform.localScale = focusrect.transform.localScale;
                    recttran.pivot = focusrect.pivot;
                    tempButton.transform.SetParent(GameObject.Find("NewGuideControl").GetComponent<NewGuidePageControl>().PageObj.gameObject.transform);
                    // The clone gets a fresh onClick that invokes the original's event and then
                    // ClickNextStep, so the game still reacts as if the real button were pressed.
                    var markClick = markButton.GetComponent<Button>().onClick;
                    tempButton.GetComponent<Button>().onClick = new Button.ButtonClickedEvent();
                    tempButton.GetComponent<Button>().onClick.AddListener(() => { markClick.Invoke(); });
                    tempButton.GetComponent<Button>().onClick.AddListener(() => { ClickNextStep(); });
                    markButton.GetComponent<Button>().onClick.RemoveListener(() => { ClickNextStep(); });
                    // Press transitions are drawn on the original's graphic.
                    tempButton.GetComponent<Button>().targetGraphic = markButton.GetComponent<Button>().targetGraphic;
                    // The pointer becomes a child of the clone at anchoredPosition zero, so it
                    // follows the clone and is destroyed with it.
                    tempGuide.transform.SetParent(tempButton.transform);
                    tempGuide.transform.localScale = new Vector3(1, 1, 1);
                    tempGuide.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    tempGuide.GetComponent<Canvas>().enabled = true;
                }
            }
            else
            {
                // The toggle path always shows the shade and clones the target, whatever isForce
                // says.
                GameObject tempGuide = null;
                if (tempGuide == null)
                    tempGuide = Instantiate(uiGuide.Image_GuideList[0].gameObject) as GameObject;
                tempGuide.transform.SetParent(uiGuide.Image_GuideList[0].transform.parent);
                tempGuide.transform.localScale = new Vector3(1, 1, 1);
                tempGuide.transform.GetComponent<RectTransform>().anchorMax = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().anchorMax;
                tempGuide.transform.GetComponent<RectTransform>().anchorMin = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().anchorMin;
                tempGuide.transform.GetComponent<RectTransform>().pivot = uiGuide.Image_GuideList[0].transform.GetComponent<RectTransform>().pivot;

                tempGuide.gameObject.SetActive(true);

                tempGuide.transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                tempGuide.transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                tempGuide.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

                tempGuide.transform.localPosition = new Vector3(0, 0, 0);
                uiGuide.Shade.SetActive(true);
                NewGuidePageControl2.non_compulsory = false;

                tempToggle = Instantiate(markButton) as GameObject;
                var recttran = tempToggle.GetComponent<RectTransform>();
                var focusrect = markButton.GetComponent<RectTransform>();
                tempToggle.gameObject.transform.SetParent(markButton.transform.parent);
                recttran.transform.position = focusrect.transform.position;
                recttran.anchoredPosition = focusrect.anchoredPosition;
                recttran.sizeDelta = focusrect.sizeDelta;
                recttran.transform.localScale = focusrect.transform.localScale;
                recttran.pivot = focusrect.pivot;
                // For guide 1017 on Mode1_1V1, any change on the clone turns on the original
                // toggle and switches the PVP toggle page to its first entry's button.
                if (guide.GetInt("id") == 1017 && tempstr == "Mode1_1V1")
                {
                    PVP_Object = GameObject.Find("11_PVPGame/PVPGame_Control").GetComponent<UITogglePage>().TogglePageList[0].TogglePageButton.gameObject;
                    tempToggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool change)
                    {
                        markButton.GetComponent<Toggle>().isOn = true;
                        GameObject.Find("11_PVPGame/PVPGame_Control").GetComponent<UITogglePage>().OnValueChanged_TogglePage(PVP_Object);
                    });
                }
                else
                {
                    // Other toggles get a fresh onValueChanged that forwards the new value to the
                    // original's listeners.
                    var markChanged = markButton.GetComponent<Toggle>().onValueChanged;
                    tempToggle.GetComponent<Toggle>().onValueChanged = new Toggle.ToggleEvent();
                    tempToggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool change) { markChanged.Invoke(change); });
                }
                // Any value change on the clone advances the guide.
                tempToggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool change) { ClickNextStep(); });
                markButton.GetComponent<Toggle>().onValueChanged.RemoveListener(delegate(bool change) { ClickNextStep(); });
                tempToggle.GetComponent<Toggle>().targetGraphic = markButton.GetComponent<Toggle>().targetGraphic;
                tempToggle.transform.SetParent(GameObject.Find("NewGuideControl").GetComponent<NewGuidePageControl>().PageObj.gameObject.transform);
                tempGuide.transform.SetParent(tempToggle.transform);
                tempGuide.transform.localScale = new Vector3(1, 1, 1);
                tempGuide.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                if (tempGuide.GetComponent<Canvas>() == null)
                {
                    tempGuide.AddComponent<Canvas>();
                    tempGuide.GetComponent<Canvas>().gameObject.SetActive(true);
                    tempGuide.GetComponent<Canvas>().overrideSorting = true;
                    tempGuide.GetComponent<Canvas>().sortingOrder = 2;
                }
                tempGuide.GetComponent<Canvas>().enabled = true;
            }
        }
    }
    /// <summary>
    /// Runs each frame. For the step whose guideText equals that fixed text, it re-finds the mark
    /// and sets the y of its great-grandparent's anchoredPosition3D to 141.
    /// </summary>
    void Update()
    {
        if (m_guide != null)
        {
            if (m_guide.GetUtfString("guideText") == "点击购买集火"&&markButton!=null)
            {
                markButton = GameObject.Find(m_guide.GetUtfString("mark").Trim());
                var get = markButton.transform.parent.parent;
                var get1 = get.parent.GetComponent<RectTransform>().anchoredPosition3D;
                get.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(get1.x, 141, get1.z);
               
            }
        }

        // Copies the original's rect onto the clone every frame so the clone follows layout or
        // scroll movement of the real control.
        if (tempToggle != null && markButton != null)
        {
            var recttran = tempToggle.GetComponent<RectTransform>();
            var focusrect = markButton.GetComponent<RectTransform>();
            recttran.anchoredPosition = focusrect.anchoredPosition;
            recttran.transform.position = focusrect.transform.position;
            recttran.sizeDelta = focusrect.sizeDelta;
            recttran.transform.localScale = focusrect.transform.localScale;
            recttran.pivot = focusrect.pivot;
        }
        if (tempButton != null && markButton != null)
        {
            var recttran = tempButton.GetComponent<RectTransform>();
            var focusrect = markButton.GetComponent<RectTransform>();
            recttran.anchoredPosition = focusrect.anchoredPosition;
            recttran.transform.position = focusrect.transform.position;
            recttran.sizeDelta = focusrect.sizeDelta;
            recttran.transform.localScale = focusrect.transform.localScale;
            recttran.pivot = focusrect.pivot;
        }
    }
    /// <summary>
    /// Called by name through Invoke from ClickNextStep.
    /// </summary>
    public void StartNon_compulsory()
    {
        NewGuidePageControl2.non_compulsory = true;
    }
    public void ClickNextStep()
    {
        // A recorded startGuideNow of 1 means the guide has ended; clicks are ignored until
        // HandleGuideStart records 0.
        if (Convert.ToInt32(DataMonitorManager.Instance.Get("startGuideNow")) == 1)
            return;
        uiGuide.Shade.SetActive(false);
        // After Button_ChooseFriend the non-compulsory flag is set only after 3 seconds; other
        // steps set it at once.
        if (tempstr == "Button_ChooseFriend")
        {
            Invoke("StartNon_compulsory", 3f);
        }
        else
            NewGuidePageControl2.non_compulsory = true;
        UICommonPageData.Instance.newGuideId++;
        if (tempToggle != null)
            Destroy(tempToggle);
        if (tempButton != null)
            Destroy(tempButton);

        // Ends the guide when the index passes the list end or the next entry has another id. For
        // example, moving from 20 to 21 with a different id at entry 21 closes the page and
        // records 1.
        if (UICommonPageData.Instance.newGuideId >= newGuideList.Count || newGuideList[UICommonPageData.Instance.newGuideId].GetInt("id") != newGuideList[UICommonPageData.Instance.newGuideId - 1].GetInt("id"))
        {
            SetPageDeactive();
            DataMonitorManager.Instance.Record("startGuideNow", 1);
        }
        else
            Init(newGuideList[UICommonPageData.Instance.newGuideId]);
    }
    public void CheckGuideCondition()
    {
        foreach (TriggerModel trigger in TechDataConfigBll.Instance.TriggerModelConfig.Values)
        {
            trigger.Update();
            if (trigger.IsToggle)// 某个trigger被激发就直接break，注意：目前随意配置的trigger可能会出问题！策划人员请注意留意一个td下的各个trigger之间的关联性
                break;
        }
    }
    /// <summary>
    /// Stores the id in FightGuideData.nowId and shows the page even for 1019, which returns right
    /// after.
    /// </summary>
    public void HandleGuideStart(int id)
    {
        FightGuideData.nowId = id;
        SetPageActive();
        if (id == 1019)
            return; // 自引自断
        if (id == 1003 || id == 1004 || id == 1016 || id == 1017 || id == 1005 || id == 1014)
            AllPageManager.Instance.ChangePageWhitReturnButton();
        if (id ==  1004)
            IStake = true;
        // Sets the start index for each known id, for example 1008 gives 34. Guide 1002 and
        // unlisted ids keep the current newGuideId.
        switch (id)
        {
        case 1001:
            UICommonPageData.Instance.newGuideId = 0;
            break;
        case 1002:
            break;
        case 1004:
            UICommonPageData.Instance.newGuideId = 8;
            break;
        case 1005:
            UICommonPageData.Instance.newGuideId = 21;
            break;
        case 1006:
            UICommonPageData.Instance.newGuideId = 29;
            break;
        case 1008:
            UICommonPageData.Instance.newGuideId = 34;
            break;
        case 1010:
            UICommonPageData.Instance.newGuideId = 38;
            break;
        case 1012:
            UICommonPageData.Instance.newGuideId = 42;
            break;
        case 1014:
            UICommonPageData.Instance.newGuideId = 46;
            break;
        case 1017:
            UICommonPageData.Instance.newGuideId = 65;
            break;
        default:
            break;
        }
        // Init receives the first entry with this id; recording 0 first lets ClickNextStep act
        // again.
        Parameters guide = newGuideList.Find(p => p.GetInt("id") == id);
        DataMonitorManager.Instance.Record("startGuideNow", 0);
        Init(guide);
    }
    public void OnClick_Keepgoing()
    {
        // Guide.Start ids 1005, 1014 and 1017 always switch pages; 1004 switches only once after
        // HandleGuideStart(1004) set IStake.
        int index = (int)DataMonitorManager.Instance.Get("Guide.Start");
        if (index == 1005 || index == 1014 || index == 1017)
            AllPageManager.Instance.ChangePageWhitReturnButton();
        if (index == 1004 && IStake)
        {
            AllPageManager.Instance.ChangePageWhitReturnButton();
            IStake = false;
        }
    }
}
