/*
 * Binds one activity notice to a list entry and opens its details on click. InitData sets the
 * title, id, GameNotice or SplendidActivity logo, and a New mark for unread notices. On click, an
 * unread notice is first marked read through ActivityNoticeBll. On success, or when the notice was
 * already read, the details are fetched and stored in UICommonPageData under the field for its
 * type. On failure, the error text is shown in the SimpleErrorTipsPage.
 */
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class LableTip : MonoBehaviour
{

    #region PUBLIC VARIABLE
    public LableItem UILableItem;
    #endregion

    #region PRIVATE VARIABLE
    private ActivityNoticeModel noticeItem;
    #endregion

    #region PUBLIC METHOD
    public void InitData(ActivityNoticeModel noticeTemp)
    {
        noticeItem = noticeTemp;
        UILableItem.Text_Name.text = noticeTemp.Title;
        UILableItem.NoticeId = noticeTemp.Id;

        // Notice types other than these two leave IsParty at its serialized value.
        if (noticeTemp.NoticeType == ActivityNoticeTypeEnum.GameNotice)
        {
            UILableItem.IsParty = false;
        }
        if (noticeTemp.NoticeType == ActivityNoticeTypeEnum.SplendidActivity)
        {
            UILableItem.IsParty = true;
        }
        UILableItem.SetLogo();

        // Read notices keep whatever MarkType the entry already had.
        if (!noticeTemp.IsRead)
        {
            UILableItem.MarkType = MarkType.New;
        }

        if (UILableItem.NewActive != null)
        {
            UILableItem.SetMarkActive();
        }
        if (UILableItem.ADDLogoActive != null)
        {
            UILableItem.SetLogo();
        }
        // Every entry starts unselected; the list pages toggle Clickframe to show selection.
        if (UILableItem.Clickframe != null)
        {
            UILableItem.Clickframe.SetActive(false);
        }
        UILableItem.Text_Name.text = noticeTemp.Title;
    }
    #endregion

    #region INVOKED METHOD
    public void OnClick_ShowDetails()
    {
        if (noticeItem.IsRead)
        {
            ShowNoticeDetails();
            return;
        }

        ResultActionModel result = Singleton<ActivityNoticeBll>.Instance.ReadNoticeActivity(noticeItem.NoticeType, noticeItem.Id);
        if (result.IsSuccess)
        {
            // The New mark is cleared only if the notice model reports IsRead after the read call.
            if (noticeItem.IsRead)
            {
                UILableItem.MarkType = MarkType.None;
            }
            ShowNoticeDetails();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    #endregion

    #region PRIVATE METHOD
    private void ShowNoticeDetails()
    {
        ActivityNoticeModel details = Singleton<ActivityNoticeBll>.Instance.GetActivityNoticeDetailsInfo(noticeItem.NoticeType, noticeItem.Id);
        // Details for other notice types are fetched but not stored.
        if (noticeItem.NoticeType == ActivityNoticeTypeEnum.GameNotice)
        {
            UICommonPageData.Instance.GameNotice = details;
        }
        else if (noticeItem.NoticeType == ActivityNoticeTypeEnum.SplendidActivity)
        {
            UICommonPageData.Instance.NoticeDetails = details;
        }
    }
    #endregion

    [System.Serializable]
    public class LableItem
    {
        public Text Text_Name;
        public MarkType MarkType;
        public GameObject HotAcitve;
        public GameObject TimeLimetActive;
        public GameObject NewActive;
        public GameObject Clickframe;
        public bool IsParty;
        public long NoticeId;
        public GameObject ADDLogoActive;
        public GameObject PartyLogoActive;

        /// <summary>
        /// Flips the selection frame's active state; does nothing when no frame is assigned.
        /// </summary>
        public void ChageFrame()
        {
            if (Clickframe != null)
            {
                if (Clickframe.activeSelf)
                {
                    Clickframe.SetActive(false);
                }
                else
                {
                    Clickframe.SetActive(true);
                }
            }
        }

        /// <summary>
        /// All three markers are hidden first, so at most one shows; MarkType values other than
        /// Hot, TimeLimit and New show none.
        /// </summary>
        public void SetMarkActive()
        {
            HotAcitve.SetActive(false);
            TimeLimetActive.SetActive(false);
            NewActive.SetActive(false);

            if (this.MarkType == global::MarkType.Hot)
            {
                HotAcitve.SetActive(true);
            }
            else if (this.MarkType == global::MarkType.TimeLimit)
            {
                TimeLimetActive.SetActive(true);
            }
            else if (this.MarkType == global::MarkType.New)
            {
                NewActive.SetActive(true);
            }
        }

        /// <summary>
        /// Exactly one of the two logos is active: the party logo when IsParty is true, the ADD
        /// logo otherwise.
        /// </summary>
        public void SetLogo()
        {
            ADDLogoActive.SetActive(!IsParty);
            PartyLogoActive.SetActive(IsParty);
        }
    }
}
