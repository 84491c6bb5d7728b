/*
 * Shows one dialogue line in a left or right speaker panel: the portrait fades and slides in while
 * the text types out, with the player's name span coloured green. TriggerShowStory stores the
 * callbacks, then InitData parses StoryContext, resets the portraits and calls ShowText. ShowText
 * picks the panel from the side field, starts the portrait entry repeat and the ShowStoryText
 * repeat. When the text is complete, OnClickContinueButton is scheduled five seconds later. A
 * click while typing speeds the ticks up instead; once typing is done, a click hides the page and
 * calls backItem(callBack).
 */
using UnityEngine;
using MelvaLio.Bll;
using UnityEngine.UI;

public class Story : BasicPageControl
{

    public Image ImageBg;

    public Image Icon_L;
    public Text Name_L;
    public Text Context_L;


    public Image Icon_R;
    public Text Name_R;
    public Text Context_R;
    
    
    public Image BgImage;

    public GameObject Left;

    public GameObject Right;


    float m_ContextTime;
    
    /// <summary>
    /// Portrait entry length: 0.3 s at 0.05 s per tick is 6 ticks.
    /// </summary>
    private float EnterIconTime = 0.3f;
    
    StoryManager.CallBack callBack;
    StoryManager.TriggerBackItem backItem;

    RectTransform Icon_LRect;

    /// <summary>
    /// Absolute start x of the left portrait, measured on the first show and used to put both
    /// portraits back on later shows.
    /// </summary>
    float offRect;

    RectTransform Icon_RRect;

    float FlashSpeed;
    
    string nickName;
    
    private MessItem messItem;
    
    int charIndex;

    /// <summary>
    /// Portrait alpha accumulator, rising by 1/6 per entry tick with the 0.3 s entry time.
    /// </summary>
    float a = 0;
    
    int fristNameIndex = -1;
    int lastNameIndex = -1;
    private RectTransform IndexFoucs;
    
    private Transform foucs;

    private int foucsSize;

    /// <summary>
    /// Portrait widths: the distance each portrait slides and its final x (LeftW on the left,
    /// -RightW on the right).
    /// </summary>
    private float LeftW;

    private float RightW;
    
    int foucsIndex;

    private int width;
    public override void SetPageActive()
    {
        base.SetPageActive();
        
    }
    public void TriggerShowStory(StoryManager.TriggerModel model, StoryManager.CallBack Funtion,StoryManager.TriggerBackItem b)
    {
        SetPageActive();
        callBack = Funtion;
        backItem = b;
        InitData(model);
    }


    void InitData(StoryManager.TriggerModel model)
    {

        nickName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        string context = model.StoryContext;
        string[] Casequence = context.Split(',');
        // Field order: 0 type, 1 icon, 2 side, 3 typing duration, 4 line format whose {0} gets '$'
        // plus the nickname, 5 speaker, and an optional 6 background sprite.
        m_ContextTime = float.Parse(Casequence[3]);
        messItem = new MessItem(Casequence[0], Casequence[1], int.Parse(Casequence[2]),
        string.Format(Casequence[4],"$"+nickName), Casequence[5]);
        if (Casequence.Length > 6)
        {
            BgImage.gameObject.SetActive(true);
            BgImage.sprite = UICommonUtils.LoadSprite(Casequence[6]);
        }
        else
        {
            BgImage.gameObject.SetActive(false);
        }
        // Example: "Hi $Ann!" with nickname Ann gives fristNameIndex 3, context "Hi Ann!" and
        // lastNameIndex 6.
        fristNameIndex=messItem.Context.LastIndexOf("$");
        messItem.Context=messItem.Context.Replace("$",string.Empty);
        lastNameIndex=fristNameIndex+nickName.Length;
        Context_L.text=string.Empty;
        Context_R.text=string.Empty;
        Icon_LRect = Icon_L.GetComponent<RectTransform>();
        Icon_RRect = Icon_R.GetComponent<RectTransform>();
       LeftW=Icon_LRect.sizeDelta.x;
        RightW=Icon_RRect.sizeDelta.x;
        // The first show only records offRect; later shows move the left portrait back to -offRect
        // and the right one to 0, both fully transparent, ready for the entry slide.
        if (offRect != 0)
        {
            Icon_LRect.anchoredPosition3D = new Vector3(-offRect, Icon_LRect.anchoredPosition3D.y, Icon_LRect.anchoredPosition3D.z);
            Icon_RRect.anchoredPosition3D = new Vector3(0, Icon_RRect.anchoredPosition3D.y, Icon_RRect.anchoredPosition3D.z);
            Icon_L.color = new Color(Icon_L.color.r, Icon_L.color.g, Icon_L.color.b, 0);
            Icon_R.color = new Color(Icon_R.color.r, Icon_R.color.g, Icon_R.color.b, 0);
        }
        else
        {
            offRect = Mathf.Abs(Icon_LRect.anchoredPosition3D.x);
        }
        
        ShowText();
    }

