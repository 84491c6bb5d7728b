using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Entities.Data;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test and calls Dispose after it, so the static
    /// listener and the loading manager's status listener are cleared between tests.
    /// </summary>
    public class StartTests : IDisposable
    {
        // The random names' table: the create-role page joins a first name and a last name of its rows.
        internal static void Rows()
        {
            // Inserts two rows, giving two first names and two last names. These can be joined
            // four ways, which are the four names the random-name test accepts.
            MelvaLio.Dal.GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into playernicknamelib(id,firstName,lastName) values (1,'林','飞羽'),(2,'赵','云');");
        }

        // The start leaves the loading manager's status listener set (the lobby never clears it); later tests start without it.
        public void Dispose()
        {
            MelvaLio.Scripts.Init.GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = null;
            // The static listener exists only after a test has called LaunchInitGame. The resource
            // test uses its own local listener and stops it in its own finally block.
            if (web != null)
            {
                // Stopping the listener makes its blocked GetContext call throw, which ends its
                // serving thread (see Serve). Clearing the field makes the next LaunchInitGame
                // start a fresh listener on the same port.
                web.Stop();
                web = null;
                // Points the host variable back at TestData.NoServer so no later test keeps the
                // address of the stopped listener.
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", TestData.NoServer);
            }
        }

        [Fact]
        public void LaunchChecksTheVersionWithTheServerListFromTheLocalAddressAndOpensTheLoginPage()
        {
            // On return the choose-network page is current; nothing has been sent to the server
            // yet.
            LaunchInitGame();
            Assert.True(Control<TestChooseNetworkPageControl>("TestChooseNetwork").PageObj.activeSelf);

            ToLoginPage();

            // The two names come from the two RECORD entries in ServerListXml, which
            // LaunchInitGame serves from the local listener.
            Assert.Equal(new[] { "Local 1", "Local 2" }, MelvaLio.Commom.MonoSingleton<MelvaLio.Bll.DataControlCenter>.Instance.ServerList.ServerList.ConvertAll(server => server.ServerName));
            ISFSObject check = LastRequest("checkVersion");
            // CurrentVersion is read as "major.minor". The checkVersion request must carry the
            // first part as mainVersion and the second as childVersion. For example, "1.3" would
            // be sent as 1 and 3.
            string[] version = MelvaLio.Commom.MonoSingleton<MelvaLio.Bll.DataControlCenter>.Instance.CurrentVersion.Split('.');
            Assert.Equal(int.Parse(version[0]), check.GetInt("mainVersion"));
            Assert.Equal(int.Parse(version[1]), check.GetInt("childVersion"));
            Assert.True(Control<LoginInPageControl>("LoginIn").PageObj.activeSelf);
            Assert.False(Control<DownloadPageControl>("Download").PageObj.activeSelf);
            Assert.True(Control<LoginInWithQuicklyControl>("LoginInWithQuickly").PageObj.activeSelf);   // first login: the quick page
            // The download page has reached full progress even though it is no longer shown; the
            // login page replaced it.
            Assert.Equal("100%", Control<DownloadPageControl>("Download").textDownloadProgress.text);
        }

        [Fact]
        public void AClientOlderThanTheServersVersionIsToldToDownloadTheGameAgain()
        {
            // The checkVersion reply now carries needUpgrade true with sameSDK false, the case
            // that must stop the start with an error notice.
            LaunchInitGame(needUpgrade: true);
            Control<TestChooseNetworkPageControl>("TestChooseNetwork").Onclick_NetworkModeconfirm();
            RunUntil(() => ErrorNoticeControl.Instance.PageObj.activeSelf);

            Assert.Equal("游戏版本过低，需要从应用商店重新下载", ErrorNoticeControl.Instance.UIErrorDescription.text);
            // The login page must not open after the error.
            Assert.NotEqual("LoginIn_Page", Current);
        }

        [Fact]
        public void AnUpdateForTheSameSdkOpensTheNewVersionsDownloadAddressInsteadOfTheLogin()
        {
            // With needUpgrade and sameSDK both true, the client follows the downloadUrl entry
            // from the checkVersion reply instead of stopping.
            LaunchInitGame(needUpgrade: true, sameSDK: true);
            // The opened URL is only visible in console output, so stdout is redirected to a
            // StringWriter for the press and restored in finally, even if RunUntil's assertion
            // fails.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Control<TestChooseNetworkPageControl>("TestChooseNetwork").Onclick_NetworkModeconfirm();
                // UpdateResource is the status reached once the update path has been taken.
                // Waiting for it ensures the OpenURL line has been written before stdout is
                // restored.
                RunUntil(() => MelvaLio.Scripts.Init.CheckClientVersionManager.currentStatus == MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.UpdateResource);
            }
            finally
            {
                Console.SetOut(console);
            }

            // The URL is the one LaunchInitGame puts in the checkVersion reply's downloadUrl
            // array, for version 9.
            Assert.Contains("OpenURL http://127.0.0.1/game-9.0.apk", log.ToString());
            Assert.Equal("Download_Page", Current);
        }

        [Fact]
        public void AFailedConnectionShowsTheErrorNotice()
        {
            LaunchInitGame();
            // Set after LaunchInitGame, because LaunchInitGame calls StandInServer.Reset. It takes
            // effect at the network-confirm press that opens the connection.
            StandInServer.ConnectionFails = true;
            Control<TestChooseNetworkPageControl>("TestChooseNetwork").Onclick_NetworkModeconfirm();
            RunUntil(() => ErrorNoticeControl.Instance.PageObj.activeSelf);

            Assert.Equal("网络连接失败,请关闭游戏进程，重新进入！！", ErrorNoticeControl.Instance.UIErrorDescription.text);
            // The version manager records ConnectFault as its status. No checkVersion request is
            // sent, because that request needs a connection.
            Assert.Equal(MelvaLio.Scripts.Init.CheckClientVersionManager.InitStatusEnum.ConnectFault, MelvaLio.Scripts.Init.CheckClientVersionManager.currentStatus);
            Assert.DoesNotContain(StandInServer.Received, call => call.Command == "checkVersion");
        }

        [Fact]
        public void QuickLoginSendsAGuestLoginAndAReturningGuestGetsTheVisitorPage()
        {
            LaunchInitGame();
            ToLoginPage();
            // Quick login sends a guest playerLogin. The default reply carries playerUniqueId
            // 1001, which the client then passes to getServerList.
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_QuicklyLoginIn();
            RunUntil(() => Current == "Init_Page");
            Assert.Equal((int)MelvaLio.Model.LoginType.LOGIN_TYPE_GUEST, LastRequest("playerLogin").GetInt("loginType"));
            Assert.Equal(1001, LastRequest("getServerList").GetInt("playerUniqueId"));

            // next launch: logged in before, no saved account -> the visitor page, whose button logs in as guest again
            LoginInPageControl login = Control<LoginInPageControl>("LoginIn");
            // Reopening the login page stands for the next launch. LoginSuccess has been stored
            // but no account has been saved, so the page picks visitor mode.
            AllPageManager.Instance.ChangePageWithButtonClick("LoginIn_Page", false);
            Assert.Equal(LoginInPageControl.LoginInMainMode.Vistor, login.loginInMainMode);
            Assert.True(login.SmallPage_LoginInWithVisitor.PageObj.activeSelf);
            Assert.False(login.SmallPage_LoginInWithQuickly.PageObj.activeSelf);
            // Clearing the recorded requests makes the playerLogin found below the visitor
            // button's own request, not the quick login's earlier one.
            StandInServer.Received.Clear();
            Control<LoginInWithVisitorControl>("LoginInWithVisitor").Onclick_VistorLoginIn();
            // One frame is enough for the visitor login request to reach StandInServer.
            Engine.RunFrame();
            Assert.Equal((int)MelvaLio.Model.LoginType.LOGIN_TYPE_GUEST, LastRequest("playerLogin").GetInt("loginType"));
        }

        [Fact]
        public void UserNameLoginRefusesAnEmptyNameOrPasswordAndSavesTheAccountAfterLoggingIn()
        {
            LaunchInitGame();
            ToLoginPage();
            LoginInUserNameControl page = Control<LoginInUserNameControl>("LoginInUserName");
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_UserNameLoginIn();
            Assert.True(page.PageObj.activeSelf);

            // With both fields empty, the empty-name error is shown first. The password is only
            // checked once a name is present.
            page.OnClick_LoginInWithUserName();
            Assert.Equal("账户名为空", ErrorNoticeControl.Instance.UIErrorDescription.text);
            page.InputUserName.text = "ann2024";
            // The value-changed handler is called by hand, as the prefab's event would be. The
            // page appears to read its copy from this handler rather than from the field when it
            // validates.
            page.OnValueChange_UserName();
            page.OnClick_LoginInWithUserName();
            Assert.Equal("密码为空", ErrorNoticeControl.Instance.UIErrorDescription.text);
            // The frame lets anything queued by the refused presses run, so the following
            // assertion also covers deferred sends.
            Engine.RunFrame();
            Assert.DoesNotContain(StandInServer.Received, call => call.Command == "playerLogin");

            page.InputPassward.text = "secret99";
            page.OnValueChange_Passward();
            page.OnClick_LoginInWithUserName();
            // The login reply's success moves the flow on to the Init page, the same as for quick
            // login.
            RunUntil(() => Current == "Init_Page");
            ISFSObject sent = LastRequest("playerLogin");
            Assert.Equal((int)MelvaLio.Model.LoginType.LOGIN_TYPE_ACCOUNT_NAME, sent.GetInt("loginType"));
            Assert.Equal("ann2024", sent.GetUtfString("loginName"));
            Assert.Equal("secret99", sent.GetUtfString("password"));

            // the account is kept: the login page now opens on it
            AllPageManager.Instance.ChangePageWithButtonClick("LoginIn_Page", false);
            Assert.Equal(LoginInPageControl.LoginInMainMode.UserName, Control<LoginInPageControl>("LoginIn").loginInMainMode);
            Assert.Equal("secret99", Control<LoginInPageControl>("LoginIn").UserDic["ann2024"]);
            Assert.Equal("ann2024", Control<LoginInWithUserNameControl>("LoginInWithUserName").TextCurrentUserName.text);
        }

        [Fact]
        public void RegisterChecksNameAndPasswordsBeforeSendingTheNewAccount()
        {
            LaunchInitGame();
            ToLoginPage();
            LoginInRegisterControl page = Control<LoginInRegisterControl>("LoginInRegister");
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_RegisterLoginIn();
            Assert.True(page.PageObj.activeSelf);

            // The checks run in a fixed order: empty name, name format, empty password, then
            // matching confirmation. Each case below is built to fail exactly one of them.
            page.OnClick_Register();
            Assert.Equal("账户名为空", ErrorNoticeControl.Instance.UIErrorDescription.text);
            // A three-letter name passes the empty check but fails the name-format rule.
            Type(page, "ann", "secret99", "secret99");
            page.OnClick_Register();
            Assert.Equal("用户名格式需为字母和数字，长度为6-16位", ErrorNoticeControl.Instance.UIErrorDescription.text);
            Type(page, "ann2024", string.Empty, string.Empty);
            page.OnClick_Register();
            Assert.Equal("密码为空", ErrorNoticeControl.Instance.UIErrorDescription.text);
            // The confirmation differs from the password by one character.
            Type(page, "ann2024", "secret99", "secret98");
            page.OnClick_Register();
            Assert.Equal("两次输入密码不相同", ErrorNoticeControl.Instance.UIErrorDescription.text);
            Engine.RunFrame();
            Assert.DoesNotContain(StandInServer.Received, call => call.Command == "playerLogin");

            Type(page, "ann2024", "secret99", "secret99");
            page.OnClick_Register();
            // Unlike the name login, registering is checked after a single frame. The request is
            // sent as playerLogin with the register login type.
            Engine.RunFrame();
            ISFSObject sent = LastRequest("playerLogin");
            Assert.Equal((int)MelvaLio.Model.LoginType.LOGIN_TYPE_ACCOUNT_REGISTER, sent.GetInt("loginType"));
            Assert.Equal("ann2024", sent.GetUtfString("loginName"));
        }

        [Fact]
        public void TheServerListShowsTheServersAndAChosenServerBecomesTheOneToEnter()
        {
            LaunchInitGame();
            ToLoginPage();
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_QuicklyLoginIn();
            RunUntil(() => Current == "Init_Page");

            InitPageControl init = Control<InitPageControl>("Init");
            ServerListPageControl list = Control<ServerListPageControl>("ServerList");
            // The first server in the list becomes the current one before the player chooses.
            Assert.Equal("Local 1", init.TextCurrentServerName.text);
            Assert.True(init.LoginInObj.activeSelf);
            Transform servers = list.CreateServerItem.Parent_List;
            Assert.Equal("Local 1", servers.GetChild(0).Find("Text_Server_Item_Name").GetComponent<Text>().text);
            Assert.Equal("Local 2", servers.GetChild(1).Find("Text_Server_Item_Name").GetComponent<Text>().text);
            // Server 2 has status 3 in ServerListXml. The status label shown for that status must
            // contain this text.
            Assert.Contains("火爆", servers.GetChild(1).Find("Text_Server_Item_Status").GetComponent<Text>().text);
            // The list's third child is expected to exist but stay hidden; only the two servers
            // are shown.
            Assert.False(servers.GetChild(2).gameObject.activeSelf);

            // Clicking the second row makes serverId 2 current, updates the Init page's name and
            // moves the highlight from row 0 to row 1.
            servers.GetChild(1).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(2, MelvaLio.Commom.MonoSingleton<MelvaLio.Bll.DataControlCenter>.Instance.ServerList.CurrentServer.ServerId);
            Assert.Equal("Local 2", init.TextCurrentServerName.text);
            Assert.True(servers.GetChild(1).Find("Image_Server_Item_HighLight").gameObject.activeSelf);
            Assert.False(servers.GetChild(0).Find("Image_Server_Item_HighLight").gameObject.activeSelf);
        }

        [Fact]
        public void MyServersListsTheServerWhereThePlayerHasARole()
        {
            LaunchInitGame();
            // Registered after LaunchInitGame's default getServerList reply, and this reply must
            // be the one that answers. playerAllInfo lists one entry, with serverId 2, where the
            // player already has a role.
            StandInServer.OnExtension("getServerList", call =>
            {
                ISFSObject reply = Ok();
                ISFSArray mine = new SFSArray();
                mine.AddSFSObject(new SFSObject());
                mine.GetSFSObject(0).PutInt("serverId", 2);
                reply.PutSFSArray("playerAllInfo", mine);
                reply.PutSFSArray("notices", new SFSArray());
                call.Reply("getServerList", reply);
            });
            ToLoginPage();
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_QuicklyLoginIn();
            RunUntil(() => Current == "Init_Page");

            Transform rows = Control<ServerListPageControl>("ServerList").CreateServerPlayer.Parent_List;
            // The My Servers list holds one row per playerAllInfo entry. The row takes its name
            // from the server list entry with the same id.
            Assert.Equal(1, rows.childCount);
            Assert.Equal("Local 2", rows.GetChild(0).Find("Text_Player_ServerName").GetComponent<Text>().text);
            rows.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(2, MelvaLio.Commom.MonoSingleton<MelvaLio.Bll.DataControlCenter>.Instance.ServerList.CurrentServer.ServerId);
        }

        [Fact]
        public void EnteringGetsThePlayersDataLoadsTheLobbyAndANewPlayerCreatesARole()
        {
            LaunchInitGame();
            ToLoginPage();
            Control<LoginInWithQuicklyControl>("LoginInWithQuickly").Onclick_QuicklyLoginIn();
            RunUntil(() => Current == "Init_Page");
            // Registered before entering, so the getPlayerData request sent by
            // OnClick_SelectServerOver gets this reply. Each list the client reads from the reply
            // is present but empty; the player info carries level 1 and no skinId.
            StandInServer.OnExtension("getPlayerData", call =>
            {
                ISFSObject reply = Ok();
                ISFSObject info = new SFSObject();
                info.PutInt("playerId", 77);
                info.PutUtfString("nickName", "Ann");
                info.PutInt("userLevel", 1);   // a new player: no skin chosen yet
                reply.PutSFSObject("PlayeInfo", info);
                foreach (string list in new[] { "resource", "weapon", "weaponComLevel", "employ", "defend", "weaponComponent", "weaponfragment", "defendComponent", "consume", "record", "preBatteryRe" })
                {
                    reply.PutSFSArray(list, new SFSArray());
                }
                call.Reply("getPlayerData", reply);
            });
            Control<InitPageControl>("Init").OnClick_SelectServerOver();
            // Entering ends with the MainGameUI scene loaded; the request, player info and
            // LoginSuccess flag are checked after the load.
            RunUntil(() => Application.loadedLevelName == "MainGameUI");

            // UUID is the playerUniqueId from the default playerLogin reply.
            Assert.Equal(1001, LastRequest("getPlayerData").GetInt("UUID"));
            Assert.Equal("Ann", MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName);
            Assert.Equal(1, PlayerPrefs.GetInt("LoginSuccess"));

            // in the lobby a new player's main page opens the create-role page first; creating sends the chosen name
            CreateRolePageControl createRole = LobbyWithCreateRolePage();
            // With no skin chosen, opening the main page is redirected to the create-role page,
            // which becomes the current page.
            AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
            Assert.True(createRole.PageObj.activeSelf);
            Assert.Equal("CreateRolePage", AllPageManager.Instance.currentPageName);
            // The page fills the name field with a generated name of 1 to 7 characters.
            Assert.InRange(createRole.InputName.text.Length, 1, 7);
            StandInServer.OnExtension("modifyNickname", call => call.Reply("modifyNickname", Ok()));
            StandInServer.OnExtension("mskin", call => call.Reply("mskin", Ok()));
            // Choosing the male figure is what makes the mskin request below carry sk 1.
            createRole.OnClick_Man();
            createRole.InputName.text = "Rex";
            createRole.OnClick_CreateNickName();
            // The nickname reply and the skin request and reply each need frames to pass through
            // StandInServer. Four frames cover the chain before the assertions.
            for (int i = 0; i < 4; i++)
            {
                Engine.RunFrame();
            }
            Assert.Equal("Rex", LastRequest("modifyNickname").GetUtfString("nickName"));
            Assert.Equal(1, LastRequest("modifyNickname").GetInt("type"));
            Assert.Equal(1, LastRequest("mskin").GetInt("sk"));
            Assert.Equal("Rex", MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName);
            // After the skin reply no initial skin is needed any more, and the network block used
            // during the requests has been released.
            Assert.False(MelvaLio.Bll.PlayerNickNameBll.Instance.CheckNeedInitSetSkin());
            Assert.False(MelvaLio.Scripts.NetScript.NetSupplement.Blocked);

            // with a role the main page opens itself, closing the create-role page
            AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
            Assert.False(createRole.PageObj.activeSelf);
            Assert.True(AllPageManager.Instance.GetPageControl<MainUIPageControl>("MainUI_Page").PageObj.activeSelf);
        }

        [Fact]
        public void TheCreateRolePagesRandomNameJoinsAFirstAndALastNameOfTheNameTable()
        {
            // No InitGame scene is built. The random name uses only the lobby objects and the name
            // table.
            EngineRun.NewScene();
            CreateRolePageControl createRole = LobbyWithCreateRolePage();

            createRole.OnClick_RandonName();
            Assert.Contains(createRole.InputName.text, new[] { "林飞羽", "林云", "赵飞羽", "赵云" });
        }

        [Fact]
        public void OpeningAMissingPageKeepsTheReturnListSoTheReturnGoesBackToTheMainPage()
        {
            EngineRun.NewScene();
            LobbyWithCreateRolePage();
            TeamPageControl team = Page<TeamPageControl>(GameObject.Find("Canvas"), "Team");
            ISFSObject info = new SFSObject();
            info.PutSFSObject("PlayeInfo", new SFSObject());
            // A PlayeInfo with skinId 1 stands for a player who already has a role, so opening
            // MainUI_Page is not redirected to the create-role page.
            info.GetSFSObject("PlayeInfo").PutInt("skinId", 1);   // a player with a role: the main page opens itself
            MelvaLio.Bll.PlayerGameDataInfoBll.SetPlayerGameDataInfo(info);
            AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
            AllPageManager.Instance.ChangePageWithButtonClick("Team_Page", false);

            // No page of that name exists. The current page stays Team_Page and the return list is
            // left as it was.
            AllPageManager.Instance.ChangePageWithButtonClick("Nowhere_Page", false);
            Assert.Equal("Team_Page", Current);
            // The return button pops back to the page that was open before Team_Page, and the team
            // page is hidden.
            AllPageManager.Instance.ChangePageWhitReturnButton();
            Assert.Equal("MainUI_Page", Current);
            Assert.False(team.PageObj.activeSelf);
        }

        // The lobby scene's part that a new player meets: the main page and the create-role page with their prefab fields.
        static CreateRolePageControl LobbyWithCreateRolePage()
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<AllPageManager>();
            canvas.AddComponent<GameAudioManager>();
            new GameObject("3DShow").AddComponent<ShowModelController>().Model_parent = new GameObject("Model").transform;
            new GameObject("SystemControl").AddComponent<SystemControl>();
            new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>().AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            MainUIPageControl main = Page<MainUIPageControl>(canvas, "MainUI");
            // The main page's buttons sit under its page object, while PlayerInfo is placed under
            // the control object, the main page's GameObject.
            main.Image_NewButton = Child(main.PageObj, "New").AddComponent<Image>();
            main.Image_FristButton = Child(main.PageObj, "First").AddComponent<Button>();
            Child(main.gameObject, "PlayerInfo").AddComponent<PlayerBasicInfoItem>().uiPlayerBasicInfoItem = new PlayerBasicInfoItem.UIPlayerBasicInfoItem();
            GameObject role = Child(canvas, "CreateRole_Control");
            CreateRolePageControl createRole = role.AddComponent<CreateRolePageControl>();
            createRole.PageObj = Child(role, "CreateRolePage");
            createRole.PageObj.SetActive(false);
            createRole.InputName = Child(createRole.PageObj, "InputName").AddComponent<InputField>();
            createRole.Text_Name = Child(createRole.PageObj, "NameLabel").AddComponent<Text>();
            createRole.Text_Name.text = "昵称";
            createRole.Man = Child(createRole.PageObj, "Man").AddComponent<Image>();
            createRole.ManName = Child(createRole.PageObj, "ManName").AddComponent<Image>();
            createRole.Women = Child(createRole.PageObj, "Women").AddComponent<Image>();
            createRole.WomenName = Child(createRole.PageObj, "WomenName").AddComponent<Image>();
            Engine.RunFrame();
            return createRole;
        }

        // What the player types, with the value-changed events the prefab wires to the page.
        static void Type(LoginInRegisterControl page, string name, string password, string confirm)
        {
            page.InputUserName.text = name;
            page.OnValueChange_UserName();
            page.InputPassward.text = password;
            page.OnValueChange_Passward();
            page.InputPasswardConfirm.text = confirm;
            page.OnValueChange_PasswardConfirm();
        }

        [Fact]
        public void AWrongPasswordReplyShowsTheLoginError()
        {
            LaunchInitGame();
            // Replaces the default playerLogin reply with a failure carrying the password error
            // code. The client must map that code to its error text.
            StandInServer.OnExtension("playerLogin", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", false);
                reply.PutInt("errCode", (int)MelvaLio.Model.LoginErrorTypeEnum.LoginPasswordError);
                call.Reply("playerLogin", reply);
            });
            ToLoginPage();
            Control<LoginInPageControl>("LoginIn").LoginInWithUserName("ann2024", "wrong99");
            RunUntil(() => ErrorNoticeControl.Instance.PageObj.activeSelf);

            Assert.Equal("登录密码不正确!!", ErrorNoticeControl.Instance.UIErrorDescription.text);
            Assert.Equal("LoginIn_Page", Current);
            // After a failed login the flow stays on the login page and never asks for the server
            // list.
            Assert.DoesNotContain(StandInServer.Received, call => call.Command == "getServerList");
        }
        [Fact]
        public void LoadingAnimationTurnsItsImagesEachFrameUntilStopped()
        {
            EngineRun.NewScene();
            var wheel = new GameObject("wheel");
            var page = new GameObject("LoadingPage");
            var control = page.AddComponent<LoadingAnimationControl>();
            control.Page = page;
            // One rotating image turning left at Speed 0.25. LoadingAnimationControl turns each
            // listed image every frame while its page is active.
            control.Anima = new List<LoadingAnimationControl.RotateAnimation>
            {
                new LoadingAnimationControl.RotateAnimation { tex = wheel, Speed = 0.25f, IsLeftRotate = true }
            };

            Engine.RunSeconds(0.5f);
            // After 0.5 seconds the wheel reads 315 degrees, which is a 45-degree turn as
            // localEulerAngles reports it within 0 to 360. The last argument compares to one
            // decimal place.
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);

            // StopPlay freezes the angle and hides the page, so a further 0.5 seconds leaves it at
            // 315.
            control.StopPlay();
            Engine.RunSeconds(0.5f);
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);
            Assert.False(page.activeSelf);
        }

        [Fact]
        public void DownloadPageShowsTheStartsProgressOnlyWhileOpen()
        {
            EngineRun.NewScene();
            GameObject control = new GameObject("Download_Control");
            DownloadPageControl download = control.AddComponent<DownloadPageControl>();
            download.sliderDownloadProgress = new GameObject("Slider").AddComponent<Slider>();
            download.textDownloadProgress = new GameObject("Text").AddComponent<Text>();
            // The page's first frame shows the starting progress, 0%.
            Engine.RunFrame();
            Assert.Equal("0%", download.textDownloadProgress.text);

            // SetProgress reaches every open download page directly. 0.75 becomes the text "75%"
            // and the slider value 0.75.
            MelvaLio.Scripts.Init.DownLoadManager.SetProgress(0.75f);
            Assert.Equal("75%", download.textDownloadProgress.text);
            Assert.Equal(0.75f, download.sliderDownloadProgress.value);

            // Once the page's control object is inactive, progress updates no longer reach it and
            // the text stays at 75%.
            control.SetActive(false);
            MelvaLio.Scripts.Init.DownLoadManager.SetProgress(1f);
            Assert.Equal("75%", download.textDownloadProgress.text);
        }

        [Fact]
        public void StartNoticesShowTheServersNoticesAndTheLobbyKeepsThemForLater()
        {
            EngineRun.NewScene();
            // Two notices. The page's title is the last notice's title, and its description joins
            // every Content in order: "New maps. " + "Double gold." gives the expected text.
            MelvaLio.Bll.DataControlCenter.Instance.ServerList.ServerNoticeList = new List<MelvaLio.Model.NoticeModel>
            {
                new MelvaLio.Model.NoticeModel { Title = "Update", Content = "New maps. " },
                new MelvaLio.Model.NoticeModel { Title = "Event", Content = "Double gold." }
            };
            // OnlyOne is a singleton flag shared by every notice page, so it is reset before the
            // test.
            NoticePage_OnlyOne.Instance().OnlyOne = false;
            NoticePageControl notice = NoticePage();

            notice.SetPageActive();
            Assert.True(notice.PageObj.activeSelf);
            Assert.Equal("Event", notice.TextTitle.text);
            Assert.Equal("New maps. Double gold.", notice.TextNoticeDescription.text);
            // The start scene's notice page shows the notices without setting OnlyOne.
            Assert.False(NoticePage_OnlyOne.Instance().OnlyOne);

            // the lobby's notice page (another scene) keeps the notices once it has shown them
            NoticePageControl lobby = NoticePage();
            // isInMainUI marks the lobby's notice page. Showing it sets OnlyOne and keeps both
            // notices in strNoticeList.
            lobby.isInMainUI = true;
            lobby.SetPageActive();
            Assert.True(lobby.PageObj.activeSelf);
            Assert.True(NoticePage_OnlyOne.Instance().OnlyOne);
            Assert.Equal(2, NoticePage_OnlyOne.Instance().strNoticeList.Count);
        }

        /// <summary>
        /// A notice page with its title and description texts, standing alone with no canvas or
        /// manager; the page starts hidden.
        /// </summary>
        static NoticePageControl NoticePage()
        {
            NoticePageControl notice = new GameObject("Notice_Control").AddComponent<NoticePageControl>();
            notice.PageObj = new GameObject("Notice_Page");
            notice.PageObj.SetActive(false);
            notice.TextTitle = new GameObject("Title").AddComponent<Text>();
            notice.TextNoticeDescription = new GameObject("Description").AddComponent<Text>();
            return notice;
        }

        [Fact]
        public void ResourcePageDownloadsALevelsBundlesFromTheDistributorAndCloses()
        {
            EngineRun.NewScene();
            // A unique temp directory stands in for the streaming assets. resources.txt lists one
            // bundle per line with its level number: common at 0, level3 at 3, level4 at 4.
            string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "streaming/AssetBundles"));
            File.WriteAllText(Path.Combine(dir, "streaming/AssetBundles/resources.txt"), "0 common\n3 level3\n4 level4\n");
            // Only common and level3 are served; level4 answers 404. Level 3's bundles can
            // complete while the full set cannot.
            HttpListener web = Serve(new Dictionary<string, string> { { "/AssetBundles/common", "c" }, { "/AssetBundles/level3", "l3" } });
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dir, "streaming"));
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", new List<string>(web.Prefixes)[0].Substring(7).TrimEnd('/'));
            try
            {
                new GameObject("Canvas");
                // The prefab holds the resource page with the slider, two texts and two buttons at
                // the paths the resource system looks up. It is registered under the path the
                // system loads it from.
                GameObject prefab = new GameObject("GameResourcesSystem");
                GameObject page = Child(prefab, "GameResources_Page");
                Child(prefab, "GameResources_Page/SmallPage_Download/Download_Page/Slider").AddComponent<Slider>();
                Text tips = Child(prefab, "GameResources_Page/SmallPage_Download/Text_Tips").AddComponent<Text>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Text_Warmmings").AddComponent<Text>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Option/Button_Cancle").AddComponent<Button>();
                Child(prefab, "GameResources_Page/SmallPage_Download/Option/Button_Download").AddComponent<Button>();
                Resources.Register("Prefabs/UI/GameResourcesSystem", prefab);

                // Asking for level 3 opens the resource page and waits for the player's choice;
                // nothing is ready before the download button is pressed.
                UIGameResourcesSystem.Instance.DownLoadResources(3);
                Transform ui = UIGameResourcesSystem.Instance.transform;
                Assert.True(ui.Find("GameResources_Page").gameObject.activeSelf);
                Assert.False(GameResourcesSystem.Instance.IsLevelResourcesReady(3));

                ui.Find("GameResources_Page/SmallPage_Download/Option/Button_Download").GetComponent<Button>().onClick.Invoke();
                // The download runs against the local listener on another thread. Frames are run
                // with short sleeps until it reports it has finished, for at most 200 frames.
                for (int i = 0; i < 200 && GameResourcesSystem.Instance.IsDownloading(); i++)
                {
                    Engine.RunFrame();
                    Thread.Sleep(5);
                }

                Assert.True(GameResourcesSystem.Instance.IsLevelResourcesReady(3));
                Assert.False(GameResourcesSystem.Instance.IsAllResourcesReady());
                // Downloaded bundles are written under persistentDataPath with the same relative
                // path as their URL. The level3 file must hold exactly the served body.
                Assert.Equal("l3", File.ReadAllText(Path.Combine(Application.persistentDataPath, "AssetBundles/level3")));
                // The page closes itself once the requested level is ready, even though level4 is
                // still missing.
                Assert.False(ui.Find("GameResources_Page").gameObject.activeSelf);
            }
            finally
            {
                // The environment variables are process-wide, so they are restored even if an
                // assertion fails.
                Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", TestData.NoServer);
                web.Stop();
            }
        }


        // ---- The InitGame flow: the scene the start example makes, the server's replies, and the player's presses ----

        const string ServerListXml = "<RECORDS><RECORD><serverId>1</serverId><serverName>Local 1</serverName><serverIP>127.0.0.1</serverIP>"
            + "<serverPort>9933</serverPort><gameZoneName>Zone</gameZoneName><status>1</status><tag>1</tag></RECORD>"
            + "<RECORD><serverId>2</serverId><serverName>Local 2</serverName><serverIP>127.0.0.2</serverIP>"
            + "<serverPort>9934</serverPort><gameZoneName>Zone</gameZoneName><status>3</status><tag>1</tag></RECORD></RECORDS>";

        /// <summary>
        /// Shared by every LaunchInitGame call in one test and stopped in Dispose. Each Serve call
        /// uses the same port, so only one listener can run at a time.
        /// </summary>
        static HttpListener web;

        // Builds the InitGame scene, serves the server list from this machine, registers the server's replies and opens the game.
        static void LaunchInitGame(bool needUpgrade = false, bool sameSDK = false)
        {
            // Every launch starts from an empty scene and a StandInServer with no handlers and no
            // recorded requests. Handlers registered by a test before this call would be lost.
            EngineRun.NewScene();
            StandInServer.Reset();
            if (web == null)
            {
                // Serves ServerListXml, two servers in one zone with statuses 1 and 3, at the path
                // the client asks the host variable's server for.
                web = Serve(new Dictionary<string, string> { { "/game/android/serverlisttest.xml", ServerListXml } });
            }
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", new List<string>(web.Prefixes)[0].Substring(7).TrimEnd('/'));
            // Runs the choose-network control's cancel-user-data handler on an instance outside
            // the scene, before any page exists. The first-login expectations in the tests start
            // from the state it leaves.
            new TestChooseNetworkPageControl().OnClick_TestCancleUserData();
            // The server list looks up a status icon by number. Icons 1 to 4 are registered so
            // both servers' statuses, 1 and 3, resolve.
            for (int status = 1; status <= 4; status++)
            {
                GameObject icon = new GameObject("Icon_ServerStatus" + status);
                icon.AddComponent<SpriteRenderer>();
                Resources.Register("Sprite/Icon_ServerStatus" + status, icon);
            }
            // The default replies: checkVersion returns version 9.0 with one download entry, and
            // needUpgrade and sameSDK come from the parameters. playerLogin returns playerUniqueId
            // 1001. getServerList has no player servers and no notices. A test replaces one by
            // registering it again after this call.
            StandInServer.OnExtension("checkVersion", call =>
            {
                ISFSObject reply = Ok();
                reply.PutBool("needUpgrade", needUpgrade);
                reply.PutInt("mainVersion", 9);
                reply.PutInt("childVersion", 0);
                reply.PutBool("sameSDK", sameSDK);
                ISFSArray downloads = new SFSArray();
                ISFSObject download = new SFSObject();
                download.PutInt("version", 9);
                download.PutUtfString("url", "http://127.0.0.1/game-9.0.apk");
                downloads.AddSFSObject(download);
                reply.PutSFSArray("downloadUrl", downloads);
                call.Reply("checkVersion", reply);
            });
            StandInServer.OnExtension("playerLogin", call =>
            {
                ISFSObject reply = Ok();
                reply.PutInt("playerUniqueId", 1001);
                call.Reply("playerLogin", reply);
            });
            StandInServer.OnExtension("getServerList", call =>
            {
                ISFSObject reply = Ok();
                reply.PutSFSArray("playerAllInfo", new SFSArray());
                reply.PutSFSArray("notices", new SFSArray());
                call.Reply("getServerList", reply);
            });

            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<AllPageManager>();
            canvas.AddComponent<GameAudioManager>();
            Page<TestChooseNetworkPageControl>(canvas, "TestChooseNetwork");
            DownloadPageControl download = Page<DownloadPageControl>(canvas, "Download");
            download.sliderDownloadProgress = Child(download.PageObj, "Slider").AddComponent<Slider>();
            download.textDownloadProgress = Child(download.PageObj, "Text").AddComponent<Text>();
            ErrorNoticeControl error = Page<ErrorNoticeControl>(canvas, "ErrorNotice");
            error.UIErrorDescription = Child(error.PageObj, "Text").AddComponent<Text>();
            error.FudongTipsPage = Child(error.gameObject, "FudongTips");
            error.FudongTipsText = Child(error.gameObject, "FudongTips/Text").AddComponent<Text>();

            // The login page holds five small pages. Quick, visitor, saved accounts, name login
            // and register are each a NAME_Control/NAME_Page pair under the login page object,
            // wired into the login control's fields.
            LoginInPageControl login = Page<LoginInPageControl>(canvas, "LoginIn");
            login.SmallPage_LoginInWithQuickly = Page<LoginInWithQuicklyControl>(login.PageObj, "LoginInWithQuickly");
            LoginInWithVisitorControl visitor = Page<LoginInWithVisitorControl>(login.PageObj, "LoginInWithVisitor");
            visitor.CommonAni = Child(visitor.PageObj, "List").AddComponent<UICommonAnimation>();
            visitor.EffectArrowButton = Child(visitor.PageObj, "Arrow").transform;
            login.SmallPage_LoginInWithVisitor = visitor;
            LoginInWithUserNameControl accounts = Page<LoginInWithUserNameControl>(login.PageObj, "LoginInWithUserName");
            accounts.SampleUserNameItem = Child(accounts.PageObj, "UserItem");
            accounts.SampleUserNameItem.AddComponent<LoginUserItem>().TextUserName = Child(accounts.SampleUserNameItem, "Name").AddComponent<Text>();
            accounts.UserListParentObj = Child(accounts.PageObj, "Users").transform;
            // Child returns the existing "Users" object, so the list parent, the group transform,
            // its UserNameGroup and the animation all share that one GameObject.
            accounts.LoginTransform = Child(accounts.PageObj, "Users").AddComponent<LoginUserNameGroupTransform>();
            accounts.LoginTransform.UserNameGroup = Child(accounts.PageObj, "Users");
            accounts.CommonAni = Child(accounts.PageObj, "Users").AddComponent<UICommonAnimation>();
            accounts.EffectArrowButton = Child(accounts.PageObj, "Arrow").transform;
            accounts.EffectMaskImage = Child(accounts.PageObj, "Mask").AddComponent<Image>();
            accounts.TextCurrentUserName = Child(accounts.PageObj, "CurrentUser").AddComponent<Text>();
            login.SmallPage_LoginInWithUserName = accounts;
            LoginInUserNameControl userName = Page<LoginInUserNameControl>(login.PageObj, "LoginInUserName");
            userName.InputUserName = Child(userName.PageObj, "Name").AddComponent<InputField>();
            userName.InputPassward = Child(userName.PageObj, "Password").AddComponent<InputField>();
            login.SmallPage_LoginInUserName = userName;
            LoginInRegisterControl register = Page<LoginInRegisterControl>(login.PageObj, "LoginInRegister");
            register.InputUserName = Child(register.PageObj, "Name").AddComponent<InputField>();
            register.InputPassward = Child(register.PageObj, "Password").AddComponent<InputField>();
            register.InputPasswardConfirm = Child(register.PageObj, "Confirm").AddComponent<InputField>();
            login.SmallPage_LoginInRegister = register;

            // The Init page is given the server list and notice pages as both control and page
            // object, plus its own server name text and login and loading-tips objects.
            InitPageControl init = Page<InitPageControl>(canvas, "Init");
            ServerListPageControl serverList = ServerListPage(canvas);
            NoticePageControl notice = Page<NoticePageControl>(canvas, "Notice");
            notice.TextTitle = Child(notice.PageObj, "Title").AddComponent<Text>();
            notice.TextNoticeDescription = Child(notice.PageObj, "Description").AddComponent<Text>();
            init.serverListControl = serverList;
            init.ServerListPage = serverList.PageObj;
            init.TextCurrentServerName = Child(init.PageObj, "ServerName").AddComponent<Text>();
            init.LoginInObj = Child(init.PageObj, "LoginIn");
            init.LoadingTipsObj = Child(init.PageObj, "LoadingTips");
            init.NoticePagObj = notice.PageObj;
            init.NoticePagCon = notice;

            // The loading manager is built last. The flow starts on a later frame once its
            // components, including the version manager on its NetworkManager child, are in place,
            // and LaunchInitGame returns only when the choose-network page is current.
            GameObject loading = new GameObject("LoadingManager(Clone)");
            loading.AddComponent<GameUpdateManager>();
            loading.AddComponent<LoadingGameManager>().UILoadingStatus = Child(canvas, "LoadingStatus").AddComponent<Text>();
            Child(loading, "NetworkManager/CheckClientVersionManager").AddComponent<MelvaLio.Scripts.Init.CheckClientVersionManager>();
            RunUntil(() => Current == "TestChooseNetwork_Page");
        }

        // The server list page with the lists its prefab holds: groups, servers (name, status, highlight) and the current server.
        static ServerListPageControl ServerListPage(GameObject canvas)
        {
            ServerListPageControl page = Page<ServerListPageControl>(canvas, "ServerList");
            page.CreateServerGroup = ListMaker(Child(page.PageObj, "Groups"));
            Child(page.PageObj, "Groups/List").AddComponent<GroupParent>();
            GroupChild group = page.CreateServerGroup.Item.AddComponent<GroupChild>();
            group.GraphicsList = new List<GameObject>();
            page.CreateServerGroup.Item.AddComponent<Button>();
            page.CreateServerItem = ListMaker(Child(page.PageObj, "Servers"));
            GameObject item = page.CreateServerItem.Item;
            item.AddComponent<Button>();
            Child(item, "Image_Server_Item_HighLight");
            Child(item, "Text_Server_Item_Name").AddComponent<Text>();
            Child(item, "Text_Server_Item_Status").AddComponent<Text>();
            Child(item, "Image_Server_Item_Status").AddComponent<Image>();
            page.CreateServerPlayer = ListMaker(Child(page.PageObj, "MyServers"));
            page.CreateServerPlayer.Item.AddComponent<Button>();
            Child(page.CreateServerPlayer.Item, "Text_Player_ServerName").AddComponent<Text>();
            Child(page.CreateServerPlayer.Item, "Image_Player_ServerStatus").AddComponent<Image>();
            page.SmallPage_ServerListObj = Child(page.PageObj, "Servers");
            page.uiServerListPageControl = new ServerListPageControl.UIServerListPageControl();
            Child(page.PageObj, "Current").AddComponent<Button>();
            page.uiServerListPageControl.Image_CurrentServerStatus = Child(page.PageObj, "Current/Status").AddComponent<Image>();
            page.uiServerListPageControl.Text_CurrentServerName = Child(page.PageObj, "Current/Name").AddComponent<Text>();
            return page;
        }

        /// <summary>
        /// Adds UICreateChildren to holder, with a List child as the rows' parent and a hidden Item
        /// child as the template for new rows.
        /// </summary>
        static UICreateChildren ListMaker(GameObject holder)
        {
            UICreateChildren maker = holder.AddComponent<UICreateChildren>();
            maker.Parent_List = Child(holder, "List").transform;
            maker.Item = Child(holder, "Item");
            maker.Item.SetActive(false);
            return maker;
        }

        // A page as the scene holds it: NAME_Control with its control component, and its page object NAME_Page.
        static T Page<T>(GameObject parent, string name) where T : BasicPageControl
        {
            GameObject control = Child(parent, name + "_Control");
            T page = control.AddComponent<T>();
            page.PageObj = Child(control, name + "_Page");
            page.PageObj.SetActive(false);
            return page;
        }

        /// <summary>
        /// Finds the control object by name across the scene. The name must be unique, because
        /// every page here follows the NAME_Control pattern.
        /// </summary>
        static T Control<T>(string name) where T : Component
        {
            return GameObject.Find(name + "_Control").GetComponent<T>();
        }

        /// <summary>
        /// The name of the page the page manager last opened, such as "LoginIn_Page".
        /// </summary>
        static string Current
        {
            get { return AllPageManager.Instance.currentPageName; }
        }

        static void RunUntil(Func<bool> done)
        {
            // Runs at most 400 frames, stopping as soon as the condition holds. The 2 ms sleep
            // gives the listener and server threads time to answer between frames.
            for (int i = 0; i < 400 && !done(); i++)
            {
                Engine.RunFrame();
                Thread.Sleep(2);
            }
            // Checks the condition again, so a timeout fails the test here instead of in a later
            // assertion.
            Assert.True(done());
        }

        /// <summary>
        /// The base of every successful reply, the success flag set to true; callers add the
        /// command's own fields.
        /// </summary>
        static ISFSObject Ok()
        {
            ISFSObject reply = new SFSObject();
            reply.PutBool("success", true);
            return reply;
        }

        static void ToLoginPage()
        {
            // Confirming the network choice runs connection, version check and download until the
            // flow opens the login page.
            Control<TestChooseNetworkPageControl>("TestChooseNetwork").Onclick_NetworkModeconfirm();
            RunUntil(() => Current == "LoginIn_Page");
            Engine.RunFrame();   // the login page's small pages start once it is shown
        }

        /// <summary>
        /// Returns the most recent request for the command, so repeated requests are checked by
        /// their last send.
        /// </summary>
        static ISFSObject LastRequest(string command)
        {
            return StandInServer.Received.FindLast(call => call.Command == command).Params;
        }

        /// <summary>
        /// Walks a slash-separated path from parent. Existing children are reused and missing ones
        /// are created, so the same path returns the same object. For example, "FudongTips/Text"
        /// creates FudongTips once and then Text under it.
        /// </summary>
        static GameObject Child(GameObject parent, string path)
        {
            GameObject obj = parent;
            foreach (string name in path.Split('/'))
            {
                Transform found = obj.transform.Find(name);
                if (found == null)
                {
                    found = new GameObject(name).transform;
                    found.SetParent(obj.transform);
                }
                obj = found.gameObject;
            }
            return obj;
        }

        // A local web server answering the given paths with the given texts (and 404 otherwise).
        static HttpListener Serve(Dictionary<string, string> files)
        {
            HttpListener web = new HttpListener();
            // The port is 19000 plus the process id modulo 1000, keeping it within 19000 to 19999.
            // For example, process 4321 listens on 19321.
            web.Prefixes.Add("http://127.0.0.1:" + (19000 + Environment.ProcessId % 1000) + "/");
            web.Start();
            new Thread(() =>
            {
                while (web.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is stopped, and that exception ends the
                    // thread.
                    try { context = web.GetContext(); } catch (Exception) { return; }
                    string text;
                    // Matching is on the request's path only. A known path answers 200 with its
                    // text; any other path answers 404 with an empty body, because text stays
                    // null.
                    context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out text) ? 200 : 404;
                    if (text != null)
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return web;
        }
    }
}
