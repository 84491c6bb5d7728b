/*
 * Tests for the game's PVE, PVP, PVC (CT) and GVE modes, run against an in-memory Unity scene, the
 * config database and StandInServer. Rows puts the modes' config rows in the database and Load
 * makes the mode Blls read them. Most tests then start a fresh scene and set up the player with
 * the same SFS objects a server login reply carries. They register StandInServer.OnExtension
 * handlers before calling a manager or page, and replies reach the game only when
 * conn.ProcessEvents runs. The asserted numbers are worked out from Rows' values: battery cost,
 * challenge limits, stars, scores and rewards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Assets.Scripts.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.InGame.Data;
using MelvaLio.Game.PVC;
using MelvaLio.Game.PVE;
using MelvaLio.Game.PVP;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The managers and Blls used here are singletons shared by every test, so the player, records
    /// and challenge data are set again in each test. Tests that leave statistics or live pages
    /// behind clear or destroy them at the end.
    /// </summary>
    public class ModesTests
    {
        // The modes' config rows go in before any test runs, and the modes' Blls that read their tables once read them then
        // (other classes move the database later). PVE: chapter 1 with levels 1-1..1-3, 1-2 needs 3 stars on 1-1, 1-3 player level 10;
        // 1-2's stars: win, 5 head shots, a combo of 3.
        // The consume, VIP, PVP grade and game-mode rows other areas' tests insert (Shop, Weapons, Social, battle data) are put in too:
        // the modes' pages load those Blls.
        internal static void Rows()
        {
            // Every number the tests assert comes from these rows. Each PVE level costs 6 battery
            // (powerLimit), allows 5 challenges and gives 100 money. 1-2 unlocks with 3 stars on
            // 1-1 and 1-3 at player level 10. A common user can sweep only with 3 stars. PVC
            // section 101 has a 30 second BossTime and JumpId 103, and gve row 11 has sections 111
            // and 112.
            GameBaseDal.GetSqliteDatabase().ExecuteScript(
                "insert into pvechapter(chapter,name) values (1,'港口');" +
                "insert into pvesection(chapter,section,isSpecial,hardLevel,name) values (1,1,0,1,'码头'),(1,2,0,1,'仓库'),(1,3,0,1,'灯塔');" +
                "insert into pvesectionlimit(chapter,section,isSpecial,hardLevel,challengeTimeLimit,powerLimit,expGain,moneyGain) values (1,1,0,1,5,6,10,100),(1,2,0,1,5,6,10,100),(1,3,0,1,5,6,10,100);" +
                "insert into pvesectionunlock(chapter,section,isSpecial,hardLevel,chapterLimit,sectionLimit,isSpecialLimit,hardLevelLimit,starLevelLimit,playerLevelLimit,allStarLevelLimit) values " +
                "(1,2,0,1,1,1,0,1,3,1,0),(1,3,0,1,1,2,0,1,1,10,0);" +
                "insert into pvesectiontaskconfig(chapter,section,isSpecial,taskId,damageWay,number) values (1,2,'false',1,1,0),(1,2,'false',2,4,5),(1,2,'false',3,3,3);" +
                "insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (9101,'Medkit',1,'heals','icon_med',99,2),(9102,'Grenade',2,'boom','icon_gr',99,1)," +
                "(9012,'small',4,'','c12',99,1),(9014,'big',4,'','c14',99,3);" +
                "insert into consumeprop(consumeId,propId,propValue) values (9012,1,100),(9014,1,250);" +
                "insert into VIPInfo(VIPid,description,textType,level0,level1,level2,level3,level4,level5,level6,level7,level8,level9,level10) values " +
                "(1,'charge',1,0,10,50,100,200,400,800,1600,3200,6400,12800),(2,'buy power {0} times',1,1,1,2,3,3,4,4,5,5,6,6);" +
                "insert into gamemodedata(gameMode,reviveTime,timerPlus,gameTime) values (1,5,0,180);" +
                "insert into pvestore(matType,matId,matCount,moneyType,moneyCost,sectionType) values (9,1,1,1,30,1),(5,2,1,1,10,1),(5,3,1,1,12,1),(5,4,5,1,40,2);" +
                "insert into systemconfig(strKey,value) values ('PveSectionMopUpStarNumCommonUser','3'),('PveSectionMopUpStarNumVipUser','1')," +
                "('PerDayPvpGradeScoreLimit','1000'),('PerDayPvpMilitaryRankScoreLimit','1000'),('PvpGradeScoreExchangePKMoneyNumLimit','1');" +
                "insert into pvpgrade(grade,name,minScore,maxScore,baseValue) values (1,'青铜',0,99,20),(2,'白银',100,299,30),(3,'黄金',300,399,0);" +
                "insert into pvprank(rank,name,minScore,maxScore,gradeAdditional) values (1,'列兵',0,49,0.5),(2,'下士',50,199,0.6);" +
                "insert into gveconfig(bid,type,name,playernum,description,openlevel,battery,forces,fire,sidlist,rewardlist,awardexp,replaymoneynum) values (11,1,'废墟',4,'守住废墟',10,6,0,0,'[111,112]','3001,1',30,3);" +
                "insert into gvecostrewardconfig(fuben_id,min_score,max_score,gold_num) values (11,0,100,200),(11,101,1000,500);" +
                "insert into PVCBigSection(Id,Name,OpenLevel,CostPower,ReplayCount,ReplayCost) values (1,'初级',1,10,2,50),(2,'中级',20,15,2,80);" +
                "insert into PVCSection(Id,BigId,BossTime,JumpId) values (101,1,30,103),(102,1,0,0),(103,1,0,0),(201,2,0,0);" +
                "insert into PVCGrade(BigId,Grade,MaxTime) values (1,'S',60),(1,'A',120);" +
                "insert into PVCReward(SectionId,Grade,MatType,MatId,MatNum,Quality) values (1,'A',1,3001,2,1);" +
                "insert into protagonistexpval(level,expVal) values (20,400);");
        }

        /// <summary>
        /// Touches each mode Bll once so it builds its singleton and reads its tables while the
        /// rows from Rows are in the database.
        /// </summary>
        internal static void Load()
        {
            Singleton<PveDataBll>.Instance.GetSectionInfoList(1);
            Singleton<PvpDataBll>.Instance.GetGradeData(1);
            // GetHashCode only forces the singleton to be created; its return value is not used.
            Singleton<SystemConfigBll>.Instance.GetHashCode();
            ConsumeBll.Instance.GetConsumeInfo(9102);
            Singleton<SimpleDataConfigBll>.Instance.GetGameModeData(1);
            Singleton<VIPManager>.Instance.GetVIPMaxLevel();
            PVCManager.Instance.GetBigPvcSetionInfo();
            Singleton<GVEManagerBll>.Instance.InitSelectSectionData(0, 0);
        }

        // The game's connection, joined to the stand-in server, as the login leaves it.
        static NewSmartFoxNetConnection Connect()
        {
            // Returns the game's connection to StandInServer; tests that expect replies keep it so
            // they can call ProcessEvents.
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            // The audio and music managers go into the scene next to the connection, before any
            // page is built.
            new GameObject("GameAudioManager").AddComponent<GameAudioManager>();
            new GameObject("MusicManager").AddComponent<MusicManager>();
            return conn;
        }

        /// <summary>
        /// Gives the player number items of consume 9102. The sweep page shows this count as its
        /// tickets (five cards show "5"), and PVE drops of 9102 are added to it.
        /// </summary>
        static void MopUpCards(int number)
        {
            ISFSArray arr = new SFSArray();
            ISFSObject card = new SFSObject();
            card.PutInt("consumeId", 9102);
            card.PutInt("number", number);
            arr.AddSFSObject(card);
            PlayerConsumeBll.InitData(arr);
        }

        static Text NewText(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

        // The player as the server's login reply describes him, and his PVE records (chapter, section, stars).
        static void Player(int level, int vip, int battery, params int[][] records)
        {
            // Player with no extra login fields; the overload below lets a test pass an info
            // object that already holds nickname or PVP fields.
            Player(new SFSObject(), level, vip, battery, records);
        }

        static void Player(ISFSObject info, int level, int vip, int battery, params int[][] records)
        {
            // playerId is fixed at 77. Level, VIP level and battery are the parts the tests vary.
            info.PutInt("playerId", 77);
            info.PutInt("userLevel", level);
            info.PutInt("userVIPLevel", vip);
            info.PutInt("battery", battery);
            ISFSObject reply = new SFSObject();
            // The Bll reads the player from the "PlayeInfo" key of the reply, so the key is kept
            // exactly as written here.
            reply.PutSFSObject("PlayeInfo", info);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(reply);
            ISFSArray arr = new SFSArray();
            // Each record is {chapter, section, stars} with an optional fourth entry for
            // challenges used. For example {1,1,3,1} means 1-1 with three stars and one challenge
            // used.
            foreach (int[] r in records)
            {
                ISFSObject rec = new SFSObject();
                // sectionId is chapter*1000 + section*10, so {1,2,...} gives 1020.
                rec.PutInt("sectionId", r[0] * 1000 + r[1] * 10);
                // If a record has no fourth entry, challengeNum is 0, so every challenge of that
                // level is still left.
                rec.PutInt("challengeNum", r.Length > 3 ? r[3] : 0);
                rec.PutLong("lastChallengeTime", 0);
                rec.PutInt("bNum", 0);
                rec.PutLong("bTime", 0);
                rec.PutInt("chapters", r[0]);
                rec.PutInt("section", r[1]);
                rec.PutInt("starNum", r[2]);
                rec.PutInt("hardType", 1);
                rec.PutInt("sectionType", 0);
                arr.AddSFSObject(rec);
            }
            // The records go into the Bll as one array, the way the login reply delivers them. A
            // test that calls Player again sets the records again.
            PlayerPveRecordBll.InitData(arr);
        }

        // A chapter of the PVE page as its prefab holds it: its texts, its list of levels and the level item that list is made from.
        static ChapterItem ChapterSample()
        {
            // The chapter needs a RectTransform and a Mission_Info child with an animation
            // component under it, the same as in its prefab.
            var chapterObj = new GameObject("Chapter");
            chapterObj.AddComponent<RectTransform>();
            chapterObj.AddComponent<UICommonAnimation>();
            new GameObject("Mission_Info").AddComponent<UICommonAnimation>().transform.SetParent(chapterObj.transform);
            var chapter = chapterObj.AddComponent<ChapterItem>();
            chapter.uiChapterItem = new ChapterItem.UIChapterItem
            {
                TextChapterNumber = NewText("Number"),
                TextChapterName = NewText("Name"),
                TextChapterStarRate = NewText("StarRate"),
                TextChapterStarTotalNumber = NewText("StarTotal"),
                Button_GetMoreChallenge = new GameObject("MoreChallenge").AddComponent<Button>()
            };
            // The level list has a toggle group, so choosing one level turns the other levels'
            // toggles off.
            var list = new GameObject("MissionList");
            list.AddComponent<RectTransform>();
            list.AddComponent<ToggleGroup>();
            list.AddComponent<GridLayoutGroup>();
            list.AddComponent<UICommonAnimation>();
            list.transform.SetParent(chapterObj.transform);
            // Levels are cloned from Sample_MissionItem under Parent_MissionList.
            chapter.Parent_MissionList = list.transform;
            var sample = new GameObject("MissionItem");
            sample.AddComponent<RectTransform>();
            sample.AddComponent<Toggle>();
            var mission = sample.AddComponent<MissionItem>();
            // Lock, icon, id text and star slider are children of the sample, so each clone gets
            // its own copies.
            mission.uiMissionItem = new MissionItem.UIMissionItem { Text_Id = NewText("Id"), Obj_OnFocus = new GameObject("Focus"), Slider_StarRate = new GameObject("Stars").AddComponent<Slider>(), Obj_LockImage = new GameObject("Lock"), Image_Icon = new GameObject("Icon").AddComponent<Image>() };
            mission.uiMissionItem.Obj_LockImage.transform.SetParent(sample.transform);
            mission.uiMissionItem.Image_Icon.transform.SetParent(sample.transform);
            mission.uiMissionMoreInfo = new MissionItem.UIMissionMoreInfo();
            mission.uiMissionItem.Text_Id.transform.SetParent(sample.transform);
            // maxValue 3 lets the slider's value equal the star count: 3, 1 and 0 for the records
            // used below.
            mission.uiMissionItem.Slider_StarRate.maxValue = 3;
            mission.uiMissionItem.Slider_StarRate.transform.SetParent(sample.transform);
            chapter.Sample_MissionItem = sample;
            return chapter;
        }

        [Fact]
        public void PveChapterShowsItsLevelsWithStarsFromThePlayersRecords()
        {
            // Each scene test starts from an empty scene so objects from earlier tests are not
            // found.
            EngineRun.NewScene();
            // 1-1 has three stars and 1-2 one star; 1-3 has no record, so it shows 0 stars.
            Player(5, 0, 50, new[] { 1, 1, 3 }, new[] { 1, 2, 1 });
            ChapterItem chapter = ChapterSample();

            // InitData(1) fills chapter 1 from the pvechapter and pvesection rows and the player's
            // records.
            chapter.InitData(1);

            Assert.Equal("第1章", chapter.uiChapterItem.TextChapterNumber.text);
            Assert.Equal("港口", chapter.uiChapterItem.TextChapterName.text);
            // The chapter total is the sum of the record stars, 3 + 1 = 4.
            Assert.Equal("4", chapter.uiChapterItem.TextChapterStarTotalNumber.text);
            // One mission item is made for each of the three pvesection rows of chapter 1.
            Assert.Equal(3, chapter.theMissionItemList.Count);
            Assert.Equal("1-2", chapter.theMissionItemList[1].uiMissionItem.Text_Id.text);
            Assert.Equal(3f, chapter.theMissionItemList[0].uiMissionItem.Slider_StarRate.value);
            Assert.Equal(1f, chapter.theMissionItemList[1].uiMissionItem.Slider_StarRate.value);
            Assert.Equal(0f, chapter.theMissionItemList[2].uiMissionItem.Slider_StarRate.value);

            // 1-3 asks for player level 10: locked and blacked out; 1-2 is open with 3 stars on 1-1
            chapter.FreshMissionData();
            Assert.False(chapter.theMissionItemList[1].uiMissionItem.Obj_LockImage.activeSelf);
            Assert.True(chapter.theMissionItemList[2].uiMissionItem.Obj_LockImage.activeSelf);
            // A locked level's icon is set to black.
            Assert.Equal(new Color(0, 0, 0), chapter.theMissionItemList[2].uiMissionItem.Image_Icon.color);
        }

        [Fact]
        public void PvePageListsItsChaptersFocusesTheLevelThePlayersRecordsOpenAndEntersTheBattlePreparation()
        {
            EngineRun.NewScene();
            Player(5, 0, 50, new[] { 1, 1, 3 }, new[] { 1, 2, 1 });
            // InitMaxData runs after the player's records are set and before the page opens, which
            // it reads from those records.
            Singleton<PVEManager>.Instance.InitMaxData();
            Connect();
            var manager = new GameObject("AllPageManager").AddComponent<AllPageManager>();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            var prepare = new GameObject("BattlePrepare_Control").AddComponent<BasicPageControl>();
            prepare.PageObj = new GameObject("BattlePrepare_Page");
            prepare.PageObj.SetActive(false);
            // The control object stays inactive while its fields are set. Unity runs a component's
            // Awake only once its object is active, so the page's setup runs after the fields are
            // in place.
            var control = new GameObject("PVEGame_Control");
            control.SetActive(false);
            var page = control.AddComponent<PVEGamePageControl>();
            page.PageObj = new GameObject("PVEGame_Page");
            page.PageObj.SetActive(false);
            page.Parent_ChapterList = new GameObject("Chapters").transform;
            page.Sample_ChapterItem = ChapterSample().gameObject;
            page.ButtonLastChapter = new GameObject("LastChapter");
            page.ButtonNextChapter = new GameObject("NextChapter");
            control.SetActive(true);

            // Opening by page name makes AllPageManager activate PVEGame_Page and, through it,
            // build the chapter list.
            manager.ChangePageWithButtonClick("PVEGame_Page", false);
            Assert.True(page.PageObj.activeSelf);
            // Only one chapter row exists, so one chapter is listed and both chapter arrows stay
            // hidden.
            Assert.Equal(1, page.Parent_ChapterList.childCount);
            ChapterItem chapter = page.theChapterItemList[0];
            Assert.Equal("港口", chapter.uiChapterItem.TextChapterName.text);
            Assert.Equal(new[] { 3f, 1f, 0f }, chapter.theMissionItemList.ConvertAll(m => m.uiMissionItem.Slider_StarRate.value));
            // 1-2 was played last and 1-3 asks for level 10: 1-2 is chosen
            Assert.Equal(new[] { false, true, false }, chapter.theMissionItemList.ConvertAll(m => m.GetComponent<Toggle>().isOn));
            Assert.False(page.ButtonLastChapter.activeSelf);
            Assert.False(page.ButtonNextChapter.activeSelf);

            // Going to battle preparation stores the focused level as the current PVE level and
            // switches pages.
            page.OnClick_GotoBattlePreparePage();
            Assert.Equal(MainGameMode.PVE, InGameDataSingleton.Instance.GameDataMan.CurrentGameMode);
            // PVELevelBasicData takes chapter, section, isSpecial and hard level, the same order
            // as the IsSectionUnlock calls below.
            Assert.Equal(new PVELevelBasicData(1, 2, false, 1), InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData);
            Assert.Equal("BattlePrepare_Page", manager.currentPageName);
            Assert.True(prepare.PageObj.activeSelf);
            Assert.False(page.PageObj.activeSelf);
        }

        [Fact]
        public void PveLevelOpensOnlyWithTheStarsAndPlayerLevelItsUnlockAsksFor()
        {
            // 1-1 has only two stars here, one short of what 1-2's unlock row asks for, and player
            // level 5 is below 1-3's 10.
            Player(5, 0, 50, new[] { 1, 1, 2 }, new[] { 1, 2, 1 });
            PVEManager pve = Singleton<PVEManager>.Instance;
            // 1-1 has no unlock row and opens for any record.
            Assert.True(pve.IsSectionUnlock(1, 1, false, 1).IsSuccess);
            ResultActionModel fewStars = pve.IsSectionUnlock(1, 2, false, 1);
            Assert.False(fewStars.IsSuccess);
            // Too few stars is reported with the error code asserted here.
            Assert.Equal(16007, fewStars.ErrorCode);
            ResultActionModel lowLevel = pve.IsSectionUnlock(1, 3, false, 1);
            Assert.False(lowLevel.IsSuccess);
            Assert.Equal((int)PvEErrorEnum.KPvePlayerNotEnoughLevelErrorCode, lowLevel.ErrorCode);

            // Calling Player again replaces the records. With three stars on 1-1, 1-2 opens.
            Player(5, 0, 50, new[] { 1, 1, 3 });
            Assert.True(pve.IsSectionUnlock(1, 2, false, 1).IsSuccess);
        }

        [Fact]
        public void EnteringAPveLevelAsksTheServerAndSpendsBatteryAndAChallengeOnItsReply()
        {
            EngineRun.NewScene();
            Player(5, 0, 50, new[] { 1, 1, 3 });
            NewSmartFoxNetConnection conn = Connect();
            // The "peist" handler answers the enter request with success and one drop of item
            // 3001, count 2.
            StandInServer.OnExtension("peist", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray drops = new SFSArray();
                ISFSObject drop = new SFSObject();
                // The drop's id fields are set to zero; only mId and num matter to the assertions.
                foreach (string k in new[] { "sId", "mtId", "chapters", "section", "sectionType", "hardType" }) drop.PutInt(k, 0);
                drop.PutInt("mId", 3001);
                drop.PutInt("num", 2);
                drops.AddSFSObject(drop);
                reply.PutSFSArray("rm", drops);
                call.Reply("peist", reply);
            });
            PVEManager pve = Singleton<PVEManager>.Instance;
            ResultActionDataModel<Dictionary<int, List<Parameters>>> entered = null;
            CallbackHandlerDelegate onEnter = r => entered = (ResultActionDataModel<Dictionary<int, List<Parameters>>>)r;
            // The handler is registered by response name before entering, and removed once the
            // reply is processed.
            pve.RegisterHandler("OnEnterPVESectionTwoResponse", onEnter);

            // Entering sends the request at once. The sId sent for 1-1 at hard level 1 is 1110.
            Assert.True(pve.EnterIntoPVESection(1, 1, false, 1));
            Assert.Equal(1110, StandInServer.Received[0].Params.GetInt("sId"));
            // A second enter, called before the first reply is processed, returns false.
            Assert.False(pve.EnterIntoPVESection(1, 1, false, 1));
            // The reply is handled only here, so entered is still null before this line.
            conn.ProcessEvents();
            pve.UnregisterHandler("OnEnterPVESectionTwoResponse", onEnter);

            Assert.True(entered.IsSuccess);
            // The drop from the reply shows up in the result under key 1, with its id read as
            // "matId".
            Assert.Equal(3001, entered.ResultData[1][0].GetInt("matId"));
            // The reply spends one challenge on 1-1's record, from 0 to 1.
            Assert.Equal(1, PlayerPveRecordBll.GetPlayerPveRecordModel(1, 1, PveSectionHardLevelEnum.Common, false).ChallengeNum);
            // Battery falls by 1-1's powerLimit only on the reply: 50 - 6 = 44.
            Assert.Equal(44, PlayerGameDataInfoBll.GetPlayerInfo().Battery);
        }

        /// <summary>
        /// A sweep page with the texts and objects it writes before a sweep. The result parts are
        /// added by the test that receives a reply.
        /// </summary>
        static SwipOutPageControl SweepPage()
        {
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            // An empty page list, so the tool manager has no pages of its own to look up.
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            var page = new GameObject("SwipOutPage").AddComponent<SwipOutPageControl>();
            page.PageObj = page.gameObject;
            page.Text_PowerUsed = NewText("PowerUsed");
            page.Text_SectionName = NewText("SectionName");
            page.Text_ChallegeNumber = NewText("ChallengeNumber");
            page.Text_SwipOutTickValue = NewText("Tickets");
            page.Text_SwipTen = NewText("SwipTen");
            page.GetMoreTickGoNormalStore = new GameObject("GetMore");
            page.SwipOutOverObj = new GameObject("Over");
            page.ManySwipOutButton = new GameObject("ManySwipOut").AddComponent<Button>();
            page.mapParticle = new GameObject("MapParticle");
            page.mapParticle.SetActive(false);
            page.swipOutPage = new GameObject("SwipOutBugPage").AddComponent<SwipOutBugPage>();
            page.swipOutPage.Text_TicketNumber = NewText("TicketNumber");
            // The sweep page reads its level from the current PVE level data, set here to 1-1.
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData = new PVELevelBasicData(1, 1, false, 1);
            return page;
        }

        [Fact]
        public void SweepingAPassedLevelShowsWhatItCostsAndAsksTheServerForTheRuns()
        {
            EngineRun.NewScene();
            // 1-1 has three stars and one of its five challenges used.
            Player(5, 0, 50, new[] { 1, 1, 3, 1 });
            MopUpCards(5);
            NewSmartFoxNetConnection conn = Connect();
            SwipOutPageControl page = SweepPage();

            page.SetPageActive();
            // The page shows 1-1's powerLimit of 6 as its battery cost.
            Assert.Equal("消耗体力：6", page.Text_PowerUsed.text);
            Assert.Equal("1-1 码头", page.Text_SectionName.text);
            // Challenges left are 5 - 1 = 4 of the limit of 5.
            Assert.Equal("剩余挑战：4/5", page.Text_ChallegeNumber.text);
            // With 4 challenges and 5 tickets, the many-runs button offers 4 runs.
            Assert.Equal("扫荡4次", page.Text_SwipTen.text);
            Assert.Equal("5", page.Text_SwipOutTickValue.text);

            // A one-run sweep starts the map particle at once. The "pmus" request is asserted only
            // after 2 seconds of engine time.
            page.OnClick_NewSwipOut(1);
            Assert.True(page.mapParticle.activeSelf);
            Engine.RunSeconds(2f);
            Assert.Equal("pmus", StandInServer.Received[0].Command);
            Assert.Equal(1, StandInServer.Received[0].Params.GetInt("num"));
            Assert.Equal(1110, StandInServer.Received[0].Params.GetInt("sId"));

            // the server's result: one run, shown as a result line; a ticket, a challenge and battery are spent, money is won
            var line = new GameObject("SwipOutResultItem");
            line.SetActive(false);
            // The line has its own UICreateChildren, which the result item uses to list materials.
            line.AddComponent<UICreateChildren>().Parent_List = line.transform;
            var result = line.AddComponent<SwipOutResultItem>();
            result.MoneyText = NewText("Money");
            result.ExpText = NewText("Exp");
            result.SwipOutCountText = NewText("Count");
            foreach (Text t in new[] { result.MoneyText, result.ExpText, result.SwipOutCountText }) t.transform.SetParent(line.transform);
            result.MaterialsList = new List<GameObject>();
            page.SwipOutResultItemCreateControl = new GameObject("Results").AddComponent<UICreateChildren>();
            page.SwipOutResultItemCreateControl.Item = line;
            page.SwipOutResultItemCreateControl.Parent_List = page.SwipOutResultItemCreateControl.transform;
            page.TweenAnimation = new GameObject("Tween").AddComponent<SwipOutAnimation>();
            page.TweenAnimation.SwipOutObj = new TweenAnimation();
            page.TweenAnimation.SwipOutRect = new GameObject("Rect").AddComponent<ScrollRect>();
            page.endParticle = new GameObject("EndParticle");
            page.endParticle.SetActive(false);
            int money = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney);
            ISFSObject reply = new SFSObject();
            reply.PutBool("success", true);
            ISFSArray runs = new SFSArray();
            ISFSObject run = new SFSObject();
            run.PutSFSArray("mat", new SFSArray());
            runs.AddSFSObject(run);
            reply.PutSFSArray("rms", runs);
            // No OnExtension handler is set for "pmus", so the test answers the received call
            // itself with one run and no materials.
            StandInServer.Received[0].Reply("pmus", reply);
            conn.ProcessEvents();

            Assert.True(page.SwipOutOverObj.activeSelf);
            Assert.True(page.endParticle.activeSelf);
            SwipOutResultItem shown = page.SwipOutResultItemCreateControl.transform.GetChild(0).GetComponent<SwipOutResultItem>();
            // Runs are numbered from 1, and each run shows the level's moneyGain of 100.
            Assert.Equal("第1次", shown.SwipOutCountText.text);
            Assert.Equal("100", shown.MoneyText.text);
            // The run spends a challenge (4 to 3 left), a ticket (5 to 4) and 6 battery (50 to
            // 44), and adds 100 money.
            Assert.Equal("剩余挑战：3/5", page.Text_ChallegeNumber.text);
            Assert.Equal("4", page.Text_SwipOutTickValue.text);
            Assert.Equal(money + 100, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(44, PlayerGameDataInfoBll.GetPlayerInfo().Battery);
        }

        [Fact]
        public void SweepIsRefusedWithoutTicketsOrStarsOrBattery()
        {
            EngineRun.NewScene();
            // 1-1 has three stars, but 1-2 has only two, below the three a common user needs to
            // sweep.
            Player(5, 0, 50, new[] { 1, 1, 3 }, new[] { 1, 2, 2 });
            // With zero tickets, a sweep opens the buy page showing 0 tickets and starts no
            // particle.
            MopUpCards(0);
            Connect();
            SwipOutPageControl page = SweepPage();
            page.swipOutPage.gameObject.SetActive(false);
            page.SetPageActive();

            page.OnClick_NewSwipOut(1);
            Assert.True(page.swipOutPage.gameObject.activeSelf);
            Assert.Equal("0", page.swipOutPage.Text_TicketNumber.text);
            Assert.False(page.mapParticle.activeSelf);

            MopUpCards(5);
            PVEManager pve = Singleton<PVEManager>.Instance;
            // The error checks run on PVEManager after tickets are restored, so each one fails for
            // only one reason.
            Assert.Equal((int)PvEErrorEnum.KPveNotEnoughMopUpStarErrorCode, pve.IsPVESectionCanMopUp(1, 2, false, 1, 1).ErrorCode);
            // Asking for 2 runs at VIP level 0 fails with the VIP error code, although 1-1 has
            // enough stars.
            Assert.Equal((int)PvEErrorEnum.KPveVipErrorCode, pve.IsPVESectionCanMopUp(1, 1, false, 1, 2).ErrorCode);
            // Battery 5 is below 1-1's cost of 6.
            Player(5, 0, 5, new[] { 1, 1, 3 });
            Assert.Equal((int)PvEErrorEnum.KPvePowerAssetsErrorCode, pve.IsPVESectionCanMopUp(1, 1, false, 1, 1).ErrorCode);
            Player(5, 0, 50, new[] { 1, 1, 3 });
            // With 50 battery, three stars and tickets, MopUpPVESection succeeds and sends "pmus".
            Assert.True(pve.MopUpPVESection(1, 1, false, 1, 1).IsSuccess);
            Assert.Equal("pmus", StandInServer.Received[0].Command);
        }

        [Fact]
        public void PvpWinScoresGradeAndRankWithTheirBonusesAndTheLevelUpPageShowsTheNewRank()
        {
            EngineRun.NewScene();
            // The PVP fields go in the login info: grade 1 with 90 score, military rank 1 with 40
            // score.
            ISFSObject pvp = new SFSObject();
            pvp.PutInt("grade", 1);
            pvp.PutInt("gradeScore", 90);
            pvp.PutInt("militaryRank", 1);
            pvp.PutInt("militaryRankScore", 40);
            Player(pvp, 5, 0, 50);
            Connect();
            var page = new GameObject("PVPLevelUp").AddComponent<PVPleveUpPageControl>();
            page.PageObj = new GameObject("PageObj");
            page.PageObj.SetActive(false);
            page.PlayerImage = new GameObject("PlayerImage").AddComponent<Image>();
            page.Rank = new PVPleveUpPageControl.LevelUp { Type = new GameObject("RankType"), Last = NewText("RankLast"), Now = NewText("RankNow") };
            page.Grade = new PVPleveUpPageControl.LevelUp { Type = new GameObject("GradeType"), Last = NewText("GradeLast"), Now = NewText("GradeNow") };
            // The page loads the player's image from the sprite registered at Resources path
            // Sprite/Player0_M.
            var skin = new GameObject("Player0_M").AddComponent<SpriteRenderer>();
            skin.sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            Resources.Register("Sprite/Player0_M", skin.gameObject);
            // One frame lets the page set itself up from the player data and load the sprite.
            Engine.RunFrame();
            Assert.Same(skin.sprite, page.PlayerImage.sprite);
            Assert.Equal("列兵", page.Rank.Last.text);
            Assert.Equal("下士", page.Rank.Now.text);
            Assert.Equal("白银", page.Grade.Now.text);

            // (base 20 + 3 kills * 5 + 1 combo * 5) * (1 + rank bonus 0.5) = 60 grade score; 3 kills * 5 = 15 rank score
            Parameters result = Singleton<PVPManager>.Instance.PvpMatchOver(3, 1, 0);

            Assert.Equal(60, result.GetInt("gradeScore"));
            Assert.Equal(15, result.GetInt("rankScore"));
            // The PK-money reward is 12 coins here.
            Assert.Equal(12, result.GetInt("pkCoins"));
            PlayerGameDataInfoModel me = PlayerGameDataInfoBll.GetPlayerInfo();
            // Grade score 90 + 60 = 150 falls in grade 2's band of 100 to 299. Rank score 40 + 15
            // = 55 falls in rank 2's band of 50 to 199.
            Assert.Equal(2, me.Grade);
            Assert.Equal(2, me.MilitaryRank);
            ISFSObject sent = StandInServer.Received[0].Params;
            // The match result goes to the server as "pOver", carrying the 60 grade score and the
            // win.
            Assert.Equal("pOver", StandInServer.Received[0].Command);
            Assert.Equal(60, sent.GetInt("gs"));
            Assert.True(sent.GetBool("IsWin"));
            // The match result opens the level-up page. Of the two level-up parts, only the rank
            // part is shown.
            Assert.True(page.PageObj.activeSelf);
            Assert.True(page.Rank.Type.activeSelf);
            Assert.False(page.Grade.Type.activeSelf);

            // the day's one PK-money exchange is used: the next win pays no PK money
            Assert.Equal(12, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            // PvpGradeScoreExchangePKMoneyNumLimit is 1, so the second win in the same day adds no
            // PK money.
            Singleton<PVPManager>.Instance.PvpMatchOver(3, 1, 0);
            Assert.Equal(12, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            // Unity destroys objects at the end of the frame, so a frame runs to remove the page
            // before later tests.
            UnityEngine.Object.Destroy(page.gameObject);
            Engine.RunFrame();
        }

        [Fact]
        public void FightPowerRankAsksTheServerOnceAndListsItsPlayersFiveAPage()
        {
            EngineRun.NewScene();
            Player(5, 0, 50);
            NewSmartFoxNetConnection conn = Connect();
            // The "gpfprd" handler returns six rows, P1 to P6 with fight power 1000 - i, and a
            // rank of 9 for the player.
            StandInServer.OnExtension("gpfprd", call =>
            {
                ISFSObject reply = new SFSObject();
                ISFSArray rank = new SFSArray();
                for (int i = 1; i <= 6; i++)
                {
                    ISFSObject row = new SFSObject();
                    row.PutLong("rowNo", i);
                    row.PutUtfString("nickName", "P" + i);
                    row.PutInt("fightpower", 1000 - i);
                    row.PutInt("iconId", 1);
                    rank.AddSFSObject(row);
                }
                reply.PutSFSArray("rank", rank);
                reply.PutInt("prank", 9);
                call.Reply("gpfprd", reply);
            });
            var control = new GameObject("PowerRank").AddComponent<PowerRankControl>();
            control.RootPage = control.gameObject;
            control.ParentList = new GameObject("ParentList").AddComponent<RectTransform>();
            // The three Paging children under ParentList are the pages the rows are spread over.
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Paging").AddComponent<RectTransform>().SetParent(control.ParentList);
            }
            var item = new GameObject("RankItem");
            item.SetActive(false);
            var info = item.AddComponent<RankItemInfo>();
            info.uiRankItemInfo = new RankItemInfo.UIRankItemInfo { Text_PowerRankNum = NewText("RankNum"), Text_PlayerName = NewText("Name"), Text_Power = NewText("Power") };
            info.armyUI = new RankItemInfo.ArmyUI();
            foreach (Text t in new[] { info.uiRankItemInfo.Text_PowerRankNum, info.uiRankItemInfo.Text_PlayerName, info.uiRankItemInfo.Text_Power }) t.transform.SetParent(item.transform);
            // Rank rows are cloned from the inactive RankItem template through this
            // UICreateChildren.
            control.uiCreatePlayerLevelChildren = control.gameObject.AddComponent<UICreateChildren>();
            control.uiCreatePlayerLevelChildren.Item = item;

            // Init sends the request right away, and the rows appear only after ProcessEvents.
            control.Init();
            Assert.Equal("gpfprd", StandInServer.Received[0].Command);
            conn.ProcessEvents();

            // Rows go five to a page, so row six is the first item of page 1.
            RankItemInfo first = control.PagingItemDic[0][0], sixth = control.PagingItemDic[1][0];
            Assert.Equal("P1", first.uiRankItemInfo.Text_PlayerName.text);
            // P1's fight power is 1000 - 1 = 999.
            Assert.Equal("999", first.uiRankItemInfo.Text_Power.text);
            Assert.Equal("P6", sixth.uiRankItemInfo.Text_PlayerName.text);
            Assert.Equal("6", sixth.uiRankItemInfo.Text_PowerRankNum.text);
            // Page 1 has only the sixth row, so its second item stays inactive.
            Assert.False(control.PagingItemDic[1][1].gameObject.activeSelf);
            // The "prank" value of the reply becomes the player's own fight-power rank.
            Assert.Equal(9, Singleton<RankBll>.Instance.CurrentPlayerFightPowerRank);
        }

        /// <summary>
        /// Sets the player's PVC challenge data: cc is the challenges left, ms the best section
        /// reached; hs and mt are zero.
        /// </summary>
        static void Challenges(int count, int maxSectionId)
        {
            ISFSObject data = new SFSObject();
            data.PutInt("cc", count);
            data.PutLong("hs", 0);
            data.PutInt("ms", maxSectionId);
            data.PutInt("mt", 0);
            // Calling this again replaces the data, which is how tests change the challenges left
            // partway through.
            PVCManager.InitPlayerChanllengeData(data);
        }

        [Fact]
        public void CtLevelsShowTheirNamesAndLocksAndAChosenLevelIsReadied()
        {
            EngineRun.NewScene();
            // Player level 10 opens big section 1 (open level 1) but not big section 2 (open level
            // 20).
            Player(10, 0, 50);
            Challenges(3, 0);
            Connect();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            // One CT level item is made for each PVCBigSection row, indexed from 0.
            List<PVCConfigModel> levels = PVCManager.Instance.GetBigPvcSetionInfo();
            var items = new List<CTLevelItem>();
            for (int i = 0; i < levels.Count; i++)
            {
                var item = new GameObject(i.ToString()).AddComponent<CTLevelItem>();
                item.uiCTLevelItemInfo = new CTLevelItem.UICTLevelItem { Text_LevelName = NewText("Name"), Text_Lv = NewText("Lv"), Lock = new GameObject("Lock").AddComponent<Button>() };
                item.InitData(levels[i], i);
                items.Add(item);
            }

            Assert.Equal("初级", items[0].uiCTLevelItemInfo.Text_LevelName.text);
            // The level text is LV. plus the big section's OpenLevel.
            Assert.Equal("LV.20", items[1].uiCTLevelItemInfo.Text_Lv.text);
            Assert.False(items[0].uiCTLevelItemInfo.Lock.gameObject.activeSelf);
            Assert.True(items[1].uiCTLevelItemInfo.Lock.gameObject.activeSelf);
            // Clicking the lock of a locked level puts its unlock tip in the tool manager.
            items[1].uiCTLevelItemInfo.Lock.onClick.Invoke();
            Assert.Equal("等级达到25级解锁", tools.Current_Tips);

            // -1 is set first so the test can see that clicking a locked level leaves the chosen
            // section unchanged.
            UICommonPageData.Instance.CTSectionId = -1;
            items[1].OnClick_Item();
            Assert.Equal(-1, UICommonPageData.Instance.CTSectionId);
            items[0].OnClick_Item();
            Assert.Equal(0, UICommonPageData.Instance.CTSectionId);
            // Choosing level 0 readies its first little section, 101, the lowest PVCSection id
            // with BigId 1.
            Assert.Equal(101, PVCManager.Instance.GetLittleSectionId());
        }

        [Fact]
        public void PvcPageListsTheChallengesWithTheChosenOnesBossesAndEntersItOnlyWhileChallengesAreLeft()
        {
            EngineRun.NewScene();
            // At level 20 both big sections are open. Challenges(0, 101) leaves no challenges for
            // today.
            Player(20, 0, 50);
            Challenges(0, 101);
            Connect();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            var manager = new GameObject("AllPageManager").AddComponent<AllPageManager>();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            // CTSectionId 0 makes the page open with the first challenge chosen.
            UICommonPageData.Instance.CTSectionId = 0;
            var prepare = new GameObject("BattlePrepare_Control").AddComponent<BasicPageControl>();
            prepare.PageObj = new GameObject("BattlePrepare_Page");
            prepare.PageObj.SetActive(false);
            var page = new GameObject("CTGame_Control").AddComponent<CTGamePageControl>();
            page.PageObj = new GameObject("CTGame_Page");
            page.PageObj.SetActive(false);
            var level = new GameObject("CTLevelItem");
            level.SetActive(false);
            level.AddComponent<Button>();
            var item = level.AddComponent<CTLevelItem>();
            // The level template has a CheckIn mark; the page collects these marks into Checklist,
            // one for each level.
            item.uiCTLevelItemInfo = new CTLevelItem.UICTLevelItem { Text_LevelName = NewText("Name"), Lock = new GameObject("Lock").AddComponent<Button>(), CheckIn = new GameObject("CheckIn") };
            item.uiCTLevelItemInfo.Text_LevelName.transform.SetParent(level.transform);
            item.uiCTLevelItemInfo.Lock.transform.SetParent(level.transform);
            item.uiCTLevelItemInfo.CheckIn.transform.SetParent(level.transform);
            var levels = new GameObject("Levels").AddComponent<UICreateChildren>();
            levels.transform.SetParent(page.transform);
            levels.Item = level;
            levels.Parent_List = levels.transform;
            var boss = new GameObject("PVCBossItem");
            boss.SetActive(false);
            boss.AddComponent<PVCBossItem>().Text_Level = NewText("Level");
            boss.GetComponent<PVCBossItem>().Text_Level.transform.SetParent(boss.transform);
            page.CreateBoss = new GameObject("Bosses").AddComponent<UICreateChildren>();
            page.CreateBoss.Item = boss;
            page.CreateBoss.Parent_List = page.CreateBoss.transform;
            page.ThePlayerShowInfo = new CTGamePageControl.PlayerUIInfo { Slider_EXP = new GameObject("Exp").AddComponent<Slider>(), Text_ID = NewText("Id"), Text_PowerValue = NewText("Power"), Text_FireValue = NewText("Fire"), Text_PlayerTime = NewText("Times"), Text_CostPower = NewText("Cost") };
            page.Text_TextCurrentLevel = NewText("CurrentLevel");

            // Opening CTGame_Page sets PVC as the current game mode and fills the two levels.
            manager.ChangePageWithButtonClick("CTGame_Page", false);
            Assert.Equal(MainGameMode.PVC, InGameDataSingleton.Instance.GameDataMan.CurrentGameMode);
            Assert.Equal(2, levels.transform.childCount);
            CTLevelItem second = levels.transform.GetChild(1).GetComponent<CTLevelItem>();
            Assert.Equal("中级", second.uiCTLevelItemInfo.Text_LevelName.text);
            Assert.False(second.uiCTLevelItemInfo.Lock.gameObject.activeSelf);
            Assert.Equal(new[] { true, false }, page.Checklist.ConvertAll(c => c.activeSelf));
            Assert.Equal("初级", page.Text_TextCurrentLevel.text);
            // With 0 challenges left the times text is "  0  次". The cost shown is big section 1's
            // CostPower of 10.
            Assert.Equal("  0  次", page.ThePlayerShowInfo.Text_PlayerTime.text);
            Assert.Equal("10", page.ThePlayerShowInfo.Text_CostPower.text);
            // Section 101 is the only section of big section 1 with a BossTime, so one boss item
            // is listed.
            Assert.Single(page.bossItemList);
            Assert.Equal("第1关", page.bossItemList[0].GetComponent<PVCBossItem>().Text_Level.text);

            // the second challenge is chosen: its check mark and name, its bosses (none); entered once the day's challenges allow
            second.OnClick_Item();
            second.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { false, true }, page.Checklist.ConvertAll(c => c.activeSelf));
            Assert.Equal("中级", page.Text_TextCurrentLevel.text);
            // Big section 2's only section, 201, has BossTime 0, so no boss items are listed.
            Assert.Empty(page.bossItemList);
            page.OnClick_GotoBattlePreparePage();
            // With no challenges left, the page shows a tip and stays on CTGame_Page.
            Assert.Equal("今日挑战次数已用完", tools.Current_Tips);
            Assert.Equal("CTGame_Page", manager.currentPageName);
            // Three challenges are given back, and going to battle preparation now works.
            Challenges(3, 101);
            page.OnClick_GotoBattlePreparePage();
            Assert.Equal(PVC_RUNTIME_STATUS.BATTLE_PREPARE, PVCManager.Instance.RuntimeStatus);
            Assert.Equal("BattlePrepare_Page", manager.currentPageName);
            Assert.True(prepare.PageObj.activeSelf);
        }

        [Fact]
        public void PvcChallengeRunsThroughItsSectionsJumpingAfterAQuickBossAndEndsWithTheGradeReward()
        {
            EngineRun.NewScene();
            Player(10, 0, 50);
            Challenges(3, 0);
            NewSmartFoxNetConnection conn = Connect();
            // "pecs" accepts entering a challenge. "ppcs" accepts each section passed and returns
            // material 5000 + sId, 5 exp and 7 coins.
            StandInServer.OnExtension("pecs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pecs", reply);
            });
            StandInServer.OnExtension("ppcs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray rm = new SFSArray();
                ISFSObject mat = new SFSObject();
                mat.PutInt("mId", 5000 + call.Params.GetInt("sId"));
                mat.PutInt("mtId", 1);
                mat.PutInt("num", 1);
                rm.AddSFSObject(mat);
                reply.PutSFSArray("rm", rm);
                reply.PutInt("exp", 5);
                reply.PutInt("coin", 7);
                call.Reply("ppcs", reply);
            });
            PVCManager pvc = PVCManager.Instance;
            var events = new List<string>();
            List<MaterialsItem> all = null;
            // The handlers record the order of the manager's enter and little-section events, and
            // the materials of the big section.
            CallbackHandlerDelegate onEnter = r => events.Add("enter " + r);
            CallbackHandlerDelegate onLittle = r => events.Add("little " + pvc.GetLittleSectionId());
            CallbackHandlerDelegate onBig = r => all = (List<MaterialsItem>)r;
            pvc.RegisterHandler(pvc.PlayInPVC, onEnter);
            pvc.RegisterHandler(pvc.PlayPassLittleSetion, onLittle);
            pvc.RegisterHandler(pvc.PlayPassBigSetion, onBig);

            // Big section 2 opens at level 20, so a level-10 player can't enter it.
            Assert.False(pvc.CanEnterChallenge(1).IsSuccess);
            Assert.True(pvc.CanEnterChallenge(0).IsSuccess);
            // Entering spends big section 1's CostPower 10 (50 to 40) and one of three challenges.
            // The sent sId is the big section id, 1.
            pvc.EnterChallenge(0);
            conn.ProcessEvents();
            Assert.Equal(1, StandInServer.Received[0].Params.GetInt("sId"));
            Assert.Equal(40, PlayerGameDataInfoBll.GetPlayerInfo().Battery);
            Assert.Equal(2, pvc.GetPlayerChallengeCount());

            // 20 seconds is under section 101's BossTime of 30, so the run jumps to JumpId 103,
            // the third section.
            Assert.True(pvc.PassLittleSetion(20));
            conn.ProcessEvents();
            Assert.Equal(3, pvc.CurrentLevel.Level);
            // 103 is the big section's last step. Passing it raises the big-section event rather
            // than the little-section one.
            Assert.True(pvc.PassLittleSetion(50));
            conn.ProcessEvents();
            pvc.UnregisterHandler(pvc.PlayInPVC, onEnter);
            pvc.UnregisterHandler(pvc.PlayPassLittleSetion, onLittle);
            pvc.UnregisterHandler(pvc.PlayPassBigSetion, onBig);

            // Only the first pass raises the little-section event, reporting 103, the section
            // jumped to.
            Assert.Equal(new[] { "enter True", "little 103" }, events);
            // Received[2] is the second "ppcs", after "pecs" at 0 and the pass of 101 at 1.
            Assert.Equal(103, StandInServer.Received[2].Params.GetInt("sId"));
            // One material comes from each section passed: 5000 + 101 and 5000 + 103.
            Assert.Equal(new[] { 5101, 5103 }, all.ConvertAll(m => m.MaterialsId));
            // Big-section exp is the sum of the two replies' exp, 5 + 5.
            Assert.Equal(10, pvc.GetBigSectionExp());
            // Total time is 20 + 50 = 70 seconds. That is over S's 60 and within A's 120, so the
            // grade is A.
            Assert.Equal("A", pvc.GetGradeNameByTime(pvc.GetLeijiTime()));
            // Big section 1's only reward row is for grade A: item 3001.
            Assert.Equal(3001, pvc.getGradeReward()[0].MaterialsId);
            // The player's best section was 0 before this run, so the run counts as a new record.
            Assert.True(pvc.GetIsBreadkRecord());
            Assert.Equal("初级", pvc.GetPlayerMaxSectionName());
        }

        [Fact]
        public void PassingAPveLevelRecordsItsStarsAndGivesTheMoneyAndTheDropsOfTheEntry()
        {
            EngineRun.NewScene();
            Player(5, 0, 50, new[] { 1, 1, 3 });
            // One grenade card (consume 9102) before the drop of 2.
            MopUpCards(1);
            NewSmartFoxNetConnection conn = Connect();
            StandInServer.OnExtension("peist", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray drops = new SFSArray();
                ISFSObject drop = new SFSObject();
                // The drop is a consumption of 9102, count 2; its id fields are zeroed.
                foreach (string k in new[] { "sId", "chapters", "section", "sectionType", "hardType" }) drop.PutInt(k, 0);
                drop.PutInt("mtId", (int)MaterialsTypeEnum.Consumption);
                drop.PutInt("mId", 9102);
                drop.PutInt("num", 2);
                drops.AddSFSObject(drop);
                reply.PutSFSArray("rm", drops);
                call.Reply("peist", reply);
            });
            StandInServer.OnExtension("psot", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("psot", reply);
            });
            PVEManager pve = Singleton<PVEManager>.Instance;
            object passed = null;
            CallbackHandlerDelegate onPass = r => passed = r;
            pve.RegisterHandler("PlayerSectionPassOverResponse", onPass);
            int money = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney);

            // 1-2 is open because 1-1 has three stars.
            Assert.True(pve.EnterIntoPVESection(1, 2, false, 1));
            conn.ProcessEvents();
            // Passing with an empty list of done tasks returns false and sends nothing.
            Assert.False(pve.PassPVESection(1, 2, false, 1, new List<int>()));
            // The done task ids go to the server joined as "11,12", and the star count sent is 2,
            // one for each id.
            Assert.True(pve.PassPVESection(1, 2, false, 1, new List<int> { 11, 12 }));
            conn.ProcessEvents();
            pve.UnregisterHandler("PlayerSectionPassOverResponse", onPass);

            ISFSObject sent = StandInServer.Received[1].Params;
            Assert.Equal(2, sent.GetInt("starNum"));
            Assert.Equal("11,12", sent.GetUtfString("ids"));
            // The pass handler gets true from the successful reply.
            Assert.Equal(true, passed);
            Assert.Equal(2, PlayerPveRecordBll.GetPlayerPveRecordModel(1, 2, PveSectionHardLevelEnum.Common, false).StarNum);
            // The pass adds 1-2's moneyGain of 100, and the entry's drop brings 9102 from 1 to 3.
            Assert.Equal(money + 100, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(3, PlayerConsumeBll.GetPlayerConsumeModel(9102).Number);
        }

        [Fact]
        public void WonPveBattleReportsThePlayedLevelWithItsDoneTasksAndTheWinPageShowsItsStarsAndMoney()
        {
            EngineRun.NewScene();
            Player(5, 0, 50, new[] { 1, 1, 3 }, new[] { 1, 2, 0 }); // 1-2 entered, no stars yet
            NewSmartFoxNetConnection conn = Connect();
            StandInServer.OnExtension("psot", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("psot", reply);
            });
            // Sets PVE at easy difficulty. The win page shows this difficulty.
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.PVE, MainGameDifficulty.EASY, 0);
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData = new PVELevelBasicData(1, 2, false, 1);
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager;
            // 1-2's tasks are: win (task 1), 5 head shots (task 2) and a combo of 3 (task 3). Two
            // head shots miss task 2, and a combo of 4 meets task 3.
            statistics.StatisticsDataInPVE.MainPlayerData = new GameStatisticsData { GameWin = true, HeadShotNumber = 2, MaxComboNumber = 4 };
            var result = new GameObject("RewardResult").AddComponent<RewardResultPageControl>();
            result.PageObj = result.gameObject;
            var win = new GameObject("FightWin").AddComponent<FightWinControl>();
            win.PageObj = win.gameObject;
            win.ScoreText = NewText("Score");
            win.SoftMoneyText = NewText("SoftMoney");
            win.FightMode = NewText("FightMode");
            win.FightDifficul = NewText("FightDifficul");
            result.WinPageControl = win;
            // Page builds a closed BasicPageControl to serve as the defeat page.
            result.DefeatPageControl = Page("Defeat");
            int money = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney);

            // When the common statistics say the game was lost, the result page reports nothing to
            // the server.
            statistics.CommonStatisticsData.GameWin = false;
            result.SetPageActive();
            Assert.Empty(StandInServer.Received);

            statistics.CommonStatisticsData.GameWin = true;
            // On a win, the page sends the pass for the current level, 1-2 (sId 1210), with tasks
            // 1 and 3, so 1-2 gets two stars.
            result.SetPageActive();
            conn.ProcessEvents();
            ISFSObject sent = StandInServer.Received[0].Params;
            Assert.Equal(1210, sent.GetInt("sId"));
            Assert.Equal("1,3", sent.GetUtfString("ids"));
            Assert.Equal(2, PlayerPveRecordBll.GetPlayerPveRecordModel(1, 2, PveSectionHardLevelEnum.Common, false).StarNum);
            Assert.Equal(money + 100, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            // The win page shows the stars (2), the money won (100), the level with its name, and
            // the easy difficulty text.
            Assert.Equal(new[] { "2", "100", "1-2 仓库", "简单" }, new[] { win.ScoreText.text, win.SoftMoneyText.text, win.FightMode.text, win.FightDifficul.text });
            // The PVE statistics are cleared so later tests start without this battle's numbers.
            statistics.StatisticsDataInPVE.ClearData();
        }

        [Fact]
        public void PropsChosenForBattleFillTheEmptySlotsOnlyWhenThePlayerHasThem()
        {
            EngineRun.NewScene();
            Player(5, 0, 50);
            ISFSArray consumes = new SFSArray();
            // The player holds 3 of consume 2 and none of consume 3.
            foreach (int[] c in new[] { new[] { 2, 3 }, new[] { 3, 0 } })
            {
                ISFSObject o = new SFSObject();
                o.PutInt("consumeId", c[0]);
                o.PutInt("number", c[1]);
                consumes.AddSFSObject(o);
            }
            PlayerConsumeBll.InitData(consumes);
            Connect();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            // Slots are stored as 0 when empty. The page reports an empty slot as -1.
            Singleton<GamePropBll>.Instance.SetCarriedProp(MainGameMode.PVE, new List<int> { 0, 0, 0 });
            InGameDataSingleton.Instance.GameDataMan.CurrentGameMode = MainGameMode.PVE;
            var page = new GameObject("PrepareProp_Control").AddComponent<PreparePropPageControl>();
            page.PageObj = page.gameObject;
            var propSample = new GameObject("PropItem");
            propSample.SetActive(false);
            propSample.AddComponent<Button>();
            var prop = propSample.AddComponent<PropItem>();
            prop.uiPropItem = new PropItem.UIPropItem { Text_PropNumber = NewText("Number"), Text_PropSoldCost = NewText("Cost"), Button_Buy = new GameObject("Buy").AddComponent<Button>(), Obj_Used = new GameObject("Used") };
            foreach (Component c in new Component[] { prop.uiPropItem.Text_PropNumber, prop.uiPropItem.Text_PropSoldCost, prop.uiPropItem.Button_Buy }) c.transform.SetParent(propSample.transform);
            prop.uiPropItem.Obj_Used.transform.SetParent(propSample.transform);
            page.CreatePropItem = new GameObject("Props").AddComponent<UICreateChildren>();
            page.CreatePropItem.Item = propSample;
            page.CreatePropItem.Parent_List = page.CreatePropItem.transform;
            var caseSample = new GameObject("PropCase");
            caseSample.SetActive(false);
            caseSample.AddComponent<Button>();
            var slot = caseSample.AddComponent<PropCase>();
            slot.Text_Number = NewText("Number");
            slot.Text_Number.transform.SetParent(caseSample.transform);
            page.CreatePropCase = new GameObject("Cases").AddComponent<UICreateChildren>();
            page.CreatePropCase.Item = caseSample;
            page.CreatePropCase.Parent_List = page.CreatePropCase.transform;
            // One frame lets the page list the props and build the slots.
            Engine.RunFrame();

            // One prop item is made for each of consume 2 and consume 3.
            Assert.Equal(2, page.PropItemDic.Count);
            PropItem rocket = page.PropItemDic[2], grenade = page.PropItemDic[3];
            Assert.Equal("3", rocket.uiPropItem.Text_PropNumber.text);
            // The prop's cost text reads 50.
            Assert.Equal("50", rocket.uiPropItem.Text_PropSoldCost.text);
            Assert.Equal(new[] { -1, -1, -1 }, page.GetEquipmentPropList());

            // Clicking an owned prop puts it in the first empty slot and marks it used. The slot
            // shows the 3 held, and the Bll's PVE slots store 2.
            rocket.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { 2, -1, -1 }, page.GetEquipmentPropList());
            Assert.True(rocket.uiPropItem.Obj_Used.activeSelf);
            Assert.Equal("3", page.CreatePropCase.transform.GetChild(0).GetComponent<PropCase>().Text_Number.text);
            Assert.Equal(2, Singleton<GamePropBll>.Instance.GetCarriedPropByGameMode(MainGameMode.PVE)[0]);

            // Half a second of engine time runs before each later click.
            Engine.RunSeconds(0.5f);
            // Consume 3 has a count of 0, so clicking it fills no slot.
            grenade.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { 2, -1, -1 }, page.GetEquipmentPropList());

            Engine.RunSeconds(0.5f);
            // Clicking a prop that is already carried takes it out: the slot is empty again and
            // the Bll stores 0.
            rocket.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { -1, -1, -1 }, page.GetEquipmentPropList());
            Assert.False(rocket.uiPropItem.Obj_Used.activeSelf);
            Assert.Equal(0, Singleton<GamePropBll>.Instance.GetCarriedPropByGameMode(MainGameMode.PVE)[0]);
        }

        [Fact]
        public void PvcRelivePagePausesTheGameShowsItsCostAndTellsWhenTheServerRefuses()
        {
            EngineRun.NewScene();
            Player(10, 0, 50);
            Challenges(3, 0);
            NewSmartFoxNetConnection conn = Connect();
            // "pric" refuses the revive.
            StandInServer.OnExtension("pric", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", false);
                call.Reply("pric", reply);
            });
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            StandInServer.OnExtension("pecs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pecs", reply);
            });
            // A challenge is entered first, so the relive page has a running challenge whose
            // revives it counts.
            PVCManager.Instance.EnterChallenge(0);
            conn.ProcessEvents();
            var page = new GameObject("PVCRelife").AddComponent<PVCRelifeControl>();
            page.PageObj = new GameObject("PageObj");
            page.PageObj.SetActive(false);
            page.Text_RelifeTime = NewText("RelifeTime");
            page.Text_Cost = NewText("Cost");
            page.simpleTip = new GameObject("SimpleTip").AddComponent<SimpleErrorTipsPageControl>();
            page.simpleTip.PageObj = page.simpleTip.gameObject;
            page.simpleTip.Text_Tips = NewText("Tips");

            page.SetPageActive();
            // Opening the relive page pauses the game by setting Time.timeScale to 0. Closing it
            // sets 1 again.
            Assert.Equal(0f, Time.timeScale);
            // Revives left show big section 1's ReplayCount of 2. The cost shows its ReplayCost of
            // 50.
            Assert.Equal("2 次", page.Text_RelifeTime.text);
            Assert.Equal("50", page.Text_Cost.text);

            page.HandleButton();
            // Received[1] is the revive request, since Received[0] is the enter "pecs".
            Assert.Equal("pric", StandInServer.Received[1].Command);
            conn.ProcessEvents();
            // A refused revive shows a tip, keeps the page open and leaves both revives.
            Assert.Equal("复活失败", page.simpleTip.Text_Tips.text);
            Assert.True(page.PageObj.activeSelf);
            Assert.Equal(2, PVCManager.Instance.GetPlayerNowReplayCount());

            page.SetPageDeactive();
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void GveRoomIsMatchedItsTeamRevivedAtGrowingCostItsSectionsPassedAndGoldGivenByScore()
        {
            EngineRun.NewScene();
            Player(10, 0, 50);
            NewSmartFoxNetConnection conn = Connect();
            // The "gmos" match reply puts the player at posi 1, with fight id 9001 and one
            // teammate at posi 2 (playerId 501).
            StandInServer.OnExtension("gmos", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutInt("posi", 1);
                reply.PutLong("fId", 9001L);
                ISFSArray team = new SFSArray();
                ISFSObject mate = new SFSObject();
                mate.PutInt("posi", 2);
                ISFSObject info = new SFSObject();
                info.PutInt("playerId", 501);
                info.PutInt("userLevel", 8);
                mate.PutSFSObject("PlayeInfo", info);
                mate.PutSFSArray("weaponInfo", new SFSArray());
                team.AddSFSObject(mate);
                reply.PutSFSArray("result", team);
                call.Reply("gmos", reply);
            });
            GVEManagerBll gve = Singleton<GVEManagerBll>.Instance;
            gve.Start();
            // InitSelectSectionData(1, 1) picks gveconfig row 11; its name and sections 111 and
            // 112 are used below.
            gve.InitSelectSectionData(1, 1);
            Assert.Equal("废墟", gve.GetNowSectionName());
            // The challenge count before the battle, to check that it rises only once the last
            // section is passed.
            int hardCount = gve.GetPlayerchallengeCount(1);

            gve.StartOpponent();
            conn.ProcessEvents();
            // The match request is sent for the first section in sidlist, 111.
            Assert.Equal(111, StandInServer.Received[0].Params.GetInt("sId"));
            Assert.Equal(1, gve.Stance);
            Assert.Equal(501, gve.GetPlayerInfo(2).GetInt("playerId"));

            // No teammate stands at posi 3, so reviving posi 3 fails.
            Assert.False(gve.RevivePlayer(3));
            // Each revive makes the next revive of the same position cost more: 1 before and 2
            // after.
            Assert.Equal(1, gve.RevivePlayerCost(2));
            Assert.True(gve.RevivePlayer(2));
            Assert.Equal(2, gve.RevivePlayerCost(2));
            // The revive request carries the fight id 9001 from the match reply.
            Assert.Equal(9001L, StandInServer.Received[1].Params.GetLong("fId"));

            // Passing 111 moves the room to 112 without counting a challenge.
            gve.PassLittleSection();
            Assert.Equal(112, gve.GetNowLittleSectionId());
            Assert.Equal(hardCount, gve.GetPlayerchallengeCount(1));
            gve.PassLittleSection();
            // Received[3] is the last send: after the match (0), the revive (1) and the pass of
            // 111 (2).
            ISFSObject last = StandInServer.Received[3].Params;
            Assert.Equal(112, last.GetInt("sId"));
            // Passing the last section, 112, is sent as the boss pass with the team. The challenge
            // count then rises by one.
            Assert.True(last.GetBool("IsBoss"));
            Assert.Equal(501, last.GetSFSArray("team").GetSFSObject(0).GetInt("fId"));
            Assert.Equal(hardCount + 1, gve.GetPlayerchallengeCount(1));

            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[1] = new StatisticsBasicDataInGVE { TotalScore = 150 };
            // Gold comes from the gvecostrewardconfig band the player's score falls in. 150 is in
            // 101 to 1000, giving 500; 40 is in 0 to 100, giving 200.
            Assert.Equal(500, gve.GetLsMoneyNum());
            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[1].TotalScore = 40;
            Assert.Equal(200, gve.GetLsMoneyNum());
        }

        // The four player rows of a GVE result page as its prefab holds them, each with its list of rewards.
        static List<SampleResultItem> GveRows(string page)
        {
            // All four rows share one parent, so the tests can read the order in which the page
            // sorts them.
            var parent = new GameObject(page + "Rows").transform;
            // The reward template is inactive, and each row clones it through its own
            // UICreateChildren.
            var reward = new GameObject("Reward");
            reward.SetActive(false);
            reward.AddComponent<SignInGoodsEvent>();
            reward.AddComponent<SampleResultRewardItem>().Text_Name = NewText("RewardName");
            reward.GetComponent<SampleResultRewardItem>().Text_Name.transform.SetParent(reward.transform);
            var rows = new List<SampleResultItem>();
            for (int i = 0; i < 4; i++)
            {
                var row = new GameObject(page + i).AddComponent<SampleResultItem>();
                row.transform.SetParent(parent);
                row.Text_Name = NewText("Name");
                row.Text_Type = NewText("Type");
                row.Text_Score = NewText("Score");
                row.MVP = new GameObject("MVP");
                row.uicreate = row.gameObject.AddComponent<UICreateChildren>();
                row.uicreate.Item = reward;
                row.uicreate.Parent_List = new GameObject("Rewards").transform;
                rows.Add(row);
            }
            return rows;
        }

        [Fact]
        public void GveResultShowsTheWinPageWithScoresMvpAndRewardsOfTheBattleOrTheDefeatPage()
        {
            EngineRun.NewScene();
            ISFSObject me = new SFSObject();
            me.PutUtfString("nickName", "Ann");
            Player(me, 10, 0, 50);
            NewSmartFoxNetConnection conn = Connect();
            StandInServer.OnExtension("gmos", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutInt("posi", 1);
                ISFSArray team = new SFSArray();
                // Teammates P2 to P4 take posi 2 to 4, with player ids 502 to 504.
                for (int posi = 2; posi <= 4; posi++)
                {
                    ISFSObject mate = new SFSObject();
                    mate.PutInt("posi", posi);
                    ISFSObject info = new SFSObject();
                    info.PutInt("playerId", 500 + posi);
                    info.PutUtfString("nickName", "P" + posi);
                    mate.PutSFSObject("PlayeInfo", info);
                    mate.PutSFSArray("weaponInfo", new SFSArray());
                    team.AddSFSObject(mate);
                }
                reply.PutSFSArray("result", team);
                call.Reply("gmos", reply);
            });
            // The "gvepl" reply gives posi 1 one consumption reward, item 9102, and the others
            // none.
            StandInServer.OnExtension("gvepl", call =>
            {
                ISFSObject mat = new SFSObject();
                mat.PutInt("matType", (int)MaterialsTypeEnum.Consumption);
                mat.PutInt("matId", 9102);
                ISFSObject mine = new SFSObject();
                mine.PutInt("posi", 1);
                mine.PutSFSArray("mats", new SFSArray());
                mine.GetSFSArray("mats").AddSFSObject(mat);
                ISFSObject reply = new SFSObject();
                reply.PutInt("sId", call.Params.GetInt("sId"));
                reply.PutSFSArray("reward", new SFSArray());
                reply.GetSFSArray("reward").AddSFSObject(mine);
                call.Reply("gvepl", reply);
            });
            GVEManagerBll gve = Singleton<GVEManagerBll>.Instance;
            gve.Start();
            gve.InitSelectSectionData(1, 1);
            gve.StartOpponent();
            conn.ProcessEvents();
            // The two section passes send "gvepl" for the last section, and its reply is handled
            // at ProcessEvents.
            gve.PassLittleSection();
            gve.PassLittleSection();
            conn.ProcessEvents();
            var scores = InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic;
            // Scores are indexed by posi; entry 0 is not used. posi 2 has the top score, 300.
            int[] score = { 0, 150, 300, 80, 20 };
            for (int posi = 1; posi <= 4; posi++) scores[posi] = new StatisticsBasicDataInGVE { TotalScore = score[posi] };

            var result = new GameObject("GVEResultPageControl").AddComponent<GVEResultPageControl>();
            result.PageObj = result.gameObject;
            result.PassLevel = Page("PassLevel");
            result.BoxControl = Page("Box");
            var win = new GameObject("Win").AddComponent<GveWinPageControl>();
            var defeat = new GameObject("Defeat").AddComponent<GveDefeatpageControl>();
            result.Win = win;
            result.Defeat = defeat;
            win.PageObj = win.gameObject;
            defeat.PageObj = defeat.gameObject;
            win.MapName = NewText("MapName");
            win.GameMode = NewText("GameMode");
            win.Coin = NewText("Coin");
            win.Exp = NewText("Exp");
            win.ResultList = GveRows("Win");
            defeat.GameMode = NewText("DefeatMode");
            defeat.ResultList = GveRows("Defeat");
            win.CheckIn = new List<GameObject> { new GameObject("ScoreTab"), new GameObject("DamageTab") };
            defeat.CheckIn = new List<GameObject> { new GameObject("ScoreTab"), new GameObject("DamageTab") };

            // The common statistics' GameWin decides whether the win page or the defeat page
            // opens.
            InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin = true;
            result.SetPageActive();
            Assert.True(win.PageObj.activeSelf);
            Assert.False(defeat.PageObj.activeSelf);
            Assert.False(result.BoxControl.PageObj.activeSelf);
            Assert.Equal("废墟", win.MapName.text);
            Assert.Contains("简单", win.GameMode.text);
            // Coin is 500 because the player's 150 falls in the 101 to 1000 gold band. Exp is
            // gveconfig's awardexp of 30.
            Assert.Equal("500", win.Coin.text);
            Assert.Equal("30", win.Exp.text);
            Assert.Equal(new[] { "Ann", "P2", "P3", "P4" }, win.ResultList.ConvertAll(r => r.Text_Name.text));
            Assert.Equal("150", win.ResultList[0].Text_Score.text);
            // The MVP mark goes to posi 2 with 300, the top score.
            Assert.Equal(new[] { false, true, false, false }, win.ResultList.ConvertAll(r => r.MVP.activeSelf));
            Transform rows = win.ResultList[0].transform.parent;
            // Rows are sorted by score from highest to lowest, 300, 150, 80, 20, so Win1 (posi 2)
            // comes first.
            Assert.Equal(new[] { "Win1", "Win0", "Win2", "Win3" }, new[] { rows.GetChild(0).name, rows.GetChild(1).name, rows.GetChild(2).name, rows.GetChild(3).name });
            Transform rewards = win.ResultList[0].uicreate.Parent_List;
            // The player's row lists two reward children, and the first one shows consume 9102's
            // name.
            Assert.Equal(2, rewards.childCount);
            Assert.Equal("Grenade", rewards.GetChild(0).GetComponent<SampleResultRewardItem>().Text_Name.text);
            // posi 2 got no rewards in the reply, so its row lists none.
            Assert.Equal(0, win.ResultList[1].uicreate.Parent_List.childCount);

            InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin = false;
            result.SetPageActive();
            Assert.False(win.PageObj.activeSelf);
            Assert.True(defeat.PageObj.activeSelf);
            Assert.Contains("简单", defeat.GameMode.text);
            Assert.Equal("300", defeat.ResultList[1].Text_Score.text);
            // The defeat page sorts its rows the same way but marks no MVP.
            Assert.DoesNotContain(defeat.ResultList, r => r.MVP.activeSelf);
            Assert.Equal("Defeat1", defeat.ResultList[0].transform.parent.GetChild(0).name);
            // The GVE score table is cleared so later tests don't see these scores.
            scores.Clear();
        }

        /// <summary>
        /// Registers a 64 by 64 sprite prefab under Sprite/ plus name, for pages that load icons by
        /// that path.
        /// </summary>
        static void SpritePrefab(string name)
        {
            var prefab = new GameObject(name).AddComponent<SpriteRenderer>();
            prefab.sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            Resources.Register("Sprite/" + name, prefab.gameObject);
        }

        [Fact]
        public void PvpMatchingAsksTheServerShowsTheWaitAndTheTeamAndAnnouncesTheMatch()
        {
            EngineRun.NewScene();
            ISFSObject me = new SFSObject();
            me.PutUtfString("nickName", "Ann");
            Player(me, 10, 0, 50);
            NewSmartFoxNetConnection conn = Connect();
            SpritePrefab("Player0");
            new GameObject("FirstTeachManager").AddComponent<FirstTeachManager>();
            // Sets PVP mode at easy difficulty before the matching page opens.
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.PVP, MainGameDifficulty.EASY, 2);
            var pageObj = new GameObject("PVPCheckEnemy");
            var team = new GameObject("GameTeamInfo").AddComponent<GameTeamInfoItem>();
            team.transform.SetParent(pageObj.transform);
            team.uiTeamInfo = new GameTeamInfoItem.UITeamInfo();
            for (int i = 0; i < 4; i++)
            {
                // Four member slots: the player fills slot 0, and the others stay hidden until the
                // match reply.
                team.uiTeamInfo.Team_Menber_List[i] = new GameTeamInfoItem.UITeamMember { Obj_Member = new GameObject("Member" + i), Text_Name = NewText("Name" + i), Image_Icon = new GameObject("Icon" + i).AddComponent<Image>() };
            }
            pageObj.AddComponent<CreateParticleItem>().ParticlePrefab = new GameObject("MatchParticle");
            var page = pageObj.AddComponent<PVPGameCheckEnemyPageControl>();
            page.PageObj = pageObj;
            page.uiCheckEnemy = new PVPGameCheckEnemyPageControl.UICheckEnemy { Text_WaitLeftTimer = NewText("WaitLeft"), Text_WaitCommonTimer = NewText("WaitCommon"), Text_Tips = NewText("Tips"), Obj_CancleButton = new GameObject("Cancel") };
            page.effectCheckEnemy = new PVPGameCheckEnemyPageControl.EffectCheckEnemy();
            // With the speed test off, opening the page sends "pvpMatch" at once, using
            // PVPGameMode as its type.
            page.UseSpeedTest = false;
            page.PVPGameMode = 1;

            page.SetPageActive();
            Assert.Equal("pvpMatch", StandInServer.Received[0].Command);
            Assert.Equal(1, StandInServer.Received[0].Params.GetInt("type"));
            Assert.Equal("Ann", team.uiTeamInfo.Team_Menber_List[0].Text_Name.text);
            Assert.False(team.uiTeamInfo.Team_Menber_List[1].Obj_Member.activeSelf);
            // After 2.5 seconds of engine time, both wait texts show their timers.
            Engine.RunSeconds(2.5f);
            Assert.StartsWith("当前等待时间", page.uiCheckEnemy.Text_WaitLeftTimer.text);
            Assert.StartsWith("平均等待时间", page.uiCheckEnemy.Text_WaitCommonTimer.text);

            ISFSObject reply = new SFSObject();
            reply.PutBool("success", true);
            reply.PutInt("posi", 1);
            ISFSArray result = new SFSArray();
            ISFSObject enemy = new SFSObject();
            enemy.PutInt("posi", 2);
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 502);
            info.PutUtfString("nickName", "Bob");
            info.PutInt("userLevel", 9);
            enemy.PutSFSObject("PlayeInfo", info);
            enemy.PutSFSArray("weaponInfo", new SFSArray());
            result.AddSFSObject(enemy);
            reply.PutSFSArray("result", result);
            // No handler is set for "pvpMatch", so the test answers the received call itself.
            StandInServer.Received[0].Reply("pvpMatch", reply);
            conn.ProcessEvents();

            // The match reply sets the success tip, hides the cancel button, stores the player's
            // stance (posi 1) and adds Bob to the team slots.
            Assert.Equal("匹配成功 即将进入游戏！！！", page.uiCheckEnemy.Text_Tips.text);
            Assert.False(page.uiCheckEnemy.Obj_CancleButton.activeSelf);
            Assert.Equal(1, Singleton<PVPManager>.Instance.Stance);
            Assert.Equal("Bob", Singleton<PVPManager>.Instance.GetPlayerInfo(2).GetUtfString("nickName"));
            Assert.Contains(team.uiTeamInfo.Team_Menber_List, m => m.Text_Name.text == "Bob");
        }

        [Fact]
        public void ChooseFriendPageListsItsSlotsAndRefusesTheBattleWhenBatteryIsShort()
        {
            EngineRun.NewScene();
            // Battery 5 is one below 1-1's cost of 6.
            Player(5, 0, 5, new[] { 1, 1, 3 });
            Connect();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.PVE, MainGameDifficulty.EASY, 0);
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData = new PVELevelBasicData(1, 1, false, 1);
            var page = new GameObject("ChooseFriendPage").AddComponent<ChooseFriendPageControl>();
            page.PageObj = page.gameObject;
            var sample = new GameObject("FriendItem");
            sample.SetActive(false);
            sample.AddComponent<RectTransform>();
            sample.AddComponent<ChooseFriendItem>();
            page.CreateFriendItemInCommon = new GameObject("Friends").AddComponent<UICreateChildren>();
            page.CreateFriendItemInCommon.Item = sample;
            page.CreateFriendItemInCommon.Parent_List = page.CreateFriendItemInCommon.transform;
            // One frame lets the page fill its friend list: ten slots, named Friend_0 to Friend_9.
            Engine.RunFrame();
            Assert.Equal(10, page.CreateFriendItemInCommon.transform.childCount);
            Assert.Equal("Friend_9", page.CreateFriendItemInCommon.transform.GetChild(9).name);

            // A PreparePropPageControl is in the scene when the page tries to go to the game.
            new GameObject("PrepareProp_Control").AddComponent<PreparePropPageControl>();
            page.OnClick_GoToGame();
            // With too little battery, the page shows the tip and sends nothing to the server.
            Assert.Equal("体力不足或挑战次数达到限制！", tools.Current_Tips);
            Assert.Empty(StandInServer.Received);
        }

        /// <summary>
        /// A closed page whose PageObj is its own object, for tests that only check whether a page
        /// opens.
        /// </summary>
        static BasicPageControl Page(string name)
        {
            var page = new GameObject(name).AddComponent<BasicPageControl>();
            page.PageObj = page.gameObject;
            page.PageObj.SetActive(false);
            return page;
        }

        [Fact]
        public void PvcResultShowsTheWinAndTurnsToDefeatWhenTheServerRefusesASection()
        {
            EngineRun.NewScene();
            Player(10, 0, 50);
            Challenges(3, 0);
            NewSmartFoxNetConnection conn = Connect();
            StandInServer.OnExtension("pecs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pecs", reply);
            });
            StandInServer.OnExtension("ppcs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", false);
                call.Reply("ppcs", reply);
            });
            var result = new GameObject("PVCResult").AddComponent<PVCResultPage>();
            result.PageObj = result.gameObject;
            result.winPage = Page("Win");
            result.defeatPage = Page("Defeat");
            // One frame runs after the result page is built and before it is used.
            Engine.RunFrame();

            InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin = true;
            // A won game opens the win page.
            result.SetPageActive();
            Assert.True(result.winPage.PageObj.activeSelf);
            Assert.False(result.defeatPage.PageObj.activeSelf);

            PVCManager.Instance.EnterChallenge(0);
            conn.ProcessEvents();
            // PassLittleSetion returns true when it sends, even though "ppcs" refuses this pass.
            Assert.True(PVCManager.Instance.PassLittleSetion(20));
            conn.ProcessEvents();
            // The refused section reply turns the result to the defeat page and keeps the run at
            // section 101.
            Assert.False(result.winPage.PageObj.activeSelf);
            Assert.True(result.defeatPage.PageObj.activeSelf);
            Assert.Equal(101, PVCManager.Instance.GetLittleSectionId());
            UnityEngine.Object.Destroy(result.gameObject);
        }

        [Fact]
        public void CtGradeRewardPageListsEachGradesRewardsOfTheChosenLevel()
        {
            EngineRun.NewScene();
            Player(10, 0, 50);
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            UICommonPageData.Instance.CTSectionId = 0;
            var page = new GameObject("GradeReward").AddComponent<GradeRewardControl>();
            page.PageObj = page.gameObject;
            var sample = new GameObject("RewardMaterialItem");
            sample.SetActive(false);
            sample.AddComponent<RewardMaterialItem>();
            // Seven grade lists, one for each grade from the highest down, each cloning the
            // inactive reward template.
            for (int i = 0; i < 7; i++)
            {
                var list = new GameObject("Grade" + i).AddComponent<UICreateChildren>();
                list.Item = sample;
                list.Parent_List = list.transform;
                page.gradeList.Add(list);
            }

            // Opening the page twice must not list the rewards twice.
            page.SetPageActive();
            page.SetPageActive();
            Engine.RunFrame();

            // only grade A ("SSS","SS","S","A",...) of level 1 has a reward: one item, listed once however often the page opens
            Assert.Equal(1, page.gradeList[3].transform.childCount);
            // Index 2 is grade S, which has no reward row for level 1.
            Assert.Equal(0, page.gradeList[2].transform.childCount);
            Assert.Single(page.GameObjectList);
        }
    }
}
