/*
 * These xUnit tests build Unity scenes entirely in code and check how the page managers switch
 * pages, play sounds and music, show tips and fill the main page. Each test starts from
 * EngineRun.NewScene, then a helper puts the audio manager and a page manager on one root object,
 * and NewPage pairs a control with an initially hidden page object. Clips and prefabs that the
 * code under test loads by path are supplied beforehand through Resources.Register.
 * Engine.RunFrame and Engine.RunSeconds advance time where behaviour depends on frames or delays.
 * Assertions then read page activity, navigation fields, AudioSource state and label text.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UiTests
    {
        /// <summary>
        /// GameAudioManager sits on the same object as AllPageManager, so the button-sound test can
        /// reach the playing AudioSource through manager.GetComponent.
        /// </summary>
        static AllPageManager NewManager()
        {
            EngineRun.NewScene();
            var manager = new GameObject("AllPageManager");
            manager.AddComponent<GameAudioManager>();
            return manager.AddComponent<AllPageManager>();
        }

        /// <summary>
        /// The control object is named by swapping "_Page" for "_Control", so "Chat_Page" gives
        /// "Chat_Control", while "ShopBoxShowPage" contains no "_Page" and keeps its name. The page
        /// object starts inactive so that opening it shows up as activeSelf turning true.
        /// </summary>
        static T NewPage<T>(string pageName) where T : BasicPageControl
        {
            var control = new GameObject(pageName.Replace("_Page", "_Control")).AddComponent<T>();
            control.PageObj = new GameObject(pageName);
            control.PageObj.SetActive(false);
            return control;
        }

        [Fact]
        public void OpensPagesByNameAndGoesBackWithTheReturnButton()
        {
            AllPageManager manager = NewManager();
            var chat = NewPage<ChatPageControl>("Chat_Page");
            var about = NewPage<AboutPageControl>("About_Page");

            // Both calls here pass false, while the sound test below leaves this argument out and
            // expects a clip to play.
            manager.ChangePageWithButtonClick("Chat_Page", false);
            manager.ChangePageWithButtonClick("About_Page", false);
            Assert.False(chat.PageObj.activeSelf);
            Assert.True(about.PageObj.activeSelf);
            // Opening About from Chat records Chat as the page it came from.
            Assert.Equal("Chat_Page", about.ComeFromPage);
            Assert.Equal("About_Page", manager.currentPageName);

            // Going back reactivates Chat and hides About, and lastPageName then holds About_Page,
            // the page just left.
            manager.ChangePageWhitReturnButton();
            Assert.True(chat.PageObj.activeSelf);
            Assert.False(about.PageObj.activeSelf);
            Assert.Equal("About_Page", manager.lastPageName);
            // The lookup by name must return the very control created above.
            Assert.Same(chat, manager.GetPageControl<ChatPageControl>("Chat_Page"));
        }

        [Fact]
        public void OpeningAPageWithTheButtonSoundPlaysItOnTheAudioSource()
        {
            AllPageManager manager = NewManager();
            NewPage<ChatPageControl>("Chat_Page");
            // The clip is registered before the click because the sound is loaded by this path at
            // play time; the assertions run with no frame advanced.
            Resources.Register("Audio/UI_Button_Common", new AudioClip { name = "UI_Button_Common", length = 0.5f });

            manager.ChangePageWithButtonClick("Chat_Page");

            AudioSource source = manager.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal("UI_Button_Common", source.clip.name);
        }

        /// <summary>
        /// The root carries the audio, music and system components the tool manager works with, and
        /// AllPageList starts empty so each test adds only the pages it needs.
        /// </summary>
        static CommonToolPageManager NewToolPageManager()
        {
            EngineRun.NewScene();
            var root = new GameObject("CommonToolPageManager");
            root.AddComponent<GameAudioManager>();
            root.AddComponent<MusicManager>();
            root.AddComponent<SystemControl>();
            var manager = root.AddComponent<CommonToolPageManager>();
            manager.AllPageList = new System.Collections.Generic.List<CommonToolPageManager.CommonPageItem>();
            return manager;
        }

        [Fact]
        public void OpeningTheTreasureBoxPagePlaysItsMusicOnTheMusicManager()
        {
            CommonToolPageManager manager = NewToolPageManager();
            var box = NewPage<ShopBoxPageControl>("ShopBoxShowPage");
            box.boxParticle = new GameObject("BoxParticle");
            manager.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShopBoxShowPage", BasicPageCon = box });
            Resources.Register("Audio/Menu_Horror11", new AudioClip { name = "Menu_Horror11", length = 3f });

            manager.OpenToolPageWithName("ShopBoxShowPage", false);

            Assert.True(box.PageObj.activeSelf);
            // The music manager may hold several AudioSources, so the check accepts any one that
            // is playing the registered clip.
            Assert.Contains(MusicManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Menu_Horror11");
            // After one open, OpenPageName lists exactly that page.
            Assert.Equal(new[] { "ShopBoxShowPage" }, manager.OpenPageName);
        }

        [Fact]
        public void ASimpleTipLoadsItsPageShowsTheTextAndClosesItselfAfterAWhile()
        {
            CommonToolPageManager manager = NewToolPageManager();
            // This item has no BasicPageCon, so the manager has to take the control from the
            // registered prefab.
            manager.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "SimpleErrorTipsPage" });
            // The prefab holds an inactive control whose PageObj is its own object, with Text_Tips
            // as a child, mirroring the loaded page.
            var prefab = new GameObject("19_SimpleErrorTipsPage");
            var control = new GameObject("SimpleErrorTipsPageControl").AddComponent<SimpleErrorTipsPageControl>();
            control.transform.SetParent(prefab.transform, false);
            control.PageObj = control.gameObject;
            control.Text_Tips = new GameObject("Text_Tips").AddComponent<UnityEngine.UI.Text>();
            control.Text_Tips.transform.SetParent(control.transform, false);
            control.gameObject.SetActive(false);
            Resources.Register("Prefabs/CommonToolPage/19_SimpleErrorTipsPage", prefab);

            ShowPageTip.GetInstance().ShowSimpleErrorTip("金币不足");

            // The control found by name is a new instance from the prefab, not the template, and
            // sits under an object named after the page.
            var shown = (SimpleErrorTipsPageControl)manager.GetControl("SimpleErrorTipsPage");
            Assert.NotSame(control, shown);
            Assert.Equal("SimpleErrorTipsPage", shown.transform.parent.name);
            Assert.True(shown.PageObj.activeSelf);
            Assert.Equal("金币不足", shown.Text_Tips.text);
            // Two seconds later the tip has closed itself.
            Engine.RunSeconds(2f);
            Assert.False(shown.PageObj.activeSelf);
        }

        [Fact]
        public void TheMainPageShowsThePlayersNameLevelAndMoneyFromThePlayersData()
        {
            AllPageManager manager = NewManager();
            var info = new Sfs2X.Entities.Data.SFSObject();
            info.PutInt("playerId", 77);
            info.PutUtfString("nickName", "Ann");
            info.PutInt("userLevel", 1);
            info.PutInt("skinId", 2);
            var data = new Sfs2X.Entities.Data.SFSObject();
            // The key "PlayeInfo" is the one this test expects the player data to be read from.
            data.PutSFSObject("PlayeInfo", info);
            MelvaLio.Bll.PlayerGameDataInfoBll.SetPlayerGameDataInfo(data);
            var resources = new Sfs2X.Entities.Data.SFSArray();
            // SoftMoney 1500 and HardMoney 30 should appear as "1500" and "30" on the money
            // labels.
            resources.AddSFSObject(Resource(MelvaLio.Model.ResourceTypeEnum.SoftMoney, 1500));
            resources.AddSFSObject(Resource(MelvaLio.Model.ResourceTypeEnum.HardMoney, 30));
            MelvaLio.Bll.PlayerResourceBll.InitPlayerResource(resources);

            var models = new GameObject("3DShow").AddComponent<ShowModelController>();
            models.Model_parent = new GameObject("Model").transform;
            new GameObject("SystemControl").AddComponent<SystemControl>();
            new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>().AllPageList = new System.Collections.Generic.List<CommonToolPageManager.CommonPageItem>();
            var main = NewPage<MainUIPageControl>("MainUI_Page");
            main.Image_NewButton = new GameObject("New").AddComponent<UnityEngine.UI.Image>();
            main.Image_FristButton = new GameObject("First").AddComponent<UnityEngine.UI.Button>();
            var basic = Child(main.gameObject, "PlayerInfo").AddComponent<PlayerBasicInfoItem>();
            basic.uiPlayerBasicInfoItem = new PlayerBasicInfoItem.UIPlayerBasicInfoItem
            {
                Text_NickName = Child(basic.gameObject, "Name").AddComponent<UnityEngine.UI.Text>(),
                Text_Level = Child(basic.gameObject, "Level").AddComponent<UnityEngine.UI.Text>(),
            };
            // the task bar's prefab is whole before its Awake runs
            var bar = new GameObject("TaskBar_Control");
            bar.SetActive(false);
            var taskBar = bar.AddComponent<TaskBarPageControl>();
            taskBar.PageObj = Child(bar, "TaskBar_Page");
            Child(taskBar.PageObj, "TitleBG").AddComponent<CanvasGroup>();
            taskBar.PageName = Child(taskBar.PageObj, "TitleBG").AddComponent<UnityEngine.UI.Text>();
            var money = Child(bar, "Money").AddComponent<UserBasicInfoItem>();
            money.uiUserBasicInfoItem = new UserBasicInfoItem.UIUserBasicInfoItem
            {
                Text_SoftMoney = Child(money.gameObject, "Soft").AddComponent<UnityEngine.UI.Text>(),
                Text_HardMoney = Child(money.gameObject, "Hard").AddComponent<UnityEngine.UI.Text>(),
            };
            // Activating the finished hierarchy runs the bar's Awake once, with all children in
            // place.
            bar.SetActive(true);
            Engine.RunFrame();

            // The model parent is hidden first so the assertion below shows that opening the main
            // page makes it active again.
            models.Model_parent.gameObject.SetActive(false);
            manager.ChangePageWithButtonClick("MainUI_Page", false);
            // The task bar is refreshed after the page change so its labels read the data set
            // above.
            taskBar.SetPageActive();

            Assert.True(main.PageObj.activeSelf);
            Assert.True(models.Model_parent.gameObject.activeSelf);
            Assert.False(SystemControl.Instance.isHideBefore);
            Assert.Equal("Ann", basic.uiPlayerBasicInfoItem.Text_NickName.text);
            Assert.Equal("1", basic.uiPlayerBasicInfoItem.Text_Level.text);
            Assert.Equal("1500", money.uiUserBasicInfoItem.Text_SoftMoney.text);
            Assert.Equal("30", money.uiUserBasicInfoItem.Text_HardMoney.text);
        }

        /// <summary>
        /// An entry pairs the enum's integer as resourceId with its amount as resourceValue.
        /// </summary>
        static Sfs2X.Entities.Data.ISFSObject Resource(MelvaLio.Model.ResourceTypeEnum type, int value)
        {
            var resource = new Sfs2X.Entities.Data.SFSObject();
            resource.PutInt("resourceId", (int)type);
            resource.PutInt("resourceValue", value);
            return resource;
        }

        /// <summary>
        /// SetParent is called without a second argument, so the child keeps its world position.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }
    }
}
