/*
 * Shows the clear page for each stage for the four GVE slots and marks the slot with the highest
 * total score as MVP. SetPageActive sets isActive and runs Init. Init first invokes the static
 * reflash callback if one is assigned, then clears the score collections and initialises each
 * PassItemList row from the local player model or from GetPlayerInfo. The title shows a stage
 * number derived from the current small section id. OnGameStatusChange closes the page for any
 * status other than WAITTOBEGIN and SMALLEND.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class GvePassLevelControl : BasicPageControl
{
    public delegate void ReflashLevel();
    public delegate void ShowAiInfo(string str, float time = 5);
    /// <summary>
    /// Static, so every instance shares a single callback; Init calls it only when it is not null.
    /// </summary>
    public static ReflashLevel reflash;
    public static ShowAiInfo showAiInfo;
    public System.Collections.Generic.List<PassLevelItem> PassItemList = new System.Collections.Generic.List<PassLevelItem>();
    public Text Title;
    /// <summary>
    /// True between SetPageActive and the next SetPageDeactive that takes effect.
    /// </summary>
    private bool isActive = false;
    public System.Collections.Generic.List<int> ScoreList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> DamageList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.Dictionary<int, int> ScoreDic = new System.Collections.Generic.Dictionary<int, int>();

    void Start()
    {
    }
    void OnDisable()
    {
    }
    public override void SetPageActive()
    {
        isActive = true;
        Init();

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Skips the base deactivation when the page was not opened through SetPageActive or has
        // already been closed.
        if (isActive)
        {
            base.SetPageDeactive();
            isActive = false;
        }
    }
    void OnGameStatusChange(MainGameControl.GameStatus status)
    {
        switch (status)
        {
            case MainGameControl.GameStatus.WAITTOBEGIN:
            case MainGameControl.GameStatus.SMALLEND:
                break;
            default:
                if (isActive)
                {
                    Debug.LogError("关闭结算页面");
                    SetPageDeactive();
                    isActive = false;
                }
                break;
        }
    }

    void Init()
    {
        if (reflash != null) reflash();
        // Needed before filling, because ScoreDic.Add throws on a slot key left over from a
        // previous opening.
        Clear();
        for (int i = 1; i < 5; i++)
        {
            MelvaLio.Base.Utils.Parameters info;
            if (i != GVEManagerBll.Instance.Stance)
            {
                info = GVEManagerBll.Instance.GetPlayerInfo(i);
                PassItemList[i - 1].Init(info,i);
                ScoreList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
                DamageList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].DamageScore);
                ScoreDic.Add(i, MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
            }
            else
            {
                PlayerGameDataInfoModel PlayerInfo = PlayerGameDataInfoBll.GetPlayerInfo();
                PassItemList[i - 1].InitMyMessage(PlayerInfo, GVEManagerBll.Instance.Stance);
                ScoreList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
                DamageList.Add(MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].DamageScore);
                ScoreDic.Add(i, MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[i].TotalScore);
            }
        }
        // Ascending sort, so ScoreList[3] is the top score that GetMVPPlayerId looks for.
        ScoreList.Sort();
        DamageList.Sort();
        for (int i=1; i < 5; i++)
        {
            if (i != GVEManagerBll.Instance.Stance)
            {
                MelvaLio.Base.Utils.Parameters info = GVEManagerBll.Instance.GetPlayerInfo(i);
                // GetMVPPlayerId is recomputed for each row. Only the slot it returns gets the MVP
                // mark, so when top scores are equal just one row is marked.
                if (i == GetMVPPlayerId())
                {
                    PassItemList[i - 1].SetMVP(true);
                }
                else
                {
                    PassItemList[i - 1].SetMVP(false);
                }
            }
            else
            {
                if (GVEManagerBll.Instance.Stance == GetMVPPlayerId())
                {
                    PassItemList[i - 1].SetMVP(true);
                }
                else
                {
                    PassItemList[i - 1].SetMVP(false);
                }
            }
        }
        if (Title)
        {
            // Example: a small section id of 1005 gives (1005 - 1) % 100 = 4.
            Title.text = string.Format("{0}", (GVEManagerBll.Instance.GetNowLittleSectionId() - 1) % 100);
        }
    }
    /// <summary>
    /// Returns the first slot in ScoreDic enumeration order whose total equals the sorted maximum,
    /// or 0 if no slot matches.
    /// </summary>
    public int GetMVPPlayerId()
    {
        foreach (int i in ScoreDic.Keys)
        {
            if (ScoreDic[i] == ScoreList[3])
            {
                return i;
            }
        }
        return 0;
    }
    public void Clear()
    {
        ScoreList.Clear();
        DamageList.Clear();
        ScoreDic.Clear();
    }
}
