/*
 * Fills one player row on a GVE result screen. Init fills it from server Parameters for another
 * player on a white background; InitMyMessage fills it from the local model on a yellow
 * background. SetType selects score or damage mode and sets the target. Update then counts the
 * shown number up toward that target, choosing the mode by comparing the label text. CreateReward
 * adds up to four reward icons that show an info popup while pressed. Clicking the head opens a
 * player window, and OnClick_ApplyToFriend sends a friend request and reports the outcome as a
 * tip.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class SampleResultItem:MonoBehaviour
{
    public Image Image_Head;
    public Text Text_Name;
    public Text Text_LV;
    public GameObject MVP;
    public Text Text_Type;
    public Text Text_Score;
    public UICreateChildren uicreate;
    public GameObject AddButton;
    public Text Text_Army;
    /// <summary>
    /// Set by Init or InitMyMessage. Read by the head-click window and by the friend request.
    /// </summary>
    int playerId;
    int totaScore;
    /// <summary>
    /// Sum of TotalDamage over every entry in PlayerDataDic. It is computed only while it is still
    /// 0, so later SetType calls reuse it.
    /// </summary>
    float allTotalDamage;
    public float myDamage;
    public Image Image_Bg;
    public Button Button_head;
    /// <summary>
    /// Keyed by stance, then by a group key, giving a list of reward entries.
    /// </summary>
    public Dictionary<int, Dictionary<int,List<Parameters> >> dic;
    public DropGoodInfoPageController GoodsInfoContorl;
    public WindowsControl WindowContorl;
    public SimpleErrorTipsPageControl simpleTip;
    /// <summary>
    /// Values shown during the count-up. They start at 0 and grow by 10000 per frame.
    /// </summary>
    float tempScore;
    float tempDamage;
    // Use this for initialization
    void Start()
    {
        // Looks up the info popup by its full hierarchy path and overwrites any value assigned in
        // the inspector.
        GoodsInfoContorl = GameObject.Find("GameResultPageControl/GVEResultPageControl/GVEGiftShowPageControl/GoodsInfoControl").GetComponent<DropGoodInfoPageController>();
    }
    public void Init(Parameters data,int pos)
    {
        playerId = data.GetInt("playerId");
        if(Text_LV)
        {
            Text_LV.text = string.Format("Lv.{0}", data.GetInt("userLevel"));
        }
        if (Text_Name)
        {
            Text_Name.text = string.Format("{0}", data.GetUtfString("nickName"));
        }
        if (Image_Head)
        {
            // Sprite name is built from the skin id; for example, skinId 3 gives "Player3_S".
            Image_Head.sprite = UICommonUtils.LoadSprite("Player" + data.GetInt("skinId") + "_S");
        }
        if (Button_head)
        {
            string n = data.GetUtfString("nickName");
            // Listeners are cleared so re-initialising does not stack clicks. The lambda reads the
            // playerId field at click time but captures n as it was during Init.
            Button_head.onClick.RemoveAllListeners();
            Button_head.onClick.AddListener(() => OnClick_Window(playerId,n,Button_head.gameObject));
        }
        if(Text_Army)
        {
            string na = Singleton<GVEManagerBll>.Instance.GetArmyNameByPosi(pos);
            // Without an army name for this position, the add button is hidden and Text_Army keeps
            // whatever text it had.
            if (string.IsNullOrEmpty(na))
            {
                if(AddButton)
                {
                    AddButton.gameObject.SetActive(false);
                }
            }
            else
            {
                Text_Army.text = string.Format("{0}", na);
                if (AddButton)
                {
                    AddButton.gameObject.SetActive(true);
                }
            }
        }
        if (Image_Bg)
        {
            Image_Bg.color = new Color(1, 1, 1, 1);
        }
    }
    public void InitMyMessage(PlayerGameDataInfoModel data)
    {
        if (Image_Bg)
        {
            Image_Bg.color = new Color(1, 1, 0, 1);
        }
        playerId = data.PlayerId;
        if (Text_LV)
        {
            Text_LV.text = string.Format("LV.{0}", data.UserLevel);
        }
        if (Text_Name)
        {
            Text_Name.text = string.Format("{0}", data.NickName);
        }
        if (Image_Head)
        {
            Image_Head.sprite = UICommonUtils.LoadSprite("Player" + data.SkinId + "_S");
        }
        if (Text_Army)
        {
            // The local player's row shows the add button only when in a legion, with the legion
            // name taken from LegionSystemManager.
            if (Singleton<PlayerData>.Instance.BaseData.LegionID == 0)
            {
                if (AddButton)
                {
                    AddButton.gameObject.SetActive(false);
                }
            }
            else
            {
                LegionBaseInfoModel model = Singleton<LegionSystemManager>.Instance.LegionBaseInfo;
                Text_Army.text = string.Format("{0}", model.LegionName);
                if (AddButton)
                {
                    AddButton.gameObject.SetActive(true);
                }
            }
        }
    }
    public void SetMVP(bool isMVP)
    {
        if (MVP)
        {
            MVP.SetActive(isMVP);
        }
    }
    /// <summary>
    /// type 0 selects score and type 1 selects damage; other values change nothing. stance must be
    /// a key in PlayerDataDic.
    /// </summary>
    public void SetType(int type,int stance)
    {
        switch(type)
        {
            case 0:
                if(Text_Type)
                {
                    Text_Type.text = string.Format("{0}", "分数：");
                }
                if (Text_Score)
                {
                    totaScore = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalScore;
                    Text_Score.text = string.Format("{0}", totaScore);
                }
                break;
            case 1:
                if (Text_Type)
                {
                    Text_Type.text = string.Format("{0}", "伤害：");
                }
                if (Text_Score)
                {
                    if (allTotalDamage == 0)
                    {
                        foreach (int s in MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.Keys)
                        {
                            allTotalDamage += MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[s].TotalDamage;
                        }
                    }
                    // With no damage recorded by anyone, the row shows 0(0%) and returns before
                    // myDamage is set.
                    if (allTotalDamage == 0)
                    {
                        Text_Score.text = string.Format("{0}({1:0}%)", 0, 0);
                        return;
                    }
                    myDamage = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalDamage;
                    // The percentage is formatted to a string first, so the {1:0} specifier has no
                    // effect on it. For example, 25000 of 100000 gives "25.0".
                    string total = ((float)tempDamage / allTotalDamage * 100).ToString("0.0");
                    Text_Score.text = string.Format("{0}({1:0}%)", myDamage, total);
                }
                break;
        }
    }
    /// <summary>
    /// Text_Type is read without a null check, and the mode follows the exact label text set by
    /// SetType.
    /// </summary>
    void Update()
    {
        if(Text_Type.text == "分数：")
        {
            if (Text_Score)
            {
                // Count-up example: with totaScore 35000, frames show 10000, 20000, 30000, 40000,
                // then settle on 35000. One frame can overshoot before the final value.
                if (tempScore < totaScore)
                {
                    tempScore += 10000;
                    Text_Score.text = string.Format("{0}", tempScore);
                }
                else
                {
                    Text_Score.text = string.Format("{0}", totaScore);
                }
            }
        }
        else if(Text_Type.text == "伤害：")
        {
            if (Text_Score)
            {
                if (tempDamage < myDamage)
                {
                    tempDamage += 10000;
                    string total = ((float)tempDamage / allTotalDamage * 100).ToString("0.0");
                    Text_Score.text = string.Format("{0}({1:0}%)", tempDamage, total);
                }
                else
                {
                    string total = ((float)myDamage / allTotalDamage * 100).ToString("0.0");
                    Text_Score.text = string.Format("{0}({1:0}%)", myDamage, total);
                }
            }
        }
      
    }
    /// <summary>
    /// Reads the reward map for this stance and returns on a null map or a missing stance. At most
    /// four items are created in total across all groups.
    /// </summary>
    public void CreateReward(int stance)
    {
        dic = Singleton<GVEManagerBll>.Instance.GetAllRewardMap();
        if (dic == null)
        {
            return;
        }
        if (!dic.ContainsKey(stance))
        {
            return;
        }
        int j = 0;
        foreach (int s in dic[stance].Keys)
        {
            for (int i = 0; i < dic[stance][s].Count; i++)
            {
                GameObject go = uicreate.CreateOneItem();
                go.GetComponent<SampleResultRewardItem>().Init(dic[stance][s][i]);
                // id, type and go are declared inside the loop body, so each item's delegates keep
                // their own values. Pressing shows the info popup at the item, and releasing hides
                // it.
                int id = dic[stance][s][i].GetInt("matId");
                int type = dic[stance][s][i].GetInt("matType");
                go.GetComponent<SignInGoodsEvent>().OnDown = delegate { Onclick_DropGoodsInfo(id, type, go.transform.position, 0); };
                go.GetComponent<SignInGoodsEvent>().OnUp = delegate { GoodsInfoContorl.SetPageDeactive(); };
                j++;
                if (j >= 4)
                {
                    j = 0;
                    return;
                }
            }

        }
    }
    public void OnClick_ApplyToFriend()
    {
        // The response handler is registered before sending so the reply is not missed. A
        // synchronous failure unregisters it.
        Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse,ActionApplyTest);
        ResultActionModel m = Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.SendMakeGameFriendApply(playerId);
        if (!m.IsSuccess)
        {
            // Codes 20010 and 20009 map to the same message, but only 20010 opens the tip page
            // here. Other failures only set the tip text.
            if (m.ErrorCode == 20010)
            {
                CommonToolPageManager.Instance.Current_Tips = "该玩家与您不同服";
                simpleTip.SetPageActive();
            }
            else if (m.ErrorCode == 20009)
            {
                CommonToolPageManager.Instance.Current_Tips = "该玩家与您不同服";
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = m.ErrorMsg;
            }
            Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        }
        
    }
    /// <summary>
    /// The same player id goes into both the add-friend and block slots before the window opens
    /// next to the clicked object.
    /// </summary>
    public void OnClick_Window(int playerid, string name, GameObject obj)
    {
        UICommonPageData.Instance.CurrentAddFriendId = playerid;
        UICommonPageData.Instance.CurrentBlackFriendId = playerid;
        UICommonPageData.Instance.CurrentBlackFriendName = name;
        WindowContorl.SetPageActive();
        WindowContorl.ResetPos(obj);
    }
    void ActionApplyTest(object Result)
    {
        // Unregisters first so the handler handles one response only. Both success and failure
        // then show a tip.
        Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<MelvaLio.Bll.PlayerFriendInfoBll>.Instance.SendMakeGameFriendApplyResponse, ActionApplyTest);
        ResultActionModel m = Result as ResultActionModel;
        if (m.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "申请成功";
            simpleTip.SetPageActive();
            Debug.LogError("申请成功 Error");
        }
        else
        {
            if (m.ErrorCode == 20010)
            {
                CommonToolPageManager.Instance.Current_Tips = "该玩家与您不同服";
            }
            else if (m.ErrorCode == 20009)
            {
                CommonToolPageManager.Instance.Current_Tips = "该玩家与您不同服";
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = m.ErrorMsg;
            }
            simpleTip.SetPageActive();
            Debug.LogError("Action Error");
        }
    }
    /// <summary>
    /// q is stored as the focused material's quality. The popup is placed at the item position
    /// offset by (-15, 12, 0).
    /// </summary>
    public void Onclick_DropGoodsInfo(int id, int type, Vector3 pt, int q)
    {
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
