using System;
using System.IO;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Dal;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.InGame.Data;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        // Guides and stories come from the config tables: game.db under a fresh persistent folder, made from the schema.
        static TutorialTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tutorial-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        }

        static void Insert(string sql)
        {
            GameBaseDal.GetSqliteDatabase().ExecuteScript(sql);
        }

        // A sprite asset as the game keeps them: a prefab under Resources/Sprite carrying a SpriteRenderer.
        static Sprite SpriteAsset(string name)
        {
            var prefab = new GameObject(name);
            Sprite sprite = prefab.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/" + name);
            Resources.Register("Sprite/" + name, prefab);
            return sprite;
        }

        static T StoryPage<T>(GameObject story) where T : BasicPageControl
        {
            var child = new GameObject(typeof(T).Name);
            child.transform.SetParent(story.transform);
            T page = child.AddComponent<T>();
            page.PageObj = child;
            return page;
        }

        static Text NewText(string name, Transform parent)
        {
            Text text = new GameObject(name).AddComponent<Text>();
            text.transform.SetParent(parent);
            return text;
        }

        [Fact]
        public void FirstTeachingPlaysTheTeacherModeAndOpensTheTeachingPageOnTheFightsCanvas()
        {
            EngineRun.NewScene();
            var teacher = new GameObject("FirstTeach");
            teacher.AddComponent<FirstTeachManager>().IsNeedTeach = 1;
            Init init = teacher.AddComponent<Init>();

            init.UpdateInit();
            Engine.RunFrame();

            Assert.Equal(MainGameMode.TEACHER, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode);
            Assert.Equal("InGame", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("FirstTeach"));

            // the fight scene's objects: its canvas and music; the teaching page prefab
            new GameObject("Canvas");
            GameObject music = new GameObject("MusicManager");
            music.AddComponent<MusicManager>();
            var prefab = new GameObject("FirstTeachPage");
            prefab.AddComponent<FirstTeachPageControl>();
            Resources.Register("Pre_UI/FirstTeachPage", prefab);
            init.UpdateInit();
            Assert.Null(GameObject.Find("Canvas/FirstTeachPage(Clone)"));

            init.IsInitReady = true;
            init.UpdateInit();

            Assert.NotNull(GameObject.Find("Canvas/FirstTeachPage(Clone)").GetComponent<FirstTeachPageControl>());
            Assert.Equal("JX_1", music.GetComponents<AudioSource>()[2].clip.name);
        }
            [Fact]
        public void FreshmanGuideStartsWhenThePlayersLevelReachesItsTriggerAndWalksItsSteps()
        {
            EngineRun.NewScene();
            Insert("insert into protagonistprop(id,name) values (1,'leader');");
            Insert("insert into guidetrigger(id,dataKey,value) values (1002,'Player.UserLevel',3);");
            Insert("insert into newguideconfig(id,stepId,nextStep,isForce,isKeyStep,isShowPeople,guideText,mark) values (1002,1,2,0,0,1,'welcome','0'),(1002,2,0,0,0,1,'go fight','0');");
            var page = new GameObject("NewGuidePage").AddComponent<FreshmanGuidePageControl>();
            page.PageObj = new GameObject("NewGuidePage_Page");
            GameObject tip = new GameObject("ContinuClickTip");
            Text tipText = new GameObject("Text_Tip").AddComponent<Text>();
            tipText.transform.SetParent(tip.transform);
            page.uiGuide = new FreshmanGuidePageControl.UIGuide
            {
                shade = new GameObject("Shade"), guideText = new GameObject("GuideText"), continuClickTip = tip,
                guideImageButton = new GameObject("GuideImageButton"), imagePeople = new GameObject("People").AddComponent<Image>()
            };
            var hero = new GameObject("Hero3_M");
            hero.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/Hero3_M");
            Resources.Register("Sprite/Hero3_M", hero);
            GameStatusProbe probe = MonoSingleton<GameStatusProbe>.Instance;
            probe.EnableProbe = false;
            probe.EnableProbe = true;

            DataMonitorManager.Instance.Record("Player.UserLevel", 2);
            Engine.RunSeconds(1f);
            Assert.Equal("", tipText.text);

            DataMonitorManager.Instance.Record("Player.UserLevel", 3);
            Engine.RunSeconds(1f);
            Assert.Equal("welcome", tipText.text);
            Assert.Same(hero.GetComponent<SpriteRenderer>().sprite, page.uiGuide.imagePeople.sprite);
            Assert.True(page.PageObj.activeSelf);

            page.OnClick_keepgoing();
            Engine.RunSeconds(1f);
            Assert.Equal("go fight", tipText.text);
            Assert.False(TechDataConfigBll.Instance.GuideIsToggle(1002));

            page.OnClick_keepgoing();
            Assert.True(TechDataConfigBll.Instance.GuideIsToggle(1002));
            Assert.False(page.uiGuide.shade.activeSelf);
        }
            [Fact]
        public void StoryOfTheSectionPlaysItsImagesOneByOneAndIsRememberedAsSeen()
        {
            EngineRun.NewScene();
            Insert("insert into storyconfig(storyId,smallId,trigger,triggerType,storyContext,audio,sex) values "
                + "(1,1,'1,1,2,3',3,'Hero1,Town,3,0.5,Land at once {0},Pilot,Chapter 2','null','1'),(1,2,'0',3,'Hero2,Ruins,0.5,0.5,Hold,Sergeant,Chapter 2','null','1');");
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 77);
            info.PutUtfString("nickName", "Ace");
            ISFSObject response = new SFSObject();
            response.PutSFSObject("PlayeInfo", info);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(response);
            InGameSettingDataManager mode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan;
            mode.SetGameData(MainGameMode.PVE, MainGameDifficulty.EASY, 0);
            mode.CurrentPVELevelData = new PVELevelBasicData(2, 3, false, 1);
            Sprite town = SpriteAsset("Town"), ruins = SpriteAsset("Ruins");
            SpriteAsset("Hero1");
            SpriteAsset("Hero2");
            new GameObject("Canvas");
            // the Story prefab: one page of each kind, the image page with its icon, image and texts
            var story = new GameObject("Story");
            StoryPage<Story>(story);
            StoryPage<Black>(story);
            StoryPage<ImageAndContext>(story);
            StoryPage<StoryAndImage>(story);
            StoryPage<StoryPassControl>(story);
            ImageControl images = StoryPage<ImageControl>(story);
            var iconFrame = new GameObject("IconFrame");
            iconFrame.transform.SetParent(images.transform);
            iconFrame.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
            images.Icon = new GameObject("Icon").AddComponent<Image>();
            images.Icon.transform.SetParent(iconFrame.transform);
            images.image = new GameObject("Image").AddComponent<Image>();
            images.image.transform.SetParent(images.transform);
            images.Context = NewText("Context", images.transform);
            images.Name = NewText("Name", images.transform);
            images.TitleText = NewText("Title", images.transform);
            images.button = new GameObject("Button").AddComponent<Button>();
            images.button.transform.SetParent(images.transform);
            Resources.Register("Prefabs/Story", story);
            int ended = 0;

            Assert.True(StoryManager.Instance.CheckStoryStartIsTrigger());
            StoryManager.Instance.TriggerStory(() => ended++);
            ImageControl shown = GameObject.Find("Canvas/Story").GetComponentInChildren<ImageControl>();
            Engine.RunSeconds(1f);
            Assert.Same(town, shown.image.sprite);
            Assert.Equal("Pilot", shown.Name.text);
            Assert.StartsWith("Land", shown.Context.text);
            Assert.DoesNotContain("Ace", shown.Context.text);

            // the player taps through: the text hurries to its end, the next tap turns the page
            shown.Onclick();
            Engine.RunSeconds(1f);
            Assert.Equal("Land at once <color=#00ff00>Ace</color>", shown.Context.text);
            shown.Onclick();
            Engine.RunSeconds(2f);
            Assert.Same(ruins, shown.image.sprite);
            Assert.Equal("Hold", shown.Context.text);
            Assert.Equal(0, ended);

            // the last page turns by itself after a while: the story ends and is not shown again
            Engine.RunSeconds(6f);
            Assert.Equal(1, ended);
            Assert.Null(GameObject.Find("Canvas/Story"));
            Assert.False(StoryManager.Instance.CheckStoryStartIsTrigger());
        }
    }
}
