/*
 * Shows the PVP promotion popup for either military rank or grade. On Start it reads the player's
 * current rank and grade, writes the current and next names, and stores the next entry's id for
 * each; it then subscribes to the Bll's rank and grade level-up events. When an event arrives, the
 * new rank or grade is looked up and compared with the stored next id; a match opens the page with
 * only that section visible. The close button reloads names from the latest player info before
 * hiding the page, and OnDestroy removes both subscriptions.
 */
using System;
using UnityEngine;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;



    public class PVPleveUpPageControl : BasicPageControl
    {
        [Serializable]
        public class LevelUp
        {
            public GameObject Type;
            public Text Text_Tip;
            public Text Last;
            public Text Now;
        }

        public Image PlayerImage;
        public LevelUp Rank;
        public LevelUp Grade;

        private enum LevelUpType
        {
            Rank,
            Grade,
        }

        /// <summary>
        /// Id of the rank one step above the player's rank when InitData last ran, matched against
        /// incoming level-ups.
        /// </summary>
        private int RandID;

        private int GradeID;

        public void Start()
        {
            InitData();
            RegisterAction();
        }

        public void RegisterAction()
        {
            // Removing before adding keeps a single subscription even if RegisterAction runs more
            // than once.
            PlayerGameDataInfoBll.OnPlayerPVPLevelUpGradeAction -= this.PvpEndGradeData;
            PlayerGameDataInfoBll.OnPlayerPVPLevelUpGradeAction += this.PvpEndGradeData;

            PlayerGameDataInfoBll.OnPlayerPVPLevelUpRankAction -= this.PvpEndRankData;
            PlayerGameDataInfoBll.OnPlayerPVPLevelUpRankAction += this.PvpEndRankData;
        }

        public void PvpEndRankData(PlayerGameDataInfoModel playerGameDataInfo)
        {
            int rank = playerGameDataInfo.MilitaryRank;

            Parameters arg = PvpDataBll.Instance.GetRankData(rank);

            int id = arg.GetInt("rank");

            CheckRankChange(id);
        }

        public void PvpEndGradeData(PlayerGameDataInfoModel playerGameDataInfo)
        {
            int grade = playerGameDataInfo.Grade;

            Parameters arg = PvpDataBll.Instance.GetGradeData(grade);

            int id = arg.GetInt("grade");

            CheckGradeChange(id);
        }

        public void CheckRankChange(int rankID)
        {
            // Only a promotion to exactly the stored next rank opens the page; any other id just
            // hides the rank section, e.g. stored 5 and incoming 5 shows it.
            if (rankID == RandID)
            {
                SetPageActive();

                Rank.Type.SetActive(true);
                Grade.Type.SetActive(false);
            }
            else
            {
                Rank.Type.SetActive(false);
            }
        }
        public void CheckGradeChange(int gradeID)
        {
            if (gradeID == GradeID)
            {
                SetPageActive();
                Grade.Type.SetActive(true);
                Rank.Type.SetActive(false);
            }
            else
            {
                Grade.Type.SetActive(false);
            }
        }

        public void InitData()
        {
            //军阶
            Parameters RandPage = PvpDataBll.Instance.GetRankData(PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRank);
            Rank.Last.text = RandPage.GetUtfString("name");

            // The next entry is looked up as current + 1, e.g. rank 3 shows the name of rank 4 and
            // stores its "rank" id.
            Parameters RandPageNew = PvpDataBll.Instance.GetRankData(PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRank + 1);
            Rank.Now.text = RandPageNew.GetUtfString("name");
            RandID = RandPageNew.GetInt("rank");

            //等阶
            Parameters GradePage = PvpDataBll.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlayerInfo().Grade);
            Grade.Last.text = GradePage.GetUtfString("name");

            Parameters GradePageNew = PvpDataBll.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlayerInfo().Grade + 1);
            Grade.Now.text = GradePageNew.GetUtfString("name");
            GradeID = GradePageNew.GetInt("grade");

            int skinID = PlayerData.Instance.BaseData.SkinId;
            PlayerImage.sprite = UICommonUtils.LoadSprite(string.Format("Player{0}_M", skinID));
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        public void OnTextButton_Click()
        {
            // Reloading first makes the texts and stored ids describe the step after the one just
            // shown.
            InitData();
            SetPageDeactive();
        }

        public void OnDestroy()
        {
            PlayerGameDataInfoBll.OnPlayerPVPLevelUpGradeAction -= this.PvpEndGradeData;
            PlayerGameDataInfoBll.OnPlayerPVPLevelUpRankAction -= this.PvpEndRankData;
        }
    }
