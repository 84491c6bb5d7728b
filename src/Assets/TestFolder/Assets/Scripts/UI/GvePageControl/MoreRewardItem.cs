/*
 * A single level's row in a reward list. Init destroys earlier reward icons, creates one icon for
 * each Parameters entry and labels the row with its level. Start finds the shared goods info popup
 * by its hierarchy path. Pressing an icon fills UICommonPageData and opens that popup beside the
 * icon; releasing hides it.
 */
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;

public class MoreRewardItem : MonoBehaviour
{
    public Text TextLevel;
    public UICreateChildren uiCreateReward;
    public DropGoodInfoPageController GoodsInfoContorl;

    public System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
    // Use this for initialization
    void Start()
    {
        GoodsInfoContorl = GameObject.Find("GameResultPageControl/GVEResultPageControl/GVEGiftShowPageControl/GoodsInfoControl").GetComponent<DropGoodInfoPageController>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Init(System.Collections.Generic.List<MelvaLio.Base.Utils.Parameters> data, int level)
    {
        DeleteGameObject();
        for (int i = 0; i < data.Count; i++)
        {
            GameObject tempGameObject = uiCreateReward.CreateOneItem();
            tempGameObject.GetComponent<SampleResultRewardItem>().Init(data[i]);
            // Read into locals on each iteration so that each press handler keeps its own item's
            // id and type.
            int id = data[i].GetInt("matId");
            int type = data[i].GetInt("matType");
            tempGameObject.GetComponent<SignInGoodsEvent>().OnDown = () => { Onclick_DropGoodsInfo(id, type, tempGameObject.transform.position, 0); };
            tempGameObject.GetComponent<SignInGoodsEvent>().OnUp = () => { GoodsInfoContorl.SetPageDeactive(); };
            list.Add(tempGameObject);
        }
        if (TextLevel)
        {
            // Example: level 1003 gives 1003 % 100 = 3, shown as 第3关.
            TextLevel.text = string.Format("第{0}关", level % 100);
        }
    }
    public void DeleteGameObject()
    {
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
    }
    public void Onclick_DropGoodsInfo(int id, int type, Vector3 pt, int q)
    {
        // Quality arrives as 0 from this row's press handlers.
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;

        if (GoodsInfoContorl)
        {
            GoodsInfoContorl.PageObj.transform.position = pt + new Vector3(-15, 12, 0);
            GoodsInfoContorl.SetPageActive();
        }
    }
}
