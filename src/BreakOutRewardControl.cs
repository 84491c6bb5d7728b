/*
 * Fills a reward page with item icons from the current section info: the first entry's awards go
 * into the Simple grid and the last entry's into the Boss grid. Each activation rebuilds the icons
 * and destroys the ones it made before. Deactivation also closes the page through the tool page
 * manager.
 */
using System.Collections.Generic;
using MelvaLio.Game.Model;
using MelvaLio.Model;
using MelvaLio.Game;
using MelvaLio.Game.PVC;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;

public class BreakOutRewardControl : BasicPageControl
{
    //简单奖励
    public UICreateChildren Simple;
    //Boss奖励
    public UICreateChildren Boss;

    /// <summary>
    /// Every icon made by Init across both grids, kept so DeleteItem can destroy them before the
    /// next rebuild.
    /// </summary>
    public List<GameObject> GameObjectList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetPageActive()
    {
        // Builds the icons before the base class shows the page.
        Init();

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Returns if the page is already hidden, so the close request is not sent twice.
        if (!PageObj.gameObject.activeSelf) return;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("PVCBreakoutRewardPage");
    }

    public void Init()
    {
        var award = Singleton<PVCManager>.Instance.GetLittlePvcSetionInfo();
        // A null result returns before anything is deleted, so the icons from the last build stay
        // shown.
        if (award == null)
        {
            return;
        }

        DeleteItem();

        // With a single entry, index 0 and Count-1 are the same entry, so both grids show the same
        // items.
        for (int i = 0; i < award[0].award_item.Count; i++)
        {
            var  item = Simple.CreateOneItem();
            item.GetComponent<RewardMaterialItem>().Init((int)award[0].award_item[i].MaterialsType,
                award[0].award_item[i].MaterialsId, new Vector3(0, 0, 0), 0, true);
            GameObjectList.Add(item);
        }

        Simple.UpdateParentGrid(award[0].award_item.Count);

        
        for (int i = 0; i < award[award.Count-1].award_item.Count; i++)
        {
            var item = Boss.CreateOneItem();
            item.GetComponent<RewardMaterialItem>().Init((int)award[award.Count - 1].award_item[i].MaterialsType,
                award[award.Count - 1].award_item[i].MaterialsId, new Vector3(0, 0, 0), 0, true);
            GameObjectList.Add(item);
        }

        Boss.UpdateParentGrid(award[award.Count - 1].award_item.Count);
    }

    public void DeleteItem()
    {
        for (int i = 0; i < this.GameObjectList.Count; i++)
            GameObject.Destroy(GameObjectList[i]);
        GameObjectList.Clear();
    }
}
