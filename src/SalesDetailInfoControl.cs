/*
 * Fills two notice panels from ActivityNoticeModel data pushed through UICommonPageData callbacks:
 * one panel for activities and one for game notices. A notice without dates puts a fixed
 * salutation in the time title and the content in the time field, and hides the details heading. A
 * dated notice shows a start -- end range and puts the content in the details field.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;

public class SalesDetailInfoControl : MonoBehaviour {

    public Text Text_Title;
    public Text Text_ActivityTimeTitle;
    public Text Text_ActivityTime;
    public Text Text_ActivityDetails;

    public Text Text_GameNoticeTitle;
    public Text Text_GameNoticeTimeTitle;
    public Text Text_GameNoticeTime;
    public Text Text_GameNoticeDetails;

    public GameObject Text_ActivityDetailsTitle;
    public GameObject Text_GameNoticeDetailsTitle;

    void Start()
    {
        // Plain assignment replaces any earlier callback, so only the most recently started
        // instance receives updates.
        UICommonPageData.NoticeDetails_Action = UpdataActivityDetails;
        UICommonPageData.GameNotice_Action = UpdataGameActivityDetails;
    }

    private void UpdataActivityDetails(ActivityNoticeModel NoticeDetails)
    {
        if (NoticeDetails == null)
        {
            return;
        }

        // If either date is missing, the undated layout is used, so Value below is only read when
        // both dates are set.
        if (NoticeDetails.ActivityEndTime == null || NoticeDetails.ActivityStartTime == null)
        {
			Text_Title.text = NoticeDetails.Title;
			Text_ActivityTimeTitle.text = "各位队长";
			Text_ActivityTime.text = NoticeDetails.Content;
			Text_ActivityDetailsTitle.SetActive(false);
        }
        else
        {
            Text_Title.text = NoticeDetails.Title;
            // Both dates are shown as two-digit month and day.
            Text_ActivityTime.text = string.Format("{0} -- {1}", NoticeDetails.ActivityStartTime.Value.ToString("MM月dd日"), NoticeDetails.ActivityEndTime.Value.ToString("MM月dd日"));
            Text_ActivityDetails.text = NoticeDetails.Content;
        }
    }

    private void UpdataGameActivityDetails(ActivityNoticeModel NoticeDetails)
    {
        if (NoticeDetails == null)
            return;

        // Here both dates must be missing to choose the undated layout. If only one is set, the
        // else branch formats the missing side as empty text.
        if (NoticeDetails.ActivityEndTime == null && NoticeDetails.ActivityStartTime == null)
        {
            Text_GameNoticeTitle.text = NoticeDetails.Title;
            Text_GameNoticeTimeTitle.text = "各位队长";
            Text_GameNoticeTime.text = NoticeDetails.Content;
            Text_GameNoticeDetailsTitle.SetActive(false);
        }
        else
        {
            Text_GameNoticeTitle.text = NoticeDetails.Title;
            Text_GameNoticeTime.text = string.Format("{0} -- {1}", NoticeDetails.ActivityStartTime, NoticeDetails.ActivityEndTime);
            Text_GameNoticeDetails.text = NoticeDetails.Content;
        }
    }
}
