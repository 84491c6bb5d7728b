/*
 * Fetches recruit practice records and rebuilds a list item for each one. Activating the page
 * sends a request and registers HandlerInit for "getRecruitPratice". The handler then unregisters
 * itself, takes the business layer's record dictionary, destroys earlier items, clones one item
 * per record, and only then runs the base activation. Deactivating also removes the handler, so a
 * reply that arrives after the page closes is not handled.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class NewRecruitsTaskControl : BasicPageControl
{
    public UICreateChildren uiCreateTask;

    /// <summary>
    /// HandlerInit replaces this with the business layer's own dictionary reference; it does not
    /// copy it.
    /// </summary>
    public Dictionary<int, PlayerRecruitRecordModel> NewRecruitsDic = new Dictionary<int, PlayerRecruitRecordModel>();

    public List<GameObject> TaskItemList = new List<GameObject>();

    // Use this for initialization
    public override void SetPageActive()
    {
        Init();
    }

    public override void SetPageDeactive()
    {
        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.UnregisterHandler("getRecruitPratice", HandlerInit);

        base.SetPageDeactive();
    }

    public void Init()
    {
        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.RequestGetPlayerRecruitPraticeData();

        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.RegisterHandler("getRecruitPratice", HandlerInit);
    }

    public void HandlerInit(object data)
    {
        Singleton<PlayerRecruitSpecialPracticeBll>.Instance.UnregisterHandler("getRecruitPratice", HandlerInit);

        NewRecruitsDic = Singleton<PlayerRecruitSpecialPracticeBll>.Instance.PlayerRecruitRecordDic;

        // With no dictionary, the old items stay and the base activation never runs.
        if (NewRecruitsDic == null) { return; }

        Delete();

        int id = 0;

        foreach (var task in NewRecruitsDic)
        {
            id = task.Key;

            GameObject newGameObject = uiCreateTask.CreateOneItem();

            TaskItemList.Add(newGameObject);

            // Each item receives the record key and its record.
            newGameObject.GetComponent<NewRecruitsItem>().Init(id, NewRecruitsDic[id]);
        }

        base.SetPageActive();
    }

    public void OnClick_Return()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    public void Delete()
    {
        for (int i = 0; i < TaskItemList.Count; i++)
        {
            UnityEngine.GameObject.Destroy(TaskItemList[i]);
        }

        TaskItemList.Clear();
    }
}
