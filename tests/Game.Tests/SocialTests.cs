/*
 * Exercises the game's social features through their page controls: chat, the marquee, legion
 * creation, sign-in, search, ranks and management, friends, the blacklist, renaming, prostration
 * and team invites. Each test starts with EngineRun.NewScene. It builds the GameObjects that a
 * page's serialized fields would point to and seeds player data through static helpers. It
 * registers StandInServer extension handlers that return canned replies, then triggers a click or
 * a message handler. Before asserting on texts, tips, recorded requests or recorded YunVa calls,
 * it pumps conn.ProcessEvents or Engine frames so that replies reach the pages. Some tests end by
 * clearing singleton data such as friends, chat selection, room and weapons.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using YunvaIM;

namespace Game.Tests
{
    /// <summary>
    /// Several helpers return objects whose fields are filled in by the tests. A helper sets only
    /// the fields its tests touch, and each test fills in any extra field its own page reads.
    /// </summary>
    public class SocialTests
    {
        // The player's data as the getPlayerData reply fills it in.
        static void Player(string nickName, int legionId)
        {
            // Builds the reply shape the game reads: a nested object under the key "PlayeInfo",
            // spelled as the game expects it. Every test player has id 1001 and level 5, so these
            // values reappear in expected texts such as the sender info "1001;0;5" in the chat
            // test.
            ISFSObject info = new SFSObject();
            ISFSObject player = new SFSObject();
            player.PutInt("playerId", 1001);
            player.PutUtfString("nickName", nickName);
            player.PutInt("userLevel", 5);
            info.PutSFSObject("PlayeInfo", player);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(info);
            // The legion id is written afterwards, directly on the object GetPlayerInfo returns,
            // because the reply built above carries no legion field. A value of 0 is what the
            // tests use for a player without a legion.
            PlayerGameDataInfoBll.GetPlayerInfo().LegionID = legionId;
        }

        /// <summary>
        /// Creates the page manager that pages report tips through. Tests read Current_Tips to see
        /// which tip a page showed last. It starts empty, so a test can tell whether any tip was
        /// shown at all.
        /// </summary>
        static CommonToolPageManager Tools()
        {
            // A GameAudioManager is created first, next to the page manager. The one test that
            // builds its own page manager skips it.
            new GameObject("GameAudioManager").AddComponent<GameAudioManager>();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            // An empty page list means the manager knows no pages. Tests that need a page to be
            // openable by name add a CommonPageItem to this list themselves.
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            tools.Current_Tips = string.Empty;
            return tools;
        }

        /// <summary>
        /// Writes the same code under both "errorCode" and "errCode". A handler then sees the code
        /// whichever of the two keys it reads. For example, Reply(false, 4101) gives success false
        /// with 4101 under both keys.
        /// </summary>
        static ISFSObject Reply(bool success, int errorCode)
        {
            ISFSObject reply = new SFSObject();
            reply.PutBool("success", success);
            reply.PutInt("errorCode", errorCode);
            reply.PutInt("errCode", errorCode);
            return reply;
        }

        /// <summary>
        /// Builds a chat control that has only the world and legion input fields. This is enough
        /// for sending. Tests that display messages or open sub-pages add further fields, as
        /// NewChatPage does.
        /// </summary>
        static ChatControl NewChat()
        {
            var chat = new GameObject("ChatControl").AddComponent<ChatControl>();
            chat.WorldInput = new GameObject("WorldInput").AddComponent<InputField>();
            chat.LegionInput = new GameObject("LegionInput").AddComponent<InputField>();
            return chat;
        }

        /// <summary>
        /// Sending goes through the YunVa SDK, whose recorded Calls list holds one string per call.
        /// The expected string has the form "SendChannelTextMessage &lt;channel&gt; &lt;text&gt;
        /// &lt;sender info&gt;". The sender info starts with the player id 1001 and ends with the
        /// level 5 set by Player.
        /// </summary>
        [Fact]
        public void WorldAndLegionMessagesGoToTheirYunvaChannelsWithTheSendersInfo()
        {
            EngineRun.NewScene();
            Tools();
            Player("老王", 7);
            var chat = NewChat();
            // Calls may already hold entries from earlier work, so each check reads the last entry
            // instead of index 0.
            List<string> calls = YunVaImSDK.instance.Calls;

            chat.WorldInput.text = "集合打GVE";
            chat.OnClick_SendWorld_Button();
            Assert.Equal("SendChannelTextMessage 0x001 集合打GVE 1001;0;5", calls[calls.Count - 1]);
            // After a successful world send the input field is cleared.
            Assert.Equal(string.Empty, chat.WorldInput.text);

            chat.LegionInput.text = "晚上见";
            chat.OnClick_SendLegion_Button();
            // The legion message uses the same sender info but a different channel string. It is
            // sent because the player's legion id is 7 here.
            Assert.Equal("SendChannelTextMessage 0x0037 晚上见 1001;0;5", calls[calls.Count - 1]);
        }

        /// <summary>
        /// A world message with empty text records no SDK call. A legion message from a player
        /// whose legion id is 0 records no call either and shows a tip instead.
        /// </summary>
        [Fact]
        public void AnEmptyMessageOrALegionMessageWithoutALegionIsNotSent()
        {
            EngineRun.NewScene();
            var tools = Tools();
            Player("老王", 0);
            var chat = NewChat();
            List<string> calls = YunVaImSDK.instance.Calls;
            // The count taken before both clicks must be unchanged afterwards, which proves that
            // neither click reached the SDK.
            int before = calls.Count;

            chat.WorldInput.text = string.Empty;
            chat.OnClick_SendWorld_Button();
            chat.LegionInput.text = "晚上见";
            chat.OnClick_SendLegion_Button();

            Assert.Equal(before, calls.Count);
            // Only the legion tip can be checked, because it comes from the last click and would
            // overwrite any earlier tip.
            Assert.Equal("需加入战队才可发送战队聊天", tools.Current_Tips);
        }

        /// <summary>
        /// A server notice of a grade reached must show the marquee with the player's name in
        /// colour and the grade's name. The name is looked up from the pvpgrade table by the "gl"
        /// value.
        /// </summary>
        [Fact]
        public void TheMarqueeShowsAServerNoticeOfAGradeReached()
        {
            EngineRun.NewScene();
            EngineRun.ConnectToServer();
            // Adds grade 3 to the local SQLite pvpgrade table, so that the notice's "gl" of 3
            // resolves to the name expected in the final text.
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into pvpgrade(grade,name,minScore,maxScore,baseValue) values (3,'黄金',300,399,0);");
            var page = new GameObject("paomadeng").AddComponent<paomadengControl>();
            page.PageObj = new GameObject("Panel");
            page.PageObj.transform.SetParent(page.transform);
            // The panel starts hidden. Seeing it active afterwards therefore shows that the notice
            // opened it.
            page.PageObj.SetActive(false);
            page.showText = new GameObject("Text").AddComponent<Text>();
            page.showText.transform.SetParent(page.PageObj.transform);
            // The text scrolls by a position tween on its own GameObject. The test checks only the
            // final text, not the tween's movement.
            page.showObj = new TweenAnimation { tweenType = TweenAnimation.TweenType.PositionTween, TweenObject = page.showText.gameObject };
            // One frame runs after the page is built and before the notice is handled.
            Engine.RunFrame();
            ISFSObject notice = new SFSObject();
            notice.PutUtfString("nn", "老王");
            notice.PutInt("way", 7);
            notice.PutInt("gl", 3);

            // The notice is handled directly by NetMessageHandle rather than through the server
            // connection.
            NetMessageHandle.Instance.HandleRequestsendallnotice(notice);
            // Eleven seconds of engine time pass before the checks. The page is still expected to
            // be active and showing this notice after that time.
            Engine.RunSeconds(11f);

            Assert.True(page.PageObj.activeSelf);
            Assert.Equal("<color=#87d3f8>老王</color>历经千辛万苦，段位成功进阶至黄金", page.showText.text);
        }

        // A sprite prefab as the game keeps its icons under Resources/Sprite.
        static void Icon(string name)
        {
            // Registers an icon GameObject under "Sprite/" plus its name. The sprite on its
            // SpriteRenderer carries the same name, so a test can tell which icon a page loaded by
            // checking sprite.name.
            var icon = new GameObject(name);
            // A null texture is enough here, because only the sprite's name is ever checked.
            Sprite sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            sprite.name = name;
            icon.AddComponent<SpriteRenderer>().sprite = sprite;
            Resources.Register("Sprite/" + name, icon);
        }

        /// <summary>
        /// Builds the create page with its name text, icon image and cost text, then activates it.
        /// The icon CorpsHz_1 is registered before SetPageActive. The creation test expects
        /// CorpsHz_1 as the groupIcon sent when no other icon is chosen.
        /// </summary>
        static LegionCreatePage NewLegionCreatePage()
        {
            var page = new GameObject("LegionCreatePage").AddComponent<LegionCreatePage>();
            // PageObj is the page's own GameObject, so showing or hiding the page toggles this
            // object.
            page.PageObj = page.gameObject;
            page.legionName = new GameObject("legionName").AddComponent<Text>();
            page.legionIcon = new GameObject("legionIcon").AddComponent<Image>();
            page.Text_createLegionCostDiamond = new GameObject("Cost").AddComponent<Text>();
            Icon("CorpsHz_1");
            page.SetPageActive();
            return page;
        }

        /// <summary>
        /// The checks run in order, and the test expects each of three names to stop the request
        /// with its own tip. A name with a symbol is refused for illegal characters. An
        /// eight-character name is refused for being over seven characters. A valid name from a
        /// player with no diamonds is refused for lack of diamonds.
        /// </summary>
        [Fact]
        public void ALegionNameWithSymbolsOrTooLongOrWithoutDiamondsIsRefused()
        {
            EngineRun.NewScene();
            var tools = Tools();
            EngineRun.ConnectToServer();
            Player("老王", 0);
            // Initialising resources from an empty array leaves the player with no diamonds, which
            // is what the third check relies on.
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            var page = NewLegionCreatePage();

            page.legionName.text = "狼群!";
            page.OnClick_CreateLegionButton();
            Assert.Equal("战队名称有非法字符", tools.Current_Tips);
            page.legionName.text = "一二三四五六七八";
            page.OnClick_CreateLegionButton();
            Assert.Equal("战队名称不得超过7个字符", tools.Current_Tips);
            page.legionName.text = "狼群";
            page.OnClick_CreateLegionButton();
            Assert.Equal("钻石不足，创建失败", tools.Current_Tips);
            // No refused attempt sent anything, even though the connection is up.
            Assert.Empty(StandInServer.Received);
        }

        /// <summary>
        /// The request must carry the name and the default icon. A server refusal must show the
        /// localised text for the returned code and must leave the diamonds untouched.
        /// </summary>
        [Fact]
        public void CreatingALegionSendsItsNameAndIconAndShowsTheServersRefusal()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            // 300 diamonds get past the local diamond check, so the request actually reaches the
            // server.
            PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.HardMoney, 300);
            // The lclr handler answers every creation with failure code 4101.
            StandInServer.OnExtension("lclr", call => call.Reply("lclr", Reply(false, 4101)));
            var page = NewLegionCreatePage();

            page.legionName.text = "狼群";
            page.OnClick_CreateLegionButton();
            // The reply is delivered only when the connection processes its events. Before that
            // the page has sent the request but seen no answer.
            conn.ProcessEvents();

            ISFSObject sent = StandInServer.Received[0].Params;
            Assert.Equal("狼群", sent.GetUtfString("groupName"));
            Assert.Equal("CorpsHz_1", sent.GetUtfString("groupIcon"));
            // The tip is the localised text looked up by the code from the reply, here 4101.
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(4101), tools.Current_Tips);
            // The diamond count stays at 300, so nothing is charged when the server refuses.
            Assert.Equal(300, PlayerData.Instance.HardMoney);
        }

        /// <summary>
        /// The legion base info must be loaded first. A successful sign-in then swaps the sign
        /// button for the signed image and reloads the legion info. A second sign-in on the same
        /// day shows a fixed tip.
        /// </summary>
        [Fact]
        public void SigningInToTheLegionHidesTheSignButtonOrSaysItWasDoneToday()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 7);
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            var page = new GameObject("HasLegionPage").AddComponent<HasLegionPage>();
            // Only the two sign objects are given to UIInfo. The button starts active by default
            // and the image starts inactive.
            page.uiInfo = new HasLegionPage.UIInfo { SignButton = new GameObject("SignButton"), SignImage = new GameObject("SignImage") };
            page.uiInfo.SignImage.SetActive(false);
            ISFSObject group = new SFSObject();
            group.PutInt("groupId", 7);
            group.PutUtfString("groupName", "狼群");
            group.PutUtfString("groupIcon", "CorpsHz_1");
            group.PutInt("groupGrade", 2);
            group.PutUtfString("notice", "九点训练");
            group.PutInt("createPlayerId", 1001);
            group.PutInt("memberNum", 12);
            group.PutInt("joinCheckMode", 1);
            group.PutInt("joinUserLevel", 20);
            // The group reply carries the fields the page reads for its legion, including group id
            // 7, which matches the player's LegionID.
            group.PutInt("groupActivePoint", 350);
            ISFSObject info = Reply(true, 0);
            info.PutSFSObject("group", group);
            // lgpll answers each request with the same group, so every reload of the info gets the
            // same data.
            StandInServer.OnExtension("lgpll", call => call.Reply("lgpll", info));
            bool signed = false;
            // The lsi handler succeeds the first time. Every later call returns failure code 4201,
            // because the signed flag is set after the first reply.
            StandInServer.OnExtension("lsi", call => { call.Reply("lsi", Reply(!signed, signed ? 4201 : 0)); signed = true; });
            // Base info is requested and answered before the first click, so the page knows its
            // legion when sign-in is pressed.
            page.SendRequestGetLegionBaseInfo();
            conn.ProcessEvents();

            page.OnClick_LegionSign_Button();
            conn.ProcessEvents();
            Assert.True(page.uiInfo.SignImage.activeSelf);
            Assert.False(page.uiInfo.SignButton.activeSelf);
            // The sign-in request carries armyId 7, the player's LegionID.
            Assert.Equal(7, StandInServer.Received.Find(c => c.Command == "lsi").Params.GetInt("armyId"));
            // Exactly two lgpll requests were sent: the explicit one above and one more after the
            // successful sign-in.
            Assert.Equal(2, StandInServer.Received.FindAll(c => c.Command == "lgpll").Count);

            page.OnClick_LegionSign_Button();
            conn.ProcessEvents();
            // The second attempt fails with code 4201. The tip shown is this fixed text rather
            // than a localised lookup of the code.
            Assert.Equal("今天已经签到过了", tools.Current_Tips);
        }

        /// <summary>
        /// A name with a symbol, or a rename without a rename medal, must be refused locally. A
        /// good name must be sent with type 2. A server refusal must leave the stored nickname as
        /// it was.
        /// </summary>
        [Fact]
        public void ANameWithSymbolsOrWithoutARenameMedalIsRefusedAndAGoodOneIsSent()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            var page = new GameObject("ChangePlayerNamePage").AddComponent<ChangePlayerNameControl>();
            page.PageObj = page.gameObject;
            page.InputName = new GameObject("InputName").AddComponent<InputField>();
            // modifyNameCount is the number of renames available. At 0 the second check must fail
            // for lack of a medal.
            Singleton<PlayerNickNameBll>.Instance.modifyNameCount = 0;

            page.InputName.text = "王!";
            page.Onclick_Sure();
            Assert.Equal("名字有非法字符", tools.Current_Tips);
            page.InputName.text = "小王";
            page.Onclick_Sure();
            Assert.Equal("改名勋章不足", tools.Current_Tips);
            // Neither refused attempt sent anything.
            Assert.Empty(StandInServer.Received);

            // One rename is now available and the input still holds the valid name "小王", so
            // pressing Sure sends it.
            Singleton<PlayerNickNameBll>.Instance.modifyNameCount = 1;
            StandInServer.OnExtension("modifyNickname", call => call.Reply("modifyNickname", Reply(false, 4301)));
            page.Onclick_Sure();
            conn.ProcessEvents();
            Assert.Equal("小王", StandInServer.Received[0].Params.GetUtfString("nickName"));
            Assert.Equal(2, StandInServer.Received[0].Params.GetInt("type"));
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(4301), tools.Current_Tips);
            // Although "小王" was sent, the server refused, so PlayerData keeps the nickname set up
            // by Player.
            Assert.Equal("老王", PlayerData.Instance.BaseData.NickName);
        }
        static Text NewText(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

        /// <summary>
        /// Builds the friend page with the fields the friend tests share: the search text, the
        /// friend count text, the delete confirmation object and the application red point.
        /// </summary>
        static FriendControl NewFriendPage()
        {
            var page = new GameObject("FriendControl").AddComponent<FriendControl>();
            page.PageObj = page.gameObject;
            page.SearchFriendIdText = new GameObject("SearchFriendId").AddComponent<Text>();
            page.ShowFriendNum = new GameObject("ShowFriendNum").AddComponent<Text>();
            page.DeteleFriendObj = new GameObject("DeteleFriend");
            page.ApplyFriend_RedPoint = new GameObject("RedPoint");
            return page;
        }

        /// <summary>
        /// An id that cannot be a player id is refused locally with the "friend does not exist"
        /// tip. Both "0" and a string containing a letter are refused this way. A numeric id goes
        /// to the server as rId.
        /// </summary>
        [Fact]
        public void AFriendApplicationGoesToTheServerUnlessTheIdCannotExist()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            var page = NewFriendPage();
            StandInServer.OnExtension("mfa", call => call.Reply("mfa", Reply(true, 0)));

            page.SearchFriendIdText.text = "0";
            page.OnClick_ApplyToFriend();
            Assert.Equal("添加的好友不存在", tools.Current_Tips);
            Assert.Empty(StandInServer.Received);
            // The tip is cleared, so the next assertion proves that the second refusal set the tip
            // again rather than leaving the old one.
            tools.Current_Tips = string.Empty;
            // The letter 'o' in place of a zero makes the text non-numeric.
            page.SearchFriendIdText.text = "10o2";
            page.OnClick_ApplyToFriend();
            Assert.Equal("添加的好友不存在", tools.Current_Tips);
            Assert.Empty(StandInServer.Received);

            page.SearchFriendIdText.text = "1002";
            page.OnClick_ApplyToFriend();
            conn.ProcessEvents();
            // The id from the text is sent as the integer 1002.
            Assert.Equal(1002, StandInServer.Received[0].Params.GetInt("rId"));
            Assert.Equal("申请成功", tools.Current_Tips);
        }

        /// <summary>
        /// A successful present must show the success tip and store the friend's next allowed
        /// present time from the reply.
        /// </summary>
        [Fact]
        public void PresentingBatteryToAFriendKeepsWhenTheNextPresentIsAllowed()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            var page = NewFriendPage();
            StandInServer.OnExtension("pbtf", call =>
            {
                ISFSObject record = new SFSObject();
                record.PutInt("friendId", call.Params.GetInt("fId"));
                // 86400000 milliseconds is exactly one day after the Unix epoch.
                record.PutLong("nextCanPresentTime", 86400000L);
                ISFSObject reply = Reply(true, 0);
                reply.PutSFSObject("re", record);
                call.Reply("pbtf", reply);
            });

            page.SendFriendPower(1002);
            conn.ProcessEvents();

            Assert.Equal("赠送成功", tools.Current_Tips);
            // Worked through: 86400000 ms divided by 1000 is 86400 s, which is one day, giving
            // 1970-01-02 in UTC. The stored time is converted with ToUniversalTime before
            // comparing, within one second.
            Assert.Equal(new DateTime(1970, 1, 2), PresentFriendBatteryRecordBll.GetPlayerPresentBatteryToFriendRecord(1002).NextCanPresentTime.ToUniversalTime(), TimeSpan.FromSeconds(1));
        }

        // A list template as a prefab would give it: an inactive row under the list with the row's component.
        static UICreateChildren NewList<T>(string name, out T row) where T : Component
        {
            // Rows are created as children of Parent_List, so tests find shown rows by indexing
            // that transform's children.
            var list = new GameObject(name).AddComponent<UICreateChildren>();
            list.Parent_List = new GameObject("Parent_List").transform;
            list.Item = new GameObject("Item");
            // The template starts inactive, as a prefab's hidden template row would.
            list.Item.SetActive(false);
            row = list.Item.AddComponent<T>();
            return list;
        }

        /// <summary>
        /// Two blacklisted players must be listed with a count out of 30. Removing the first must
        /// send its id, and after the reply the count and the stored list must drop to the
        /// remaining player.
        /// </summary>
        [Fact]
        public void TheBlackListShowsItsPlayersAndRemovingOneRefreshesIt()
        {
            EngineRun.NewScene();
            Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            // Friend data is cleared first, so that data left by other tests does not enter this
            // page.
            Singleton<PlayerFriendInfoBll>.Instance.ClearFriendData();
            ISFSArray blacks = new SFSArray();
            foreach (int id in new[] { 1002, 1003 })
            {
                ISFSObject black = new SFSObject();
                black.PutInt("blackId", id);
                blacks.AddSFSObject(black);
            }
            // InitBlakcList, spelled as it stands, reads "blackId" from each object in the array.
            Singleton<BlackListBll>.Instance.InitBlakcList(blacks);
            var page = NewFriendPage();
            page.Text_BlackNum = new GameObject("BlackNum").AddComponent<Text>();
            BlackFriendItem row;
            page.BlackFriendCreateControl = NewList("BlackList", out row);
            row.Text_Id = new GameObject("Text_Id").AddComponent<Text>();
            row.Text_Id.transform.SetParent(row.transform);
            // The rpib reply echoes the bId from the request, so the reply names the removed
            // player.
            StandInServer.OnExtension("rpib", call =>
            {
                ISFSObject reply = Reply(true, 0);
                reply.PutInt("bId", call.Params.GetInt("bId"));
                call.Reply("rpib", reply);
            });

            page.SetPageActive();
            // Worked through: two entries give "2/30". After one removal it reads "1/30".
            Assert.Equal("黑名单：2/30", page.Text_BlackNum.text);
            Transform first = page.BlackFriendCreateControl.Parent_List.GetChild(0);
            // Rows are shown in the order the blacklist was initialised, so child 0 holds 1002.
            Assert.Equal("1002", first.GetComponent<BlackFriendItem>().Text_Id.text);

            first.GetComponent<BlackFriendItem>().OnClick_Remove();
            conn.ProcessEvents();
            Assert.Equal(1002, StandInServer.Received[0].Params.GetInt("bId"));
            Assert.Equal("黑名单：1/30", page.Text_BlackNum.text);
            // After the removal the stored list's first entry is 1003, so 1002 was taken out.
            Assert.Equal(1003, Singleton<BlackListBll>.Instance.GetBlackList()[0].BlackId);
        }

        /// <summary>
        /// The page must request recommended players when it opens and list them. A row's add
        /// button must send a friend application for that row's player.
        /// </summary>
        [Fact]
        public void RecommendedPlayersAreListedAndOneCanBeAskedToBeAFriend()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            var page = new GameObject("RecommendFriendPage").AddComponent<RecommendFriendControl>();
            page.PageObj = page.gameObject;
            RecommendFriendItem row;
            page.uicreate = NewList("Recommend", out row);
            row.Text_Name = new GameObject("Text_Name").AddComponent<Text>();
            row.Text_Name.transform.SetParent(row.transform);
            row.Button_AddFriend = new GameObject("Button_AddFriend").AddComponent<Button>();
            row.Button_AddFriend.transform.SetParent(row.transform);
            row.Text_Id = new GameObject("Text_Id").AddComponent<Text>();
            row.Text_Id.transform.SetParent(row.transform);
            StandInServer.OnExtension("gsrf", call =>
            {
                ISFSObject friend = new SFSObject();
                friend.PutInt("playerId", 1002);
                friend.PutUtfString("name", "阿狼");
                // level, skinId, fight and fire are all set to 1, because only the name and id are
                // checked.
                foreach (string key in new[] { "level", "skinId", "fight", "fire" }) friend.PutInt(key, 1);
                ISFSArray friends = new SFSArray();
                friends.AddSFSObject(friend);
                ISFSObject reply = new SFSObject();
                reply.PutSFSArray("rf", friends);
                call.Reply("gsrf", reply);
            });
            StandInServer.OnExtension("mfa", call => call.Reply("mfa", Reply(true, 0)));

            page.SetPageActive();
            // The recommendation list arrives only after events are processed, so the row is
            // looked up after this call.
            conn.ProcessEvents();
            RecommendFriendItem shown = page.uicreate.Parent_List.GetChild(0).GetComponent<RecommendFriendItem>();
            Assert.Equal("阿狼", shown.Text_Name.text);

            shown.Button_AddFriend.onClick.Invoke();
            conn.ProcessEvents();
            Assert.Equal(1002, StandInServer.Received.Find(c => c.Command == "mfa").Params.GetInt("rId"));
            // The success tip here ends with "！", unlike the friend page's tip, which has no such
            // mark.
            Assert.Equal("申请成功！", tools.Current_Tips);
        }

        /// <summary>
        /// Pressing the title button twice must open the title page only once. The page's own close
        /// must hide it and stop it being the current page.
        /// </summary>
        [Fact]
        public void TheMessageSettingsOpenTheTitlePageOnceAndItClosesItself()
        {
            EngineRun.NewScene();
            var tools = Tools();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            var title = new GameObject("ChangePlayerTitlePage").AddComponent<ChangePlayerTitleControl>();
            title.PageObj = new GameObject("Panel");
            title.PageObj.SetActive(false);
            // The title page is registered with the page manager under the name it is opened by.
            // Without this entry the manager would know no such page.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ChangePlayerTitlePage", BasicPageCon = title });
            var settings = new GameObject("PlayerMessageSettingPage").AddComponent<PlayerMessageSettingPageControl>();

            settings.OnClick_PlayerTitleButton();
            settings.OnClick_PlayerTitleButton();
            Assert.True(title.PageObj.activeSelf);
            // OpenPageName holds a single entry after two clicks, so the second click did not open
            // the page again.
            Assert.Single(tools.OpenPageName);

            title.OnClick_CloseItself();
            Assert.False(title.PageObj.activeSelf);
            Assert.False(tools.IsCurrentPage("ChangePlayerTitlePage"));
        }

        /// <summary>
        /// Creates a Text under the given parent. Pages that look up child texts by name or index
        /// then find it.
        /// </summary>
        static Text ChildText(Component parent, string name)
        {
            Text text = new GameObject(name).AddComponent<Text>();
            text.transform.SetParent(parent.transform);
            return text;
        }

        /// <summary>
        /// Same as ChildText but for a Button. It is also used where only the button's GameObject
        /// is needed.
        /// </summary>
        static Button ChildButton(Component parent, string name)
        {
            Button button = new GameObject(name).AddComponent<Button>();
            button.transform.SetParent(parent.transform);
            return button;
        }

        /// <summary>
        /// The page must list all legions from the server. The search must refuse an empty text and
        /// report an unknown name. A name that matches must show its legion last in the list, and
        /// that row's button must send a join application for its id.
        /// </summary>
        [Fact]
        public void LegionsAreListedSearchedByNameAndOneIsAskedToJoin()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            Icon("CorpsHz_1");
            Icon("Dan_2");
            var page = new GameObject("NotLegionPage").AddComponent<NotLegionPage>();
            page.PageObj = page.gameObject;
            page.ChooseLegion = new GameObject("ChooseLegion");
            page.LegionCreatePage = new GameObject("LegionCreatePage").AddComponent<LegionCreatePage>();
            page.LegionCreatePage.PageObj = page.LegionCreatePage.gameObject;
            page.UIList = new GameObject("UIList");
            // The select list gets a child text, which the page reads for the current search mode.
            page.UIList.AddComponent<UISelectList>().Text_Select = ChildText(page.UIList.transform, "Text_Select");
            page.Text_search = new GameObject("Text_search").AddComponent<Text>();
            // The list component sits on the page's own GameObject, which is where the page looks
            // for it.
            var list = page.gameObject.AddComponent<UICreateChildren>();
            list.Parent_List = new GameObject("Parent_List").transform;
            list.Item = new GameObject("LegionItem");
            list.Item.SetActive(false);
            LegionItem row = list.Item.AddComponent<LegionItem>();
            row.LegionId = ChildText(row, "LegionId");
            row.LegionName = ChildText(row, "LegionName");
            row.LegionActive = ChildText(row, "LegionActive");
            row.LegionPersonNumber = ChildText(row, "LegionPersonNumber");
            row.LegionIcon = new GameObject("LegionIcon").AddComponent<Image>();
            row.LegionIcon.transform.SetParent(row.transform);
            row.LegionRank = new GameObject("LegionRank").AddComponent<Image>();
            row.LegionRank.transform.SetParent(row.transform);
            row.button = new GameObject("button").AddComponent<Button>();
            row.button.transform.SetParent(row.transform);
            // The row button has a child Text of its own, for the row to set the button's label.
            ChildText(row.button, "Text");
            StandInServer.OnExtension("lgall", call =>
            {
                ISFSArray groups = new SFSArray();
                // Ids start at 7 and increase, so the first group, "狼群", gets 7 and the second,
                // "猛虎", gets 8.
                int id = 7;
                foreach (string name in new[] { "狼群", "猛虎" })
                {
                    ISFSObject group = new SFSObject();
                    group.PutInt("groupId", id++);
                    group.PutUtfString("groupName", name);
                    group.PutUtfString("groupIcon", "CorpsHz_1");
                    foreach (string key in new[] { "groupGrade", "joinCheckMode", "joinUserLevel", "memberNum" }) group.PutInt(key, 2);
                    groups.AddSFSObject(group);
                }
                ISFSObject reply = Reply(true, 0);
                reply.PutSFSArray("group", groups);
                call.Reply("lgall", reply);
            });
            StandInServer.OnExtension("afja", call =>
            {
                ISFSObject reply = Reply(true, 0);
                // checkMode 0 in the reply leads to the "applied, waiting for review" tip checked
                // at the end.
                reply.PutInt("checkMode", 0);
                call.Reply("afja", reply);
            });

            page.SetPageActive();
            conn.ProcessEvents();
            // UILegionList holds one entry per listed legion, two here.
            Assert.Equal(2, page.UILegionList.Count);

            page.Text_search.text = string.Empty;
            page.OnClick_Search_Button();
            Assert.Equal("战队名称或战队ID不能为空", tools.Current_Tips);
            page.Text_search.text = "野狗";
            page.OnClick_Search_Button();
            // A name that is not among the listed legions is reported as not found.
            Assert.Equal("查找不到该战队！", tools.Current_Tips);
            page.Text_search.text = "猛虎";
            page.OnClick_Search_Button();
            // The found legion is expected as the last entry of UILegionList after the search.
            LegionItem found = page.UILegionList[page.UILegionList.Count - 1].GetComponent<LegionItem>();
            Assert.Equal("战队：猛虎", found.LegionName.text);

            found.button.onClick.Invoke();
            conn.ProcessEvents();
            // The join request carries armyId 8, the id given to "猛虎".
            Assert.Equal(8, StandInServer.Received.Find(c => c.Command == "afja").Params.GetInt("armyId"));
            Assert.Equal("申请成功，等待审核", tools.Current_Tips);
        }

        // A legion member as the member list reply gives it.
        static LegionMemberModel Member(int playerId, string nickName)
        {
            // The nested keys activePoint, position, iconId and userlevel are all set to 3,
            // because only the id and name are checked by the tests.
            ISFSObject member = new SFSObject();
            member.PutInt("playerId", playerId);
            member.PutUtfString("nickName", nickName);
            foreach (string key in new[] { "activePoint", "position", "iconId", "userlevel" }) member.PutInt(key, 3);
            return new LegionMemberModel(member);
        }

        /// <summary>
        /// Inviting a legion member must send his id at once and mark the row as invited. It must
        /// also record him as the current friend in UICommonPageData.
        /// </summary>
        [Fact]
        public void InvitingALegionMemberToPvpSendsTheInviteAndMarksHimInvited()
        {
            EngineRun.NewScene();
            Tools();
            EngineRun.ConnectToServer();
            Player("老王", 7);
            // UICommonPageData has to exist, because the invite click stores CurrentFriendId
            // there.
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            var item = new GameObject("InviteItem").AddComponent<InviteItem>();
            item.Text_Name = ChildText(item, "Text_Name");
            item.Text_Button = ChildText(item, "Text_Button");
            item.InviteButton = new GameObject("InviteButton").AddComponent<Button>();
            item.Image_Hide = new GameObject("Image_Hide").AddComponent<Image>();
            // The hide image starts inactive, so seeing it active afterwards shows that the click
            // turned it on.
            item.Image_Hide.gameObject.SetActive(false);

            item.InitLegionFriend(Member(1003, "阿狼"));
            item.InviteButton.onClick.Invoke();

            Assert.Equal("阿狼", item.Text_Name.text);
            // No events are processed and no p2fi handler is set, so only the sent request is
            // checked.
            ISFSObject sent = StandInServer.Received.Find(c => c.Command == "p2fi").Params;
            Assert.Equal(1003, sent.GetInt("fPlayerId"));
            Assert.Equal("已邀请", item.Text_Button.text);
            Assert.True(item.Image_Hide.gameObject.activeSelf);
            Assert.Equal(1003, UICommonPageData.Instance.CurrentFriendId);
        }

        /// <summary>
        /// A gold prostration must send the legion id, the member's id and salute type 2. Once the
        /// server agrees, the gold must be paid.
        /// </summary>
        [Fact]
        public void AGoldProstrationToAMemberIsSentAndPaidWhenTheServerAgrees()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 7);
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            // Starting with 10000 gold lets the later check show exactly how much was paid.
            PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.SoftMoney, 10000);
            var page = new GameObject("ProstrateFunPage").AddComponent<ProstrateFunPage>();
            page.PageObj = page.gameObject;
            StandInServer.OnExtension("lms", call => call.Reply("lms", Reply(true, 0)));

            page.SetProstrateId(Member(1003, "阿狼"));
            page.OnClick_GoldProstrate();
            conn.ProcessEvents();

            ISFSObject sent = StandInServer.Received[0].Params;
            Assert.Equal(7, sent.GetInt("armyId"));
            Assert.Equal(1003, sent.GetInt("sPlayerId"));
            Assert.Equal(2, sent.GetInt("saluteType"));
            // Worked through: 10000 at the start and 2000 left means the prostration cost 8000.
            Assert.Equal(2000, PlayerData.Instance.Get(ResourceTypeEnum.SoftMoney));
            Assert.Equal("膜拜成功", tools.Current_Tips);
        }

        /// <summary>
        /// Opening the page must ask how many prostrations were received and show the reward.
        /// Collecting must add the gold, show a tip and close the page. A second collection must
        /// show a localised tip and send nothing.
        /// </summary>
        [Fact]
        public void TheProstrationRewardShowsItsGoldIsTakenOnceAndNotAgainWhenNoneIsLeft()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 7);
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            var page = new GameObject("ProstratePage").AddComponent<ProstratePage>();
            page.PageObj = page.gameObject;
            page.RewardText = new GameObject("RewardText").AddComponent<Text>();
            StandInServer.OnExtension("gsarc", call =>
            {
                ISFSObject reply = Reply(true, 0);
                // A count of 3 drives the reward shown on the page.
                reply.PutInt("count", 3);
                call.Reply("gsarc", reply);
            });
            StandInServer.OnExtension("gsar", call => call.Reply("gsar", Reply(true, 0)));

            page.SetPageActive();
            conn.ProcessEvents();
            // Worked through: three prostrations are shown as a reward of 1500, which is 500 for
            // each.
            Assert.Equal("1500", page.RewardText.text);
            page.OnClick_Get_Button();
            conn.ProcessEvents();
            // Resources started empty, so the 1500 gold now held is exactly the reward.
            Assert.Equal(1500, PlayerData.Instance.Get(ResourceTypeEnum.SoftMoney));
            Assert.Equal("领取成功", tools.Current_Tips);
            Assert.False(page.PageObj.activeSelf);

            page.OnClick_Get_Button();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(54101), tools.Current_Tips);
            // Only one gsar request was sent in total, so the second click stayed local.
            Assert.Single(StandInServer.Received.FindAll(c => c.Command == "gsar"));
        }

        // A chat row as its prefab gives it: one ChatSimpleItem per channel, each with its texts and button.
        static GameObject ChatRow(string name)
        {
            // The row starts inactive, as a template does, and later serves as the item copied by
            // ChatList.
            var row = new GameObject(name);
            row.SetActive(false);
            ChatSimpleControl control = row.AddComponent<ChatSimpleControl>();
            // Five items are created in a fixed order. They are assigned to World, ToSomeOne,
            // FromSomeOne, Legion and Team in that order.
            ChatSimpleItem[] items = new ChatSimpleItem[5];
            for (int i = 0; i < items.Length; i++)
            {
                var item = new GameObject("Channel" + i).AddComponent<ChatSimpleItem>();
                item.transform.SetParent(row.transform);
                item.BaseInfo = new GameObject("BaseInfo");
                item.BaseInfo.transform.SetParent(item.transform);
                item.Channel = ChildText(item, "Channel");
                item.VipLv = ChildText(item, "VipLv");
                item.PlayerName = ChildText(item, "PlayerName");
                item.PlayerLv = ChildText(item, "PlayerLv");
                item.Content = ChildText(item, "Content");
                item.VipObj = new GameObject("VipObj");
                item.Btn = new GameObject("Btn").AddComponent<Button>();
                item.Btn.transform.SetParent(item.transform);
                items[i] = item;
            }
            control.World = items[0];
            control.ToSomeOne = items[1];
            control.FromSomeOne = items[2];
            control.Legion = items[3];
            control.Team = items[4];
            return row;
        }

        /// <summary>
        /// Builds a chat list whose template is a full chat row, so each shown message gets all
        /// five channel items.
        /// </summary>
        static UICreateChildren ChatList(string name)
        {
            var list = new GameObject(name).AddComponent<UICreateChildren>();
            list.Parent_List = new GameObject("Parent_List").transform;
            list.Item = ChatRow("ChatItem");
            return list;
        }

        /// <summary>
        /// A world message arriving from YunVa must be shown with its channel label, sender name
        /// and level in the world list. It must also appear once in the combined list with the
        /// sender's id.
        /// </summary>
        [Fact]
        public void AWorldMessageFromYunvaIsShownInTheWorldAndAllLists()
        {
            EngineRun.NewScene();
            Player("老王", 0);
            var chat = NewChat();
            chat.worldScript = ChatList("World");
            chat.allScript = ChatList("All");
            chat.otherChatItem = ChatRow("OtherChatItem");
            chat.textPrefab = NewText("textPrefab");
            chat.legionChattext = NewText("legionChattext");
            chat.gveChattext = NewText("gveChattext");
            // The singleton's listener routes incoming YunVa messages to this chat control, so it
            // is set before AddListener.
            Singleton<ChatControlSingleton>.Instance.charControlInstance = chat;
            Singleton<ChatControlSingleton>.Instance.AddListener();
            // The SDK is initialised before any parser is created or a message is dispatched.
            YunVaImSDK.instance.YunVa_Init(0, 0u, Application.persistentDataPath, false);
            uint parser = YunVaImInterface.parser_new();
            YunVaImInterface.parser_set_integer(parser, 1, 501);
            YunVaImInterface.parser_set_integer(parser, 2, 1);
            YunVaImInterface.parser_set_string(parser, 3, "谁来组队");
            YunVaImInterface.parser_set_string(parser, 4, "阿狼");
            // The sender info uses the same form that sending produces. 1003 is the expected
            // playerID and 17 becomes "Lv.17" on the row.
            YunVaImInterface.parser_set_string(parser, 5, "1003;2;17");
            // The channel string matches the one the world send uses, so the message is placed in
            // the world list.
            YunVaImInterface.parser_set_string(parser, 6, "0x001");

            // The parser's filled fields are dispatched as a message of type 90116.
            YunvaMsgBase.GetMsg(90116, parser);
            // The message is shown only after a frame runs. The listener is then removed so it
            // does not stay registered after this test.
            Engine.RunFrame();
            Singleton<ChatControlSingleton>.Instance.RemoveListener();

            ChatSimpleItem shown = chat.worldItemList[0].GetComponent<ChatSimpleControl>().World;
            Assert.Equal("[世界]", shown.Channel.text);
            Assert.Equal("阿狼", shown.PlayerName.text);
            Assert.Equal("Lv.17", shown.PlayerLv.text);
            // The combined list holds exactly one row for this single message.
            Assert.Single(chat.allItemList);
            Assert.Equal(1003, chat.allItemList[0].GetComponent<ChatSimpleControl>().model.playerID);
        }

        /// <summary>
        /// Choosing an icon must mark the chosen toggle, put the icon on both the create page and
        /// the legion page, and close the icon page.
        /// </summary>
        [Fact]
        public void TheChosenLegionIconGoesToTheCreatePageAndTheLegionPage()
        {
            EngineRun.NewScene();
            Tools();
            Player("老王", 0);
            Icon("CorpsHz_3");
            var create = NewLegionCreatePage();
            var legion = new GameObject("HasLegionPage").AddComponent<HasLegionPage>();
            // The legion page gets only an icon image, which is the single field checked here.
            legion.uiInfo = new HasLegionPage.UIInfo { LegionIcon = new GameObject("LegionIcon").AddComponent<Image>() };
            var page = new GameObject("LegionIconPage").AddComponent<LegionIconPage>();
            page.PageObj = page.gameObject;
            page.ChangeIcon = new GameObject("ChangeIcon").AddComponent<Image>();
            page.UICorpsHz = new List<GameObject>();
            foreach (string name in new[] { "CorpsHz_1", "CorpsHz_3" })
            {
                var toggle = new GameObject(name).AddComponent<Toggle>();
                // The first child of each toggle is the "bg" object. The test later checks it to
                // see which toggle is marked.
                new GameObject("bg").transform.SetParent(toggle.transform);
                Image image = new GameObject("icon").AddComponent<Image>();
                image.transform.SetParent(toggle.transform);
                // Each toggle's image uses the registered sprite, so the chosen icon can be
                // identified by sprite name.
                image.sprite = Resources.Load<GameObject>("Sprite/" + name).GetComponent<SpriteRenderer>().sprite;
                page.UICorpsHz.Add(toggle.gameObject);
            }

            // Turning on the second toggle, "CorpsHz_3", makes it the selection that
            // OnClickSelectIcon reads.
            page.UICorpsHz[1].GetComponent<Toggle>().isOn = true;
            page.OnClickSelectIcon();
            Assert.True(page.UICorpsHz[1].transform.GetChild(0).gameObject.activeSelf);
            // Only the chosen toggle's bg is active, and the other one is turned off.
            Assert.False(page.UICorpsHz[0].transform.GetChild(0).gameObject.activeSelf);
            page.OnClick_Yes();

            // The create page keeps the chosen name in Icon, and that is what creation would send
            // as groupIcon.
            Assert.Equal("CorpsHz_3", create.Icon);
            Assert.Equal("CorpsHz_3", create.legionIcon.sprite.name);
            Assert.Equal("CorpsHz_3", legion.uiInfo.LegionIcon.sprite.name);
            Assert.False(page.PageObj.activeSelf);
        }

        /// <summary>
        /// A chat row must show the channel and prefix the content with its sender label in red.
        /// Clicking the row must call back with the sender's id and name.
        /// </summary>
        [Fact]
        public void AReceivedLegionMessageShowsItsSenderInRedAndOpensAPrivateChatWithHim()
        {
            EngineRun.NewScene();
            var item = new GameObject("ChatItem").AddComponent<ChatItem>();
            item.button = new GameObject("Button").AddComponent<Button>();
            item.Channel = NewText("Channel");
            item.Content = NewText("Content");
            int calledId = 0;
            string calledName = null;

            // The sender label is "Lv5:老王" and the id is 1007. The callback keeps only the id and
            // the name, ignoring vip and level.
            item.InitData("[战队]", "集合打GVE", (id, name, vip, level) => { calledId = id; calledName = name; }, "Lv5:老王", 1007);
            item.button.onClick.Invoke();

            Assert.Equal("[战队]", item.Channel.text);
            // The label gets a trailing colon inside the red colour tag, ahead of the message
            // text.
            Assert.Equal("<color=#FF0000>Lv5:老王:</color>集合打GVE", item.Content.text);
            Assert.Equal(1007, calledId);
            // Worked through: from "Lv5:老王" the callback receives "老王", which is the label without
            // its level prefix.
            Assert.Equal("老王", calledName);
        }

        /// <summary>
        /// A MANAGE confirm must show its question in the duty text and hide the content text. It
        /// must show the right button but not the centre button, and pressing that button must run
        /// the change and close the page.
        /// </summary>
        [Fact]
        public void AMemberManagementConfirmShowsTheDutyAndRunsTheChangeOnYes()
        {
            EngineRun.NewScene();
            // The page manager here is built by hand, without the audio manager that Tools adds.
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            var page = new GameObject("LegionConPage").AddComponent<LegionConPage>();
            page.PageObj = page.gameObject;
            page.ContentText = new GameObject("ContentText");
            page.ContentPro = new GameObject("ContentPro");
            page.ManageDuty = NewText("ManageDuty").gameObject;
            page.Button_L = new GameObject("Button_L");
            page.Button_C = new GameObject("Button_C");
            page.Button_R = new GameObject("Button_R");
            bool changed = false;

            // The callback only sets a flag, so the test can see whether the change ran.
            page.ShowLegionConfig("任命为副队长？", LegionData.ComType.MANAGE, () => { changed = true; });

            Assert.Equal("任命为副队长？", page.ManageDuty.GetComponent<Text>().text);
            Assert.False(page.ContentText.activeSelf);
            Assert.True(page.Button_R.activeSelf);
            Assert.False(page.Button_C.activeSelf);

            page.OnClick_Button_R();
            Assert.True(changed);
            Assert.False(page.PageObj.activeSelf);
        }

        // A friend as the friend list reply gives him.
        static ISFSObject Friend(int id, string name)
        {
            // The fight and fire power are doubles, unlike the integer fields used for recommended
            // players.
            ISFSObject friend = new SFSObject();
            friend.PutInt("friendPlayerId", id);
            friend.PutUtfString("friendNickName", name);
            friend.PutInt("friendLevel", 9);
            friend.PutInt("skinId", 1);
            friend.PutDouble("fightPower", 800);
            friend.PutDouble("firePower", 300);
            return friend;
        }

        /// <summary>
        /// Agreeing to an application must send the applicant's id with rt 1. The reply's friend
        /// must be added to the count and the red point cleared. Deleting a friend after confirming
        /// must send his id, drop the count and rebuild the list without him.
        /// </summary>
        [Fact]
        public void AnAcceptedApplicationBecomesAFriendRowAndADeletedFriendLeavesTheList()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            // An empty blacklist is loaded so that no listed player is filtered out.
            Singleton<BlackListBll>.Instance.InitBlakcList(new SFSArray());
            ISFSObject friends = new SFSObject();
            friends.PutSFSArray("gf", new SFSArray());
            friends.GetSFSArray("gf").AddSFSObject(Friend(1002, "阿狼"));
            // The friend list starts with 阿狼 (1002), which gives the count of 1 before the
            // application is agreed.
            Singleton<PlayerFriendInfoBll>.Instance.InitFriendData(friends);
            ISFSObject apply = new SFSObject();
            apply.PutInt("senderId", 1003);
            apply.PutUtfString("senderName", "小虎");
            apply.PutInt("senderIconId", 1);
            ISFSArray applies = new SFSArray();
            applies.AddSFSObject(apply);
            // The application list holds one applicant, 小虎 (1003).
            Singleton<PlayerFriendInfoBll>.Instance.InitFriendApplyMsgList(applies);
            var page = NewFriendPage();
            FriendItem row;
            page.FriendItemCreateControl = NewList("FriendList", out row);
            row.gameObject.AddComponent<Button>();
            row.uiFriendItem = new FriendItem.UIFriendItem { Text_Name = ChildText(row, "Text_Name") };
            row.uiFriendItem.ButtonDelect = ChildButton(row, "ButtonDelect").gameObject;
            row.uiFriendItem.ButtonSendFriend = ChildButton(row, "ButtonSendFriend").gameObject;
            FriendApplyItem applyRow;
            page.FriendApplyCreateControl = NewList("ApplyList", out applyRow);
            applyRow.ApplyName = ChildText(applyRow, "ApplyName");
            applyRow.Icon = new GameObject("Icon").AddComponent<Image>();
            applyRow.Icon.transform.SetParent(applyRow.transform);
            applyRow.Agree = ChildButton(applyRow, "Agree");
            applyRow.Ignore = ChildButton(applyRow, "Ignore");
            StandInServer.OnExtension("mfar", call =>
            {
                ISFSObject reply = Reply(true, 0);
                // The mfar reply builds its friend from the request's sId, so the added friend has
                // the applicant's id.
                reply.PutSFSObject("fris", Friend(call.Params.GetInt("sId"), "小虎"));
                call.Reply("mfar", reply);
            });
            StandInServer.OnExtension("pdf", call => call.Reply("pdf", Reply(true, 0)));

            page.SetPageActive();
            FriendApplyItem shownApply = page.FriendApplyCreateControl.Parent_List.GetChild(0).GetComponent<FriendApplyItem>();
            Assert.Equal("小虎", shownApply.ApplyName.text);
            shownApply.Agree.onClick.Invoke();
            conn.ProcessEvents();
            ISFSObject sent = StandInServer.Received.Find(c => c.Command == "mfar").Params;
            Assert.Equal(1003, sent.GetInt("sId"));
            Assert.Equal(1, sent.GetInt("rt"));
            Assert.Equal("添加成功", tools.Current_Tips);
            // Worked through: one friend plus the accepted applicant gives "2/100".
            Assert.Equal("2/100", page.ShowFriendNum.text);
            // With its only application handled, the red point is hidden.
            Assert.False(page.ApplyFriend_RedPoint.activeSelf);

            FriendItem first = page.FriendItemCreateControl.Parent_List.GetChild(0).GetComponent<FriendItem>();
            Assert.Equal("阿狼", first.uiFriendItem.Text_Name.text);
            // The delete button on the row opens the confirmation object instead of deleting
            // straight away.
            first.uiFriendItem.ButtonDelect.GetComponent<Button>().onClick.Invoke();
            Assert.True(page.DeteleFriendObj.activeSelf);
            page.OnClick_DelectFriend();
            conn.ProcessEvents();
            Assert.Equal(1002, StandInServer.Received.Find(c => c.Command == "pdf").Params.GetInt("fId"));
            Assert.Equal("删除成功", tools.Current_Tips);
            Assert.Equal("1/100", page.ShowFriendNum.text);
            // The same row object now shows 小虎, so the list was rebuilt and the first row reused
            // for the remaining friend.
            Assert.Equal("小虎", first.uiFriendItem.Text_Name.text);
            Assert.False(page.DeteleFriendObj.activeSelf);
            // Friend data is cleared at the end, because PlayerFriendInfoBll is a singleton.
            Singleton<PlayerFriendInfoBll>.Instance.ClearFriendData();
        }

        // A team invite as the server pushes it to the invited player.
        static ISFSObject Invitation(int roomId, int senderId, string name)
        {
            ISFSObject msg = new SFSObject();
            msg.PutUtfString("sName", name);
            msg.PutInt("sId", senderId);
            msg.PutInt("ft", (int)RoomEnumType.Room2v2_HasFriend);
            msg.PutInt("skin", 1);
            msg.PutInt("fp", 900);
            ISFSObject invite = new SFSObject();
            invite.PutInt("roomId", roomId);
            invite.PutSFSObject("msg", msg);
            return invite;
        }

        /// <summary>
        /// Two invites are pushed. Refusing the first must send rt 2, drop it from the list and
        /// join no room. Accepting the second must send its sender's id, join that room with the
        /// reply's members and close the page.
        /// </summary>
        [Fact]
        public void ARefusedInviteLeavesTheInviteListAndAnAcceptedOneJoinsTheSendersRoom()
        {
            EngineRun.NewScene();
            var tools = Tools();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 0);
            ISFSArray weapons = new SFSArray();
            // The player gets weapon 9501, the same weapon id the p2fir reply lists for both
            // members.
            weapons.AddSFSObject(WeaponsTests.Weapon(9501L, 9501, 1, 1, (int)RoleTypeEnum.Leader, (int)WeaponOnHandTypeEnum.Primary));
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            new GameObject("AllPageManager").AddComponent<AllPageManager>();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            var page = new GameObject("MyInviteFriendPageControl").AddComponent<MyInviteFriendControl>();
            page.PageObj = new GameObject("MyInviteFriendPage");
            page.PageObj.SetActive(false);
            // Registering the invite page by name lets OpenToolPageWithName open it.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "MyInviteFriendPage", BasicPageCon = page });
            GetInviteItem row;
            page.UIChildren = NewList("Invites", out row);
            row.uiGetInvite = new GetInviteItem.UIGetInvite { Text_Name = ChildText(row, "Text_Name") };
            // One frame runs after the invite page is set up and before the invites are pushed.
            Engine.RunFrame();
            StandInServer.OnExtension("p2fir", call =>
            {
                ISFSArray members = new SFSArray();
                foreach (int id in new[] { 1003, 1001 })
                {
                    ISFSObject member = new SFSObject();
                    member.PutInt("clientId", id);
                    // fightSeat is the array size plus one before each add, so 1003 takes seat 1
                    // and 1001 takes seat 2.
                    member.PutInt("fightSeat", members.Size() + 1);
                    member.PutInt("weaponId", 9501);
                    foreach (string key in new[] { "ready", "level", "skinId" }) member.PutInt(key, 1);
                    member.PutDouble("firePower", 300);
                    member.PutDouble("fightPower", 800);
                    members.AddSFSObject(member);
                }
                ISFSObject reply = Reply(true, 0);
                reply.PutSFSArray("members", members);
                call.Reply("p2fir", reply);
            });
            NetMessageHandle.Instance.HandleGetFriendPVPInviteResponse(Invitation(31, 1002, "阿狼"));
            // The invites arrive in this order. The first row is expected to be the first invite,
            // from 1002 for room 31.
            NetMessageHandle.Instance.HandleGetFriendPVPInviteResponse(Invitation(32, 1003, "小虎"));

            tools.OpenToolPageWithName("MyInviteFriendPage", false);
            GetInviteItem first = page.ChildrenList[0].GetComponent<GetInviteItem>();
            Assert.Equal("阿狼", first.uiGetInvite.Text_Name.text);
            first.OnClick_Result(2);
            conn.ProcessEvents();
            ISFSObject sent = StandInServer.Received[0].Params;
            Assert.Equal(1002, sent.GetInt("sId"));
            Assert.Equal(31, sent.GetInt("roomId"));
            Assert.Equal(2, sent.GetInt("rt"));
            // The refused invite is gone from the list, leaving only the invite from 1003.
            Assert.Single(page.ChildrenList);
            // Room id 0 means no room was joined by the refusal.
            Assert.Equal(0, RoomManager.Instance.RoomId);

            page.ChildrenList[0].GetComponent<GetInviteItem>().OnClick_Result(1);
            conn.ProcessEvents();
            Assert.Equal(1003, StandInServer.Received[1].Params.GetInt("sId"));
            Assert.Equal(32, RoomManager.Instance.RoomId);
            Assert.Equal(MemberEnumType.Member, RoomManager.Instance.MemberType);
            // MemberDic is keyed by seat, so seat 1 is 1003, the sender.
            Assert.Equal(1003, RoomManager.Instance.MemberDic[1].PlayerID);
            Assert.Empty(RoomManager.Instance.InvitePVPList);
            Assert.False(page.PageObj.activeSelf);
            // Cleanup: the page's handler is unregistered and an exit-room reply is processed.
            // Weapons are reset, so RoomManager and PlayerWeaponBll do not keep this test's room
            // and weapon.
            RoomManager.Instance.UnregisterHandler("ProcessFriendInvite", page.HandlerResult);
            NetSupplement.ProcessHandler("PVPExitRoom", Reply(true, 0));
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }

        /// <summary>
        /// The legion rank request must carry the player's legion id. The six returned legions must
        /// be laid out on pages with name, grade name and score. The own legion's place must come
        /// from "prank".
        /// </summary>
        [Fact]
        public void TheLegionRankListAndTheOwnLegionsPlaceAreShownFromTheServersReply()
        {
            EngineRun.NewScene();
            var conn = EngineRun.ConnectToServer();
            Player("老王", 7);
            StandInServer.OnExtension("gagrd", call =>
            {
                ISFSArray rank = new SFSArray();
                for (int i = 1; i <= 6; i++)
                {
                    ISFSObject row = new SFSObject();
                    row.PutLong("rowNo", i);
                    row.PutInt("groupId", i);
                    row.PutUtfString("groupName", "战队" + i);
                    row.PutUtfString("groupIcon", "CorpsHz_1");
                    row.PutInt("groupGrade", i);
                    // Scores fall as rank rises: legion 1 has 999 and legion 6 has 994.
                    row.PutInt("groupActivePoint", 1000 - i);
                    rank.AddSFSObject(row);
                }
                ISFSObject data = new SFSObject();
                data.PutSFSArray("rank", rank);
                data.PutLong("rt", 0L);
                data.PutInt("prank", 4);
                ISFSObject reply = Reply(true, 0);
                reply.PutSFSObject("da", data);
                call.Reply("gagrd", reply);
            });
            var control = new GameObject("ArmyRank").AddComponent<ArmyPageControl>();
            control.RootPage = control.gameObject;
            control.ParentList = new GameObject("ParentList").AddComponent<RectTransform>();
            // Three Paging children under ParentList act as the pages that rows are placed in.
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Paging").transform.SetParent(control.ParentList);
            }
            RankItemInfo item;
            control.uiCreatePlayerArmyChildren = NewList("ArmyList", out item);
            item.uiRankItemInfo = new RankItemInfo.UIRankItemInfo();
            item.armyUI = new RankItemInfo.ArmyUI { Text_ArmyRankNum = ChildText(item, "RankNum"), Image_ArmyName = ChildText(item, "Name"), Image_ArmyGradeName = ChildText(item, "GradeName"), Image_ArmyScore = ChildText(item, "Score") };
            var self = new GameObject("MySelf");
            self.SetActive(false);
            RankItemInfo mine = self.AddComponent<RankItemInfo>();
            mine.uiRankItemInfo = new RankItemInfo.UIRankItemInfo();
            mine.armyUI = new RankItemInfo.ArmyUI { Text_ArmyRankNum = ChildText(mine, "RankNum") };
            // The own-row object is activated only after its fields are set.
            self.SetActive(true);

            // Init sends the rank request. The reply is applied when events are processed.
            control.Init();
            conn.ProcessEvents();

            Assert.Equal(7, StandInServer.Received.Find(c => c.Command == "gagrd").Params.GetInt("armyId"));
            // The sixth legion is the first row of the second page, so each page holds five rows.
            RankItemInfo first = control.PagingItemDic[0][0], sixth = control.PagingItemDic[1][0];
            Assert.Equal("战队1", first.armyUI.Image_ArmyName.text);
            // Grade 1 is expected to show the grade name "青铜".
            Assert.Equal("青铜", first.armyUI.Image_ArmyGradeName.text);
            Assert.Equal("999", first.armyUI.Image_ArmyScore.text);
            Assert.Equal("6", sixth.armyUI.Text_ArmyRankNum.text);
            // The second row of the second page has no seventh legion to show, so it is hidden.
            Assert.False(control.PagingItemDic[1][1].gameObject.activeSelf);
            // The own legion's rank text shows 4, taken from "prank" rather than from the list.
            Assert.Equal("4", mine.armyUI.Text_ArmyRankNum.text);
            // A fling past the last page and back leaves the second page's rows where they were.
            control.ParentList.anchoredPosition = new Vector2(0, 225f + 450f * 5);
            // A frame runs after each move of the list, so the control reacts to that position.
            Engine.RunFrame();
            control.ParentList.anchoredPosition = new Vector2(0, 225f + 450f);
            Engine.RunFrame();
            // After the fling the first rows on both pages still show their original legions.
            Assert.Equal("6", sixth.armyUI.Text_ArmyRankNum.text);
            Assert.Equal("战队1", first.armyUI.Image_ArmyName.text);
            // The own-row object is turned off at the end of the test.
            self.SetActive(false);
        }

        // The chat page as its prefab gives it: the friend name page, the player page and the send button with its countdown text.
        static ChatControl NewChatPage()
        {
            var chat = NewChat();
            chat.PageObj = chat.gameObject;
            chat.SomeOneName = NewText("SomeOneName");
            chat.SomeOneInput = new GameObject("SomeOneInput").AddComponent<InputField>();
            chat.Button_wait = new GameObject("Button_wait");
            // The wait button's first child is an Image and the second a Text. The countdown text
            // is the child named "Text".
            new GameObject("Image").transform.SetParent(chat.Button_wait.transform);
            ChildText(chat.Button_wait.transform, "Text");
            var names = new GameObject("PersonNamePage").AddComponent<PersonNamePageControl>();
            names.PageObj = names.gameObject;
            // The name page starts hidden and is opened by the chat's person-name button.
            names.PageObj.SetActive(false);
            chat.PersonNameControl = names.gameObject;
            var player = new GameObject("PersonFunPage").AddComponent<PersonFunPageControl>();
            player.PageObj = player.gameObject;
            player.Text_PlayerID = NewText("Id");
            player.Text_PlayerName = NewText("Name");
            player.Text_PlayerVip = NewText("Vip");
            player.Text_PlayerLv = NewText("Lv");
            chat.PersonFunControl = player.gameObject;
            return chat;
        }

        /// <summary>
        /// Picking a friend on the chat's name page must put his name in the private-chat header.
        /// Sending must then make a YunVa bind-info lookup for his id.
        /// </summary>
        [Fact]
        public void AFriendChosenOnTheChatsNamePageGetsThePrivateMessage()
        {
            EngineRun.NewScene();
            Tools();
            Player("老王", 0);
            ISFSObject friends = new SFSObject();
            friends.PutSFSArray("gf", new SFSArray());
            friends.GetSFSArray("gf").AddSFSObject(Friend(1002, "阿狼"));
            Singleton<PlayerFriendInfoBll>.Instance.InitFriendData(friends);
            var chat = NewChatPage();
            PersonNamePageControl names = chat.PersonNameControl.GetComponent<PersonNamePageControl>();
            PersionNameItem row;
            names.NameList = NewList("NameList", out row);
            // Each name row carries a Button, which the test clicks to pick that friend.
            row.gameObject.AddComponent<Button>();
            row.NameText = ChildText(row, "NameText");
            List<string> calls = YunVaImSDK.instance.Calls;

            chat.SetPageActive();
            chat.OnClick_PersonName_Button();
            // Child 0 is the only friend, 阿狼.
            names.NameList.Parent_List.GetChild(0).GetComponent<Button>().onClick.Invoke();
            chat.SomeOneInput.text = "来组队";
            chat.OnClick_SendSomeOne_Button();

            Assert.Equal("阿狼", chat.SomeOneName.text);
            // The last recorded SDK call is a bind-info lookup for 1002 rather than a channel
            // message.
            Assert.Equal("YunVaGetThirdBindInfo 1002", calls[calls.Count - 1]);
            // Cleanup resets the friend data and ChatData's selection and callback, because these
            // singletons hold the chosen friend.
            Singleton<PlayerFriendInfoBll>.Instance.ClearFriendData();
            ChatData.Instance.selectedID = 0;
            ChatData.Instance.changeSomeTextBack = null;
        }

        /// <summary>
        /// The player page must refuse to blacklist the player himself with a localised tip. It
        /// must send a blacklist request for any other player.
        /// </summary>
        [Fact]
        public void TheChatsPlayerPageBlackListsTheShownPlayerOrShowsWhyNot()
        {
            EngineRun.NewScene();
            var tools = Tools();
            EngineRun.ConnectToServer();
            Player("老王", 0);
            Singleton<BlackListBll>.Instance.InitBlakcList(new SFSArray());
            var chat = NewChatPage();
            PersonFunPageControl page = chat.PersonFunControl.GetComponent<PersonFunPageControl>();
            chat.SetPageActive();

            // 1001 is the player's own id from Player, so this attempt is refused.
            chat.ShowPersonFunPage(1001, "老王", 0, 5);
            page.OnClick_BlackList_Button();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(61007), tools.Current_Tips);
            // The refused attempt sent nothing.
            Assert.Empty(StandInServer.Received);

            chat.ShowPersonFunPage(1002, "阿狼", 0, 9);
            page.OnClick_BlackList_Button();
            // No events are processed, so only the sent bId is checked.
            Assert.Equal(1002, StandInServer.Received[0].Params.GetInt("bId"));
            // The chat callback is cleared, because ChatData is a singleton.
            ChatData.Instance.changeSomeTextBack = null;
        }

        /// <summary>
        /// A best grade of "0" in the other-info table must be shown as "无".
        /// </summary>
        [Fact]
        public void TheInfoPageOfAPlayerWhoHasNotPlayedPvpShowsNoBestGrade()
        {
            EngineRun.NewScene();
            Player("老王", 0);
            PlayerGameDataInfoBll.GetPlayerOtherInfo()["maxgrade"] = "0";
            // A ShowModelController with a model parent is created, because the info page is
            // expected to find one when it updates.
            new GameObject("3DShow").AddComponent<ShowModelController>().Model_parent = new GameObject("Model").transform;
            var page = new GameObject("MessageControl").AddComponent<MessagePageControl>();
            page.uiMessage = new MessagePageControl.UIMessage { Text_Challege = NewText("Challege"), Text_HightScore = NewText("HightScore"), Text_MaxRank = NewText("MaxRank") };

            page.UpdataData();

            Assert.Equal("无", page.uiMessage.Text_MaxRank.text);
        }

        /// <summary>
        /// Join applications handed to LegionSystemManager before the page opens must be listed in
        /// order. Opening the page a second time must still succeed.
        /// </summary>
        [Fact]
        public void TheManagerPageShowsTheJoinApplicationsAndOpensAgain()
        {
            EngineRun.NewScene();
            var page = new GameObject("LegionManagerPage").AddComponent<LegionManagerPage>();
            page.PageObj = page.gameObject;
            LegionManagerItem person;
            page.UIcreateChildrenPerson = NewList("Persons", out person);
            person.gameObject.AddComponent<Button>();
            LegionJionItem join;
            page.UICreateChildrenJion = NewList("Joins", out join);
            join.Name = ChildText(join, "Name");
            join.LV = ChildText(join, "LV");
            join.ApplyTime = ChildText(join, "ApplyTime");
            join.Icon = new GameObject("Icon").AddComponent<Image>();
            join.Icon.transform.SetParent(join.transform);
            ISFSObject reply = Reply(true, 0);
            ISFSArray form = new SFSArray();
            foreach (string name in new[] { "阿狼", "小七" })
            {
                ISFSObject apply = new SFSObject();
                apply.PutUtfString("nickName", name);
                apply.PutLong("applyTime", 0);
                foreach (string key in new[] { "playerId", "iconId", "userlevel" }) apply.PutInt(key, 1);
                form.AddSFSObject(apply);
            }
            reply.PutSFSArray("form", form);
            // The manager keeps the application list, and the page reads it when it is activated.
            Singleton<LegionSystemManager>.Instance.HandleGetApplyForLegionListResponse(reply);

            page.SetPageActive();
            Transform joins = page.UICreateChildrenJion.Parent_List;
            Assert.Equal(2, joins.childCount);
            // Rows follow the order of the reply's "form" array.
            Assert.Equal("阿狼", joins.GetChild(0).GetComponent<LegionJionItem>().Name.text);
            Assert.Equal("小七", joins.GetChild(1).GetComponent<LegionJionItem>().Name.text);

            // A second activation runs with the rows already built. The test passes only if this
            // call completes without an exception.
            page.SetPageActive();
        }
    }
}
