/*
 * Shows the in-game information panel for the current mode and keeps its timers and counts up to
 * date. Start hides every panel, reads the game mode once, opens the matching panel and subscribes
 * to the game timer, plus to the team kill counts in PVP; OnDisable removes those same
 * subscriptions. Each timer tick updates the shared countdown texts and fill, then passes PVC
 * ticks to InitSection for the chapter, time and grade, and GVE ticks to the UIGameInfoInGVE
 * child.
 */
using UnityEngine;
using MelvaLio.InGame.Data;

/// <summary>
/// 游戏中UI信息类
/// </summary>
public class UIGameInfo : MonoBehaviour
{
    //PVP模式UI显示部分
    public GameObject Obj_UIGameInPVP;

    //击杀数量限制
    public UnityEngine.UI.Text Text_TargetKillCount;
    //队友歼灭小怪数量
    public UnityEngine.UI.Text Text_TeamOwn_KillCount;
    //狩猎歼灭小怪数量
    public UnityEngine.UI.Text Text_TeamEnemy_KillCount;
    //PVP游戏剩余时间
    public UnityEngine.UI.Text Text_LeftTimerPVP;

    //PVE模式UI显示部分
    public GameObject Obj_UIGameInPVE;

    //PVE作战时剩余时间
    public UnityEngine.UI.Text Text_LeftTimer;
    public UnityEngine.Animation Ani_LeftTimer;
    public UnityEngine.Animation Ani_Tips;
    public UnityEngine.UI.Image TimeImage;

    //显示PVC章节
    public UnityEngine.UI.Text Text_AllLevel;
    public UnityEngine.UI.Text Text_Time;
    public UnityEngine.UI.Text Text_Grade;

    //当前关卡
    public GameObject UICurrentSection;    //当前关卡的UI
    public UnityEngine.UI.Text Text_CurrentSection;     //当前关卡

    /// <summary>
    /// Fetched from PVCManager in Start, only in PVC, and shown as the level total.
    /// </summary>
    private int AllLevel;  //所有关卡数
    //GVE模式内容处理
    private UIGameInfoInGVE uiGameInfoInGVE;


    //当前游戏模式
    private MainGameMode currentMainGameMode;

    void Start()
    {
        //GVE模式部分
        uiGameInfoInGVE = transform.GetComponentInChildren<UIGameInfoInGVE>();

        // Everything is hidden first so only the current mode's panel ends up visible; unlisted
        // modes fall back to the PVE panel.
        CloseAllGameInfo();

        //根据游戏模式打开相应的UI
        currentMainGameMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;
        switch (currentMainGameMode)
        {
            case MainGameMode.PVP:
                if (Obj_UIGameInPVP)
                {
                    Obj_UIGameInPVP.SetActive(true);
                }
                if (Text_TargetKillCount)
                {
                    Text_TargetKillCount.text = InGameDataSingleton.Instance.GameStatisticsManager.CurrentPVPKillCount_Limit.ToString();
                }
                // Subscribed only in PVP, which is why OnDisable unsubscribes under the same mode
                // check.
                InGameDataSingleton.Instance.GameStatisticsManager.OnTeamKillCountChangeAction += OnTeamKillCountChange;
                break;
            case MainGameMode.PVC:
                AllLevel = MelvaLio.Game.PVC.PVCManager.Instance.GetBigIdHasLittleNum();
                if (UICurrentSection)
                {
                    UICurrentSection.gameObject.SetActive(true);
                }
                break;
            case MainGameMode.GVE:
                if (uiGameInfoInGVE)
                {
                    uiGameInfoInGVE.SetActive(true);
                }
                break;
            case MainGameMode.PVE:
                if (Obj_UIGameInPVE)
                {
                    Obj_UIGameInPVE.SetActive(true);
                }
                break;
            default:
                if (Obj_UIGameInPVE)
                {
                    Obj_UIGameInPVE.SetActive(true);
                }
                break;
        }

        // The timer subscription is made in every mode.
        MainGameControl.Instance.OnGameTimerChangeAction += OnGameTimerChange;
    }

    void OnDisable()
    {
        // This mirrors Start, but Start runs only once per component, so re-enabling the object
        // does not restore these subscriptions.
        MainGameControl.Instance.OnGameTimerChangeAction -= OnGameTimerChange;
        if (currentMainGameMode == MainGameMode.PVP)
        {
            InGameDataSingleton.Instance.GameStatisticsManager.OnTeamKillCountChangeAction -= OnTeamKillCountChange;
        }
    }

