/*
 * Detail popup for one mercenary. On activation it loads the focused employee from
 * UICommonPageData into a MercenaryDepthInfoItem on the same object and copies its icon into the
 * background image.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;

public class ShowEmployeeInfo : BasicPageControl {

    MercenaryDepthInfoItem currentMercenaryInfo;
    public Image PlayerBG;
    void Start()
    {
        // The info item is looked up in Start, so SetPageActive has to come after Start or
        // InitDate dereferences null.
        currentMercenaryInfo = transform.GetComponent<MercenaryDepthInfoItem>();
    }
    void InitDate()
    {
        long currentEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        currentMercenaryInfo.UpdateData(currentEmployeeId);
        if (PlayerBG)
        {
            // Copied after UpdateData so the background matches the refreshed icon.
            PlayerBG.sprite = currentMercenaryInfo.uiMercenaryBasicInfoItem.Image_Icon.sprite;
        }

    }

    public void OnClick_Close()
    {
        SetPageDeactive();
    }

    public override void SetPageActive()
    {

        InitDate();

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
}
