/*
 * Plays an entry scene: an icon slides in from the left, then a picture slides upward while a
 * dialogue line is typed out with the player's name coloured green. ShowRollImage splits
 * StoryContext on commas into icon sprite, picture sprite, typing duration, picture slide
 * duration, line format, speaker and title, then starts showIcon on a 0.05 s repeat. When the
 * icon's x reaches 10, showIcon sets up the cursor and starts showImage and showContext together.
 * A finished line shows the button and schedules Onclick five seconds later; Onclick hides the
 * page unless the story manager is in Start state, then calls backItem(back).
 */
using UnityEngine;
using MelvaLio.Bll;
using UnityEngine.UI;

public class ImageControl : BasicPageControl
{
    public Image Icon;

    public Image image;

    public Text Context;

    public Button button;
    
    public Text TitleText;

    public Text Name;

    float m_IconTime;

    float m_ImageTime;

    float m_ContextTime;

    RectTransform iconRect;

    RectTransform ImageRect;

    /// <summary>
    /// Width of the icon's parent rect, which is the distance the icon moves over m_IconTime.
    /// </summary>
    float IconLeftOff;

    /// <summary>
    /// Target y of the picture, and also the distance it covers over m_ImageTime.
    /// </summary>
    float ImageUpoff = 930f;

    int charIndex;

    string context;

    string[] mes;
    
    int mesIndex;
    
    StoryManager.CallBack back;
    StoryManager.TriggerBackItem backItem;


    float FlashSpeed;
    
    private RectTransform IndexFoucs;

    private Transform foucs;
    
    private int foucsSize;

    private int width;

    int fristNameIndex=-1;
    int lastNameIndex=-1;
    
    
    public void ShowRollImage(StoryManager.TriggerModel model,StoryManager.CallBack b=null,StoryManager.TriggerBackItem bb=null, float IconEnterTime = 1.0f)
    {
        SetPageActive();
        if (IndexFoucs!=null)
        {
            IndexFoucs.anchoredPosition3D=Vector3.zero;    
        }
        
        string fontext = model.StoryContext;
        mes=fontext.Split(',');
        Context.text=string.Empty;
        m_IconTime = IconEnterTime;
        string nickName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        back = b;
        backItem = bb;
        if (mes[0].Equals("XXX"))
        {
            Icon.sprite=UICommonUtils.LoadSprite("Story_Hero"+PlayerGameDataInfoBll.GetPlayerInfo().SkinId+"_M");
        }
        else
        {
            Icon.sprite=UICommonUtils.LoadSprite(mes[0]);
        }
        
        image.sprite=UICommonUtils.LoadSprite(mes[1]);
        m_ContextTime = float.Parse(mes[2]);
        m_ImageTime = float.Parse(mes[3]);
        // Example: line "Hello {0}!" and nickname Ann give "Hello $Ann!", so fristNameIndex is 6,
        // the text becomes "Hello Ann!" and lastNameIndex is 9.
        context=string.Format(mes[4],"$"+nickName);
        fristNameIndex=context.LastIndexOf("$");
        context=context.Replace("$",string.Empty);
        lastNameIndex=fristNameIndex+nickName.Length;
        if (mes[5].Equals("玩家"))
        {
            Name.text=nickName;
        }
        else
        {
            Name.text = mes[5];
        }
        
        TitleText.text=mes[6];
        iconRect = Icon.GetComponent<RectTransform>();
        ImageRect=image.GetComponent<RectTransform>();
        
        IconLeftOff= iconRect.transform.parent.GetComponent<RectTransform>().rect.width;
        charIndex = 0;

        InvokeRepeating("showIcon",0.0f,0.05f);
    }
    
    
    public void showIcon()
    {
        if (iconRect.anchoredPosition3D.x>=10)
        {
            CancelInvoke("showIcon");
            InvokeRepeating("showImage",0.0f,0.05f);
            charIndex = 0;
            
            if (foucs==null)
            {
                foucs=Instantiate(StoryManager.Instance.FoucsImage) as Transform;    
            }
            foucs.SetParent(Context.transform);
            foucs.localScale=Vector3.one;
            // Cursor starts at the text's local origin before typing begins.
            foucs.localPosition=Vector3.zero;
            IndexFoucs=foucs.GetComponent<RectTransform>();
            foucsSize=Context.GetComponent<Text>().fontSize;
            IndexFoucs.sizeDelta=new Vector2(foucsSize/2,foucsSize);
            width=(int)Context.GetComponent<RectTransform>().sizeDelta.x;
            InvokeRepeating("showContext",0.0f,m_ContextTime/context.Length);
        }
        else
        {
            // Each step is IconLeftOff divided by the tick count; a 600-wide parent and
            // IconEnterTime 1 give 20 ticks of 30 units.
            iconRect.anchoredPosition3D = new Vector3(iconRect.anchoredPosition3D.x + IconLeftOff / (m_IconTime / 0.05f), iconRect.anchoredPosition3D.y, iconRect.anchoredPosition3D.z);    
        }
        
    }