    //关闭所有的游戏信息
    private void CloseAllGameInfo()
    {

        if (UICurrentSection)
        {
            UICurrentSection.gameObject.SetActive(false);
        }
        if (Obj_UIGameInPVE)
        {
            Obj_UIGameInPVE.SetActive(false);
        }
        if (Obj_UIGameInPVP)
        {
            Obj_UIGameInPVP.SetActive(false);
        }
        if (uiGameInfoInGVE)
        {
            uiGameInfoInGVE.SetActive(false);
        }

    }

    //游戏计时器改变通知
    private void OnGameTimerChange(bool plus, int seconds, int totalseconds)
    {
        // Once a countdown reaches 10 seconds or fewer, the red colour and tip animation are
        // applied on every tick; nothing here resets the colour.
        if (plus == false)
        {
            if (seconds <= 10)
            {
                if (Text_LeftTimer)
                {
                    Text_LeftTimer.color = Color.red;
                }
                if (Ani_Tips)
                {
                    Ani_Tips.Play();
                }
            }
        }

        if (TimeImage)
        {
            // Example: 45 seconds left of 180 gives a fill of 0.25.
            TimeImage.fillAmount = (float)seconds / totalseconds;
        }

        if (Text_LeftTimer)
        {
            // Minutes and seconds, two digits each, so 125 seconds shows 02:05.
            Text_LeftTimer.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }
        if (Text_LeftTimerPVP)
        {
            Text_LeftTimerPVP.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }
        if (Ani_LeftTimer)
        {
            Ani_LeftTimer.Play();
        }

        switch (currentMainGameMode)
        {
            case MainGameMode.PVC:
                InitSection(seconds);
                break;
            case MainGameMode.GVE:
                //GVE模式部分
                if (uiGameInfoInGVE)
                {
                    uiGameInfoInGVE.UpdateTimerData(seconds);
                }
                break;
        }
    }

    //歼灭怪物的数量改变
    private void OnTeamKillCountChange(int ownkillcount, int enemykillcount)
    {
        if (currentMainGameMode == MainGameMode.PVP)
        {
            if (Text_TeamOwn_KillCount)
            {
                Text_TeamOwn_KillCount.text = ownkillcount.ToString();
            }
            if (Text_TeamEnemy_KillCount)
            {
                Text_TeamEnemy_KillCount.text = enemykillcount.ToString();
            }
        }
    }
    #region PVC
    /// <summary>
    /// 初始化章节显示
    /// </summary>
    public void InitSection(int seconds)
    {
        // Compares through int because the stored mode and this GameMode are different enum types;
        // the else branch needs UICurrentSection assigned.
        if ((int)InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == (int)MelvaLio.Common.Data.Enumz.GameMode.PVC)
        {
            string chapterid = MelvaLio.Game.PVC.PVCManager.Instance.GetLittleSectionId().ToString();
            // Takes the two characters after the first three of the section id, so the id needs at
            // least five digits.
            string chapter = chapterid.Substring(3, 2);

            string level = string.Empty;
            // "10" is kept as is; otherwise every 0 is removed, so "05" becomes "5".
            if (chapter == "10")
            {
                level = "10";
            }
            else if (chapter.Contains("0"))
            {
                level = chapter.Replace("0", string.Empty);
            }
            else
            {
                level = chapter;
            }

            if (UICurrentSection)
            {
                // The generic PVE panel is hidden on every tick before the chapter panel is shown.
                if (Obj_UIGameInPVE)//把通用的关闭先
                {
                    Obj_UIGameInPVE.SetActive(false);
                }
                UICurrentSection.gameObject.SetActive(true);
            }
            if (Text_CurrentSection)
            {
                Text_CurrentSection.text = string.Format("{0}", level);
            }
            if (Text_AllLevel)
            {
                Text_AllLevel.text = string.Format("{0}", AllLevel);
            }
            if (Text_Time)
            {
                Text_Time.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
                // The elapsed seconds also go into the PVE statistics, but only when Text_Time is
                // assigned.
                InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.
                    GameNowTimer = seconds;
            }

            if (Text_Grade)
            {
                // The grade text refreshes only on whole minutes, such as 0, 60 and 120 seconds.
                if (seconds % 60 == 0)
                {
                    Text_Grade.text = MelvaLio.Game.PVC.PVCManager.Instance.GetGradeNameByTime(seconds);
                }

            }
        }
        else
        {
            UICurrentSection.gameObject.SetActive(false);
        }
    }
    #endregion
}
