/*
 * Tests the lobby's crew features and mecha pages. The crew side covers mercenary fight cells,
 * level and star upgrades, the handbook, the info and compare pages, part upgrades and the
 * player's upgrade view. The mecha side covers the star upgrade, the main page, unit training, the
 * cannon stage-up and the cannon change. Rows fills the game database's config tables. NewLobby
 * logs in a level-5 player with mercenaries, gold and cards through the Bll init calls, and
 * MechaLobby adds a mecha. Actions send extension calls that StandInServer records; a reply
 * registered with OnExtension is applied only once Connection.ProcessEvents runs. Prefab and
 * ChildOf build the UI fields a page's prefab would set, and Dispose resets the shared player data
 * after every test.
 */
using System.Collections.Generic;
using System.Linq;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit calls Dispose after each test on that test's own instance, which is where the shared
    /// player data is put back.
    /// </summary>
    public class CrewTests : System.IDisposable
    {
        // The player's data is the game's, kept for the process: each test leaves it as a logged-out game has it.
        public void Dispose()
        {
            // Calling each Bll's init with an empty array replaces whatever the last test put
            // there.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
            PlayerEmployeeBll.InitEmployeeModel(new SFSArray());
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            PlayerConsumeBll.InitData(new SFSArray());
            PlayerDefendComponentMatBll.InitData(new SFSArray());
            PlayerMechaMatBll.InitData(new SFSArray());
            PlayerGameDataInfoBll.ClearPlayerData();
            MelvaLio.Base.Utils.Singleton<MechaSystemManager>.Instance.ClearMechaData();
            // A new page model is built from the mecha data just cleared, so no test sees the last
            // test's mecha.
            new MechaPageModel();
            MelvaLio.Scripts.NetScript.NetSupplement.ReStart();
            // Resets the server's record, so Received in the next test holds only that test's
            // calls.
            StandInServer.Reset();
        }

        /// <summary>
        /// Makes a bare Text for a page field, with an optional starting text for the page to read.
        /// </summary>
        static Text NewText(string name, string text = "")
        {
            var t = new GameObject(name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        [Fact]
        public void TeamCampChoosesAMercenaryToCompareAndTakesItBackOut()
        {
            EngineRun.NewScene();
            var camp = new GameObject("MercenaryCamp").AddComponent<MercenaryCamp>();
            camp.PageObj = camp.gameObject;
            camp.ChoiceActive = new GameObject("ChoiceActive");
            camp.ChoiceActive.SetActive(false);
            camp.TheMercenaryName = NewText("TheMercenaryName");
            camp.TheMercenaryPower = NewText("TheMercenaryPower");
            camp.TheChoiceName = NewText("TheChoiceName");
            camp.TheChoicePower = NewText("TheChoicePower");
            var head = new GameObject("MercenaryHead").AddComponent<MercenaryImages>();
            head.MercenaryName = NewText("Name", "黑桃A");
            head.Power = NewText("Power", "战力 5300");
            head.ChoiceMark = new GameObject("ChoiceMark");
            head.ChoiceMark.SetActive(false);
            Engine.RunFrame();

            // Choosing a head shows the choice panel and the head's mark. The camp takes the
            // choice's name and power from the head's texts and shows the power number in red.
            head.ChoiceMe();
            Assert.True(camp.ChoiceActive.activeSelf);
            Assert.True(head.ChoiceMark.activeSelf);
            Assert.Equal("已上阵      红桃K", camp.TheMercenaryName.text);
            Assert.Equal("当前选择      黑桃A", camp.TheChoiceName.text);
            Assert.Equal("战力        <color=red>5300</color>", camp.TheChoicePower.text);

            // A second ChoiceMe on the same head takes the choice back: the panel hides and the
            // choice's name and power go back to their empty values, with 0 power.
            head.ChoiceMe();
            Assert.False(camp.ChoiceActive.activeSelf);
            Assert.Equal("当前选择      未选择", camp.TheChoiceName.text);
            Assert.Equal("战力        <color=red>0</color>", camp.TheChoicePower.text);
        }

        /// <summary>
        /// Player mercenary IDs as the server would send them. Ace, AceTwin and AceOld all have
        /// employ ID 301, which is what the twin and star tests depend on; King has 302.
        /// </summary>
        const long Ace = 5001, King = 5002, AceTwin = 5003, AceOld = 5004;
        /// <summary>
        /// Consume ID of the mercenary card row that Rows inserts.
        /// </summary>
        const int MercCard = 9031;

        // Fight cell 1 opens at player level 1, cell 2 at level 10 (or VIP 9), cell 3 at level 30 and VIP 9; two grade-A
        // mercenaries (100 exp a level, level n costs 10n gold, star 1 caps at level 10; star 2 takes a level-11 mercenary, one
        // same mercenary and 300 gold, half the used one's exp coming back as cards), a 150-exp mercenary card, and mecha
        // stars up to 3, star 1 to 2 costing five of mecha material 801 (cost items are written in full, as the game skips
        // ones shorter than 16 characters). Queen, a sniper, is in the handbook only.
        // A grade-A mercenary has 120 hp and 10 attack at level 3 (and, from DataTests' rows, 300 hp and 42.5 attack at
        // level 5): fight power counts attack twice. A grade-A mercenary's helmet goes to level 2 for three colour-1 helmet
        // materials and 200 gold, to level 3 for three more and 100 gold, and gives 40 hp at level 2; mercenaries' props are multiplied
        // by 1; the part page works out the dodge and accuracy rates with the last fight constants (the others are DataTests' and WeaponsTests').
        // Mecha 1, Titan (its next star is mecha 2), levels 1 and 2 (100 and 200 gold), stars 1 to 3 capping levels at 10,
        // 20, 30; its skill 1001 and the four cannon-ball skills (2001-2004) of cannon stages 1 and 2; cannons 1 to 3 and
        // cannon levels 22 to 24 (a stage being 11 levels, level 22, the last of stage 1, takes a stage-up for two of mecha
        // material 803; a burst of 3 shots, 4 from level 24); the seven units' levels 0 and 1, trained with mecha material 802.
        // TestData puts these rows in before any test.
        internal static void Rows()
        {
            // All of Rows' inserts run as one script on the game's SQLite database, which the Bll
            // classes read.
            GameBaseDal.GetSqliteDatabase().ExecuteScript(
                "insert into employfightcellunlock(fightCell,needUserLevel,needVIPLevel) values (1,1,9),(2,10,9),(3,30,9);"
                + "insert into employprop(id,name,descript,weaponType,grade,skillIds,defaultWeapon,initStarLevel,starLevelLimit,initLevel,levelLimit,canBuy,buyInitStarLevl,buyInitLevel,isNewPlayerDefault,image) values "
                + "(301,'Ace','',1,'A','1',9001,1,5,1,60,1,1,1,0,'ace'),(302,'King','',1,'A','1',9001,1,5,1,60,1,1,1,0,'king'),(303,'Queen','',2,'A','1',9001,1,5,1,60,0,1,1,0,'queen');"
                + "insert into employexpval(level,grade,expVal,reourceId,recourceNum) values "
                + "(1,'A',100,2,10),(2,'A',100,2,20),(3,'A',100,2,30),(4,'A',100,2,40),(5,'A',100,2,50),(6,'A',100,2,60),(7,'A',100,2,70),(8,'A',100,2,80),(9,'A',100,2,90),(10,'A',100,2,100);"
                + "insert into employlevelmapstar(level,starLevel,qualityId,empStarLevel,empCount,needResourceId,needResourceNum) values (10,1,1,1,1,2,500),(20,2,2,1,1,2,300);"
                + "insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (9031,'merc card',3,'','c31',99,1);"
                + "insert into consumeprop(consumeId,propId,propValue) values (9031,1,150);"
                + "insert into systemconfig(strKey,value) values ('MechaMaxStarLevel','3'),('EMPLOY_STAR_UPGRADE_EMPLOY_EXP_BASE','0.5');"
                + "insert into mechastarupgradeconfig(star,costItem) values (1,'11-801-5-0-1-1-0-0'),(2,'11-801-9-0-1-1-0-0');"
                + "insert into employeelevelprop(level,grade,propKey,propVal) values (3,'A','hp',120),(3,'A','atk',10);"
                + "insert into defendupgradematerials(userType,grade,defendTypeId,level,qualityId,number) values (2,'A',1,2,1,3),(2,'A',1,3,1,3);"
                + "insert into defendupgradecostresource(userType,grade,defendTypeId,level,resourceId,resourceNum) values (2,'A',1,2,2,200),(2,'A',1,3,2,100);"
                + "insert into defendpropinitval(userType,defendId,grade,propKey,propVal) values (2,1,'A','hp',0);"
                + "insert into defendlevelprop(userType,level,grade,componentType,propKey,propVal) values (2,2,'A',1,'hp',40);"
                + "insert into coefficient(type,grade,star,coefficient) values (1,'E',0,1);"
                + "insert into fightcalcbase(propKey,propVal) values ('DODGE_O1',1),('MIN_DOD',0),('MAX_RATE_DOD',0.5),('MIN_ACC',0),('MAX_RATE_ACC',0.5);"
                + "insert into mechabasedataconfig(mechaId,mechaName,DMG,CRT,fireRate,Clip,pHP,pDEF) values (1,'Titan',50,5,2,30,100,20),(2,'Titan II',80,6,2,30,150,30);"
                + "insert into mechalevelupgradeconfig(Lv,costRe,costItem,DMG,clip,pHP,pDEF) values (1,'1-2-100-0-1-1-0-0','',0,0,0,0),(2,'1-2-200-0-1-1-0-0','',10,2,50,5);"
                + "insert into mechastareffectconfig(starLevel,color,levelLimit,skillLimit,unLockMechaId) values (1,1,10,1,1),(2,2,20,2,2),(3,3,30,3,3);"
                + "insert into mechaskillbasedataconfig(skillId,skillType,deepType,skillIcon,skillName,description) values "
                + "(1001,1,1,'skill1','Overdrive',''),(1002,1,1,'skill2','Overdrive II',''),(2001,2,1,'ball1','Flak',''),(2002,2,1,'ball2','Shock',''),(2003,2,1,'ball3','Fire',''),(2004,2,1,'ball4','Ice','');"
                + "insert into mechaskillleveldataconfig(skillId,skillType,deepType,sourceLevel,skillLevel,skillEffect,skillChance) values "
                + "(2001,2,1,2,1,0.1,10),(2002,2,1,2,1,0.1,10),(2003,2,1,2,1,0.1,10),(2004,2,1,2,1,0.1,10),(2001,2,1,1,1,0.1,10),(2002,2,1,1,1,0.1,10),(2003,2,1,1,1,0.1,10),(2004,2,1,1,1,0.1,10);"
                + "insert into mechacannonbasedataconfig(cannonId,cannonName,cannonIcon) values (1,'Howitzer','cannon1'),(2,'Railgun','cannon2'),(3,'Ion','cannon3');"
                + "insert into mechacannonupgradeconfig(Lv,costRe,costMat,starLevel,type,Exp,DMG,reload,area,burst) values "
                + "(22,'','11-803-2-0-1-1-0-0',10,2,100,280,2,5,3),(23,'1-2-50-0-1-1-0-0','',0,1,100,300,2,5,3),(24,'1-2-50-0-1-1-0-0','',1,1,100,330,2,5,4);"
                + "insert into mechaunitupgradeconfig(unitType,Lv,EXP) values (1,0,100),(2,0,100),(3,0,100),(4,0,100),(5,0,100),(6,0,100),(7,0,100),(1,1,200),(2,1,200),(3,1,200),(4,1,200),(5,1,200),(6,1,200),(7,1,200);"
                + "insert into systemconfig(strKey,value) values ('MechaUnitUpGradeConsumeItemID','802'),('MechaMaxCannonLevel','100');");
        }

        /// <summary>
        /// One mercenary in the shape the server sends: player 7's, at star 1, with the given
        /// level, exp and fight cell, where cell 0 means no cell.
        /// </summary>
        static ISFSObject Employee(long id, int employId, int level, int fightCell, int exp = 0)
        {
            ISFSObject e = new SFSObject();
            e.PutLong("playerEmployeeId", id);
            e.PutInt("playerId", 7);
            e.PutInt("employId", employId);
            e.PutInt("starLevel", 1);
            e.PutInt("level", level);
            e.PutInt("expValue", exp);
            e.PutInt("fightCell", fightCell);
            return e;
        }

        // A level-5 player logged in with gold, mercenary cards and three mercenaries (Ace in cell 1; AceTwin is another Ace), and the lobby's managers.
        static NewSmartFoxNetConnection Connection;

        /// <summary>
        /// Each test chooses its own gold and card counts; the mecha tests get the 1000-gold
        /// default through MechaLobby.
        /// </summary>
        static void NewLobby(int gold = 1000, int cards = 0)
        {
            EngineRun.NewScene();
            // The connection is kept so tests can deliver the server's replies with ProcessEvents.
            Connection = EngineRun.ConnectToServer();
            ISFSObject info = new SFSObject();
            ISFSObject player = new SFSObject();
            player.PutInt("playerId", 7);
            player.PutInt("userLevel", 5);
            info.PutSFSObject("PlayeInfo", player);
            // Player level 5 is below cell 2's level 10 and is the cap that card upgrades stop at.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(info);
            ISFSArray employees = new SFSArray();
            // Ace sits in cell 1 and King in no cell. AceTwin is level 3 with 300 exp, under its
            // star's cap of 10. AceOld is level 11, past that cap, so it can go to star 2.
            employees.AddSFSObject(Employee(Ace, 301, 5, 1));
            employees.AddSFSObject(Employee(King, 302, 5, 0));
            employees.AddSFSObject(Employee(AceTwin, 301, 3, 0, 300));
            employees.AddSFSObject(Employee(AceOld, 301, 11, 0));
            PlayerEmployeeBll.InitEmployeeModel(employees);
            ISFSArray resources = new SFSArray();
            ISFSObject money = new SFSObject();
            money.PutInt("resourceId", (int)ResourceTypeEnum.SoftMoney);
            money.PutInt("resourceValue", gold);
            resources.AddSFSObject(money);
            // Gold is the only resource given, and every gold cost in these tests takes from it.
            PlayerResourceBll.InitPlayerResource(resources);
            ISFSArray consumes = new SFSArray();
            ISFSObject card = new SFSObject();
            card.PutInt("consumeId", MercCard);
            card.PutInt("number", cards);
            consumes.AddSFSObject(card);
            // The card record goes in even with a count of 0, so the player has a consume entry
            // for the card.
            PlayerConsumeBll.InitData(consumes);

            new GameObject("StoragePageMercenaryControl").AddComponent<StoragePageMercenaryControl>();
            var root = new GameObject("CommonToolPageManager");
            root.AddComponent<GameAudioManager>();
            root.AddComponent<MusicManager>();
            root.AddComponent<SystemControl>();
            // The tool page manager starts with no pages. Its Current_Tips is where the tests read
            // the messages the pages show.
            root.AddComponent<CommonToolPageManager>().AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            root.AddComponent<AllPageManager>();
            root.AddComponent<UICommonPageData>();
            // One frame runs after the components are added, so the lobby's managers are started
            // before a test uses them.
            Engine.RunFrame();
        }

        [Fact]
        public void AMercenaryChosenForAFightCellTakesThePlaceOfTheOneInIt()
        {
            NewLobby();
            var page = new GameObject("StorageChooseMercenaryPage").AddComponent<StorageChooseMercenaryPageControl>();
            page.PageObj = page.gameObject;
            // The focused cell is 1, which holds Ace, the mercenary being compared; King is the
            // one chosen to replace it.
            UICommonPageData.Instance.OnfocusTeam_ModeId = 1;
            UICommonPageData.Instance.CurrentCompare_EmployeeId = Ace;
            UICommonPageData.Instance.CurrentChoose_EmployeeId = King;

            // The page sends Ace out and King in as two calls, and applies both locally without
            // waiting for a reply.
            page.OnClick_EquipChooseMercenary();

            Assert.Equal(1, PlayerEmployeeBll.GetPlayerEmployeeInfo(King).FightCell);
            Assert.Equal(0, PlayerEmployeeBll.GetPlayerEmployeeInfo(Ace).FightCell);
            Assert.Equal("上阵成功！！", CommonToolPageManager.Instance.Current_Tips);
            List<ExtensionCall> calls = StandInServer.Received.FindAll(c => c.Command == "peioofc");
            // The "peioofc" calls go in order: type 0 takes Ace out, then type 1 puts King in,
            // with the cell number carried by the second call.
            Assert.Equal(new[] { 0, 1 }, calls.Select(c => c.Params.GetInt("type")));
            Assert.Equal(new[] { Ace, King }, calls.Select(c => c.Params.GetLong("empId")));
            Assert.Equal(1, calls[1].Params.GetInt("cell"));

            // put straight into the taken cell, the one in it leaves it
            Assert.True(PlayerEmployeeBll.EmployeeGetInFightCell(Ace, 1).IsSuccess);
            Assert.Equal(1, PlayerEmployeeBll.GetPlayerEmployeeInfo(Ace).FightCell);
            Assert.Equal(0, PlayerEmployeeBll.GetPlayerEmployeeInfo(King).FightCell);
        }

        [Fact]
        public void AMercenaryIsRefusedALockedCellASecondPlaceOrATwinInTheTeam()
        {
            NewLobby();
            // Cell 2 needs level 10 or VIP 9; at level 5 it is refused with 11019.
            Assert.Equal(11019, PlayerEmployeeBll.EmployeeGetInFightCell(King, 2).ErrorCode);
            // Ace already sits in cell 1: 11018.
            Assert.Equal(11018, PlayerEmployeeBll.EmployeeGetInFightCell(Ace, 1).ErrorCode);
            // AceTwin is a second 301 while Ace is in the team: 11021.
            Assert.Equal(11021, PlayerEmployeeBll.EmployeeGetInFightCell(AceTwin, 1).ErrorCode);
            Assert.Equal(0, PlayerEmployeeBll.GetPlayerEmployeeInfo(King).FightCell);
            Assert.Equal(0, PlayerEmployeeBll.GetPlayerEmployeeInfo(AceTwin).FightCell);
            // None of the refusals sends anything to the server.
            Assert.Empty(StandInServer.Received);

            // Taking Ace out leaves no mercenary in any cell.
            Assert.True(PlayerEmployeeBll.EmployeeOutFightCell(Ace).IsSuccess);
            Assert.Empty(PlayerEmployeeBll.GetAllInfightCellemployee());
        }

        [Fact]
        public void MercenaryCardsRaiseAMercenaryUpToThePlayersLevelForGold()
        {
            NewLobby(1000, 3);

            // Two cards of 150 exp each, 300 in all, go to AceTwin, which is level 3 with 300 exp.
            ResultActionDataModel<UpgradeResultModel> result = PlayerEmployeeBll.UpgradeEmployeeLevel(AceTwin, new Dictionary<int, int> { { MercCard, 2 } });

            // The level stops at the player's 5, even though more exp was given.
            Assert.Equal(5, result.ResultData.UpgradeOverLevel);
            Assert.Equal(5, PlayerEmployeeBll.GetPlayerEmployeeInfo(AceTwin).CurrentLevel);
            Assert.Equal(99, PlayerEmployeeBll.GetPlayerEmployeeInfo(AceTwin).ExpValue);
            // With level n costing 10n gold, levels 4 and 5 cost 40 + 50 = 90, so 1000 − 90 = 910.
            Assert.Equal(910, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            // Two of the three cards are used.
            Assert.Equal(1, PlayerConsumeBll.GetPlayerConsumeModel(MercCard).Number);
            // The upgrade is applied locally, and one employUpgrade call tells the server which
            // mercenary was raised.
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "employUpgrade");
            Assert.Equal(AceTwin, call.Params.GetLong("playerEmployId"));
        }

        [Fact]
        public void AMercenaryLevelUpgradeWantsCardsGoldAndALowerLevelThanThePlayer()
        {
            NewLobby(50, 3);
            var cards = new Dictionary<int, int> { { MercCard, 2 } };
            // Ace is already at the player's level 5: 11010.
            Assert.Equal(11010, PlayerEmployeeBll.UpgradeEmployeeLevel(Ace, cards).ErrorCode);
            // No cards at all: 11012.
            Assert.Equal(11012, PlayerEmployeeBll.UpgradeEmployeeLevel(AceTwin, new Dictionary<int, int>()).ErrorCode);
            // Four cards are asked for while only three are held, so the upgrade is refused.
            Assert.False(PlayerEmployeeBll.UpgradeEmployeeLevel(AceTwin, new Dictionary<int, int> { { MercCard, 4 } }).IsSuccess);
            // With two cards the two levels cost 90 gold, and 50 is not enough.
            Assert.Equal(MelvaLio.Constant.LocalizetionKeyConstant.PlayerSoftMoneyNotEnough, PlayerEmployeeBll.UpgradeEmployeeLevel(AceTwin, cards).ErrorCode);
            // None of the refusals changes the level or the cards, or sends a call.
            Assert.Equal(3, PlayerEmployeeBll.GetPlayerEmployeeInfo(AceTwin).CurrentLevel);
            Assert.Equal(3, PlayerConsumeBll.GetPlayerConsumeModel(MercCard).Number);
            Assert.Empty(StandInServer.Received);
        }

        [Fact]
        public void AMechasStarIsRaisedWhenTheServerAgreesAndItsMaterialsAreTakenThen()
        {
            NewLobby();
            var mechas = MelvaLio.Base.Utils.Singleton<MechaSystemManager>.Instance;
            ISFSObject data = new SFSObject();
            data.PutBool("success", true);
            ISFSArray list = new SFSArray();
            ISFSObject mecha = new SFSObject();
            mecha.PutLong("playerMechaId", 71);
            mecha.PutInt("mechaId", 1);
            mecha.PutInt("mechaLv", 1);
            mecha.PutInt("mechaStarLv", 1);
            mecha.PutInt("cannonId", 1);
            mecha.PutInt("skillLv", 1);
            mecha.PutInt("useType", 1);
            mecha.PutDouble("fightPower", 0);
            mecha.PutDouble("firePower", 0);
            list.AddSFSObject(mecha);
            data.PutSFSArray("mechaData", list);
            // The mecha data in the server's login shape: player mecha 71, of mecha 1, at level 1
            // and star 1.
            mechas.InitPlayerMechaData(data);
            ISFSObject mats = new SFSObject();
            mats.PutInt("unlock", 1);
            ISFSArray matList = new SFSArray();
            ISFSObject mat = new SFSObject();
            mat.PutInt("mechaMatId", 801);
            mat.PutInt("number", 8);
            matList.AddSFSObject(mat);
            mats.PutSFSArray("mechaMatData", matList);
            // The player holds eight of material 801.
            mechas.InitPlayerMechaMatData(mats);
            // The handler answers a star request with success and the mecha's ID, as the server's
            // reply has them.
            StandInServer.OnExtension("msug", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutLong("pMechaId", call.Params.GetLong("playerMechaId"));
                call.Reply("msug", reply);
            });

            // The request goes out and succeeds, but the star rises only when the reply is
            // processed.
            Assert.True(mechas.RequestPlayerMechaStarUpGrade(71).IsSuccess);
            Assert.Equal(1, mechas.GetPlayerMechaModel(71).mechaStarLv);
            Connection.ProcessEvents();

            Assert.Equal(2, mechas.GetPlayerMechaModel(71).mechaStarLv);
            // Going from star 1 to 2 took five of the eight materials.
            Assert.Equal(3, PlayerMechaMatBll.GetPlayerMechaMatById(801).Number);
            // The three materials left cannot meet the next star's cost, so the request is refused
            // and nothing changes.
            Assert.False(mechas.RequestPlayerMechaStarUpGrade(71).IsSuccess);
            Assert.Equal(2, mechas.GetPlayerMechaModel(71).mechaStarLv);
        }

        [Fact]
        public void AMercenaryPastItsStarsLevelCapTakesASameMercenaryAndGoldForItsNextStar()
        {
            NewLobby(1000, 0);
            // AceTwin is level 3, under star 1's level cap of 10: 11017.
            Assert.Equal(11017, PlayerEmployeeBll.UpgradeEmployeeStarLevel(AceTwin, new List<long> { AceOld }).ErrorCode);
            // The mercenary used must be the same kind; King is not: 11025.
            Assert.Equal(11025, PlayerEmployeeBll.UpgradeEmployeeStarLevel(AceOld, new List<long> { King }).ErrorCode);
            // No mercenary given: 11013.
            Assert.Equal(11013, PlayerEmployeeBll.UpgradeEmployeeStarLevel(AceOld, new List<long>()).ErrorCode);
            Assert.Empty(StandInServer.Received);

            // AceOld, at level 11, uses AceTwin as the same mercenary.
            Assert.True(PlayerEmployeeBll.UpgradeEmployeeStarLevel(AceOld, new List<long> { AceTwin }).IsSuccess);

            Assert.Equal(StarLevelEnum.Two_Star, PlayerEmployeeBll.GetPlayerEmployeeInfo(AceOld).CurrentStarLevel);
            // The mercenary that was used is gone from the player's list.
            Assert.Null(PlayerEmployeeBll.GetPlayerEmployeeInfo(AceTwin));
            // The star costs 300 gold: 1000 − 300 = 700.
            Assert.Equal(700, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            // Half of AceTwin's 300 exp, 150, comes back as one 150-exp card.
            Assert.Equal(1, PlayerConsumeBll.GetPlayerConsumeModel(MercCard).Number);
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "employStarUpgrade");
            Assert.Equal(AceOld, call.Params.GetLong("playerEmployId"));
        }

        /// <summary>
        /// Adds a component on a new object under the given parent; SetParent with false keeps the
        /// child's local position.
        /// </summary>
        static T ChildOf<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name).AddComponent<T>();
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        [Fact]
        public void TheHandbookListsEveryMercenaryWithItsClassAndWhetherThePlayerHasIt()
        {
            NewLobby();
            var sample = new GameObject("EmployeeHandBookItem");
            sample.SetActive(false);
            sample.AddComponent<EmployeeHandBookItem>().uiHandBookItem = new EmployeeHandBookItem.UIHandBookItem
            {
                Text_Name = ChildOf<Text>(sample, "Text_Name"),
                TextType = ChildOf<Text>(sample, "TextType"),
                NoHave = ChildOf<Text>(sample, "NoHave"),
                Image_IsHave = ChildOf<Image>(sample, "Image_IsHave"),
            };
            var page = new GameObject("EmployeePage").AddComponent<EmployeePageControl>();
            page.PageObj = page.gameObject;
            page.uiCreateWeapon = new GameObject("List").AddComponent<UICreateChildren>();
            page.uiCreateWeapon.Item = sample;
            page.uiCreateWeapon.Parent_List = page.uiCreateWeapon.transform;

            // Init makes one item per employprop row, whether the player owns that mercenary or
            // not.
            page.Init();

            Dictionary<int, EmployeeHandBookItem> book = page.AllEmployeeList.Select(g => g.GetComponent<EmployeeHandBookItem>()).ToDictionary(i => i.employeeMode.EmployeeId);
            // All three rows are listed, including Queen, who cannot be bought and is not owned.
            Assert.Equal(new[] { 301, 302, 303 }, book.Keys.OrderBy(k => k));
            EmployeeHandBookItem ace = book[301], queen = book[303];
            Assert.Equal("Ace", ace.uiHandBookItem.Text_Name.text);
            Assert.Equal("突击步兵", ace.uiHandBookItem.TextType.text);
            // Ace is owned, so its owned image shows and its not-owned text is hidden.
            Assert.True(ace.uiHandBookItem.Image_IsHave.gameObject.activeSelf);
            Assert.False(ace.uiHandBookItem.NoHave.gameObject.activeSelf);
            Assert.Equal("狙击兵", queen.uiHandBookItem.TextType.text);
            Assert.False(queen.uiHandBookItem.Image_IsHave.gameObject.activeSelf);
            Assert.Equal("未拥有", queen.uiHandBookItem.NoHave.text);

            // The sniper tab leaves only Queen's item active.
            page.OnClick_Tab((int)WeaponTypeEnum.SniperRifle);
            Assert.Equal(new[] { 303 }, book.Values.Where(i => i.gameObject.activeSelf).Select(i => i.employeeMode.EmployeeId));
            // Tab 0 shows every item again.
            page.OnClick_Tab(0);
            Assert.All(book.Values, i => Assert.True(i.gameObject.activeSelf));
        }

        [Fact]
        public void AMercenarysInfoPageShowsItsLevelPowerAndExpAndWhetherCardsCanRaiseIt()
        {
            NewLobby(1000, 3);
            var page = new GameObject("MercenaryInfoPage").AddComponent<MercenaryInfoPageControl>();
            page.PageObj = page.gameObject;
            page.Obj_CanUpgrade = new GameObject("CanUpgrade");
            var info = ChildOf<MercenaryBasicInfoItem>(page.gameObject, "MercenaryBasicInfo");
            info.uiMercenaryBasicInfoItem = new MercenaryBasicInfoItem.UIMercenaryBasicInfoItem
            {
                Text_NickName = ChildOf<Text>(info.gameObject, "Name"),
                Text_Level = ChildOf<Text>(info.gameObject, "Level"),
                Text_Power = ChildOf<Text>(info.gameObject, "Power"),
                Text_ExpRate = ChildOf<Text>(info.gameObject, "Exp"),
            };
            Engine.RunFrame();

            // The page reads the focused ID and makes it the mercenary being compared.
            UICommonPageData.Instance.OnfocusTeam_PlayerId = AceTwin;
            page.SetPageActive();
            Assert.Equal(AceTwin, UICommonPageData.Instance.CurrentCompare_EmployeeId);
            Assert.Equal("Ace", info.uiMercenaryBasicInfoItem.Text_NickName.text);
            Assert.Equal("3", info.uiMercenaryBasicInfoItem.Text_Level.text);
            // 120 hp + 2 × 10 attack = 140.
            Assert.Equal("140", info.uiMercenaryBasicInfoItem.Text_Power.text);
            // 300 exp over the level's 100.
            Assert.Equal("300/100", info.uiMercenaryBasicInfoItem.Text_ExpRate.text);
            // AceTwin is under the player's level 5 and three cards are held, so the upgrade
            // marker shows.
            Assert.True(page.Obj_CanUpgrade.activeSelf);

            // Ace is at the player's level already: no card can raise it
            UICommonPageData.Instance.OnfocusTeam_PlayerId = Ace;
            page.SetPageActive();
            Assert.Equal("5", info.uiMercenaryBasicInfoItem.Text_Level.text);
            // 300 hp + 2 × 42.5 attack = 385.
            Assert.Equal("385", info.uiMercenaryBasicInfoItem.Text_Power.text);
            Assert.False(page.Obj_CanUpgrade.activeSelf);
        }

        [Fact]
        public void TheComparePageShowsBothMercenariesAndTheHpBetweenThem()
        {
            NewLobby();
            var page = new GameObject("MercenaryComparePage").AddComponent<MercenaryComparePageControl>();
            page.PageObj = page.gameObject;
            page.Toggle_NowInfo = ChildOf<Toggle>(page.gameObject, "Now");
            page.Toggle_TopInfo = ChildOf<Toggle>(page.gameObject, "Top");
            page.Page = new GameObject("Page");
            page.Title = new GameObject("Title");
            var infos = new[] { "CurrentMercenaryDepthInfo", "ChooseMercenaryDepthInfo" }.Select(n =>
            {
                var item = ChildOf<MercenaryDepthInfoItem>(page.gameObject, n);
                item.uiMercenaryBasicInfoItem = new MercenaryBasicInfoItem.UIMercenaryBasicInfoItem { Text_Level = ChildOf<Text>(item.gameObject, "Level") };
                item.uiMercenaryDepthInfoItem = new MercenaryDepthInfoItem.UIMercenaryDepthInfoItem { Text_CurrentHp = ChildOf<Text>(item.gameObject, "Hp") };
                return item;
            }).ToArray();
            var compare = ChildOf<MercenaryCompareItem>(page.gameObject, "Compare");
            compare.uiMercenaryCompareItem = new MercenaryCompareItem.UIMercenaryCompareItem
            {
                Text_Compare_Hp = ChildOf<Text>(compare.gameObject, "Hp"),
                Text_Compare_Defense = ChildOf<Text>(compare.gameObject, "Def"),
            };
            Engine.RunFrame();
            UICommonPageData.Instance.CurrentCompare_EmployeeId = Ace;
            UICommonPageData.Instance.CurrentChoose_EmployeeId = AceTwin;

            // Opening the page fills the first item with the compared mercenary and the second
            // with the chosen one.
            page.SetPageActive();

            Assert.True(page.Page.activeSelf);
            Assert.False(page.Title.activeSelf);
            Assert.True(page.Toggle_NowInfo.isOn);
            Assert.Equal(new[] { "5", "3" }, infos.Select(i => i.uiMercenaryBasicInfoItem.Text_Level.text));
            Assert.Equal(new[] { "300", "120" }, infos.Select(i => i.uiMercenaryDepthInfoItem.Text_CurrentHp.text));
            // The hp line shows 300 − 120 = 180; the defense line is hidden.
            Assert.Equal("180", compare.uiMercenaryCompareItem.Text_Compare_Hp.text);
            Assert.True(compare.uiMercenaryCompareItem.Text_Compare_Hp.gameObject.activeSelf);
            Assert.False(compare.uiMercenaryCompareItem.Text_Compare_Defense.gameObject.activeSelf);
        }

        /// <summary>
        /// Item ID of the colour-1 helmet material, as the conversion util builds it.
        /// </summary>
        static readonly int HelmetMat = MelvaLio.Commom.MaterialsIdConvertUtils.GetDefendMeatialsId((int)DefendTypeEnum.DefendHelmet, 1);

        /// <summary>
        /// Replaces the player's part materials with the given number of helmet materials.
        /// </summary>
        static void HelmetMats(int number)
        {
            ISFSArray mats = new SFSArray();
            ISFSObject mat = new SFSObject();
            mat.PutInt("componentMatId", HelmetMat);
            mat.PutInt("number", number);
            mats.AddSFSObject(mat);
            PlayerDefendComponentMatBll.InitData(mats);
        }

        [Fact]
        public void AMercenarysPartIsUpgradedOnItsPageAndRefusedWhenMaterialsOrGoldFallShort()
        {
            // 250 gold covers level 2's 200 but leaves 50, short of level 3's 100.
            NewLobby(250);
            ISFSArray defends = new SFSArray();
            ISFSObject helmet = new SFSObject();
            helmet.PutInt("defendId", (int)DefendTypeEnum.DefendHelmet);
            helmet.PutInt("userType", (int)RoleTypeEnum.Employee);
            helmet.PutLong("userId", Ace);
            helmet.PutInt("level", 1);
            helmet.PutUtfString("grade", "A");
            defends.AddSFSObject(helmet);
            // Ace's helmet starts at level 1.
            PlayerDefendBll.InitPlayerDefendData(defends);
            HelmetMats(4);
            StandInServer.OnExtension("defendUpgrade", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("defendUpgrade", reply);
            });
            var page = new GameObject("PlayerPartUpgradePage").AddComponent<MercenaryPartUpgradePageControl>();
            page.PageObj = page.gameObject;
            page.gameObject.AddComponent<UITogglePage>();
            page.uiPlayerPartUpgradePageControl = new MercenaryPartUpgradePageControl.UIPlayerPartUpgradePageControl { Text_Cost = NewText("Cost") };
            MercenaryDepthInfoItem added = null;
            foreach (string name in new[] { "CurrentMercenaryDepthInfo", "AddMercenaryDepthInfo" })
            {
                var info = ChildOf<MercenaryDepthInfoItem>(page.gameObject, name);
                info.uiMercenaryBasicInfoItem = new MercenaryBasicInfoItem.UIMercenaryBasicInfoItem { Text_Power = ChildOf<Text>(info.gameObject, "Power") };
                info.uiMercenaryDepthInfoItem = new MercenaryDepthInfoItem.UIMercenaryDepthInfoItem();
                added = info;
            }
            Engine.RunFrame();
            UICommonPageData.Instance.CurrentCompare_EmployeeId = Ace;
            UICommonPageData.Instance.OnfocusPlayer_PartId = (int)DefendTypeEnum.DefendHelmet;

            page.SetPageActive();
            // The cost shown is level 2's: 200 gold.
            Assert.Equal("200", page.uiPlayerPartUpgradePageControl.Text_Cost.text);
            // the helmet's next level adds 40 hp to Ace's 385 fight power
            Assert.Equal("425", added.uiMercenaryBasicInfoItem.Text_Power.text);
            Assert.True(added.uiMercenaryBasicInfoItem.Text_Power.gameObject.activeSelf);

            // The upgrade is applied locally before any reply arrives.
            page.OnClick_UpgradePlayerComponent();
            Assert.Equal(2, PlayerDefendBll.GetEmployeeDefendById(Ace, DefendTypeEnum.DefendHelmet).Level);
            // Three of the four materials are used: 4 − 3 = 1.
            Assert.Equal(1, PlayerDefendComponentMatBll.GetPlayerDefendComponentMatModel(HelmetMat).Number);
            // 250 − 200 = 50 gold left.
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "defendUpgrade");
            Assert.Equal(Ace, call.Params.GetLong("userId"));
            // isLeader is false because the part belongs to a mercenary.
            Assert.False(call.Params.GetBool("isLeader"));
            // Once the reply is processed, the page shows its success tip and the next level's
            // cost.
            Connection.ProcessEvents();
            Assert.Equal("升级成功", CommonToolPageManager.Instance.Current_Tips);
            Assert.Equal("100", page.uiPlayerPartUpgradePageControl.Text_Cost.text);

            // One material is left and three are needed, so the materials message shows.
            page.OnClick_UpgradePlayerComponent();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(MelvaLio.Constant.LocalizetionKeyConstant.PlayerDefendComponentMatNumIsNotEnough), CommonToolPageManager.Instance.Current_Tips);
            // With three materials the gold check fails instead: 50 is less than 100.
            HelmetMats(3);
            page.OnClick_UpgradePlayerComponent();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(MelvaLio.Constant.LocalizetionKeyConstant.PlayerSoftMoneyNotEnough), CommonToolPageManager.Instance.Current_Tips);
            Assert.Equal(2, PlayerDefendBll.GetEmployeeDefendById(Ace, DefendTypeEnum.DefendHelmet).Level);
            // Only the first upgrade reached the server.
            Assert.Single(StandInServer.Received, c => c.Command == "defendUpgrade");
        }

        [Fact]
        public void TheUpgradeViewShowsTheExpBarAndTheExpOfTheFullLevel()
        {
            EngineRun.NewScene();
            var info = new GameObject("PlayerInfoPage").AddComponent<PlayerInfoController>();
            Prefab(info, info.gameObject);
            info.UpgradeShowPart = ChildOf<UpGradeInfoShow>(info.gameObject, "UpgradeShowPart");
            Prefab(info.UpgradeShowPart, info.UpgradeShowPart.gameObject);
            info.BasiInfoPart = ChildOf<BasiInfoShow>(info.gameObject, "BasiInfoPart");
            info.BasiInfoPart.PageObj = info.BasiInfoPart.gameObject;
            info.DetailAttributePart = ChildOf<AttributeInfoShow>(info.gameObject, "DetailAttributePart");
            info.DetailAttributePart.PageObj = info.DetailAttributePart.gameObject;
            // 250 of the level's 1000 exp.
            info.BasiInfoImages = new BasiInfoImages { power = 900, level = 4, nowExp = 250, nowMaxExp = 1000 };

            info.UpgradeQuality();

            // The bar is 250 / 1000 = 0.25.
            Assert.Equal(0.25f, info.UpgradeShowPart.NowSlider.value);
            Assert.Equal("满级所需要的经验： 1000", info.UpgradeShowPart.RemainExpValue.text);
        }

        // Every Text, Image, Slider and GameObject field (and those of its serialized parts) left empty gets an object of its
        // own under the page, as the prefab sets them.
        static void Prefab(object holder, GameObject page)
        {
            // Walks the public fields of the holder's own type.
            foreach (System.Reflection.FieldInfo field in holder.GetType().GetFields())
            {
                // A field that is already set is left as it is.
                if (field.GetValue(holder) != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(GameObject))
                {
                    var go = new GameObject(field.Name);
                    go.transform.SetParent(page.transform, false);
                    field.SetValue(holder, go);
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.Namespace == "UnityEngine.UI")
                {
                    // Each UI component gets its own object, named after the field, under the
                    // page.
                    var go = new GameObject(field.Name);
                    go.transform.SetParent(page.transform, false);
                    field.SetValue(holder, go.AddComponent(field.FieldType));
                }
                else if (field.FieldType.IsClass && field.FieldType.IsSerializable && field.FieldType.DeclaringType != null)
                {
                    // A nested serializable class gets a new instance whose own fields are filled
                    // the same way, with their objects under the same page.
                    object part = System.Activator.CreateInstance(field.FieldType);
                    Prefab(part, page);
                    field.SetValue(holder, part);
                }
            }
        }

        /// <summary>
        /// Registers a sprite under "Sprite/"+name, where pages load icons by name. It returns the
        /// sprite so tests can check that a page shows that very sprite.
        /// </summary>
        static Sprite SpritePrefab(string name)
        {
            var prefab = new GameObject(name).AddComponent<SpriteRenderer>();
            // A 64-pixel square sprite with no texture.
            prefab.sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            Resources.Register("Sprite/" + name, prefab.gameObject);
            return prefab.sprite;
        }

        /// <summary>
        /// Player mecha ID of the Titan record.
        /// </summary>
        const long Titan = 71;
        /// <summary>
        /// Material IDs for unit training and for the cannon's stage-up, matching the rows in Rows.
        /// </summary>
        const int UnitMat = 802, CannonMat = 803;

        // The lobby with the player's mecha as the server's answers fill it in: Titan (level 1, star 1, cannon 1, its seven
        // units at level 0), the cannon (at level 23 unless asked), and mecha materials; the mecha page open.
        static MechaPageController MechaLobby(int unitMats = 1, int cannonLevel = 23, int cannonMats = 0)
        {
            // NewLobby gives the player the default 1000 gold and no cards.
            NewLobby();
            ISFSObject data = new SFSObject();
            data.PutBool("success", true);
            ISFSArray list = new SFSArray();
            ISFSObject mecha = new SFSObject();
            mecha.PutLong("playerMechaId", Titan);
            mecha.PutInt("mechaId", 1);
            mecha.PutInt("mechaLv", 1);
            mecha.PutInt("mechaStarLv", 1);
            mecha.PutInt("cannonId", 1);
            mecha.PutInt("skillLv", 1);
            mecha.PutInt("useType", 1);
            mecha.PutDouble("fightPower", 500);
            mecha.PutDouble("firePower", 300);
            mecha.PutSFSArray("unitData", Units(0));
            list.AddSFSObject(mecha);
            data.PutSFSArray("mechaData", list);
            ISFSObject cannon = new SFSObject();
            // Cannon level 23 by default, the first level after stage 1 ends at 22.
            cannon.PutInt("cannonLevel", cannonLevel);
            cannon.PutInt("cannonExp", 40);
            cannon.PutDouble("firePower", 90);
            data.PutSFSObject("cannonData", cannon);
            var mechas = MelvaLio.Base.Utils.Singleton<MechaSystemManager>.Instance;
            mechas.InitPlayerMechaData(data);
            ISFSObject mats = new SFSObject();
            mats.PutInt("unlock", 1);
            ISFSArray matList = new SFSArray();
            foreach (int[] number in new[] { new[] { UnitMat, unitMats }, new[] { CannonMat, cannonMats } })
            {
                ISFSObject mat = new SFSObject();
                mat.PutInt("mechaMatId", number[0]);
                mat.PutInt("number", number[1]);
                matList.AddSFSObject(mat);
            }
            mats.PutSFSArray("mechaMatData", matList);
            // Counts of 0 still go in, so both material records exist.
            mechas.InitPlayerMechaMatData(mats);
            // the page model is made once a game, from the mecha data the login brought
            new MechaPageModel();
            var page = new GameObject("Mecha_Page").AddComponent<MechaPageController>();
            page.PageObj = page.gameObject;
            // The mecha page is opened before any of its sub-pages is made.
            page.SetPageActive();
            return page;
        }

        // The seven units at a level, the attack unit one level up if asked, adding 4 attack a level.
        static ISFSArray Units(int level, bool attackUp = false)
        {
            ISFSArray units = new SFSArray();
            for (int i = 1; i <= 7; i++)
            {
                // Only the attack unit can be raised, and only when attackUp is asked for.
                bool attack = i == (int)MechaEnum.MechaUnitType.AttackComponent;
                ISFSObject unit = new SFSObject();
                unit.PutInt("unitType", i);
                unit.PutInt("unitLevel", attack && attackUp ? level + 1 : level);
                unit.PutInt("unitExp", 0);
                // A raised attack unit carries a value of 4.
                unit.PutDouble("unitVal", attack && attackUp ? 4 : 0);
                units.AddSFSObject(unit);
            }
            return units;
        }

        [Fact]
        public void TheMechaMainPageShowsTheMechaItsCannonAndWhatItsNextLevelAdds()
        {
            // The cannon's 3D model with a barrel child, registered under the path the show model
            // loads it from.
            var cannonModel = new GameObject("Cannon_1");
            new GameObject("Barrel").transform.SetParent(cannonModel.transform, false);
            Resources.Register("Prefabs/3DShow/Cannon/Cannon_1", cannonModel);
            SpritePrefab("skill1");
            Sprite cannonIcon = SpritePrefab("cannon1");
            MechaPageController mechaPage = MechaLobby();
            new GameObject("ShowModel").AddComponent<ShowModelController>();
            var info = new GameObject("MechaMain").AddComponent<MechaMainPageInfo>();
            // Prefab fills the info's texts, images and sub-parts.
            Prefab(info, info.gameObject);
            // Three slots for upgrade materials.
            info.upGradeMeterialsList = new List<GameObject> { new GameObject("m1"), new GameObject("m2"), new GameObject("m3") };
            var main = info.gameObject.AddComponent<MechaMainPageController>();
            main.PageObj = info.gameObject;

            // UpdataMechaMain fills the page model from the mecha data before the main page is
            // shown.
            mechaPage.UpdataMechaMain();
            main.SetPageActive();

            Assert.Equal("Titan", info.MechaName.text);
            // Level 1 out of the cap of 10 for star 1.
            Assert.Equal("Lv.1/10", info.MechaLecvel.text);
            Assert.Equal(1f, info.MechaStar.value);
            Assert.Equal("Overdrive", info.SkillName.text);
            Assert.Equal("Howitzer", info.CannonName.text);
            // Shows cannon level 23 as a stage and star, not as a raw level.
            Assert.Equal("2阶0星", info.CannonLevel.text);
            Assert.Same(cannonIcon, info.CannonIcon.sprite);
            Assert.Equal("130", info.nowMecha.FirePower.text);
            Assert.Equal("50", info.nowMecha.ATK.text);
            // The level-2 row adds 10 DMG.
            Assert.Equal("+10", info.nextMecha.ATK.text);
            // The level-2 row adds no CRT, so that line is hidden.
            Assert.False(info.nextMecha.CRT.gameObject.activeSelf);
            // The mecha's pHP of 100 from its base row.
            Assert.Equal("+100", info.playerAdd.pHP.text);
            // The coin cost shown is 100. Since no item is needed, the no-materials part is shown
            // instead.
            Assert.Equal("100", info.consumeCoin.text);
            Assert.True(info.NotNeedMaterials.activeSelf);
            Assert.False(info.ParticleUpLv.activeSelf);
        }

        [Fact]
        public void TrainingRaisesTheUnitsTheSlotMachineHitsOnTheUnitPageOnceForEachMaterial()
        {
            // One unit material allows one training.
            MechaLobby(1);
            for (int i = 1; i <= 7; i++)
            {
                SpritePrefab("MechaUnit" + i);
            }
            var other = new GameObject("MechaOtherPage").AddComponent<MechaOtherPageControl>();
            other.UnitShade = new GameObject("UnitShade");
            var info = new GameObject("MechaUnit_Page").AddComponent<MechaUnitPageInfo>();
            Prefab(info, info.gameObject);
            info.ButtonEasy.AddComponent<Image>();
            info.Particle = new List<GameObject>();
            // Seven unit rows, each with its own UI objects.
            info.unitBaseList = Enumerable.Range(1, 7).Select(i =>
            {
                var unit = new MechaUnitPageInfo.UnitBase { Name = "unit" + i };
                Prefab(unit, new GameObject("Unit" + i));
                return unit;
            }).ToList();
            // Three reels for the slot machine, each with an animation and its own list.
            info.Laohuji = Enumerable.Range(0, 3).Select(i =>
            {
                var reel = new GameObject("Reel" + i);
                reel.AddComponent<RectTransform>();
                reel.AddComponent<Animation>();
                Prefab(reel.AddComponent<UnitSimpleList>(), reel);
                return reel;
            }).ToList();
            info.BaoKai = Enumerable.Range(0, 3).Select(i => new GameObject("BaoKai" + i)).ToList();
            info.DongHua = Enumerable.Range(0, 3).Select(i => new GameObject("DongHua" + i).AddComponent<UICommonAnimation>().gameObject).ToList();
            var unitPage = info.gameObject.AddComponent<MechaUnitPageController>();
            unitPage.PageObj = info.gameObject;
            unitPage.UpdataMechaUnitPage();
            Assert.Equal("0", info.unitBaseList[2].Lv.text);
            StandInServer.OnExtension("mulug", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray reels = new SFSArray();
                // The reply's three reels hit unit 3 twice with 100 exp each and unit 5 once with
                // none; its unit data raises the attack unit to level 1.
                foreach (int[] hit in new[] { new[] { 3, 100 }, new[] { 3, 100 }, new[] { 5, 0 } })
                {
                    ISFSObject reel = new SFSObject();
                    reel.PutInt("unitId", hit[0]);
                    reel.PutInt("unitExp", hit[1]);
                    reels.AddSFSObject(reel);
                }
                reply.PutSFSArray("slotMachine", reels);
                reply.PutLong("pMechaId", call.Params.GetLong("playerMechaId"));
                reply.PutSFSArray("unitData", Units(0, true));
                call.Reply("mulug", reply);
            });

            // One training is asked for, one per material held.
            unitPage.ButtonTrainOnClick();
            Assert.Equal(1, StandInServer.Received.Single(c => c.Command == "mulug").Params.GetInt("trainNum"));
            // The shade covers the page while the reels spin.
            Assert.True(other.UnitShade.activeSelf);
            Connection.ProcessEvents();
            // Seven seconds let the spin end and its results reach the page.
            Engine.RunSeconds(7f);

            // The third unit's row shows level 1 with its level-up tip.
            Assert.Equal("1", info.unitBaseList[2].Lv.text);
            Assert.Equal("等级提升Lv.1", info.unitBaseList[2].UnitFosterTip.text);
            // Unit 5 stays at level 0 despite its hit.
            Assert.Equal("0", info.unitBaseList[4].Lv.text);
            // The attack value of 4, shown with two decimals.
            Assert.Equal("4.00", info.UnitATK.text);
            Assert.False(other.UnitShade.activeSelf);
            // The only material was used, so its record is gone.
            Assert.Null(PlayerMechaMatBll.GetPlayerMechaMatById(UnitMat));

            // With no material left the click is refused: no second call goes out, and message
            // 56002 shows.
            unitPage.ButtonTrainOnClick();
            Assert.Single(StandInServer.Received, c => c.Command == "mulug");
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(56002), CommonToolPageManager.Instance.Current_Tips);
        }

        [Fact]
        public void TheCannonsStageUpShowsTheAdvancePageOverTheMechaPage()
        {
            // No unit materials, the cannon at level 22 (the last of stage 1), and two cannon
            // materials.
            MechaPageController mechaPage = MechaLobby(0, 22, 2);
            Sprite cannonImage = SpritePrefab("Artillery_01");
            var other = new GameObject("MechaOtherPage").AddComponent<MechaOtherPageControl>();
            other.UnitShade = new GameObject("UnitShade");
            other.UnitShade.SetActive(false);
            // The advance page starts hidden and holds the mecha page it hides while shown.
            var advance = new GameObject("MechaAdvanceSuccess").AddComponent<MechaAdvanceSuccessControl>();
            advance.PageObj = advance.gameObject;
            advance.MechaPage = mechaPage.gameObject;
            Prefab(advance, advance.gameObject);
            advance.gameObject.SetActive(false);
            var info = new GameObject("MechaCannon_Page").AddComponent<MechaCannonPageInfo>();
            var cannonPage = info.gameObject.AddComponent<MechaCannonPageController>();
            StandInServer.OnExtension("mclug", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutInt("beforeLevel", 22);
                reply.PutInt("beforeExp", 100);
                reply.PutInt("currLevel", 23);
                reply.PutInt("currExp", 0);
                foreach (string crits in new[] { "normal", "smallCrt", "bigCrt", "levelCrt" })
                {
                    reply.PutInt(crits, 0);
                }
                call.Reply("mclug", reply);
            });

            // the last level of a stage takes a stage-up, not gold
            cannonPage.ButtonCoin_OnClick();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(56007), CommonToolPageManager.Instance.Current_Tips);
            Assert.Empty(StandInServer.Received);

            cannonPage.ButtonUpStage_OnClick();
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "mclug");
            // The stage-up call carries type 2, num 1 and upType 2.
            Assert.Equal(new[] { 2, 1, 2 }, new[] { "type", "num", "upType" }.Select(k => call.Params.GetInt(k)));
            Connection.ProcessEvents();

            // After the reply the cannon is at level 23.
            Assert.Equal(23, MelvaLio.Base.Utils.Singleton<MechaSystemManager>.Instance.PlayerMechaCannon.cannonLevel);
            // Both cannon materials were used.
            Assert.Null(PlayerMechaMatBll.GetPlayerMechaMatById(CannonMat));
            // Level 23 puts the cannon in stage 2.
            Assert.Equal(2, mechaPage.MechaPageModel.CannonStageLevel);
            Assert.True(advance.gameObject.activeSelf);
            Assert.Equal("火炮升阶成功", advance.TextTip.text);
            Assert.True(advance.ImageCannon.gameObject.activeSelf);
            Assert.False(advance.ImageMecha.gameObject.activeSelf);
            Assert.Same(cannonImage, advance.ImageCannon.sprite);
            // The advance page takes the mecha page's place, with the shade on.
            Assert.False(mechaPage.gameObject.activeSelf);
            Assert.True(other.UnitShade.activeSelf);

            // Closing the advance page brings the mecha page back and takes the shade off.
            advance.SetDeActiveMechaAdvanceSuccess();
            Assert.True(mechaPage.gameObject.activeSelf);
            Assert.False(other.UnitShade.activeSelf);
            Assert.False(advance.gameObject.activeSelf);

            // the cannon page shows the fire rate as the burst (3 at level 23, one more at 24), not the area (5)
            new GameObject("ShowModel").AddComponent<ShowModelController>();
            // The cannon page's fields are filled only now, as only this part of the test reads
            // them.
            Prefab(info, info.gameObject);
            info.cannonBall = Enumerable.Range(0, 4).Select(i =>
            {
                var ball = new MechaCannonPageInfo.CannonBall();
                Prefab(ball, new GameObject("Ball" + i));
                return ball;
            }).ToList();
            cannonPage.UpdataMechaCannonPage();
            Assert.Equal("3", info.nowCannon.FireRate.text);
            Assert.Equal("+1", info.nextCannon.FireRate.text);
        }

        [Fact]
        public void TheCannonChangePageListsTheCannonsTheStageOpensAndChangesTheMechasCannon()
        {
            // The cannon starts at level 23, which is in stage 2.
            MechaPageController mechaPage = MechaLobby();
            for (int i = 1; i <= 3; i++)
            {
                SpritePrefab("Artillery_0" + i);
            }
            var sample = new GameObject("CannonItem");
            sample.SetActive(false);
            // The item template that the list copies, one per cannon.
            Prefab(sample.AddComponent<CannonItem>(), sample);
            var list = new GameObject("CannonChangePage").AddComponent<UICreateChildren>();
            list.Item = sample;
            list.Parent_List = list.transform;
            var page = list.gameObject.AddComponent<CannonChangePageControl>();
            page.PageObj = page.gameObject;
            StandInServer.OnExtension("mcpcs", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutInt("newCannonId", call.Params.GetInt("newCannonId"));
                call.Reply("mcpcs", reply);
            });
            // Reads the page's current item list each time it is called.
            System.Func<List<CannonItem>> items = () => page.cannonTempList.Select(g => g.GetComponent<CannonItem>()).ToList();

            // Opening the page lists the three cannon rows.
            page.SetPageActive();
            Assert.Equal(new[] { "Howitzer", "Railgun", "Ion" }, items().Select(i => i.TextCannonName.text));
            // Cannon 1 is the one in use.
            Assert.Equal(new[] { true, false, false }, items().Select(i => i.ImageUse.activeSelf));
            // Only Ion, the third cannon, is locked.
            Assert.Equal(new[] { false, false, true }, items().Select(i => i.Lock.activeSelf));
            Assert.Equal("三阶火炮开启", items()[2].TextLock.text);

            // the cannon level 23 opens stage 2's cannons only
            items()[2].OnButtonCannonItemClick();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(56011), CommonToolPageManager.Instance.Current_Tips);
            Assert.Empty(StandInServer.Received);

            // Clicking Railgun sends the cannon change.
            items()[1].OnButtonCannonItemClick();
            ExtensionCall change = StandInServer.Received.Single(c => c.Command == "mcpcs");
            // The call carries the new cannon 2 and the old cannon 1.
            Assert.Equal(new[] { 2, 1 }, new[] { "newCannonId", "oldCannonId" }.Select(k => change.Params.GetInt(k)));
            Assert.Equal(Titan, change.Params.GetLong("playerMechaId"));
            Connection.ProcessEvents();

            // After the reply the mecha's cannon is 2, and the page model takes its name.
            Assert.Equal(2, MelvaLio.Base.Utils.Singleton<MechaSystemManager>.Instance.GetPlayerMechaModel(Titan).cannonId);
            Assert.Equal("Railgun", mechaPage.MechaPageModel.CannonName);
            // The in-use mark moves to Railgun.
            Assert.Equal(new[] { false, true, false }, items().Select(i => i.ImageUse.activeSelf));
        }
    }
}
