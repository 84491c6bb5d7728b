/*
 * Fills a four-slot team panel for a PVP mate or result screen, where slot 0 is the local player,
 * slot 1 the teammate and slots 2 and 3 the opponents, each with name, avatar, weapon, kills,
 * deaths and score. InitData fills names and icons from PlayerData and PVPManager, then starts an
 * avatar flicker that Update drives on a timer. UpdateData stops that flicker and rebuilds every
 * slot from PVPManager.PlayerInfoList, splitting players by stance parity. On the result screen it
 * also writes scores and name-click handlers that open a friend/blacklist window through
 * OpenWindows. UpdateMessage fills the grade, rank and coin totals, and UpdateScore fills the kill
 * and death counts of one slot.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using System.Collections.Generic;
using System.Text;
using MelvaLio.Model;

/// <summary>
/// PVPResultUI组成数据结构
/// </summary>
public class GameTeamInfoItem : MonoBehaviour
{
    /// <summary>
    /// Widget references for one slot, wired in the inspector; writes to them are guarded by checks
    /// on the Text or Obj references.
    /// </summary>
    [System.Serializable]
    public class UITeamMember
    {
        public GameObject Obj_Member;
        public UnityEngine.UI.Text Text_Name;
        public UnityEngine.UI.Image Image_Icon;
        public UnityEngine.UI.Image Image_WeaponIcon;
        public UnityEngine.UI.Text Text_KillNumber;
        public UnityEngine.UI.Text Text_DeadNumber;
        public UnityEngine.UI.Text Text_Score;
    }

    [System.Serializable]
    public class UITeamInfo
    {
        /// <summary>
        /// Indexed by slot: 0 local player, 1 teammate, 2 and 3 opponents, as UpdateData assigns
        /// them. The length comes from the serialized data, and InitData and UpdateData index slots
        /// 1 and 3 directly, so four entries are expected.
        /// </summary>
        public UITeamMember[] Team_Menber_List = new UITeamMember[4];
    }
    /// <summary>
    /// PVPResult appends "_X" to every avatar sprite name and enables the score and name-button
    /// code in UpdateData; PVPMate makes InitData clear PVPManager data first.
    /// </summary>
    public enum UIType
    {
        PVPResult,
        PVPMate,
    }
    public UnityEngine.UI.Text Text_MilitaryRank;
    public UnityEngine.UI.Text Text_Grade;
    public UnityEngine.UI.Text Text_PK_Money;
    /// <summary>
    /// Friend/blacklist popup that OpenWindows shows and positions.
    /// </summary>
    public WindowsControl windows;
    public UITeamInfo uiTeamInfo;

    /// <summary>
    /// Set by InitData and cleared by UpdateData; while true, Update cycles the avatars of slots 1
    /// to 3.
    /// </summary>
    private bool IsChanging;
    /// <summary>
    /// Seconds accumulated since the last flicker step.
    /// </summary>
    private float pastTimer;

    /// <summary>
    /// Only the values 2 and 4 change slot visibility in InitData.
    /// </summary>
    private int PlayerNumber = 2;
    /// <summary>
    /// Flicker step counter, cycling 1, 2, 3.
    /// </summary>
    private int iconnumber = 1;

    private PVPResultPageControl PVPResultControl;
    public UIType PVPCurrenUI = UIType.PVPMate;

    void Start()
    {
        // Looks up the result page controller on this object or one of its parents.
        PVPResultControl = transform.GetComponentInParent<PVPResultPageControl>();
    }

    /// <summary>
    /// Fills slot 0 from the local PlayerData and slots 1 to 3 from PVPManager.GetPlayerInfo by
    /// slot index, then starts the avatar flicker. UpdateData is the call that stops the flicker
    /// and replaces these values.
    /// </summary>
    public void InitData(int playercount)
    {
        // On the mate screen PVPManager data is cleared before the slots below read it.
        if (PVPCurrenUI == UIType.PVPMate)
        {
            PVPManager.Instance.ClearData();
        }
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.PVP)
        {
            PlayerNumber = playercount;
            // Two players hide slots 1 and 3, leaving only 0 and 2; four players show them again;
            // any other count leaves visibility as it was.
            if (PlayerNumber == 2)
            {
                if (uiTeamInfo.Team_Menber_List[1].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[1].Obj_Member.SetActive(false);
                }
                if (uiTeamInfo.Team_Menber_List[3].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[3].Obj_Member.SetActive(false);
                }
            }
            else if (PlayerNumber == 4)
            {
                if (uiTeamInfo.Team_Menber_List[1].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[1].Obj_Member.SetActive(true);
                }
                if (uiTeamInfo.Team_Menber_List[3].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[3].Obj_Member.SetActive(true);
                }
            }
        }
        // Slot 0 is filled only when its name Text is wired; its Image_Icon is then used without a
        // check.
        if (uiTeamInfo.Team_Menber_List[0].Text_Name)
        {
            uiTeamInfo.Team_Menber_List[0].Text_Name.text = PlayerData.Instance.BaseData.NickName;
            // The avatar sprite name is "Player" plus the skin id, with "_X" on the result screen:
            // skin 3 gives "Player3" or "Player3_X". If that sprite fails to load, the skin-1 name
            // for the same screen is used instead.
            StringBuilder sb = new StringBuilder(15);
            sb.AppendFormat("Player{0}", PlayerData.Instance.BaseData.SkinId);
            if (PVPCurrenUI == UIType.PVPResult)
            {
                sb = sb.Append("_X");
            }
            uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite(sb);
            if (uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite == null)
            {
                if (PVPCurrenUI == UIType.PVPResult)
                {
                    uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                }
                else
                {
                    uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                }
            }
            // The local weapon icon comes from the leader's primary weapon; when there is none,
            // the icon sprite is cleared.
            PlayerWeaponModel WeaponModel = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            if (uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon)
            {
                if (WeaponModel != null)
                {
                    uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon.sprite = UICommonUtils.LoadSprite(WeaponModel.WeaonBaseInfo.Image);
                }
                else
                {
                    uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon.sprite = null;
                }
            }
        }
        // Slots 1 to 3 read PVPManager by slot index; a slot is skipped wherever its data is null
        // or its widget is unassigned.
        for (int i = 1; i < 4; i++)
        {
            var playerData = PVPManager.Instance.GetPlayerInfo(i);
            if ((i < uiTeamInfo.Team_Menber_List.Length) && uiTeamInfo.Team_Menber_List[i].Text_Name && (playerData != null))
            {
                uiTeamInfo.Team_Menber_List[i].Text_Name.text = playerData.GetUtfString("nickName");
            }
            if ((i < uiTeamInfo.Team_Menber_List.Length) && uiTeamInfo.Team_Menber_List[i].Image_Icon && (playerData != null))
            {
                StringBuilder sb = new StringBuilder(15);
                sb.AppendFormat("Player{0}", playerData.GetInt("skinId"));
                if (PVPCurrenUI == UIType.PVPResult)
                {
                    sb = sb.Append("_X");
                }
                uiTeamInfo.Team_Menber_List[i].Image_Icon.sprite = UICommonUtils.LoadSprite(sb);
                if (uiTeamInfo.Team_Menber_List[i].Image_Icon.sprite == null)
                {
                    if (PVPCurrenUI == UIType.PVPResult)
                    {
                        uiTeamInfo.Team_Menber_List[i].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                    }
                    else
                    {
                        uiTeamInfo.Team_Menber_List[i].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                    }
                }
            }
            // The weapon icon uses the first entry of the weapon list for that index, and only
            // when that list is non-empty.
            if (PVPManager.Instance.GetPVPWeaponInfo(i) != null)
            {
                if ((i < uiTeamInfo.Team_Menber_List.Length) && uiTeamInfo.Team_Menber_List[i].Image_WeaponIcon && PVPManager.Instance.GetPVPWeaponInfo(i).Count > 0)
                {
                    uiTeamInfo.Team_Menber_List[i].Image_WeaponIcon.sprite = UICommonUtils.LoadSprite(PVPManager.Instance.GetPVPWeaponInfo(i)[0].WeaonBaseInfo.Image);
                }
            }
        }
        // Starts the flicker in Update, whose steps overwrite the slot 1 to 3 avatars set above.
        IsChanging = true;
    }

    /// <summary>
    /// Every 0.2 s while IsChanging is set, advances iconnumber through 1, 2, 3. Steps 1 and 2 set
    /// slots 1 to 3 to "Player1" or "Player2" (plus "_X" on the result screen), and step 3 loads
    /// nothing, so the cycle shows Player1 for 0.2 s and Player2 for 0.4 s.
    /// </summary>
    void Update()
    {
        if (!IsChanging)
        {
            return;
        }
        pastTimer += Time.deltaTime;
        // pastTimer is reset to zero after each step, so time beyond 0.2 s is dropped rather than
        // carried into the next step.
        if (pastTimer >= 0.2f)
        {
            if (iconnumber == 1 || iconnumber == 2)
            {
                StringBuilder sb = new StringBuilder(15);
                sb.AppendFormat("Player{0}", iconnumber);
                if (PVPCurrenUI == UIType.PVPResult)
                {
                    sb = sb.Append("_X");
                }
                var spr = UICommonUtils.LoadSprite(sb);
                for (int i = 1; i < uiTeamInfo.Team_Menber_List.Length; i++)
                {
                    if (uiTeamInfo.Team_Menber_List[i].Image_Icon)
                    {
                        uiTeamInfo.Team_Menber_List[i].Image_Icon.sprite = spr;
                    }
                    // Inside the loop, slot 0 also gets the skin-1 fallback if its sprite is still
                    // null.
                    if (uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite == null)
                    {
                        if (PVPCurrenUI == UIType.PVPResult)
                        {
                            uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                        }
                        else
                        {
                            uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                        }
                    }
                }
            }
            pastTimer = 0f;
            iconnumber++;
            if (iconnumber >= 4)
            {
                iconnumber = 1;
            }
        }
    }

    /// <summary>
    /// Final fill of the panel: stops the flicker, refreshes the totals via UpdateMessage, then
    /// rewrites every slot from live data, with kills and deaths from UpdateScore.
    /// </summary>
    public void UpdateData()
    {
        // Cleared first so that Update, on later frames, does not overwrite the avatars written
        // below.
        IsChanging = false;
        UpdateMessage();
        if (uiTeamInfo.Team_Menber_List[0].Text_Name)
        {
            uiTeamInfo.Team_Menber_List[0].Text_Name.text = PlayerData.Instance.BaseData.NickName;
            StringBuilder sb = new StringBuilder(15);
            sb.AppendFormat("Player{0}", PlayerData.Instance.BaseData.SkinId);
            if (PVPCurrenUI == UIType.PVPResult)
            {
                sb = sb.Append("_X");
            }
            uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite(sb);
            if (uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite == null)
            {
                if (PVPCurrenUI == UIType.PVPResult)
                {
                    uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                }
                else
                {
                    uiTeamInfo.Team_Menber_List[0].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                }
            }
            PlayerWeaponModel WeaponModel = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            if (uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon)
            {
                if (WeaponModel != null)
                {
                    uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon.sprite = UICommonUtils.LoadSprite(WeaponModel.WeaonBaseInfo.Image);
                }
                else
                {
                    uiTeamInfo.Team_Menber_List[0].Image_WeaponIcon.sprite = null;
                }
            }
            UpdateScore(0, PlayerData.Instance.BaseData.PlayerId);
            // On the result screen, slot 0's score is the gradeScore from CalcResultData, computed
            // only on a GameWin outside a Room1v1_HasFriend room; otherwise it is read from an
            // empty Parameters. The win branch indexes PlayerDataDic directly, so the local player
            // id must be present there.
            if (PVPCurrenUI == UIType.PVPResult)
            {
                Parameters ResultParam = new Parameters();
                if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.CommonStatisticsData.GameWin &&
                    RoomManager.Instance.RoomType != RoomEnumType.Room1v1_HasFriend) // 如果胜利
                {
					ResultParam = PVPManager.Instance.CalcResultData(PlayerData.Instance.BaseData.UserVIPLevel,
                        PlayerData.Instance.BaseData.MilitaryRank,
                        PlayerData.Instance.BaseData.Grade,
                        MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[PlayerData.Instance.BaseData.PlayerId].KillCount,
                        0);
                }
				if (uiTeamInfo.Team_Menber_List[0].Text_Score)
                {
					uiTeamInfo.Team_Menber_List[0].Text_Score.text = string.Format("{0}", ResultParam.GetInt("gradeScore"));
                }
            }
        }
        // Players are split by stance parity: entries whose stance % 2 matches the local stance go
        // to slot 1, and the rest fill slots from 2 upward. Example: local stance 3 gives parity
        // 1, so an entry with stance 1 goes to slot 1, and entries with stances 0 and 2 go to
        // slots 2 and 3.
        int leaderPlayer = PVPManager.Instance.Stance % 2;
        int nowPlayer = 2;
        var List = PVPManager.Instance.PlayerInfoList;

        foreach (var item in List)
        {
            int player = item.GetInt("stance") % 2;
            // Every same-parity entry writes slot 1, so the last one processed stays; the score
            // and name button are skipped for the entry that is the local player.
            if (player == leaderPlayer)
            {
                if (uiTeamInfo.Team_Menber_List[1].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[1].Text_Name.text = item.GetUtfString("nickName");
                    StringBuilder sb = new StringBuilder(15);
                    // This path builds avatar names from the entry's iconId, whereas InitData uses
                    // skinId.
                    sb.AppendFormat("Player{0}", item.GetInt("iconId"));
                    if (PVPCurrenUI == UIType.PVPResult)
                    {
                        sb = sb.Append("_X");
                    }
                    uiTeamInfo.Team_Menber_List[1].Image_Icon.sprite = UICommonUtils.LoadSprite(sb);
                    if (uiTeamInfo.Team_Menber_List[1].Image_Icon.sprite == null)
                    {
                        if (PVPCurrenUI == UIType.PVPResult)
                        {
                            uiTeamInfo.Team_Menber_List[1].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                        }
                        else
                        {
                            uiTeamInfo.Team_Menber_List[1].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                        }
                    }
                    // The weapon list is looked up by the entry's stance, not by the slot index.
                    if (PVPManager.Instance.GetPVPWeaponInfo(item.GetInt("stance")) != null)
                    {
                        if (uiTeamInfo.Team_Menber_List[1].Image_WeaponIcon &&
                            PVPManager.Instance.GetPVPWeaponInfo(item.GetInt("stance")).Count > 0)
                        {
                            uiTeamInfo.Team_Menber_List[1].Image_WeaponIcon.sprite = UICommonUtils
                                .LoadSprite(PVPManager.Instance.GetPVPWeaponInfo(item.GetInt("stance"))[0].WeaonBaseInfo.Image);
                        }
                    }
                    if (PVPCurrenUI == UIType.PVPResult && item.GetInt("playerId") != PlayerData.Instance.BaseData.PlayerId)
                    {
                        Parameters ResultParam = new Parameters();
                        // Teammate scores depend on the own team's Win flag, not on the local
                        // GameWin flag.
                        if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win &&
                            RoomManager.Instance.RoomType != RoomEnumType.Room1v1_HasFriend) // 如果胜利
                        {
							ResultParam = PVPManager.Instance.CalcResultData(item.GetInt("userVIPLevel"),
                                item.GetInt("militaryRank"),
                                item.GetInt("grade"),
                                MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[item.GetInt("playerId")].KillCount,
                                0);
                        }
                        if (uiTeamInfo.Team_Menber_List[1].Text_Score)
                        {
							uiTeamInfo.Team_Menber_List[1].Text_Score.text = string.Format("{0}", ResultParam.GetInt("gradeScore"));
                        }
                        // id and name are fresh locals on each iteration, so every listener keeps
                        // its own entry's values; old listeners are removed first so repeated
                        // UpdateData calls do not stack handlers.
                        var id = item.GetInt("playerId");
                        var name = item.GetUtfString("nickName");
                        uiTeamInfo.Team_Menber_List[1].Text_Name.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                        uiTeamInfo.Team_Menber_List[1].Text_Name.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                        {
                            OpenWindows(id, name, uiTeamInfo.Team_Menber_List[1].Text_Name.gameObject);
                        });
                    }
                    UpdateScore(1, item.GetInt("playerId"));
                }
            }
            else
            {
                // nowPlayer advances only when the slot's Obj_Member is assigned, so an unassigned
                // slot is reused by the next opponent.
                if (uiTeamInfo.Team_Menber_List[nowPlayer].Obj_Member)
                {
                    uiTeamInfo.Team_Menber_List[nowPlayer].Text_Name.text = item.GetUtfString("nickName");
                    StringBuilder sb = new StringBuilder(15);
                    sb.AppendFormat("Player{0}", item.GetInt("iconId"));
                    if (PVPCurrenUI == UIType.PVPResult)
                    {
                        sb = sb.Append("_X");
                    }
                    uiTeamInfo.Team_Menber_List[nowPlayer].Image_Icon.sprite = UICommonUtils.LoadSprite(sb);
                    if (uiTeamInfo.Team_Menber_List[nowPlayer].Image_Icon.sprite == null)
                    {
                        if (PVPCurrenUI == UIType.PVPResult)
                        {
                            uiTeamInfo.Team_Menber_List[nowPlayer].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1_X");
                        }
                        else
                        {
                            uiTeamInfo.Team_Menber_List[nowPlayer].Image_Icon.sprite = UICommonUtils.LoadSprite("Player1");
                        }
                    }
                    // Opponents use GetPVPMainWeaponInfo, which returns a single weapon, rather
                    // than the first entry of a list.
                    if (uiTeamInfo.Team_Menber_List[nowPlayer].Image_WeaponIcon && PVPManager.Instance.GetPVPMainWeaponInfo(item.GetInt("stance")) != null)
                    {
                        uiTeamInfo.Team_Menber_List[nowPlayer].Image_WeaponIcon.sprite = UICommonUtils
                            .LoadSprite(PVPManager.Instance.GetPVPMainWeaponInfo(item.GetInt("stance")).WeaonBaseInfo.Image);
                    }
                    if (PVPCurrenUI == UIType.PVPResult)
                    {
                        Parameters ResultParam = new Parameters();
                        // Opponent scores depend on the enemy team's Win flag.
                        if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win &&
                            RoomManager.Instance.RoomType != RoomEnumType.Room1v1_HasFriend) // 如果胜利
                        {
							ResultParam = PVPManager.Instance.CalcResultData(item.GetInt("userVIPLevel"),
                                item.GetInt("militaryRank"),
                                item.GetInt("grade"),
                                MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[item.GetInt("playerId")].KillCount,
                                0);
                        }
                        var id = item.GetInt("playerId");
                        var name = item.GetUtfString("nickName");
                        // The shared counter is copied because the lambda would otherwise capture
                        // nowPlayer itself and see its later, incremented value when clicked.
                        var nowid = nowPlayer;
                        uiTeamInfo.Team_Menber_List[nowPlayer].Text_Name.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                        uiTeamInfo.Team_Menber_List[nowPlayer].Text_Name.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                        {
                            OpenWindows(id, name, uiTeamInfo.Team_Menber_List[nowid].Text_Name.gameObject);

                        });

                        if (uiTeamInfo.Team_Menber_List[nowPlayer].Text_Score)
                        {
							uiTeamInfo.Team_Menber_List[nowPlayer].Text_Score.text = string.Format("{0}", ResultParam.GetInt("gradeScore"));
                        }
                    }
                    UpdateScore(nowPlayer, item.GetInt("playerId"));
                    nowPlayer++;
                }
            }
        }
    }

    

    /// <summary>
    /// Writes the kill and death counts for slot player from PlayerDataDic by player id, showing
    /// "0" for either when the id is absent; each Text is skipped if it is unassigned.
    /// </summary>
    public void UpdateScore(int player, int id)
    {
        if (uiTeamInfo.Team_Menber_List[player].Text_KillNumber)
        {
            if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic.ContainsKey(id))
            {
                uiTeamInfo.Team_Menber_List[player].Text_KillNumber.text = MonoSingleton<InGameDataSingleton>.Instance
                    .GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[id].KillCount.ToString();
            }
            else
            {
                uiTeamInfo.Team_Menber_List[player].Text_KillNumber.text = "0";
            }
        }
        if (uiTeamInfo.Team_Menber_List[player].Text_DeadNumber)
        {
            if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic.ContainsKey(id))
            {
                uiTeamInfo.Team_Menber_List[player].Text_DeadNumber.text = MonoSingleton<InGameDataSingleton>.Instance
                    .GameStatisticsManager.StatisticsDataInPVP.PlayerDataDic[id].DeadCount.ToString();
            }
            else
            {
                uiTeamInfo.Team_Menber_List[player].Text_DeadNumber.text = "0";
            }
        }
    }

    /// <summary>
    /// Fills the grade, military rank and PK coin totals. Results are calculated only on a GameWin
    /// outside a Room1v1_HasFriend room, from the team's total kill count rather than the player's
    /// own; otherwise all three are read from an empty Parameters.
    /// </summary>
    public void UpdateMessage()
    {
        PlayerGameDataInfoModel noModel = PlayerGameDataInfoBll.GetPlayerInfo();

        var Teamkillnumber = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.KillCount;
        var MaxCommonKillNumber = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.MaxCommonKillCount;

        Parameters ResultParam = new Parameters();

        // The grade is first set from the empty Parameters and replaced only in the win branch.
        if (Text_Grade)
        {
            Text_Grade.text = ResultParam.GetInt("gradeScore").ToString();
        }
        if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.CommonStatisticsData.GameWin) // 如果胜利
        {
            if (RoomManager.Instance.RoomType != RoomEnumType.Room1v1_HasFriend)
            {
                ResultParam = PVPManager.Instance.CalcResultData(noModel.UserVIPLevel, noModel.MilitaryRank, noModel.Grade, Teamkillnumber, 0);
            }
            // A gradeScore of 0 shows the daily-limit message instead of the number.
            if (ResultParam.ContainsKey("gradeScore") && Text_Grade)
            {
                if (ResultParam.GetInt("gradeScore") == 0)
                {
                    Text_Grade.text = "今天已达上限";
                }
                else
                {
                    Text_Grade.text = ResultParam.GetInt("gradeScore").ToString();
                }
            }
        }
        if (Text_MilitaryRank)
        {
            Text_MilitaryRank.text = ResultParam.GetInt("rankScore").ToString();
        }
        if (Text_PK_Money)
        {
            Text_PK_Money.text = ResultParam.GetInt("pkCoins").ToString();
        }
    }

    /// <summary>
    /// Stores the clicked player as both the add-friend and blacklist target, then shows the popup
    /// and moves it next to obj; the ids are written before the page is shown.
    /// </summary>
    public void OpenWindows(int id, string name, GameObject obj)
    {
        UICommonPageData.Instance.CurrentAddFriendId = id;

        UICommonPageData.Instance.CurrentBlackFriendId = id;
        UICommonPageData.Instance.CurrentBlackFriendName = name;
        windows.SetPageActive();
        windows.ResetPos(obj);
    }
}
