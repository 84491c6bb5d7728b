/*
 * Shows a portrait, a speaker name and a dialogue line typed out one character at a time, with one
 * span coloured green. ShowImageAndContext splits StoryContext on commas into portrait sprite,
 * line text, typing duration, speaker and a chaterText format, then schedules showContext. When
 * the line is complete, showContext shows the button and schedules Onclick five seconds later.
 * Onclick speeds typing up while it runs; otherwise it hides the page unless the story manager is
 * in Start state and calls backItem(back).
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAndContext : BasicPageControl
{
    public Text chaterText;
    
    public Image saoImage;

    public Text Name;

    public Image image;
    
    public Text context;

    public Button button;
    
    string[] mes;

    StoryManager.CallBack back;
    StoryManager.TriggerBackItem backItem;
    
    string m_context;

    float m_ContextTime;

    int charIndex;

    float FlashSpeed;
    
    string nickName;
    
    private RectTransform IndexFoucs;

    private Transform foucs;
    
    private int foucsSize;

    private int width;

    /// <summary>
    /// Bounds of the green span in the text after '$' is stripped; -1 means the text had no '$'.
    /// </summary>
    int fristNameIndex=-1;
    int lastNameIndex=-1;
    
    
    public void ShowImageAndContext(StoryManager.TriggerModel model,StoryManager.CallBack b=null,StoryManager.TriggerBackItem bb=null)
    {
        SetPageActive();
        string storyContext = model.StoryContext;
        mes=storyContext.Split(',');
        this.context.text=string.Empty;

        back = b;
        backItem = bb;
        // "XXX" selects the hero portrait built from the player's SkinId instead of a named
        // sprite.
        if (mes[0].Equals("XXX"))
        {
            image.sprite=UICommonUtils.LoadSprite("Story_Hero"+MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().SkinId+"_M");
        }
        else
        {
            image.sprite=UICommonUtils.LoadSprite(mes[0]);
        }
        m_context=mes[1];
        m_ContextTime = float.Parse(mes[2]);
        nickName = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        if (mes[3].Equals("玩家"))
        {
            Name.text=nickName;
        }
        else
        {
            Name.text = mes[3];
        }
        if (foucs==null)
        {
            foucs=Instantiate(StoryManager.Instance.FoucsImage) as Transform;
        }
        // The format's {0} gets '$' plus the nickname, and that '$' stays in chaterText.
        chaterText.text=string.Format(mes[4],"$"+nickName);
        // Example: "Hi $Ann!" with nickname Ann gives fristNameIndex 3, text "Hi Ann!" and
        // lastNameIndex 6.
        fristNameIndex=m_context.LastIndexOf("$");
        m_context=m_context.Replace("$",string.Empty);
        lastNameIndex=fristNameIndex+nickName.Length;
        charIndex = 0;
        foucs.SetParent(context.transform);
        foucs.localScale=Vector3.one;
        IndexFoucs=foucs.GetComponent<RectTransform>();
        foucsSize=context.GetComponent<Text>().fontSize;
        IndexFoucs.sizeDelta=new Vector2(foucsSize/2,foucsSize);
        IndexFoucs.anchoredPosition3D=Vector3.zero;
        width=(int)context.GetComponent<RectTransform>().sizeDelta.x;
        InvokeRepeating("showContext",0.3f,m_ContextTime/m_context.Length);
    }

    void Update()
    {
        if (saoImage)
        {
            // Spins saoImage one full turn per second.
            saoImage.transform.localEulerAngles=new Vector3(0,0,saoImage.transform.localEulerAngles.z+Time.deltaTime*360);
        }
    }
    
    public void showContext()
    {
        if (charIndex >= this.m_context.Length)
        {
            Invoke("Onclick", 5.0f);
            CancelInvoke("showContext");
            button.gameObject.SetActive(true);
        }
        else
        {
            charIndex++;
            context.text = m_context.Substring(0, charIndex);
            // Inside the span, the visible prefix gets colour tags. At the span's end, the tagged
            // prefix replaces the raw one in m_context and charIndex jumps past it, so later
            // substrings keep the tags whole.
            if (fristNameIndex!=-1&&charIndex>=fristNameIndex&&charIndex<=lastNameIndex)
            {
                context.text = context.text.Insert(fristNameIndex,"<color=#00ff00>");
                context.text +="</color>";
                if (charIndex == lastNameIndex)
                {
                    m_context = m_context.Remove(0, charIndex);
                    m_context = m_context.Insert(0, context.text);
                    charIndex = context.text.Length;
                }
            }
            IndexFoucs.anchoredPosition3D=new Vector3(context.preferredWidth%width, foucsSize-context.preferredHeight, 0);
        }
    }

    public void Onclick()
    {
        
        if (charIndex < this.m_context.Length)
        {
            // A click while typing reschedules showContext at a tenth of the normal interval,
            // unless that speed is already in use.
            if (FlashSpeed!=m_ContextTime/m_context.Length*0.1f)
            {
                CancelInvoke("showContext");
                FlashSpeed = m_ContextTime / m_context.Length * 0.1f; 
                InvokeRepeating("showContext", 0.0f, FlashSpeed);
            }
            
            return;
        }
        
        // Cancels the scheduled automatic Onclick so the callback runs once, then resets the
        // counters for the next show.
        CancelInvoke("Onclick");
        if (StoryManager.Instance.state!=StoryManager.TriggerState.Start)
        {
            SetPageDeactive();
        }
        CancelInvoke("showContext");
        FlashSpeed = 0;
        charIndex = 0;
        if (backItem!=null)
        {
            backItem(back);   
        }
    }

}
