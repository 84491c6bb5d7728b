/*
 * Fills a reward popup for the small section stored in UICommonPageData.CurrentGveSectonId. Each
 * activation destroys the items created last time, then creates one PVEGiftItem per reward in that
 * section's list and resizes the grid to the new count.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
//补给

public class GVEGiftShowPage : BasicPageControl {
    public UICreateChildren uicreate;
    /// <summary>
    /// Tracks the created items so the next Init can destroy them.
    /// </summary>
    public List<GameObject> GiftList = new List<GameObject>();
    public override void SetPageActive()
    {
        Init();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    public void Init()
    {
        DeleteGameObject();
        List<List<MaterialsItem>> rewardlist = Singleton<GVEManagerBll>.Instance.GetAllSmallRewardlist();

        // CurrentGveSectonId is used directly as a 0-based index into the outer reward list.
        for (int i = 0; i < rewardlist[UICommonPageData.Instance.CurrentGveSectonId].Count;i++)
        {
            GameObject go = uicreate.CreateOneItem();
            go.GetComponent<PVEGiftItem>().Init((int)rewardlist[UICommonPageData.Instance.CurrentGveSectonId][i].MaterialsType, rewardlist[UICommonPageData.Instance.CurrentGveSectonId][i].MaterialsId, 0, rewardlist[UICommonPageData.Instance.CurrentGveSectonId][i].Quality);
            GiftList.Add(go);
        }

        uicreate.UpdateParentGrid(rewardlist[UICommonPageData.Instance.CurrentGveSectonId].Count);


    }

    public void DeleteGameObject()
    {
        for (int i = 0; i < GiftList.Count;i ++ )
        {
            Destroy(GiftList[i]);
        }
        // Clearing after destroying keeps destroyed objects out of the list.
        GiftList.Clear();
    }


    public void OnClick_CloseItself()
    {
        // The current page name is cleared before the page is closed by name.
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        CommonToolPageManager.Instance.CloseCurrentPage("GVEGiftShowPage");
    }

}
