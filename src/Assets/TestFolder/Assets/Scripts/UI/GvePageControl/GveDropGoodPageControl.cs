/*
 * Shows reward lists per slot. Init writes the four players' names into TextName and loads the
 * nested reward map from GVEManagerBll, then opens slot 1's rewards and the first tab.
 * OnClick_Name builds one MoreRewardItem for each level key of the chosen slot, and
 * OnClick_CheckIn marks the selected tab.
 */
using MelvaLio.Base.Utils;
using MelvaLio;
using UnityEngine;
using UnityEngine.UI;

public class GveDropGoodPageControl : BasicPageControl
{
    public System.Collections.Generic.List<Text> TextName = new System.Collections.Generic.List<Text>();
    public System.Collections.Generic.List<GameObject> checkInList = new System.Collections.Generic.List<GameObject>();
    public UICreateChildren uiCreateLevelInfo;
    /// <summary>
    /// Maps a slot number to a level number, and that level number to the level's reward entries,
    /// as read by OnClick_Name and MoreRewardItem.Init.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Parameters>>> allList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Parameters>>>();
    ///<para>PVE回合奖励列表</para>
    public System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
    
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
        Init();
        base.SetPageActive();
    }
    public void Init()
    {
        MelvaLio.Model.PlayerGameDataInfoModel PlayerInfo = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo();
        allList = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.GetAllRewardMap();
        for (int i = 1; i < 5; i++)
        {
            if (i != GVEManagerBll.Instance.Stance)
            {
                Parameters info = GVEManagerBll.Instance.GetPlayerInfo(i);
                TextName[i-1].text = string.Format("{0}", info.GetUtfString("nickName"));
                // TextName holds two groups of four labels: slot i writes indexes i - 1 and i + 3,
                // so slot 2 fills labels 1 and 5.
                TextName[i + 3].text = string.Format("{0}", info.GetUtfString("nickName"));
            }
            else
            {
                TextName[i-1].text = string.Format("{0}", PlayerInfo.NickName);
                TextName[i + 3].text = string.Format("{0}", PlayerInfo.NickName);
            }
        }
        OnClick_Name(1);
        OnClick_CheckIn(0);
    }
    public void OnClick_CheckIn(int id)
    {
        // Hides every tab marker and then shows only the one at id, which must be a valid index.
        for (int i = 0; i < checkInList.Count; i++)
        {
            checkInList[i].SetActive(false);
        }
        checkInList[id].SetActive(true);
    }
    public void OnClick_Name(int stance)
    {
        DeleteGameObject();
        // A slot that is missing from the map leaves the list empty once the old items have been
        // destroyed.
        if (allList.ContainsKey(stance))
        {
            foreach (int i in allList[stance].Keys)
            {
                GameObject temp = uiCreateLevelInfo.CreateOneItem();
                temp.GetComponent<MoreRewardItem>().Init(allList[stance][i], i);
                list.Add(temp);
            }
        }
    }
    public void DeleteGameObject()
    {
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
}
