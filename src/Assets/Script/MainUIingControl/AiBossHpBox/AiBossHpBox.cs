/*
 * Drives a boss health bar split into three equal segments, plus an optional countdown panel.
 * SetTotalHp resets the bar for a new boss and must run before SetSliderHp. SetSliderHp divides
 * the current health by a third of BossTotalHp to get the segment count, the fill fraction and the
 * colors. A trailing slider is drained by Update toward tempAfterGetHurtHp, which leaves a lagging
 * damage strip. SetTip starts the countdown, and Update ticks it down and hides PVC when it runs
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Game.PVC;

public class AiBossHpBox : MonoBehaviour
{

    public Image Image_Head;
    public Slider slide_Hp;
    public Image Image_CurrentHp;
    public Image Image_NextHp;
    public Text Text_HpNum;
    public Slider Slider_TempHp;
    public Image Image_TempHp;

    public int BossTotalHp = 0;

    public float tempBeforeGetHurtHp;
    public float tempAfterGetHurtHp;

    public Text Text_AiName;

    public GameObject PVC;
    public Slider sliderTime;

    public Text Text_Time;
    private float allTime;
    private float nowTime;

    private int NowHpNum = 0;
    private int tempHpNum = 0;
    public string Nowlevel = "0";
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// 输入title，和总血量
    /// </summary>
    /// <param name="name"></param>
    /// <param name="total"></param>
    public void SetTotalHp(string name,int total)
    {
        BossTotalHp = total;
        tempAfterGetHurtHp = 1;
        if (slide_Hp)
        {
            slide_Hp.value = 1;
        }
        if (Image_CurrentHp)
        {
            Image_CurrentHp.color = new Color(0, 1, 0.375f);
        }
        if (Image_NextHp)
        {
            Image_NextHp.color = new Color(0, 0.5625f, 1);
        }
        if (Text_AiName)
        {
            Text_AiName.text = name;
        }

        if (Slider_TempHp) {
            Slider_TempHp.value = 0.99f;
        }
        if(PVC)
        {
            PVC.gameObject.SetActive(false);
        }

    }
    void Update()
    {
        if (Slider_TempHp)
        {
            // Drains 0.2 of the bar per second until the trailing strip reaches the current fill;
            // it never rises here, so only SetSliderHp and SetTotalHp raise it.
            if (Slider_TempHp.value > tempAfterGetHurtHp)
            {
                Slider_TempHp.value -= Time.deltaTime*0.2f;
            }
        }
    // While nowTime is zero or below, this branch hides PVC on every frame, so the panel only
    // stays visible after SetTip gives a positive remaining time.
    if(nowTime>0)
        {
            if(Text_Time)
            {
                Text_Time.text = string.Format("{0}秒内击杀我可跳至第{1}关", (int)nowTime, Nowlevel);
            }
            nowTime -= Time.deltaTime;
            if(sliderTime)
            {
                sliderTime.value = nowTime / allTime;
            }
        }
    else
        {
            if(PVC)
            {
                PVC.gameObject.SetActive(false);
            }
        }
        
    }
    
    /// <summary>
    /// 设置血量， 动态影响slider和图片颜色，以及临时血条
    /// </summary>
    /// <param name="currentHp"></param>
    public void SetSliderHp(int currentHp)  
    {
        tempBeforeGetHurtHp = slide_Hp.value;

        tempHpNum = NowHpNum;
        // Segment size uses integer division: with BossTotalHp 300 each segment is 100, so
        // currentHp 250 gives NowHpNum 2 and a fill of 50/100 = 0.5.
        NowHpNum = currentHp / (BossTotalHp / 3);
        if (tempHpNum != NowHpNum)
        {
            // Entering a new segment refills the trailing strip so it drains from full down to the
            // new segment's fill.
            Slider_TempHp.value = 1;
        }
        slide_Hp.value = (float)(currentHp % (BossTotalHp / 3)) / (float)(BossTotalHp / 3);
        tempAfterGetHurtHp = slide_Hp.value;
        // Picks colors from how many segments remain: 250/100 = 2.5 takes this branch, 150 takes
        // the next and 50 the last; at 0 no branch runs and the colors stay as they were.
        if (((float)currentHp / (float)(BossTotalHp / 3)) > 2)
        {
            Image_CurrentHp.color = new Color(0, 1, 0.375f);
            Image_NextHp.color = new Color(0, 0.5625f, 1);
            Image_TempHp.color = new Color(0, 1, 0.375f,0.5f);
        }
        else if (((float)currentHp / (float)(BossTotalHp / 3)) > 1)
        {
            Image_CurrentHp.color = new Color(0, 0.5625f, 1);
            Image_NextHp.color = new Color(0.867f, 0, 1);
            Image_TempHp.color = new Color(0, 0.5625f, 1,0.5f);
        }
        else if (((float)currentHp / (float)(BossTotalHp / 3)) > 0)
        {
            Image_CurrentHp.color = new Color(0.867f, 0, 1);
            Image_NextHp.color = new Color(0, 0, 0, 0.78f);
            Image_TempHp.color = new Color(0.867f, 0, 1,0.5f);
        }
        if (Text_HpNum)
        {
            Text_HpNum.text = string.Format("X {0}", NowHpNum);
        }

    }
    public void SetTip(List<int> info)
    {
        // Remaining time is the limit in info[0] minus the elapsed time, taken as the PVE game
        // timer less PVCManager.GetLeijiTime; allTime keeps the starting value so the slider shows
        // the fraction left.
        allTime = info[0] - (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.GameNowTimer - Singleton<PVCManager>.Instance.GetLeijiTime());
        nowTime = info[0] - (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.GameNowTimer - Singleton<PVCManager>.Instance.GetLeijiTime());
        if (PVC)
        {
            PVC.gameObject.SetActive(true);
        }
     if(sliderTime)
        {
            sliderTime.value = 1;
        }
        if(Text_Time)
        {
            // Takes the fourth and fifth digits of info[1] and drops one leading zero, so 1010512
            // gives "05" and then "5"; info[1] needs at least five digits or Substring throws.
            string str = info[1].ToString().Substring(3,2);
            string level = string.Empty;
            if(str.StartsWith("0"))
            {
                level = str.Substring(1);
            }
            else
            {
                level = str;
            }
            Nowlevel = level;
            Text_Time.text = string.Format("{0}秒内击杀我可跳至第{1}关", info[0], level);
        }
    }
    public void SetActiveFalse()
    {
        if (PVC)
        {
            PVC.gameObject.SetActive(false);
        }
    }
}
