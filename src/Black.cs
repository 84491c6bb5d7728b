/*
 * Types a story line into a title text one character at a time, with a cursor image kept at the
 * end of the text. ShowBlack resets the text and cursor, mutes the task bar particles if that
 * object exists, and schedules ChangeText so the whole line takes about time seconds. After the
 * last character, ChangeText schedules NextStory one second later; NextStory hides the page unless
 * the story manager is in its Start state, then hands back to backItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class Black : BasicPageControl
{
    public Image image;
	public Text title;
	
	
	private float time;
	
	/// <summary>
	/// Fade-in alpha counts up from 0 and fade-out alpha down from 1, each stepping 0.1/time per
	/// call; each is reset when its fade ends, so the next run starts over.
	/// </summary>
	private float temp;
	private float temp2 = 1;
	
	private StoryManager.CallBack back;
    private StoryManager.TriggerBackItem backItem;
	
	
	private string m_str = string.Empty;
	
	private int charIndex = 0;
	
	private RectTransform IndexFoucs;
	
	private Transform foucs;

    private int foucsSize;
    
	private GameObject tempTaskBar;
	
	private int width;
	
	public void ShowBlack(StoryManager.TriggerModel model,float time,StoryManager.CallBack b,StoryManager.TriggerBackItem bb)
	{
		SetPageActive();
		if (IndexFoucs != null)
        {
            IndexFoucs.anchoredPosition3D=Vector3.zero;
        }
		
		back=b;
        backItem=bb;
		this.time=time;
		m_str=model.StoryContext;
		title.text=string.Empty;
		
		charIndex=0;
		
		if (foucs==null)
		{
			foucs=Instantiate(StoryManager.Instance.FoucsImage) as Transform;
		}
		foucs.SetParent(title.transform);
		foucs.localScale=Vector3.one;
		IndexFoucs=foucs.GetComponent<RectTransform>();
		foucsSize=title.GetComponent<Text>().fontSize;
		IndexFoucs.sizeDelta=new Vector2(foucsSize/2,foucsSize);
		
		IndexFoucs.anchoredPosition3D=Vector3.zero;
		
		width=(int)title.GetComponent<RectTransform>().sizeDelta.x;
		
		tempTaskBar=GameObject.Find("0_TaskBar/TaskBar_Control");
		if (tempTaskBar!=null)
		{
			tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleDeActive();
		}
		
		// Example: time 3 and a 30-character line give one tick every 0.1 s after a 0.3 s delay.
		InvokeRepeating("ChangeText",0.3f,this.time/m_str.Length);
	}
	
	void ChangeImage()
	{
		temp+=(0.1f/time);
		image.color=new Color(image.color.r,image.color.g,image.color.b,temp);
        if (temp>=1)
		{
			temp=0;
			CancelInvoke("ChangeImage");
			InvokeRepeating("ChangeText",0.3f,time/m_str.Length);
		}
	}
	
	void ChangeText()
	{
		title.text=m_str.Substring(0,charIndex);
		charIndex++;
		// Text is set before the increment, so the first tick shows nothing and Length+1 ticks
		// reach the full line.
		if (charIndex>=m_str.Length+1)
		{
			CancelInvoke("ChangeText");
			Invoke("NextStory",1.0f);
		}
		// Cursor x wraps by the text box width, and y drops by each line past the first.
		IndexFoucs.anchoredPosition3D=new Vector3(title.preferredWidth%width, foucsSize-title.preferredHeight, 0);
	}
	
	void NextStory()
	{
		if (StoryManager.Instance.state!=StoryManager.TriggerState.Start)
		{
			SetPageDeactive();
		}
		
		if (backItem!=null)
		{
			backItem(back);
		}
	}
	
	void ChangeDesActive()
	{
		if (tempTaskBar!=null)
		{
			tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleActive();
		}
		
		temp2-=(0.1f/time);
		image.color=new Color(image.color.r,image.color.g,image.color.b,temp2);
		title.color=new Color(title.color.r,title.color.g,title.color.b,temp2);
		
		if (temp2<=0)
		{
			temp2=1;
			CancelInvoke("ChangeDesActive");
			if (backItem!=null)
			{
				backItem(back);
			}
		}
	}
}