    public void OnClickContinueButton()
    {
        // A click while typing reschedules ShowStoryText at a tenth of the normal interval unless
        // that speed is already set, and leaves the page open.
        if (charIndex<messItem.Context.Length)
        {
            if (FlashSpeed != m_ContextTime / messItem.Context.Length * 0.1f)
            {
                CancelInvoke("ShowStoryText");
                FlashSpeed = m_ContextTime / messItem.Context.Length * 0.1f;
                InvokeRepeating("ShowStoryText", 0f, FlashSpeed);
            }
            
            return;
        }
        // Once typing is done, the page is hidden regardless of manager state, the automatic call
        // is cancelled, and the cursor returns to the origin.
        SetPageDeactive();
        
        CancelInvoke("OnClickContinueButton");
        IndexFoucs.anchoredPosition3D=Vector3.zero;
        if (backItem!=null)
        {
            CancelInvoke("ShowStoryText");
            FlashSpeed = 0;
            charIndex = 0;
            backItem(callBack);
        }
    }

    private void ShowText()
    {
        if (foucs==null)
        {
            foucs=Instantiate(StoryManager.Instance.FoucsImage) as Transform;    
        }
        // Side 0 uses the left panel and side 1 the right; for any other value neither panel is
        // touched, but typing is still scheduled.
        if (messItem.Dis == 0)
        {
            Left.SetActive(true);
            Right.SetActive(false);
            foucs.SetParent(Context_L.transform);
            foucs.localScale=Vector3.one;
            // The fixed speaker marker is replaced by the player's nickname; any other name is
            // shown as given.
            if (messItem.Name.Equals("主角"))
            {
                Name_L.text = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
            }
            else
            {
                Name_L.text = messItem.Name;    
            }
            // Type 0 selects the hero portrait from the player's SkinId; int.Parse throws if Type
            // is not an integer.
            if (int.Parse(messItem.Type) == 0)
            {
                Icon_L.sprite = UICommonUtils.LoadSprite("Story_Hero" + PlayerGameDataInfoBll.GetPlayerInfo().SkinId + "_M");
            }
            else
            {

                Icon_L.sprite = UICommonUtils.LoadSprite(messItem.Icon);
            }
           
            InvokeRepeating("ShowEnterLeft", 0, 0.05f);

        }
        else if (messItem.Dis == 1)
        {
            Left.SetActive(false);
            Right.SetActive(true);
            
            foucs.SetParent(Context_R.transform);
            foucs.localScale=Vector3.one;
            if (messItem.Name.Equals("主角"))
            {
                Name_R.text = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
            }
            else
            {
                Name_R.text = messItem.Name;    
            }
            if (int.Parse(messItem.Type) == 0)
            {
                Icon_R.sprite = UICommonUtils.LoadSprite("Story_Hero" + PlayerGameDataInfoBll.GetPlayerInfo().SkinId + "_M");
            }
            
            else
                Icon_R.sprite = UICommonUtils.LoadSprite(messItem.Icon);

            InvokeRepeating("ShowEnterRight", 0, 0.05f);
        }

        // Cursor size and wrap width come from Context_L for both sides.
        IndexFoucs=foucs.GetComponent<RectTransform>();
        foucsSize=Context_L.GetComponent<Text>().fontSize;
        IndexFoucs.sizeDelta=new Vector2(Context_L.GetComponent<Text>().fontSize/2,Context_L.GetComponent<Text>().fontSize);
        width=(int)Context_L.GetComponent<RectTransform>().rect.width;
        // Example: a 40-character line with duration 4 ticks every 0.1 s after a 0.3 s delay.
        InvokeRepeating("ShowStoryText", 0.3f, m_ContextTime / messItem.Context.Length);
    }

