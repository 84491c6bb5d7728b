/*
 * Tests that drive the game's networking code against StandInServer, a local HTTP listener and the
 * Engine frame loop, then check what the game's models, Bll singletons and pages hold afterwards.
 * Most tests first call EngineRun.NewScene and StandInServer.Reset. StartOnServer then runs the
 * start against a one-entry server list and answers getPlayerData with a reply that LoginData
 * builds from the Row and Rows helpers. Tests that wait on a reply or push advance Engine frames
 * or seconds between sending and asserting. Listeners and static hooks a test sets are removed or
 * nulled by that test, and Dispose empties the player's weapons after every test.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;
using YunvaIM;

namespace Game.Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for every test and runs the tests of one class one
    /// after another, but the game state they touch is static: singletons, StandInServer's record,
    /// PlayerPrefs and an environment variable. That is why each test resets what it reads before
    /// it acts.
    /// </summary>
    public class NetTests : System.IDisposable
    {
        // The login data some tests load stays the game's for the process: each test leaves the player without weapons.
        public void Dispose()
        {
            // xUnit calls Dispose after each test whether it passed or failed, so the weapon reset
            // happens even when an assertion throws.
            MelvaLio.Bll.PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }

        [Fact]
        public void LegionInfoRequestGetsTheServersReplyReadByTheGamesModel()
        {
            // Reset comes before the handler is registered, so the lgpll handler is the only one
            // this test adds.
            StandInServer.Reset();
            StandInServer.OnExtension("lgpll", call =>
            {
                ISFSObject reply = new SFSObject();
                // The reply echoes the request's groupId instead of a fixed value. With the 7 sent
                // below, the LegionID of 7 asserted later proves that the request's parameters
                // reached the server.
                reply.PutInt("groupId", call.Params.GetInt("groupId"));
                reply.PutUtfString("groupName", "Wolves");
                reply.PutUtfString("groupIcon", "icon_3");
                reply.PutInt("groupGrade", 2);
                reply.PutUtfString("notice", "train at nine");
                reply.PutInt("createPlayerId", 1001);
                reply.PutInt("memberNum", 12);
                reply.PutInt("joinCheckMode", 1);
                reply.PutInt("joinUserLevel", 20);
                reply.PutInt("groupActivePoint", 350);
                reply.PutBool("status", true);
                // The reply uses the same command name the request was sent with.
                call.Reply("lgpll", reply);
            });
            var client = new SmartFox(false);
            LegionBaseInfoModel legion = null;
            // The listener casts the event's "params" entry to SFSObject and builds the model from
            // it. Any extension response overwrites legion, so only the last one processed is
            // asserted.
            client.AddEventListener(SFSEvent.EXTENSION_RESPONSE, evt => legion = new LegionBaseInfoModel((SFSObject)evt.Params["params"]));
            client.Connect(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);
            ISFSObject request = new SFSObject();
            request.PutInt("groupId", 7);
            client.Send(new ExtensionRequest("lgpll", request));

            // Until ProcessEvents runs, nothing has reached the listener. This check pins that the
            // reply is delivered on the test's thread during ProcessEvents and not during Send.
            Assert.Null(legion);
            client.ProcessEvents();
            Assert.Equal(7, legion.LegionID);
            Assert.Equal("Wolves", legion.LegionName);
            Assert.Equal(12, legion.LegionMemberNumber);
            Assert.Equal("train at nine", legion.LegionNotice);
            Assert.Equal(1, legion.JoinCheckMode);
            // The test expects the reply's boolean "status" to surface as IsSignIn.
            Assert.True(legion.IsSignIn);
        }

        [Fact]
        public void DataWrapperTakesTheGamesTypeOfEachSfsValue()
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("level", 3);
            obj.PutUtfString("name", "m4");
            obj.PutDoubleArray("props", new[] { 1.5, 2.0 });
            obj.PutSFSObject("owner", new SFSObject());

            // GetData returns the SFS wrapper for a key. Each assertion checks that DataWrapper
            // maps that wrapper's SFS type to the matching value of the game's DataType enum,
            // compared as int.
            Assert.Equal((int)DataType.INT, new DataWrapper(obj.GetData("level")).Type);
            Assert.Equal((int)DataType.UTF_STRING, new DataWrapper(obj.GetData("name")).Type);
            Assert.Equal((int)DataType.DOUBLE_ARRAY, new DataWrapper(obj.GetData("props")).Type);
            // A nested SFSObject is expected to map to VELTEVIA_OBJECT.
            Assert.Equal((int)DataType.VELTEVIA_OBJECT, new DataWrapper(obj.GetData("owner")).Type);
            // Data keeps the boxed value, so the int 3 compares equal to the int 3 here.
            Assert.Equal(3, new DataWrapper(obj.GetData("level")).Data);
        }

        [Fact]
        public void ChannelMessageFromYunvaReachesItsListenerOnTheNextFrame()
        {
            EngineRun.NewScene();
            ImChannelMessageNotify received = null;
            // The cast with as leaves received null if the notify object is of another type, and
            // that would fail the later assertions.
            System.Action<object> listener = data => received = data as ImChannelMessageNotify;
            EventListenerManager.AddListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, listener);
            // The SDK is initialised before any parser is built, with a zero app id and the
            // persistent data path.
            YunVaImSDK.instance.YunVa_Init(0, 0u, Application.persistentDataPath, false);
            uint parser = YunVaImInterface.parser_new();
            // The parser fields are keyed by small integers. The assertions below map field 1 to
            // userId, 3 to messageBody, 4 to nickname and 6 to wildcard. Fields 2 and 5 are set
            // but not asserted.
            YunVaImInterface.parser_set_integer(parser, 1, 501);
            YunVaImInterface.parser_set_integer(parser, 2, 1);
            YunVaImInterface.parser_set_string(parser, 3, "hello");
            YunVaImInterface.parser_set_string(parser, 4, "Ann");
            YunVaImInterface.parser_set_string(parser, 5, "42;3;17");
            YunVaImInterface.parser_set_string(parser, 6, "0x001");

            // GetMsg builds the notify object at once. Received staying null until RunFrame shows
            // that dispatch to listeners is deferred to the next frame.
            Assert.IsType<ImChannelMessageNotify>(YunvaMsgBase.GetMsg(90116, parser));
            Assert.Null(received);
            Engine.RunFrame();
            // The listener is removed before the assertions, so a failing assertion cannot leave
            // it registered for later tests.
            EventListenerManager.RemoveListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, listener);

            Assert.Equal("hello", received.messageBody);
            Assert.Equal("Ann", received.nickname);
            // The integer 501 set into field 1 comes back as an unsigned userId, so the expected
            // value is written 501u.
            Assert.Equal(501u, received.userId);
            Assert.Equal("0x001", received.wildcard);
        }

        [Fact]
        public void FailedConnectionEndsTheAuthenticationWithLogOut()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            // With ConnectionFails set, the test expects every connect attempt the action makes to
            // fail.
            StandInServer.ConnectionFails = true;
            // The shared client is disconnected first so that the action starts from the
            // disconnected state, whatever an earlier test left connected.
            MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.Disconnect();
            var action = new MelvaLio.Scripts.NetScript.Action.NewAuthenticatePlayerAction(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);

            action.Start();
            Engine.RunFrame();

            // One frame is enough for the failed connect to finish the action, and its error is
            // LogOut rather than a connection-specific error.
            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.FINISHED, action.State);
            Assert.Equal(MelvaLio.Scripts.NetScript.Action.VelteviaActionErrorType.LogOut, action.Result.Error);
        }

        [Fact]
        public void RestartDisconnectsTheJoinedClientAndStartsTheGameAgain()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            var client = MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance;
            client.Disconnect();
            var auth = new MelvaLio.Scripts.NetScript.Action.NewAuthenticatePlayerAction(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);
            auth.Start();
            Engine.RunFrame();
            // Authorization must succeed before the restart, or the later Disconnected check could
            // not tell that the restart caused it.
            Assert.True(auth.Result.IsSuccess);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Authorized, client.GetCurrentClientState);

            // The GameHandler singleton is created before the restart, as the game does once it
            // has joined.
            MelvaLio.Commom.MonoSingleton<MelvaLio.Scripts.NetScript.Game.GameHandler>.Instance.Create();
            var restart = new MelvaLio.Scripts.NetScript.Action.RestartGameAction();
            restart.Start();
            // Start only moves the action to STARTED. The disconnect and the scene load happen
            // over the next two frames.
            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.STARTED, restart.State);
            Engine.RunFrame();
            Engine.RunFrame();

            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.FINISHED, restart.State);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Disconnected, client.GetCurrentClientState);
            // The restart ends by loading the InitGame scene.
            Assert.Equal("InitGame", Application.loadedLevelName);
        }

        // The start's second half as the game joins it: the server chosen from the list, the connection, the handle on it,
        // and the login data the stand-in server answers "getPlayerData" with.
        // The start's status goes to onStatus only (a start page of an earlier scene may still listen).
        static void StartOnServer(ISFSObject loginData, System.Action<MelvaLio.Scripts.Init.GetPlayerDataManager.GetPlayerDataStatusEnum> onStatus = null)
        {
            // This is an assignment, not +=, so any earlier subscriber is dropped. Passing no
            // onStatus sets the hook to null.
            MelvaLio.Scripts.Init.GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = onStatus;
            StandInServer.Reset();
            // The handler replies to getPlayerData with the given object as it is, success or
            // failure.
            StandInServer.OnExtension("getPlayerData", call => call.Reply("getPlayerData", loginData));
            var servers = MelvaLio.Bll.DataControlCenter.Instance.ServerList;
            // The list is emptied before the single server with id 3 is added, so
            // SetCurrentServer(3) can only pick that entry.
            servers.CleanData();
            servers.ServerList.Add(new ServerListModel { ServerId = 3, ServerName = "Dawn", ServerIP = "127.0.0.1", ServerPort = 9933 });
            servers.SetCurrentServer(3);
            // Adding the manager component starts its Unity lifecycle. The two frames that follow
            // let it connect and send getPlayerData, and callers run a further frame where they
            // need the reply processed.
            new GameObject("GetPlayerDataManager").AddComponent<MelvaLio.Scripts.Init.GetPlayerDataManager>();
            Engine.RunFrame();
            Engine.RunFrame();
        }

        // A login data reply: the player, two resources and two weapons; every other part empty.
        static ISFSObject LoginData()
        {
            ISFSObject data = new SFSObject();
            // The login data parser reads "success" first: a false value with an errorCode ends
            // the start with an error, as the failed-login test shows.
            data.PutBool("success", true);
            ISFSObject player = Row("playerId", 1001, "userLevel", 12);
            player.PutUtfString("nickName", "Bob");
            // The key spelling "PlayeInfo" is what the game reads the player from.
            data.PutSFSObject("PlayeInfo", player);
            // The login test reads resource id 1 back as HardMoney (250) and id 2 as SoftMoney
            // (9000).
            data.PutSFSArray("resource", Rows(Row("resourceId", 1, "resourceValue", 250), Row("resourceId", 2, "resourceValue", 9000)));
            // Weapon ids are passed as long, so Row stores them with PutLong. The test expects
            // onHandType 1 to make weapon 101 the primary and onHandType 2 to make 205 the
            // secondary.
            data.PutSFSArray("weapon", Rows(
                Row("id", 71L, "playerId", 1001, "weaponId", 101, "level", 3, "onHandType", 1, "userType", 1),
                Row("id", 72L, "playerId", 1001, "weaponId", 205, "level", 1, "onHandType", 2, "userType", 1)));
            // The remaining parts get empty arrays rather than being left out.
            foreach (string part in new[] { "weaponComLevel", "employ", "defend", "weaponComponent", "weaponfragment", "defendComponent", "consume", "record", "preBatteryRe" })
            {
                data.PutSFSArray(part, new SFSArray());
            }
            return data;
        }

        /// <summary>
        /// Arguments come in key, value pairs. Keys must be strings and values boxed int or long:
        /// any other value type fails the (int) unboxing cast with an InvalidCastException, and an
        /// odd count makes the i + 1 read go past the end of the array.
        /// </summary>
        static ISFSObject Row(params object[] keysAndValues)
        {
            ISFSObject row = new SFSObject();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                // The type test keeps longs from being unboxed as int, which would throw. For
                // example, ("id", 71L) goes to PutLong and ("level", 3) to PutInt.
                if (keysAndValues[i + 1] is long)
                {
                    row.PutLong((string)keysAndValues[i], (long)keysAndValues[i + 1]);
                }
                else
                {
                    row.PutInt((string)keysAndValues[i], (int)keysAndValues[i + 1]);
                }
            }
            return row;
        }

        /// <summary>
        /// Rows are added in argument order, so index 0 of the array is the first row given.
        /// </summary>
        static ISFSArray Rows(params ISFSObject[] rows)
        {
            ISFSArray array = new SFSArray();
            foreach (ISFSObject row in rows)
            {
                array.AddSFSObject(row);
            }
            return array;
        }

        [Fact]
        public void LoginDataReplyFillsThePlayersResourcesAndWeapons()
        {
            EngineRun.NewScene();
            // Status starts at the enum's zero value. Any other value at the end can only have
            // come from the callback.
            MelvaLio.Scripts.Init.GetPlayerDataManager.GetPlayerDataStatusEnum status = 0;
            StartOnServer(LoginData(), s => status = s);
            // This third frame processes the getPlayerData reply that StartOnServer's two frames
            // requested.
            Engine.RunFrame();
            // The hook is cleared so that later tests' starts do not write into this test's local
            // variable.
            MelvaLio.Scripts.Init.GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = null;

            // Received[0] is the getPlayerData call, because StartOnServer reset the record just
            // before the start.
            ExtensionCall request = StandInServer.Received[0];
            Assert.Equal("getPlayerData", request.Command);
            Assert.True(request.Params.ContainsKey("guid"));
            Assert.Equal(MelvaLio.Scripts.Init.GetPlayerDataManager.GetPlayerDataStatusEnum.PlayerDataReady, status);
            Assert.Equal(1001, MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().PlayerId);
            Assert.Equal(250, MelvaLio.Bll.PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            Assert.Equal(9000, MelvaLio.Bll.PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            // A check for exactly the stored 250 is expected to succeed, so the comparison accepts
            // equality.
            Assert.True(MelvaLio.Bll.PlayerResourceBll.CheckPlayerResourceIsEnough(ResourceTypeEnum.HardMoney, 250).IsSuccess);
            Assert.Equal(2, MelvaLio.Bll.PlayerWeaponBll.GetPlayerAllWeapon().Count);
            Assert.Equal(101, MelvaLio.Bll.PlayerWeaponBll.GetLeaderPrimaryWeapon().WeaponId);
            Assert.Equal(205, MelvaLio.Bll.PlayerWeaponBll.GetLeaderSecondaryWeapon().WeaponId);
            Assert.True(MelvaLio.Bll.PlayerWeaponBll.PlayerHaverWeapon(205));
        }

        [Fact]
        public void RenameRequestReachesTheServerAndItsReplyTheNameBllWhileLaterRequestsWait()
        {
            EngineRun.NewScene();
            StartOnServer(LoginData());
            StandInServer.OnExtension("modifyNickname", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("modifyNickname", reply);
            });
            ResultActionModel shown = null;
            MelvaLio.Base.Utils.CallbackHandlerDelegate page = result => shown = (ResultActionModel)result;
            var names = MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerNickNameBll>.Instance;
            // The page callback is registered before the request, so the reply processed on the
            // next frame can reach it.
            names.RegisterHandler(names.ServerReturnModifyNickNameResult, page);

            // ModifyNickName returns a result at once, before any reply, and the request is
            // already in the server's record.
            Assert.True(names.ModifyNickName("Ann", 1).IsSuccess);
            ExtensionCall call = StandInServer.Received[StandInServer.Received.Count - 1];
            Assert.Equal("modifyNickname", call.Command);
            Assert.Equal("Ann", call.Params.GetUtfString("nickName"));
            Assert.Equal(1, call.Params.GetInt("type"));
            Assert.True(call.Params.ContainsKey("playerId"));
            // Blocked stays true while the request waits for its reply, and the callback has not
            // run yet.
            Assert.True(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);
            Assert.Null(shown);

            Engine.RunFrame();
            // The handler is unregistered right after the frame, before the assertions, so a
            // failure cannot leave it bound to this test's local.
            names.UnregisterHandler(names.ServerReturnModifyNickNameResult, page);
            Assert.False(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);
            Assert.True(shown.IsSuccess);
            // After the reply, the new name is expected in PlayerData's BaseData.
            Assert.Equal("Ann", MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.NickName);
        }

        [Fact]
        public void ServerListIsReadOverHttpsFromTheAddressTheSettingPointsAtAndAMissingOneShowsTheError()
        {
            EngineRun.NewScene();
            var files = new System.Collections.Generic.Dictionary<string, string>();
            System.Net.HttpListener web = Serve(files);
            System.Environment.SetEnvironmentVariable("UNITY_WWW_HOST", new System.Collections.Generic.List<string>(web.Prefixes)[0].Substring(7).TrimEnd('/'));
            try
            {
                var notice = new GameObject("ErrorNotice").AddComponent<ErrorNoticeControl>();
                // The notice component's text and page objects are set by hand here, with the page
                // starting hidden.
                notice.UIErrorDescription = new GameObject("Description").AddComponent<UnityEngine.UI.Text>();
                notice.PageObj = new GameObject("ErrorNotice_Page");
                notice.PageObj.SetActive(false);
                var updater = new GameObject("GameUpdateManager").AddComponent<GameUpdateManager>();
                // One frame lets the new components start before the download is triggered.
                Engine.RunFrame();
                var servers = MelvaLio.Bll.DataControlCenter.Instance.ServerList;
                servers.CleanData();
                // The flag is reset before the downloads, so the second wait loop watches for this
                // run's completion.
                GameUpdateManager.IsUpdateOver = false;

                updater.DownServerList();
                // The wait polls up to 200 frames with 5 ms sleeps, at least a second in all, and
                // stops as soon as the error text appears.
                for (int i = 0; i < 200 && string.IsNullOrEmpty(notice.UIErrorDescription.text); i++)
                {
                    Engine.RunFrame();
                    System.Threading.Thread.Sleep(5);
                }
                Assert.StartsWith("服务器列表更新失败", notice.UIErrorDescription.text);
                Assert.True(notice.PageObj.activeSelf);
                // No entries are added when the download fails.
                Assert.Empty(servers.ServerList);

                // No list file is served until this point, so the first download got a 404. The
                // second record has no status element, and the count of 2 shows that it is still
                // read.
                files["/pub/serverlist.xml"] = "<RECORDS><RECORD><serverId>4</serverId><serverName>Dawn</serverName><serverIP>10.1.2.3</serverIP>"
                    + "<serverPort>9933</serverPort><status>1</status></RECORD><RECORD><serverId>5</serverId><serverName>Dusk</serverName>"
                    + "<serverIP>10.1.2.4</serverIP><serverPort>9934</serverPort></RECORD></RECORDS>";
                updater.DownServerList();
                for (int i = 0; i < 200 && !GameUpdateManager.IsUpdateOver; i++)
                {
                    Engine.RunFrame();
                    System.Threading.Thread.Sleep(5);
                }
                Assert.Equal(2, servers.ServerList.Count);
                // The private www field is read by reflection to check that the request URL uses
                // https even though the host came from an http prefix.
                Assert.StartsWith("https://", ((WWW)typeof(GameUpdateManager).GetField("www", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(updater)).url);
                servers.SetCurrentServer("Dusk");
                Assert.Equal(5, servers.CurrentServer.ServerId);
                Assert.Equal("10.1.2.4", servers.CurrentServer.ServerIP);
                Assert.Equal(9934, servers.CurrentServer.ServerPort);
            }
            finally
            {
                // The finally block restores the variable to TestData.NoServer and stops the
                // listener even when an assertion fails. Stopping makes the serving thread's
                // GetContext throw, which ends that thread.
                System.Environment.SetEnvironmentVariable("UNITY_WWW_HOST", TestData.NoServer);
                web.Stop();
            }
        }

        // The forced off-line page as its prefab sets it: the mask (hidden), its tips text and the canvas it keeps.
        static CompellentOffLine OffLinePage()
        {
            var offLine = new GameObject("CompellentOffLine");
            // The object is inactive while the component is added. Unity does not call Awake on a
            // component of an inactive object until it is activated, so the fields are wired
            // before it runs.
            offLine.SetActive(false);
            var control = offLine.AddComponent<CompellentOffLine>();
            control.OffLineMask = new GameObject("Mask");
            // The mask starts hidden, so an active mask in a test can only come from the page
            // reacting to a push.
            control.OffLineMask.SetActive(false);
            control.text_tips = new GameObject("Tips").AddComponent<UnityEngine.UI.Text>();
            control.Canves = new GameObject("Canvas");
            offLine.SetActive(true);
            return control;
        }

        [Fact]
        public void LockedAccountShowsTheReasonAndThePeriodFromTheServersTimes()
        {
            EngineRun.NewScene();
            StartOnServer(LoginData());
            CompellentOffLine control = OffLinePage();
            ISFSObject locked = new SFSObject();
            locked.PutUtfString("reason", "cheating");
            locked.PutLong("bt", 1765324800000L);
            locked.PutLong("et", 1765411200000L);

            // Replying through the first recorded call delivers an unrequested "pail" message to
            // the client with the reason and the begin and end times in milliseconds.
            StandInServer.Received[0].Reply("pail", locked);
            Engine.RunFrame();

            // The expected times are converted to local time, matching how the page is expected to
            // show them.
            System.DateTime begin = System.DateTimeOffset.FromUnixTimeMilliseconds(1765324800000L).LocalDateTime;
            System.DateTime end = System.DateTimeOffset.FromUnixTimeMilliseconds(1765411200000L).LocalDateTime;
            string[] lines = control.text_tips.text.Split('\n');
            Assert.True(control.OffLineMask.activeSelf);
            Assert.Equal("封号原因: cheating", lines[1]);
            // Each line is parsed after skipping its leading characters. The accepted range runs
            // from one second before the exact time up to it, so a shown time without milliseconds
            // still passes.
            Assert.InRange(System.DateTime.Parse(lines[2].Substring(1)), begin.AddSeconds(-1), begin);
            Assert.InRange(System.DateTime.Parse(lines[3].Substring(2)), end.AddSeconds(-1), end);
        }

        [Fact]
        public void LoginElsewhereShowsTheOffLineMaskThenDisconnectsAndStartsAgain()
        {
            EngineRun.NewScene();
            StartOnServer(LoginData());
            CompellentOffLine control = OffLinePage();
            string loaded = null;
            System.Action<string> onLoaded = level => loaded = level;
            // The SceneLoaded handler is removed before the assertions at the end.
            Engine.SceneLoaded += onLoaded;

            StandInServer.Received[0].Reply("sfolr", new SFSObject());
            Engine.RunFrame();
            Assert.True(control.OffLineMask.activeSelf);
            Assert.Equal("账号在其他地方登录", control.text_tips.text);
            // Right after the push the mask is shown but the client is still Authorized. The
            // disconnect comes later.
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Authorized, MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.GetCurrentClientState);

            // 5.5 seconds is enough for the page to hide the mask, drop the player data,
            // disconnect and load InitGame.
            Engine.RunSeconds(5.5f);
            Engine.SceneLoaded -= onLoaded;
            Assert.Equal("InitGame", loaded);
            Assert.False(control.OffLineMask.activeSelf);
            Assert.False(MelvaLio.Bll.DataControlCenter.Instance.PlayerDataIsReady);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Disconnected, MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.GetCurrentClientState);
        }

        // The reconnection as the lobby holds it: its tips page and the start's loading manager with its version manager.
        static TipsPageControl ReConnectionScene()
        {
            // currentStatus is static, so it is reset to None or a value left by an earlier test
            // would carry over.
            MelvaLio.Scripts.Init.CheckClientVersionManager.currentStatus = MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.None;
            var network = new GameObject("NetworkManager");
            // The objects are named and nested so that GameObject.Find can reach the version
            // manager by the path
            // "LoadingManager(Clone)/NetworkManager/CheckClientVersionManager". Tests add the
            // component to that object themselves.
            network.transform.SetParent(new GameObject("LoadingManager(Clone)").transform);
            new GameObject("CheckClientVersionManager").transform.SetParent(network.transform);
            var tips = new GameObject("ReConnectionTipsPageControl").AddComponent<TipsPageControl>();
            tips.PageObj = new GameObject("TipsPage");
            tips.errorTips = new GameObject("Tips").AddComponent<UnityEngine.UI.Text>();
            // The reconnection component gets the tips page that the tests later check.
            new GameObject("ReConnection").AddComponent<ReConnection>().tipsPageControl = tips;
            return tips;
        }

        [Fact]
        public void ReconnectionThatCannotReachTheServerGivesUpAndAsksForARestart()
        {
            EngineRun.NewScene();
            // InitGame is loaded first, as the reconnection runs from a game that has already
            // started.
            Application.LoadLevel("InitGame");
            Engine.RunFrame();
            StartOnServer(LoginData());
            TipsPageControl tips = ReConnectionScene();
            GameObject version = GameObject.Find("LoadingManager(Clone)/NetworkManager/CheckClientVersionManager");
            version.AddComponent<MelvaLio.Scripts.Init.CheckClientVersionManager>();
            Engine.RunFrame();
            // Failures are switched on only after the start has connected, so only the
            // reconnection's attempts fail.
            StandInServer.ConnectionFails = true;
            int faults = 0;
            // The counter only counts ConnectFault statuses and ignores every other status the
            // manager reports.
            System.Action<string, MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum> count = (name, status) => { if (status == MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.ConnectFault) faults++; };
            MelvaLio.Scripts.Init.CheckClientVersionManager.CheckClientVersionStatusChangeAction += count;

            ReConnection.Instance.TrueReConnectionStart();
            // The tips text is set at once, before any frame runs.
            Assert.Equal("重连中.", tips.errorTips.text);
            Engine.RunFrames(10);
            // The handler is removed before the assertions, so a failure cannot leave it
            // subscribed.
            MelvaLio.Scripts.Init.CheckClientVersionManager.CheckClientVersionStatusChangeAction -= count;

            // the first try and one retry both reach the server before the reconnection gives up
            Assert.Equal(2, faults);
            Assert.False(ReConnection.Instance.IsLinking);
            Assert.Equal("重连错误，请重启游戏", tips.errorTips.text);
            Assert.Equal(MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.ConnectFault, MelvaLio.Scripts.Init.CheckClientVersionManager.currentStatus);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Disconnected, MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.GetCurrentClientState);
        }

        [Fact]
        public void ReconnectionWithASavedAccountLogsInAgainAndEndsWithThePlayersDataOnTheSameServer()
        {
            EngineRun.NewScene();
            Application.LoadLevel("InitGame");
            Engine.RunFrame();
            StartOnServer(LoginData());
            // the player is on server 12, the second of a three-server list
            var servers = MelvaLio.Bll.DataControlCenter.Instance.ServerList;
            // Clear is used here, unlike CleanData, so only the list's entries are replaced after
            // the start.
            servers.ServerList.Clear();
            foreach (int id in new[] { 11, 12, 13 })
            {
                servers.ServerList.Add(new ServerListModel { ServerId = id, ServerIP = "127.0.0.1", ServerPort = 9933 });
            }
            servers.SetCurrentServer(12);
            TipsPageControl tips = ReConnectionScene();
            GameObject.Find("LoadingManager(Clone)").AddComponent<LoadingGameManager>();
            GameObject.Find("LoadingManager(Clone)/NetworkManager/CheckClientVersionManager").AddComponent<MelvaLio.Scripts.Init.CheckClientVersionManager>();
            // One saved account is stored at index 0, the login name and password the reconnection
            // is expected to log in with.
            PlayerPrefs.SetInt("UserNumber", 1);
            PlayerPrefs.SetString("UserName0", "ann2024");
            PlayerPrefs.SetString("Passward0", "secret99");
            // the server's answers to the version check, the login and the server list
            ISFSObject ok = Row("playerUniqueId", 1001);
            ok.PutBool("success", true);
            ok.PutBool("needUpgrade", false);
            ok.PutSFSArray("playerAllInfo", new SFSArray());
            ok.PutSFSArray("notices", new SFSArray());
            foreach (string command in new[] { "checkVersion", "playerLogin", "getServerList" })
            {
                StandInServer.OnExtension(command, call => call.Reply(call.Command, ok));
            }
            // One frame lets the added managers start before the reconnection begins.
            Engine.RunFrame();

            ReConnection.Instance.TrueReConnectionStart();
            Engine.RunFrames(10);
            new TestChooseNetworkPageControl().OnClick_TestCancleUserData();
            MelvaLio.Scripts.Init.GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = null;

            Assert.Equal(ReConnection.LoginStatus.TheEnd, ReConnection.Instance.loginStatus);
            Assert.False(ReConnection.Instance.IsLinking);
            Assert.False(tips.PageObj.activeSelf);
            // The login is expected to send the saved name as loginName.
            Assert.Equal("ann2024", StandInServer.Received.FindLast(c => c.Command == "playerLogin").Params.GetUtfString("loginName"));
            // Two getPlayerData calls are expected: one from StartOnServer and one from the
            // reconnection. The last one carries SSID 12, the server chosen before the
            // reconnection.
            Assert.Equal(2, StandInServer.Received.FindAll(c => c.Command == "getPlayerData").Count);
            Assert.Equal(12, StandInServer.Received.FindLast(c => c.Command == "getPlayerData").Params.GetInt("SSID"));
            Assert.True(MelvaLio.Bll.DataControlCenter.Instance.PlayerDataIsReady);
        }

        [Fact]
        public void UnansweredRequestWaitsThenTryAgainStartsTheReconnection()
        {
            EngineRun.NewScene();
            StartOnServer(LoginData());
            TipsPageControl tips = ReConnectionScene();
            var suspendObj = new GameObject("SuspendControl");
            // The control stays inactive while its page, animation and try-again objects are
            // wired, with try-again starting hidden.
            suspendObj.SetActive(false);
            var suspend = suspendObj.AddComponent<SuspendControl>();
            suspend.Page = new GameObject("WaitPage");
            suspend.Anima = new GameObject("Anima");
            suspend.TryAgainMsgFrame = new GameObject("TryAgain");
            suspend.TryAgainMsgFrame.SetActive(false);
            suspendObj.SetActive(true);
            Engine.RunFrame();

            // No modifyNickname reply is registered in this test, so this request stays
            // unanswered.
            MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerNickNameBll>.Instance.ModifyNickName("Ann", 1);
            Assert.True(suspend.Page.activeSelf);
            // The waiting page is shown at once. After 3 seconds the animation is on but try-again
            // is not.
            Engine.RunSeconds(3f);
            Assert.True(suspend.Anima.activeSelf);
            Assert.False(suspend.TryAgainMsgFrame.activeSelf);
            // At 10.5 seconds in all, try-again is shown and the request is still blocking.
            Engine.RunSeconds(7.5f);
            Assert.True(suspend.TryAgainMsgFrame.activeSelf);
            Assert.True(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);

            suspend.OnClick_TryAgain();
            Engine.RunFrames(3);
            // Try again does not resend the request: it stays at one, and the reconnection starts
            // instead, with the client disconnected, the status Connecting and the block lifted.
            Assert.Single(StandInServer.Received.FindAll(c => c.Command == "modifyNickname"));
            Assert.False(suspend.Page.activeSelf);
            Assert.True(ReConnection.Instance.IsLinking);
            Assert.True(tips.PageObj.activeSelf);
            Assert.False(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Disconnected, MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.GetCurrentClientState);
            Assert.Equal(MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.Connecting, MelvaLio.Scripts.Init.CheckClientVersionManager.currentStatus);
            Assert.Equal("重连中..", tips.errorTips.text);
        }

        [Fact]
        public void WhileARequestWaitsEnteringALevelIsRefusedAndOtherMessagesDoNotEndTheWaitUntilItsRetryIsAnswered()
        {
            EngineRun.NewScene();
            StartOnServer(LoginData());
            var names = MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerNickNameBll>.Instance;
            names.ModifyNickName("Ann", 1);
            // A different push, "srtm", arrives while the request waits. The block holding
            // afterwards shows that only the request's own reply ends it.
            StandInServer.Received[0].Reply("srtm", new SFSObject());
            Engine.RunFrame();
            Assert.True(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);

            int sent = StandInServer.Received.Count;
            // Entering a level while blocked returns false and sends nothing, which the unchanged
            // count proves.
            Assert.False(MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVE.PVEManager>.Instance.EnterIntoPVESection(1, 1, false, 1));
            Assert.Equal(sent, StandInServer.Received.Count);

            StandInServer.OnExtension("modifyNickname", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("modifyNickname", reply);
            });
            // The reply is registered before Retry, so the resent request is answered within the
            // next frame.
            MelvaLio.Scripts.NetScript.NetSupplement.Retry();
            Engine.RunFrame();
            // Two modifyNickname calls in the record are the first send and its retry.
            Assert.Equal(2, StandInServer.Received.FindAll(c => c.Command == "modifyNickname").Count);
            Assert.False(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);
            Assert.Equal("Ann", MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName);
        }

        [Fact]
        public void FailedLoginDataReplyEndsTheStartWithTheServersErrorCode()
        {
            EngineRun.NewScene();
            MelvaLio.Scripts.Init.GetPlayerDataManager.GetPlayerDataStatusEnum status = 0;
            ISFSObject failed = new SFSObject();
            failed.PutBool("success", false);
            // The server's errorCode is expected to appear unchanged as DataControlCenter's
            // errorMessage.
            failed.PutUtfString("errorCode", "E17");
            StartOnServer(failed, s => status = s);
            // As in the successful start, a third frame processes the reply.
            Engine.RunFrame();
            MelvaLio.Scripts.Init.GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = null;

            Assert.Equal(MelvaLio.Scripts.Init.GetPlayerDataManager.GetPlayerDataStatusEnum.GetPlayerDataError, status);
            Assert.Equal("E17", MelvaLio.Bll.DataControlCenter.Instance.errorMessage);
            Assert.False(MelvaLio.Bll.DataControlCenter.Instance.PlayerDataIsReady);
        }

        // A local web server answering the given paths with the given texts (and 404 otherwise).
        static System.Net.HttpListener Serve(System.Collections.Generic.Dictionary<string, string> files)
        {
            var web = new System.Net.HttpListener();
            // The port depends on the process id so that test processes running side by side are
            // less likely to collide. For example, process 1234 gives 1234 % 500 = 234 and port
            // 19734.
            web.Prefixes.Add("http://127.0.0.1:" + (19500 + System.Environment.ProcessId % 500) + "/");
            web.Start();
            new System.Threading.Thread(() =>
            {
                while (web.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    // When the listener stops, GetContext throws, and returning ends the thread.
                    try { context = web.GetContext(); } catch (System.Exception) { return; }
                    string text;
                    // A path missing from the dictionary leaves text null, which gives a 404 with
                    // an empty body.
                    context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out text) ? 200 : 404;
                    if (text != null)
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    // Closing the response sends it and frees the connection for the next request.
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return web;
        }
    }
}
