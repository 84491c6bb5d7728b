/*
 * Fills the victory result page. Init writes the map name, difficulty, coin and experience, then
 * builds one ResultList row with its rewards for each slot from 1 to 4. The slot equal to
 * GVEManagerBll.Instance.Stance is filled from the local player model and the rest from
 * GetPlayerInfo. Total and damage scores are gathered for each slot and sorted ascending, and the
 * slot holding the highest total is flagged as MVP. Light hides the selected tab marker and
 * reorders the rows by score or damage, finding each row by the score text it displays.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class GveWinPageControl : BasicPageControl
{
    public Text MapName;
    public Text GameMode;
    public Text Exp;
    public Text Coin;
    private MelvaLio.Base.Utils.Parameters TeamInfo;
    private PlayerGameDataInfoModel PlayerInfo;
    public System.Collections.Generic.List<SampleResultItem> ResultList = new System.Collections.Generic.List<SampleResultItem>();
    public System.Collections.Generic.List<GameObject> CheckIn = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<int> ScoreList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> DamageList = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Maps each slot to its total score; used only to turn the highest sorted score back into a
    /// slot number.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> ScoreDic = new System.Collections.Generic.Dictionary<int, int>();
    // Use this for initialization
    void Start()
    {

    }

    public override void SetPageActive()
    {
        Init();
        base.SetPageActive();
    }
    void Init()
    {
        if (MapName)
        {
            MapName.text = string.Format("{0}", GVEManagerBll.Instance.GetNowSectionName());
        }
        // Only difficulty values 1 to 3 set GameMode; any other value keeps the previous text.
        switch (GVEManagerBll.Instance.GetDefficulByNowId())
        {
            case 1:
                GameMode.text = string.Format("<color=#518435>{0}</color><color=#325e20>{1}</color>","简单","EASY");
                break;
            case 2:
                GameMode.text = string.Format("<color=#703584>{0}</color><color=#4d215b>{1}</color>", "困难", "HARD");
                break;
            case 3:
                GameMode.text = string.Format("<color=#843535>{0}</color><color=#6d2323>{1}</color>", "噩梦", "NIGHTMRE");
                break;
        }
        if (Coin)
        {
            Coin.text = string.Format("{0}", GVEManagerBll.Instance.GetLsMoneyNum());
        }
        if (Exp)
        {
            Exp.text = string.Format("{0}", GVEManagerBll.Instance.GetSectionExp());
        }
        // Clearing first keeps each list at exactly four entries and stops ScoreDic.Add from
        // throwing on keys left from an earlier opening.
        ScoreList.Clear();
        DamageList.Clear();
        ScoreDic.Clear();
        // Row i - 1 belongs to slot i. PlayerDataDic is read without a key check, so it needs
        // entries for slots 1 to 4.
        for (int i = 1; i < 5; i++)
        {
            if (i != GVEManagerBll.Instance.Stance)
            {
                MelvaLio.Base.Utils.Parameters info = GVEManagerBll.Instance.GetPlayerInfo(i);
                ResultList[i - 1].Init(info,i);
                ResultList[i - 1].CreateReward(i);
                ScoreList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
                DamageList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].DamageScore);
                ScoreDic.Add(i, MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
            }
            else
            {
                PlayerInfo = PlayerGameDataInfoBll.GetPlayerInfo();

                ResultList[i - 1].InitMyMessage(PlayerInfo);
                ResultList[i - 1].CreateReward(i);
                ScoreList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
                DamageList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].DamageScore);
                ScoreDic.Add(i, MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
            }
        }

        ScoreList.Sort();
        DamageList.Sort();
        for (int i=1; i < 5; i++)
        {
            if (i != GVEManagerBll.Instance.Stance)
            {
                MelvaLio.Base.Utils.Parameters info = GVEManagerBll.Instance.GetPlayerInfo(i);
                // Both branches compare the slot with GetMVPPlayerId, so exactly one row is marked
                // when some slot matches.
                if(i==GetMVPPlayerId())
                {
                    ResultList[i-1].SetMVP(true);
                }
                else
                {
                    ResultList[i-1].SetMVP(false);
                }
            }
            else
            {
                if (GVEManagerBll.Instance.Stance == GetMVPPlayerId())
                {
                    ResultList[i-1].SetMVP(true);
                }
                else
                {
                    ResultList[i-1].SetMVP(false);
                }
            }
        }
        Light(0);
    }
    /// <summary>
    /// Scans ScoreDic in enumeration order and returns the first slot whose total equals
    /// ScoreList[3], the maximum after sorting. If two slots share that total, only the first one
    /// found is returned.
    /// </summary>
    public int GetMVPPlayerId()
    {
        foreach(int i in ScoreDic.Keys)
        {
            if (ScoreDic[i] == ScoreList[3])
            {
                return i;
            }
        }
        return 0;
    }
    public void OnClick_Score()
    {
        Light(0);
    }
    public void OnClick_Damage()
    {
        Light(1);
    }
    public void Light(int id)
    {
        for(int i = 0; i < CheckIn.Count; i++)
        {
            CheckIn[i].gameObject.SetActive(true);
        }
        // The markers work inversely: the selected tab's object is the one hidden and all the
        // others are shown.
        CheckIn[id].gameObject.SetActive(false);
        for (int i=1; i < 5; i++)
        {
            if (i != GVEManagerBll.Instance.Stance)
            {
                MelvaLio.Base.Utils.Parameters info = GVEManagerBll.Instance.GetPlayerInfo(i);
                ResultList[i-1].SetType(id,i);
            }
            else
            {
                PlayerGameDataInfoModel PlayerInfo = PlayerGameDataInfoBll.GetPlayerInfo();
                ResultList[i - 1].SetType(id, GVEManagerBll.Instance.Stance);
            }
        }
        // id 0 orders the rows by total score and every other id orders them by damage.
        if (id == 0)
        {
            SortScoreItem(ScoreList);
        }
        else
        {
            SortScoreItem(DamageList);
        }
    }
    /// <summary>
    /// Reads the ascending list backwards so that rank 0 gets the largest value. Example: damages
    /// 5, 25, 15, 35 sort to 5, 15, 25, 35. The row showing 35 moves to sibling index 0 and the row
    /// showing 5 moves to index 3.
    /// </summary>
    public void SortScoreItem(System.Collections.Generic.List<int> list)
    {
        for (int i = 0; i < ResultList.Count; i++)
        {
            SetItemScoreIndex(ResultList, list[3 - i], i);
        }
    }
    public void SetItemScoreIndex(System.Collections.Generic.List<SampleResultItem> itemlist, int Score, int ItemIndex)
    {
        foreach (SampleResultItem item in itemlist)
        {
            // Because rows are matched by their displayed text, a row moves only if its Text_Score
            // currently shows the value, and rows showing equal values all move to the same index.
            if (item.Text_Score.text == Score.ToString())
            {
                item.transform.SetSiblingIndex(ItemIndex);
            }
        }
    }
}