    private void ShowStoryText()
    {

        // Text is set before the increment, so ticks show 0 through Length characters, and the
        // tick after that ends typing.
        if (charIndex<=messItem.Context.Length)
        {
            if (messItem.Dis == 0)
            {
                Context_L.text = messItem.Context.Substring(0, charIndex);
                if (fristNameIndex!=-1&&charIndex>=fristNameIndex&&charIndex<=lastNameIndex)
                {
                    Context_L.text = Context_L.text.Insert(fristNameIndex,"<color=#00ff00>");
                    Context_L.text +="</color>";
                    // At the span's end, the tagged prefix replaces the raw one and charIndex
                    // jumps past the markup, so later substrings keep the tags whole and the span
                    // branch is not entered again.
                    if (charIndex == lastNameIndex)
                    {
                        messItem.Context = messItem.Context.Remove(0, charIndex);
                        messItem.Context = messItem.Context.Insert(0, Context_L.text);
                        charIndex = Context_L.text.Length;  
                    }
                }
                IndexFoucs.anchoredPosition3D=new Vector3(Context_L.preferredWidth%width, foucsSize-Context_L.preferredHeight, 0);
            }
            else if (messItem.Dis == 1)
            {
                Context_R.text = messItem.Context.Substring(0, charIndex);
                if (fristNameIndex!=-1&&charIndex>=fristNameIndex&&charIndex<=lastNameIndex)
                {
                    Context_R.text = Context_R.text.Insert(fristNameIndex,"<color=#00ff00>");
                    Context_R.text +="</color>";
                    if (charIndex == lastNameIndex)
                    {
                        messItem.Context = messItem.Context.Remove(0, charIndex);
                        messItem.Context = messItem.Context.Insert(0, Context_R.text);
                        charIndex = Context_R.text.Length; 
                    }
                }
                IndexFoucs.anchoredPosition3D=new Vector3(Context_R.preferredWidth%width, foucsSize-Context_R.preferredHeight, 0);
            }

            charIndex++;
        }
        else
        {
            CancelInvoke("ShowStoryText");
            // Auto-advance: without a click, the line closes five seconds after it finishes.
            Invoke("OnClickContinueButton", 5.0f);
        }
    }

    private void ShowEnterLeft()
    {     
        // Example: LeftW 300 and a start at -300 give steps of 50, so x goes -250, -200 and so on.
        a += 1 / (EnterIconTime / 0.05f);
        Icon_L.color = new Color(Icon_L.color.r, Icon_L.color.g, Icon_L.color.b, a);
        Icon_LRect.anchoredPosition3D = new Vector3(Icon_LRect.anchoredPosition3D.x + LeftW / (EnterIconTime / 0.05f), Icon_LRect.anchoredPosition3D.y, Icon_LRect.anchoredPosition3D.z);
        // The check tests the next position, so at x 250 the portrait snaps to 300 with full alpha
        // instead of overshooting.
        if (Icon_LRect.anchoredPosition3D.x + LeftW / (EnterIconTime / 0.05f) >= LeftW)
        {
            Icon_LRect.anchoredPosition3D = new Vector3(LeftW, Icon_LRect.anchoredPosition3D.y, Icon_LRect.anchoredPosition3D.z);
            Icon_L.color = new Color(Icon_L.color.r, Icon_L.color.g, Icon_L.color.b, 1);
            CancelInvoke("ShowEnterLeft");
            return;
        }    
    }

    private void ShowEnterRight()
    {
        a += 1 / (EnterIconTime / 0.05f);
        Icon_R.color = new Color(Icon_R.color.r, Icon_R.color.g, Icon_R.color.b, a);
        Icon_RRect.anchoredPosition3D = new Vector3(Icon_RRect.anchoredPosition3D.x - RightW / (EnterIconTime / 0.05f), Icon_RRect.anchoredPosition3D.y, Icon_RRect.anchoredPosition3D.z);
        // Mirror of the left entry, sliding leftward until the next step would reach -RightW, then
        // snapping there.
        if (Icon_RRect.anchoredPosition3D.x - RightW / (EnterIconTime / 0.05f) <= -RightW)
        {
            Icon_RRect.anchoredPosition3D = new Vector3(-RightW, Icon_RRect.anchoredPosition3D.y, Icon_RRect.anchoredPosition3D.z);
            Icon_R.color = new Color(Icon_R.color.r, Icon_R.color.g, Icon_R.color.b, 1);
            CancelInvoke("ShowEnterRight");
            return;
        }    
    }
    
    /// <summary>
    /// Parsed dialogue line; Context is rewritten during typing to hold the colour markup around
    /// the name span.
    /// </summary>
    class MessItem
    {
        public string Type;

        public string Icon;

        public int Dis;

        public string Context;

        public string Name;

        public MessItem(string type, string icon, int dis, string context,string name)
        {
            this.Type = type;
            this.Name = name;
            this.Icon = icon;
            this.Dis = dis;
            this.Context = context;
        }
    }

}
