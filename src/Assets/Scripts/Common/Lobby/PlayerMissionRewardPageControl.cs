/*
 * Reward popup for missions, VIP gift bags, first-charge gifts and download rewards. InitData
 * destroys the item views it spawned before, gathers a reward list from the source chosen by type,
 * spawns one view per item through UICreateChildren, sets the title and starts the reward display
 * coroutine. OnClick_Sure adds each listed item to the player's storage and closes the page
 * through CommonToolPageManager. itemList and itemObjList carry state between these calls, so the
 * confirm button grants whatever the last InitData loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine.UI;

public class PlayerMissionRewardPageControl : BasicPageControl
{
    public Text showName;
    public UICreateChildren uiCreate;

    private List<GameObject> itemObjList = new List<GameObject>();
    private List<CommonItemModel> itemList = new List<CommonItemModel>();

    /// <summary>
    /// 设置为活动状态
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void PageDeactive()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("ShowMissionRewardPage");
    }

    /// <summary>
    /// 初始化道具数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    public void InitData(int id, int type)
    {
        //清理数据
        foreach (var item in itemObjList)
        {
            Destroy(item);
        }
        itemObjList.Clear();
        itemList.Clear();
        // Placeholder objects; missionModel is replaced only on the type 1 path, and that is the
        // only path whose title reads it.
        MissionInfoModel missionModel = new MissionInfoModel();
        VIPGiftBagModel vipReward = new VIPGiftBagModel();

        //刷新数据        
        //type : 1奖励  2vip 3 首冲 4 下载
        if (type == 1)
        {
            missionModel = MissionInfoBll.Instance.GetMissionInfo(id);

            // An unknown id returns here with both lists already cleared, so the page shows no
            // items, keeps its old title, and confirming grants nothing.
            if (missionModel == null) return;
            // MissionRewardCount indexes the three parallel reward lists together, and the quality
            // is always passed as 0 for mission rewards.
            for (int j = 0; j < missionModel.MissionRewardCount; j++)
            {
                CommonItemModel item = new CommonItemModel(missionModel.RewardType[j],
                    missionModel.RewardID[j], missionModel.RewardNumber[j], 0);
                itemList.Add(item);
            }
        }
        else if (type == 2)
        {
            vipReward = VIPManager.Instance.GetVIPGiftBagInfo(id);
            if (vipReward == null)
            {
                return;
            }
            for (int i = 0; i < vipReward.itemList.Count; i++)
            {
                itemList.Add(vipReward.itemList[i]);
            }
        }
        else if (type == 3)
        {
            if (PlayerFirstChargeGiftBll.Instance.GiftList == null) return;
            for (int j = 0; j < PlayerFirstChargeGiftBll.Instance.GiftList.Count; j++)
            {
                CommonItemModel item = PlayerFirstChargeGiftBll.Instance.GiftList[j];
                itemList.Add(item);
            }
        }
        else if (type == 4)
        {
            if (SPARewardBll.Instance.RewardList == null) return;
            for (int j = 0; j < SPARewardBll.Instance.RewardList.Count; j++)
            {
                CommonItemModel item = SPARewardBll.Instance.RewardList[j];
                itemList.Add(item);
            }
        }

        // A type outside 1 to 4 reaches this point with an empty list, so no views are created and
        // the title is left unchanged.
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject obj = CreateOneItem(itemList[i]);
            itemObjList.Add(obj);
        }

        //父类创建
        uiCreate.UpdateParentGrid(itemList.Count);

        //显示标题
        if (type == 1)
        {
            showName.text = missionModel.MissionName;
        }
        else if (type == 2)
        {
            // For example, id 3 gives "VIP3级礼包".
            showName.text = "VIP" + id + "级礼包";
        }
        else if (type == 3)
        {
            showName.text = "首冲奖励";
        }
        else if (type == 4)
        {
            showName.text = "下载奖励";
        }


        StartCoroutine(UICommonUtils.ShowReward(itemList));
    }

    GameObject CreateOneItem(CommonItemModel item)
    {
        GameObject obj = uiCreate.CreateOneItem();
        RedeemKeyItem itemScript = obj.GetComponent<RedeemKeyItem>();
        // A spawned object without a RedeemKeyItem is still tracked for later destruction, just
        // not filled with item data.
        if (itemScript)
        {
            itemScript.InitData(item.ItemType, item.ItemID, item.ItemNumber, item.ItemQuality);
        }
        return obj;
    }

    public void OnClick_Sure()
    {
        // Grants the items in the order they were loaded, then closes the page.
        for (int i = 0; i < itemList.Count; i++)
        {
            PlayerData.Instance.AddItemToStorage(itemList[i]);
        }
        PageDeactive();
    }
}