    public void showImage()
    {
        if (ImageRect.anchoredPosition3D.y >= ImageUpoff)
        {
            CancelInvoke("showImage");
        }
        else
        {
            // Example: m_ImageTime 2 gives 40 ticks of 23.25 units; the last step can pass 930
            // before the check stops it.
            ImageRect.anchoredPosition3D = new Vector3(ImageRect.anchoredPosition3D.x, ImageRect.anchoredPosition3D.y + ImageUpoff / (m_ImageTime / 0.05f), ImageRect.anchoredPosition3D.z);
        }
        
    }
    
    public void showContext()
    {
        if (charIndex >= this.context.Length)
        {
            Invoke("Onclick", 5.0f);
            CancelInvoke("showContext");
            button.gameObject.SetActive(true);
        }
        else
        {
            charIndex++;
            Context.text = context.Substring(0, charIndex);
            // Tags wrap the visible prefix inside the name span. At lastNameIndex, the tagged
            // prefix is spliced into context and charIndex jumps past it, so the tags are never
            // cut by Substring.
            if (fristNameIndex!=-1&&charIndex>=fristNameIndex&&charIndex<=lastNameIndex)
            {
                Context.text = Context.text.Insert(fristNameIndex,"<color=#00ff00>");
                Context.text +="</color>";
                if (charIndex == lastNameIndex)
                {
                    context = context.Remove(0, charIndex);
                    context = context.Insert(0, Context.text);
                    charIndex = Context.text.Length;
                }
            }

            // The cursor is set up in showIcon; this guard skips the update while IndexFoucs is
            // still null.
            if (IndexFoucs!=null)
            {
                IndexFoucs.anchoredPosition3D=new Vector3(Context.preferredWidth%width, foucsSize-Context.preferredHeight, 0);
            }
            
        }
    }

    public void Onclick()
    {
        if (charIndex < this.context.Length)
        {
            // Reschedules typing at a tenth of the normal interval unless already at that speed,
            // and keeps the button shown.
            if (FlashSpeed!=m_ContextTime/context.Length*0.1f)
            {
                CancelInvoke("showContext");
                FlashSpeed = m_ContextTime / context.Length * 0.1f; 
                InvokeRepeating("showContext", 0.0f, FlashSpeed);
            }
            
            button.gameObject.SetActive(true);
        }
        else
        {
            // Cancels the scheduled automatic Onclick so the callback runs once, then resets
            // charIndex for the next show.
            CancelInvoke("Onclick");
            if (StoryManager.Instance.state!=StoryManager.TriggerState.Start)
            {
                SetPageDeactive();
            }

            charIndex = 0;
            CancelInvoke("showContext");
            if (backItem!=null)
            {
                backItem(back);    
            }
        }
        
        

    }

}
