/*
 * Fills a reward popup with the items of the box returned by
 * GVEManagerBll.Instance.GetLsBoxReward(). SetPageActive rebuilds the grid through Init before the
 * page is shown, and each created item gets press and release handlers. Pressing an item stores
 * its id, type and quality in UICommonPageData and opens GoodsInfoContorl beside it; releasing
 * hides the popup again. GiftList keeps the created items so that the next Init can destroy them.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class GetBoxRewardControl : BasicPageControl
{
    public UICreateChildren uicreate;
    public Text TextBoxName;
    public DropGoodInfoPageController GoodsInfoContorl;
    public System.Collections.Generic.List<GameObject> GiftList = new System.Collections.Generic.List<GameObject>();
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
        // Destroys the items from the previous opening so that repeated SetPageActive calls do not
        // stack duplicate entries in the grid.
        DeleteGameObject();
        GVEBoxRewardConfig Item = GVEManagerBll.Instance.GetLsBoxReward();
        if (TextBoxName)
        {
            TextBoxName.text = string.Format("{0}", Item.box_type);
        }
        for (int i = 0; i < Item.materialslist.Count; i++)
        {
            MelvaLio.Base.Utils.Parameters info = PrimaryData.Instance.GetMaterialsInfo(Item.materialslist[i].MatType, Item.materialslist[i].MatId);

            // Copied into locals declared inside the loop so that each closure below keeps its own
            // item's values rather than the shared loop counter.
            int id = Item.materialslist[i].MatId;
            int itemType = (int)Item.materialslist[i].MatType;
            GameObject temp = uicreate.CreateOneItem();
            GiftList.Add(temp);
            temp.GetComponent<PVEGiftItem>().Init((int)Item.materialslist[i].MatType, Item.materialslist[i].MatId, Item.materialslist[i].MatCount, 100);
            temp.GetComponent<SignInGoodsEvent>().OnDown = () => { Onclick_DropGoodsInfo(id, itemType, temp.transform.position, info.GetInt("quality")); };
            temp.GetComponent<SignInGoodsEvent>().OnUp = () => { GoodsInfoContorl.SetPageDeactive(); };
        }
    }
    //删除物体
    public void DeleteGameObject()
    {
        for (int i = 0; i < GiftList.Count; i++)
        {
            Destroy(GiftList[i]);
        }
        GiftList.Clear();
    }
    //关闭面板
    public void OnClick_CloseItself()
    {
        SetPageDeactive();
    }
    //弹出详情
    public void Onclick_DropGoodsInfo(int id, int type, Vector3 pt, int q)
    {
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;

        if (GoodsInfoContorl)
        {
            // Places the popup 15 units left of and 12 units above the pressed item's position.
            GoodsInfoContorl.PageObj.transform.position = pt + new Vector3(-15, 12, 0);
            GoodsInfoContorl.SetPageActive();
        }
    }
}
