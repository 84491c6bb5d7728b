/*
 * Drives the combo display from handlers subscribed by UIStatisticsInformation. The timer handler
 * fills a slider with the remaining fraction of time. The count handler ignores a count of 1,
 * plays the fall-back animation and empties the slider at 0, and for any other count sets the
 * number text, shows an appraisal sprite with a sound at set milestones and plays an animation
 * chosen by the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsCombo : MonoBehaviour 
{
    public Animation Ani_CommonNumber;
    public Text Text_CommonNumber;
    public Image Image_CommonAppraise;
    public Slider Slider_CommonLeftTimer;
    public void OnCommonTimerChange(float lefttimer,float totaltimer)
    {
        if (Slider_CommonLeftTimer)
        {
            // Remaining fraction of the combo time; 1.5 left of 3 gives 0.5, so totaltimer is
            // expected to be non-zero.
            Slider_CommonLeftTimer.value = lefttimer / totaltimer;
        }
    }
    public void OnCommonNumberChange(int commonnumber)
    {
        if (commonnumber == 1)
        {
            return;
        }
        if (commonnumber == 0) 
        {
            if (Ani_CommonNumber)
            {
                Ani_CommonNumber.Stop();
                Ani_CommonNumber.Play("Ani_MainGame_CommonNumberBack");
            }
            // Slider_CommonLeftTimer is not null-checked on this path, so it must be assigned.
            Slider_CommonLeftTimer.value = 0;
            return;
        }
        ChangeCommonNumber(commonnumber);
    }

    private void ChangeCommonNumber(int commonnumber)
    {
        string appraisesprite=string.Empty;

        // Milestones: 5 gives Nice, 7 Good, 10 Cool, and above 10 every multiple of 4 (12, 16, 20
        // ...) gives Lengendary; every other count leaves the name empty, which hides the
        // appraisal image.
        switch (commonnumber)
        {
            case 5:
                appraisesprite = "Nice";
                MusicManager.Instance.PlayAudio("33", false, 10, null, 1f);
                break;
            case 7:
                appraisesprite = "Good";
                MusicManager.Instance.PlayAudio("34", false, 10, null, 1f);
                break;
            case 10:
                appraisesprite = "Cool";
                MusicManager.Instance.PlayAudio("35", false, 10, null, 1f);
                break;
            default:
                if (commonnumber < 10) break;
                if (commonnumber % 4 == 0)
                {
                    appraisesprite = "Lengendary";
                    MusicManager.Instance.PlayAudio("36", false, 10, null, 1f);
                }
                break;
        }
        if (Image_CommonAppraise)
        {
            if (appraisesprite == string.Empty)
            {
                Image_CommonAppraise.gameObject.SetActive(false);
            }
            else
            {
                Image_CommonAppraise.gameObject.SetActive(true);
                // The sprite comes from a GameObject loaded from Sprite/Font_ plus the appraisal
                // name, which must carry a SpriteRenderer.
                Image_CommonAppraise.sprite = (Resources.Load("Sprite/Font_" + appraisesprite) as GameObject).GetComponent<SpriteRenderer>().sprite;
            }
        }
        if (Text_CommonNumber)
        {
            Text_CommonNumber.text = commonnumber.ToString();
        }
        // The animation choice repeats the milestone rules: 2 plays the opening animation,
        // milestones play FontAnim and all other counts AddDieAnim, so 11 plays AddDieAnim and 12
        // plays FontAnim; Ani_CommonNumber must be assigned here.
        if (commonnumber == 2)
        {
            Ani_CommonNumber.Play("Ani_MainGame_CommonNumber");
        }
        else if (commonnumber == 5 || commonnumber == 7 || commonnumber == 10)
        {
            Ani_CommonNumber.Play("FontAnim");
        }
        else if (commonnumber % 4 == 0 && commonnumber>10)
        {
            Ani_CommonNumber.Play("FontAnim");
        }
        else
        {
            Ani_CommonNumber.Play("AddDieAnim");
        }
    }
}
