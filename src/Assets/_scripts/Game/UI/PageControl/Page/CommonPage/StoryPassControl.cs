/*
 * Plays a story scene from a comma-separated config string. ShowStory parses the string into a
 * sprite, timings, a slide range and the text, starts the image tween, and schedules SetText and
 * SetStartDic with Invoke. Update is gated by AllReady: it fades the image in, then after
 * Text_ApearTime widens the text box each frame up to 1000, and once isStartDis is set it fades
 * the image out. SetText pushes the width past 1000, hides the text and closes the page five
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Base;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using System;

public class StoryPassControl : BasicPageControl  {


    public Text Text_Story;

    public UICommonAnimation Image_Story;

    protected float NowAppear_time = 0;
    protected  float NowDic_time = 0;
    protected float NowTextApear_time = 0;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Fields of the last story string, in the order ShowStory reads them.
    /// </summary>
    private string[] mes;

    /// <summary>
    /// These defaults are overwritten by each ShowStory call with values parsed from the string.
    /// </summary>
    public float ImageMove_time = 13f;
    public float Text_time = 100f;
    public float Disapper_time = 3f;
    public float Apper_time = 3f;
    public float StartDis = 10f;
    public Vector3 Image_From = new Vector3(-25, 0, 0);
    public Vector3 Image_To = new Vector3(25, 0, 0);
    public float Text_ApearTime = 2f;

    protected bool isStartDis = false;
    protected bool AllReady = false;
    public override void SetPageActive()
    {
        

        base.SetPageActive();
        
      
    }
    

	// Update is called once per frame
	void Update () {
        if (!AllReady)
            return;
        // Alpha = NowAppear_time / Apper_time, e.g. 1.5 s into a 3 s fade gives 0.5; the check
        // runs before deltaTime is added, so the last step can go slightly past 1.
        if (NowAppear_time <= Apper_time)
        {
            NowAppear_time += Time.deltaTime;
            SetImageAppear();
        }
        if (NowTextApear_time < Text_ApearTime)
        {
            NowTextApear_time += Time.deltaTime;
        }
        else
        {   
            // The width grows by Text_time/30 per frame, not per second, e.g. 100/30 ≈ 3.33 units
            // each frame; growth stops once the width reaches 1000.
            if(Text_Story.GetComponent<RectTransform>().sizeDelta.x<1000)
            {
                Text_Story.gameObject.SetActive(true);
                Text_Story.GetComponent<RectTransform>().sizeDelta = new Vector2(Text_Story.GetComponent<RectTransform>().sizeDelta.x + Text_time / 30, Text_Story.GetComponent<RectTransform>().sizeDelta.y);
            }
            
        }
        if(!isStartDis)
            return;
        // Fade-out alpha = 1 - NowDic_time / Disapper_time, e.g. 1 s into a 3 s fade gives about
        // 0.67.
        if (NowDic_time <= Disapper_time)
        {
            NowDic_time += Time.deltaTime;
            SetImageDisAppear();
        }
	}

    public void SetImageMove()
    {
        Image_Story.Form = Image_From;
        Image_Story.To = Image_To;
        Image_Story.Duration = ImageMove_time;
        Image_Story.PlayForward();
    }
    public void SetImageAppear()
    {
        Image_Story.GetComponent<Image>().color = new Color(1f,1f,1f,NowAppear_time/Apper_time);
    }
    public void SetImageDisAppear()
    {
        Image_Story.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1 -(NowDic_time / Disapper_time));
    }

    public void ShowStory(StoryManager.TriggerModel model = null, StoryManager.CallBack b = null, StoryManager.TriggerBackItem bb = null)
    {
        base.SetPageActive();



        NowAppear_time = 0;
        NowDic_time = 0;
        NowTextApear_time = 0;
        isStartDis = false;
        // Fields in order: sprite name, move time, appear time, disappear time, SetText delay,
        // from x, to x, text speed, text delay, text. Fewer than ten fields throw, and text after
        // a tenth comma is dropped; float.Parse uses the current culture.
        string a = model.StoryContext;
        mes = a.Split(',');
        Image_Story.GetComponent<Image>().sprite = UICommonUtils.LoadSprite(mes[0]);
        ImageMove_time = float.Parse(mes[1]);
        Apper_time = float.Parse(mes[2]);
        Disapper_time = float.Parse(mes[3]);
        StartDis = float.Parse(mes[4]);
        Image_From = new Vector3(float.Parse(mes[5]), 0, 0);
        Image_To = new Vector3(float.Parse(mes[6]), 0, 0);
        Text_time = float.Parse(mes[7]);
        Text_ApearTime = float.Parse(mes[8]);
        Text_Story.text = string.Format("{0}",mes[9]);
        SetImageMove();
        Invoke("SetText", StartDis);
        // Fade-out starts Disapper_time seconds before the slide ends so both finish together,
        // e.g. a 13 s move with a 3 s fade starts fading at 10 s.
        Invoke("SetStartDic", ImageMove_time - Disapper_time);
        // Set last, so Update runs only after every timing has been parsed.
        AllReady = true;
    }
    public void SetText()
    {

        // A width above 1000 stops Update from growing the text and from showing it again after it
        // is hidden here.
        if (Text_Story.GetComponent<RectTransform>().sizeDelta.x < 1000)
        {
            Text_Story.GetComponent<RectTransform>().sizeDelta = new Vector2(1001, Text_Story.GetComponent<RectTransform>().sizeDelta.y);
        }
        Invoke("ClosePage", 5);
        Text_Story.gameObject.SetActive(false);
    }
    public void SetStartDic()
    {
        isStartDis = true;
    }
    private void ClosePage()
    {
        base.SetPageDeactive();
    }
}
