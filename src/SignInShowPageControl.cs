/*
 * Shows the rewards for one selected cumulative sign-in day and lets the player claim them. Each
 * activation destroys earlier clones, writes the day count, and clones Item once per type and id
 * pair in the accumulated data. Pressing a clone opens DropGoodsInfoPage beside it, and releasing
 * closes it. Claiming registers a result handler before the request and removes it on immediate
 * failure or on the result; success returns to SignInPage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class SignInShowPageControl : BasicPageControl
{
    public Text Day;                                         //显示的天数
    public GameObject Item;                      //累计数据的显示Item   
    public RectTransform Parent_List;                        //累计数据的列表                           
    public GameObject DontTake;                              //每次打开都进行检测并设置界面

    /// <summary>
    /// Holds clones in creation order. The index captured by each press handler is a position in
    /// this list, so the list is rebuilt together with the handlers.
    /// </summary>
    private List<GameObject> CloneList = new List<GameObject>();

    void Start()
    {
    }

    public override void SetPageActive()
    {
        InitData();

        base.SetPageActive();
    }

    private void InitData()
    {
        //清除之前克隆出来的所有物体
        foreach (var item in CloneList)
        {
            UnityEngine.GameObject.Destroy(item);
        }

        CloneList.Clear();
        //赋值天数
        if (Day)
        {
            Day.text = Singleton<SignInShowData>.Instance.GetSelectDays().ToString();
        }
        //获取累计数据
        var dicData = Singleton<SignInShowData>.Instance.GetAccumlateData();

        int index = 0;

        foreach (var itemKey in dicData.Keys)  //创建并初始化克隆出来的显示道具的界面
        {
            var itemDic = dicData[itemKey];

            foreach (var itemValueKey in itemDic.Keys)
            {
                // index lives outside both loops, so the lambda captures this per-iteration copy.
                // Otherwise every clone would see the final count, e.g. 3 after three items, and
                // CloneList[3] would be out of range.
                int index_tmp = index;
                int transKey = (int)itemKey;
                int transId = itemValueKey;
                //克隆
                var obj = CrateItem();
                
                var Script = obj.GetComponent<SignInShowItem>();
                //显示数据
                if (Script)
                {
                    Script.InitShowItemDate(itemKey, itemValueKey, itemDic[itemValueKey]);
                }

                // Quality is looked up once while building and captured for the press handler.
                var q = Singleton<PrimaryData>.Instance.GetMaterialsInfo(itemKey, itemValueKey).GetInt("quality");


                Script.GetComponent<EventTrigerListener>().OnDown = () => { CheckSignInThing(transId, transKey, index_tmp,q); };

                Script.GetComponent<EventTrigerListener>().OnUp = () => { CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage"); };
				//index增加
                index++;
            }
        }

        if (DontTake != null)
        {
            // For example, 7 selected days with 5 accumulated shows DontTake; with 7 or more
            // accumulated, it is hidden.
            if (Singleton<SignInShowData>.Instance.GetSelectDays() > Singleton<PlayerSignRecordBll>.Instance.PlayerAccumulateSignNum)
            {
                DontTake.SetActive(true);
            }
            else
            {
                DontTake.SetActive(false);
            }
        }
    }
	private static EventTrigerListener.Action ta;
	
    /// <summary>
    /// Commond:领取累计签到材料的结果处理
    /// </summary>
    /// <param name="Result"></param>
    public void ActionTakeAccumulateSignMaterial(object Result)
    {
        // The handler is removed first, so each registration handles a single result.
        Singleton<PlayerSignRecordBll>.Instance.UnregisterHandler(Singleton<PlayerSignRecordBll>.Instance.ServerHandleAccumulateSignResult, ActionTakeAccumulateSignMaterial);

        // The result's text must read true or false; anything else makes bool.Parse throw.
        bool bResult = bool.Parse(Result.ToString());

        if (bResult)
        {
            // The reason is set around the counter increment and then cleared, so the increment is
            // tagged with it.
            Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.Reson = "GetSignGift";
            Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.RecordIncrment("Sign.getSignGiftNum", 1);
            CommonToolPageManager.Instance.Current_Tips = "领取成功 ";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
            Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.Reson = string.Empty;
            OnClick_CloseItem();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "领取失败 ";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        
    }

    //领取累计签到材料
    public void OnClick_TakeAccumulateSignMaterial()
    {
        //注册监听
        Singleton<PlayerSignRecordBll>.Instance.RegisterHandler(Singleton<PlayerSignRecordBll>.Instance.ServerHandleAccumulateSignResult, ActionTakeAccumulateSignMaterial);

        // The handler was registered just above, before this request, so a reply sent during this
        // call still finds it. The request carries the selected day count.
        ResultActionModel model = Singleton<PlayerSignRecordBll>.Instance.PlayerTakeAccumulateSignMaterial(Singleton<SignInShowData>.Instance.GetSelectDays());
        
        // If the request is rejected locally, the handler is removed again and the model's error
        // message is shown.
        if (!model.IsSuccess)
        {
            Singleton<PlayerSignRecordBll>.Instance.UnregisterHandler(Singleton<PlayerSignRecordBll>.Instance.ServerHandleAccumulateSignResult, ActionTakeAccumulateSignMaterial);
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    //创建并设置克隆出来的物体
    public GameObject CrateItem()
    {
        //克隆
        GameObject obj = UnityEngine.Object.Instantiate(Item) as GameObject;
        //设置父节点
        obj.transform.SetParent(Parent_List);

        // SetParent keeps the world transform by default, so local scale and position are reset to
        // fit the list.
        RectTransform transForm = obj.GetComponent<RectTransform>();
        //设置缩放
        transForm.localScale = Vector3.one;
        //设置坐标
        transForm.localPosition = Vector3.zero;
        //加入队列
        CloneList.Add(obj);

        return obj;
    }

    //关闭页面
    public void OnClick_CloseItem()
    {
        //打开上层界面
        CommonToolPageManager.Instance.OpenToolPageWithName("SignInPage", true);

        base.SetPageDeactive();

        CommonToolPageManager.Instance.CloseCurrentPage("SignInShowPage");

        // The page is looked up by object name; if no object has that name, the sign-in page is
        // not refreshed.
        var obj = UnityEngine.GameObject.Find("SignInPageControl");

        if (obj)
        {
            obj.GetComponent<SignInPageControl>().OnClick_AccuItem(0);
        }
    }

	//调用详细查看界面
	public void CheckSignInThing(int id,int type, int index,int q){

        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;

        // The info page is placed at the pressed clone's world position, shifted by -15 on x and
        // +12 on y. The focus fields above are set before the page opens.
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = CloneList[index].transform.position + new Vector3(-15,12,0);

        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);

	}
}
