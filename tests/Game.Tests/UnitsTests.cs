using System.Collections.Generic;
using System.Reflection;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Game.PVC;
using MelvaLio.Game.PVE;
using MelvaLio.Game.PVP;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UnitsTests : System.IDisposable
    {
        // The player's data is the game's, kept for the process: each test leaves it as a logged-out game has it.
        public void Dispose()
        {
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            PlayerConsumeBll.InitData(new SFSArray());
            PlayerGameDataInfoBll.ClearPlayerData();
            NetSupplement.ReStart();
            StandInServer.Reset();
        }

        static ISFSObject DayShopGood(int cell, int price, int amount)
        {
            ISFSObject good = new SFSObject();
            good.PutInt("matType", (int)MaterialsTypeEnum.Consumption);
            good.PutInt("matId", 9102);
            good.PutInt("cell", cell);
            good.PutInt("price", price);
            good.PutInt("amount", amount);
            good.PutInt("buynum", 0);
            good.PutInt("resourceId", (int)ResourceTypeEnum.PK_Money);
            return good;
        }

        [Fact]
        public void PvpDayShopListsTheServersGoodsAndSellsEachForPkMoneyUpToItsLimit()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            ISFSArray resources = new SFSArray();
            ISFSObject money = new SFSObject();
            money.PutInt("resourceId", (int)ResourceTypeEnum.PK_Money);
            money.PutInt("resourceValue", 100);
            resources.AddSFSObject(money);
            PlayerResourceBll.InitPlayerResource(resources);
            PlayerConsumeBll.InitData(new SFSArray());
            PVPManager pvp = Singleton<PVPManager>.Instance;

            NetMessageHandle.Instance.RequestGetPvpDayShop();
            Assert.Equal("gpcds", StandInServer.Received[0].Command);
            ISFSObject reply = new SFSObject();
            reply.PutBool("success", true);
            reply.PutInt("shopType", 1);
            ISFSArray goods = new SFSArray();
            goods.AddSFSObject(DayShopGood(1, 40, 1));
            goods.AddSFSObject(DayShopGood(2, 500, 3));
            reply.PutSFSArray("dayShop", goods);
            StandInServer.Received[0].Reply("gpcds", reply);
            conn.ProcessEvents();
            Assert.Equal(2, pvp.EveryDayShopGoodsList.Count);

            Assert.True(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 1));
            Assert.Equal(60, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            Assert.Equal(1, PlayerConsumeBll.GetPlayerConsumeModel(9102).Number);
            Assert.Equal("bgpcds", StandInServer.Received[1].Command);
            Assert.Equal(1, StandInServer.Received[1].Params.GetInt("cell"));

            // Bought up to its limit, too dear, or not on the list: refused, nothing spent or sent.
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 1));
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 2));
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 3));
            Assert.Equal(60, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            Assert.Equal(2, StandInServer.Received.Count);
        }

        [Fact]
        public void PvpMatchLogsInToTheZoneWithTheMainTeammatesSessionJoinsItsRoomAndLoadsTheBattle()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            ISFSObject me = new SFSObject();
            me.PutInt("playerId", 77);
            ISFSObject loginReply = new SFSObject();
            loginReply.PutSFSObject("PlayeInfo", me);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(loginReply);
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 2);
            ISFSArray result = new SFSArray();
            ISFSObject mate = new SFSObject();
            mate.PutInt("posi", 1);
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 501);
            mate.PutSFSObject("PlayeInfo", info);
            mate.PutSFSArray("weaponInfo", new SFSArray());
            result.AddSFSObject(mate);
            match.PutSFSArray("result", result);
            Singleton<PVPManager>.Instance.PVPMatchHandler(match);
            string user = null, zone = null;
            ISFSObject login = null;
            StandInServer.LoginHandler = (u, z, p) =>
            {
                user = u;
                zone = z;
                login = p;
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "pvp-501");
                data.PutIntArray("rand", new[] { 4, 8 });
                return data;
            };

            PVPMatchManager.Instance.StartMatch();
            for (int i = 0; i < 30 && Application.loadedLevelName != "InGame"; i++)
            {
                Engine.RunFrame();
            }
            PVPMatchManager.Instance.StopMatch();

            Assert.Equal("InGame", Application.loadedLevelName);
            Assert.Equal("77", user);
            Assert.Equal(MelvaLio.Commom.SystemConfig.pvpZone, zone);
            Assert.Equal("501", login.GetUtfString("key"));
            Assert.Equal(2, PVPMatchManager.Instance.GetTeamID());
            Assert.Equal("pvp-501", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetMatchRoom);
            Assert.Equal(new[] { 4, 8 }, MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetRandomSeed);
        }

        [Fact]
        public void BattleBuildsTheLevelsBunkerWhoseShotBlocksBreakDownTheirColumn()
        {
            EngineRun.NewScene();
            var wall = new GameObject("Wall");
            foreach (string block in new[] { "1_1", "1_2", "2_1" })
            {
                new GameObject(block).transform.SetParent(wall.transform);
            }
            Resources.Register("Prefabs/WorldObjects/Wall", wall);
            MainGameControl game = IngameTests.PveBattle();
            Engine.RunFrames(10);

            BunkerControl bunker = Assert.Single(BunkerFactory.Instance.AllBunkerList);
            Assert.Equal("3", bunker.name);
            Assert.Equal(new Vector3(2f, 0f, 3f), bunker.transform.position);

            bunker.BunkerDecreaseHealth(new DamageData { DamageName = "1_2", Damage = 20 });
            Assert.True(bunker.transform.Find("1_2").gameObject.activeSelf);
            bunker.BunkerDecreaseHealth(new DamageData { DamageName = "1_2", Damage = 20 });
            Assert.False(bunker.transform.Find("1_2").gameObject.activeSelf);
            Assert.False(bunker.transform.Find("1_1").gameObject.activeSelf);
            Assert.True(bunker.transform.Find("2_1").gameObject.activeSelf);
        }
    
        [Fact]
        public void ShieldBunkerRaisesAndLowersItsShieldInTurns()
        {
            EngineRun.NewScene();
            var bunker = new GameObject("ShieldBunker");
            var shield = new GameObject("Shield");
            shield.transform.SetParent(bunker.transform);
            var control = bunker.AddComponent<ShieldBunkerControl>();
            typeof(ShieldBunkerControl).GetField("shield", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, shield);

            // Shown for 2 to 6 seconds, then hidden for 1 to 4: over 11 seconds it is up, down and up again.
            var turns = new List<bool>();
            for (float t = 0f; t < 11f; t += Engine.FrameTime)
            {
                Engine.RunFrame();
                if (turns.Count == 0 || turns[turns.Count - 1] != shield.activeSelf)
                {
                    turns.Add(shield.activeSelf);
                }
            }
            Assert.True(turns.Count >= 3);
            Assert.Equal(new[] { true, false, true }, turns.GetRange(0, 3));
        }

        [Fact]
        public void PveBattleWonOpensItsWaitPageAndAPassTheServerRefusesRecordsNoStarsAndGivesNoMoney()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            var result = new GameObject("ResultPage").AddComponent<InGameResultPageControl>();
            result.PageObj = new GameObject("Page");
            result.PageObj.SetActive(false);
            var wait = new GameObject("Mode_PVE").AddComponent<WaitPVEResultControl>();
            wait.PageObj = new GameObject("WaitPage");
            wait.PageObj.SetActive(false);
            result.Mode_PVE = wait;
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(1f);

            game.SetGameOver_ByAIDead();
            Engine.RunSeconds(5f);
            Assert.Equal(MainGameControl.GameStatus.END, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
            Assert.True(wait.PageObj.activeSelf);

            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            PlayerPveRecordBll.InitData(new SFSArray());
            StandInServer.OnExtension("psot", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", false);
                call.Reply("psot", reply);
            });
            PVEManager pve = Singleton<PVEManager>.Instance;
            object passed = null;
            CallbackHandlerDelegate onPass = r => passed = r;
            pve.RegisterHandler("PlayerSectionPassOverResponse", onPass);
            Assert.True(pve.PassPVESection(1, 1, false, 1, new List<int> { 11 }));
            conn.ProcessEvents();
            pve.UnregisterHandler("PlayerSectionPassOverResponse", onPass);

            Assert.Equal(1110, StandInServer.Received[0].Params.GetInt("sId"));
            Assert.Equal(false, passed);
            Assert.Null(PlayerPveRecordBll.GetPlayerPveRecordModel(1, 1, PveSectionHardLevelEnum.Common, false));
            Assert.Equal(0, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
        }

        // The battle scene a match loads: frames run until the match loads "InGame", then the scene's objects are made in the
        // match's mode (the player's prefab with its network control, the camera, the role message box) and run until the fight begins.
        static MainGameControl MatchedBattle(MainGameMode mode)
        {
            for (int i = 0; i < 30 && Application.loadedLevelName != "InGame"; i++)
            {
                Engine.RunFrame();
            }
            MainGameControl game = IngameTests.PveBattle(mode);
            ((GameObject)Resources.Load(string.Format(MainGameData.Path_Player, 1))).AddComponent<RoleNetworkControl>();
            GameObject.Find("RealCamera").tag = "MainCamera";
            var messageBox = new GameObject("RoleMessageBox");
            messageBox.AddComponent<RoleMessageControl>();
            Resources.Register("Prefabs/Player/RoleMessageBox", messageBox);
            for (int i = 0; i < 60 && game.gameStatus != MainGameControl.GameStatus.INGAME; i++)
            {
                Engine.RunFrame();
            }
            return game;
        }

        static ISFSObject GvePlayer(int posi, params object[] values)
        {
            ISFSObject player = new SFSObject();
            player.PutInt(GVEConst.GVE_POSITION, posi);
            for (int i = 0; i < values.Length; i += 2)
            {
                if (values[i + 1] is bool)
                {
                    player.PutBool((string)values[i], (bool)values[i + 1]);
                }
                else
                {
                    player.PutInt((string)values[i], (int)values[i + 1]);
                }
            }
            return player;
        }

        [Fact]
        public void GveMatchLogsInToItsFightBeginsOnTheConfirmTakesThePlayersDataAndEndsWithTheServersResult()
        {
            EngineRun.NewScene();
            EngineRun.ConnectToServer();
            IngameTests.SignIn();
            GVEManagerBll gve = Singleton<GVEManagerBll>.Instance;
            gve.Start();
            gve.InitSelectSectionData(1, 1);
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 1);
            match.PutLong("fId", 9001L);
            match.PutUtfString("zoneIP", MelvaLio.Commom.SystemConfig.gveServerAddress);
            match.PutUtfString("zonePort", MelvaLio.Commom.SystemConfig.gveServerPort.ToString());
            match.PutUtfString("zoneName", MelvaLio.Commom.SystemConfig.gveZone);
            match.PutSFSArray("result", new SFSArray());
            gve.GVEOpponentEndHandler(match);
            ISFSObject login = null;
            StandInServer.LoginHandler = (u, z, p) =>
            {
                login = p;
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "gve-9001");
                return data;
            };
            ExtensionCall ready = null;
            StandInServer.OnExtension(GVEConst.GVE_READY, call =>
            {
                ready = call;
                ISFSObject confirm = new SFSObject();
                confirm.PutBool(GVEConst.GVE_SUCCESS, true);
                confirm.PutLong(GVEConst.UPDATE_NET_TIMER, 0L);
                call.Reply(GVEConst.GVE_CONFIRM, confirm);
            });

            GVEMatchManager.Instance.StartMatch();
            MainGameControl game = MatchedBattle(MainGameMode.GVE);
            Assert.Equal(9001L, login.GetLong("fId"));
            Assert.Equal(1, ready.Params.GetInt(GVEConst.GVE_POSITION));
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            ISFSObject update = new SFSObject();
            ISFSArray players = new SFSArray();
            players.AddSFSObject(GvePlayer(1, GVEConst.UPDATE_HEALTH, 150, GVEConst.UPDATE_SCORE, 20, GVEConst.UPDATE_JOINED, true, GVEConst.UPDATE_COMMUNICATE_SPEED, 40));
            players.AddSFSObject(GvePlayer(2, GVEConst.UPDATE_HEALTH, 0, GVEConst.UPDATE_SCORE, 10, GVEConst.UPDATE_JOINED, true, GVEConst.UPDATE_COMMUNICATE_SPEED, 60));
            update.PutSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA, players);
            ISFSObject transmit = new SFSObject();
            transmit.PutSFSObject(GVEConst.UPDATE_COMMAND, update);
            ready.Reply(GVEConst.TRANSMIT_COMMAND, transmit);
            Engine.RunFrame();
            Assert.Equal(0, GamePlayerManager.Instance.AllGVEPlayerDataDic[2].Health);
            Assert.False(GamePlayerManager.Instance.CheckAcedDead());

            ISFSObject over = new SFSObject();
            over.PutBool(GVEConst.GAME_OVER_SUCCESS, true);
            ISFSArray ends = new SFSArray();
            ends.AddSFSObject(GvePlayer(1, GVEConst.GAME_OVER_SCORE, 300, GVEConst.GAME_OVER_DAMAGE, 900));
            over.PutSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA, ends);
            ISFSObject gone = new SFSObject();
            gone.PutUtfStringArray("users", new string[0]);
            gone.PutSFSObject(GVEConst.UPDATE_COMMAND, over);
            ready.Reply(GVEConst.GVE_DISCONNECTED, gone);
            Engine.RunFrame();
            Assert.Equal(300, GamePlayerManager.Instance.AllGVEPlayerDataDic[1].Score);
            Assert.Equal(900, GamePlayerManager.Instance.AllGVEPlayerDataDic[1].Damage);
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
            ExtensionCall passed = StandInServer.Received.FindLast(c => c.Command == "gvepl");
            Assert.Equal(111, passed.Params.GetInt("sId"));
            Assert.True(passed.Params.GetBool("isWin"));
        }

        [Fact]
        public void PvcBattleCountsUpAndADeathWithRevivesLeftWaitsOnTheRevivePageWhosePaidReviveResumesTheFight()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            foreach (string command in new[] { "pecs", "pric" })
            {
                StandInServer.OnExtension(command, call =>
                {
                    ISFSObject reply = new SFSObject();
                    reply.PutBool("success", true);
                    call.Reply(command, reply);
                });
            }
            ISFSArray resources = new SFSArray();
            ISFSObject gems = new SFSObject();
            gems.PutInt("resourceId", (int)ResourceTypeEnum.HardMoney);
            gems.PutInt("resourceValue", 100);
            resources.AddSFSObject(gems);
            PlayerResourceBll.InitPlayerResource(resources);
            IngameTests.SignIn();
            PVCManager.Instance.EnterChallenge(0);
            conn.ProcessEvents();
            MainGameControl game = IngameTests.PveBattle(MainGameMode.PVC);
            var revive = new GameObject("PVCRelife").AddComponent<PVCRelifeControl>();
            revive.PageObj = new GameObject("RelifePage");
            revive.PageObj.SetActive(false);
            revive.Text_RelifeTime = new GameObject("Text_RelifeTime").AddComponent<UnityEngine.UI.Text>();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            Assert.InRange(game.gamePastTimer, 1.8f, 2.2f);

            // The player's death waits on the revive page.
            var status = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>();
            var health = status.GetComponent<RoleHealthControl>();
            health.PlayerDecreaseHealth(new DamageData { Damage = 500, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(MainGameControl.GameStatus.WAITTORIVIVE, game.gameStatus);
            Assert.True(revive.PageObj.activeSelf);
            Assert.Equal("2 次", revive.Text_RelifeTime.text);
            Assert.Equal(0f, Time.timeScale);

            revive.HandleButton();
            conn.ProcessEvents();
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);
            Assert.False(revive.PageObj.activeSelf);
            Assert.Equal(1, PVCManager.Instance.GetPlayerNowReplayCount());
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            // The player stays down for three seconds, then fights on at full health.
            Engine.RunSeconds(2.9f);
            Assert.Equal(PlayerStatus.TempPVCDeath, status.ThisPlayerStatus);
            Engine.RunSeconds(0.2f);
            Assert.Equal(PlayerStatus.HIDDEN, status.ThisPlayerStatus);
            Assert.False(health.IsDead);
            Assert.Equal(1f, health.PlayerBloodRation);
            Assert.InRange(game.gamePastTimer, 4.9f, 5.3f);
        }

        static ISFSObject PvpPlayer(int id, int health, int score, int deaths)
        {
            ISFSObject player = new SFSObject();
            player.PutInt(PVPConst.UPDATE_ID, id);
            player.PutInt(PVPConst.UPDATE_HEALTH, health);
            player.PutInt(PVPConst.UPDATE_SCORE, score);
            player.PutInt(PVPConst.UPDATE_DEATH, deaths);
            return player;
        }

        [Fact]
        public void PvpMatchSendsReadyWithThePlayersPvpHealthTakesTheEnemysHealthFromTheServerAndIsWonByTheServersFinalScores()
        {
            EngineRun.NewScene();
            EngineRun.ConnectToServer();
            IngameTests.SignIn();
            ISFSArray weapons = new SFSArray();
            ISFSObject gun = new SFSObject();
            gun.PutLong("id", 700100001L);
            gun.PutInt("weaponId", 9001);
            gun.PutInt("level", 1);
            gun.PutInt("qualityId", 1);
            gun.PutInt("userType", (int)RoleTypeEnum.Leader);
            gun.PutInt("onHandType", (int)WeaponOnHandTypeEnum.Primary);
            weapons.AddSFSObject(gun);
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 1);
            ISFSObject enemy = new SFSObject();
            enemy.PutInt("posi", 2);
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 502);
            info.PutInt("skinId", 1);
            info.PutInt("userLevel", 3);
            enemy.PutSFSObject("PlayeInfo", info);
            ISFSArray enemyWeapons = new SFSArray();
            ISFSObject enemyGun = new SFSObject();
            enemyGun.PutInt("weaponId", 9001);
            enemyGun.PutInt("onHandType", (int)WeaponOnHandTypeEnum.Primary);
            enemyGun.PutInt("level", 1);
            enemyWeapons.AddSFSObject(enemyGun);
            enemy.PutSFSArray("weaponInfo", enemyWeapons);
            ISFSArray result = new SFSArray();
            result.AddSFSObject(enemy);
            match.PutSFSArray("result", result);
            Singleton<PVPManager>.Instance.PVPMatchHandler(match);
            StandInServer.LoginHandler = (u, z, p) =>
            {
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "pvp-42");
                return data;
            };
            ExtensionCall ready = null;
            StandInServer.OnExtension(PVPConst.PVP_READY, call =>
            {
                ready = call;
                ISFSObject confirm = new SFSObject();
                confirm.PutBool(PVPConst.PVP_SUCCESS, true);
                confirm.PutLong(PVPConst.UPDATE_NET_TIMER, 0L);
                call.Reply(PVPConst.PVP_CONFIRM, confirm);
            });

            PVPMatchManager.Instance.StartMatch();
            MainGameControl game = MatchedBattle(MainGameMode.PVP);
            Assert.Equal(300.0, ready.Params.GetDouble("B"));
            Assert.Equal(1, ready.Params.GetInt("S"));
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            ISFSObject update = new SFSObject();
            ISFSArray players = new SFSArray();
            players.AddSFSObject(PvpPlayer(42, 300, 100, 0));
            players.AddSFSObject(PvpPlayer(502, 120, 0, 1));
            update.PutSFSArray(PVPConst.PVP_MATCH, players);
            ISFSObject transmit = new SFSObject();
            transmit.PutSFSObject(PVPConst.UPDATE_COMMAND, update);
            ready.Reply(PVPConst.TRANSMIT_COMMAND, transmit);
            Engine.RunFrame();
            RoleHealthControl enemyHealth = GameObject.Find("ID502_Stance2").GetComponent<RoleHealthControl>();
            Assert.Equal(0.4f, enemyHealth.PlayerBloodRation, 3);

            ISFSObject over = new SFSObject();
            ISFSArray ends = new SFSArray();
            ends.AddSFSObject(PvpPlayer(42, 300, 300, 0));
            ends.AddSFSObject(PvpPlayer(502, 0, 0, 3));
            over.PutSFSArray(PVPConst.PVP_MATCH, ends);
            ISFSObject gone = new SFSObject();
            gone.PutUtfStringArray("users", new string[0]);
            gone.PutSFSObject(PVPConst.UPDATE_COMMAND, over);
            ready.Reply(PVPConst.PVP_DISCONNECTED, gone);
            Engine.RunFrame();
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }
    }
}
