/*
 * Drives three tutorial flows through their controllers, each in a fresh scene: the first teaching
 * that switches to teacher mode and loads the fight scene, the freshman guide that starts once a
 * recorded player level reaches its trigger, and the last step of the new guide page. Rows puts
 * guide 1002 into the run's database and Load makes the Blls read it, so both run before these
 * tests. Each test builds the objects and prefabs its controller looks up by name, then steps the
 * engine by frames or seconds and checks texts, active flags and recorded values.
 */
using System;
using System.IO;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Dal;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.InGame.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        // Guides come from the config tables: the rows go in before any test, into the one database of the run;
        // the guide and leader Blls, which only these tests read, are loaded at once so no later path change can hide them.
        internal static void Rows()
        {
            // The not-exists select adds the leader row only when protagonistprop is empty, so a
            // database that already has a leader gets no second row.
            Insert("insert into protagonistprop(id,name) select 1,'leader' where not exists (select 1 from protagonistprop);");
            // Guide 1002 fires on Player.UserLevel at 3; the freshman test records 2 and then 3
            // under that key to see it stay off below the trigger and start at it.
            Insert("insert into guidetrigger(id,dataKey,value) values (1002,'Player.UserLevel',3);");
            // Step 1 leads to step 2, and step 2's nextStep of 0 ends the guide, which is why the
            // second continue click marks 1002 as toggled.
            Insert("insert into newguideconfig(id,stepId,nextStep,isForce,isKeyStep,isShowPeople,guideText,mark) values (1002,1,2,0,0,1,'welcome','0'),(1002,2,0,0,0,1,'go fight','0');");
        }

        internal static void Load()
        {
            // The results are dropped: the calls only make each Bll read its table while the rows
            // above are in the database.
            TechDataConfigBll.Instance.GuideIsToggle(0);
            ProtagonistPropBll.Instance.GetProtagonistPropModel();
        }

        static void Insert(string sql)
        {
            GameBaseDal.GetSqliteDatabase().ExecuteScript(sql);
        }

        [Fact]
        public void FirstTeachingPlaysTheTeacherModeAndOpensTheTeachingPageOnTheFightsCanvas()
        {
            EngineRun.NewScene();
            var teacher = new GameObject("FirstTeach");
            teacher.AddComponent<FirstTeachManager>().IsNeedTeach = 1;
            Init init = teacher.AddComponent<Init>();

            // With IsNeedTeach at 1, the first update sets teacher mode, and after one frame the
            // InGame level is loaded while FirstTeach survives.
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
            // Canvas, music and the registered prefab exist now, but while IsInitReady is false
            // the update opens no teaching page.
            init.UpdateInit();
            Assert.Null(GameObject.Find("Canvas/FirstTeachPage(Clone)"));

            // Once IsInitReady is set, the next update puts FirstTeachPage(Clone) under Canvas and
            // plays JX_1 on the MusicManager's third AudioSource.
            init.IsInitReady = true;
            init.UpdateInit();

            Assert.NotNull(GameObject.Find("Canvas/FirstTeachPage(Clone)").GetComponent<FirstTeachPageControl>());
            Assert.Equal("JX_1", music.GetComponents<AudioSource>()[2].clip.name);
        }
            [Fact]
        public void FreshmanGuideStartsWhenThePlayersLevelReachesItsTriggerAndWalksItsSteps()
        {
            EngineRun.NewScene();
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
            // Level 2 is one under the trigger of 3, so a second of probing shows no guide and the
            // tip stays empty.
            DataMonitorManager.Instance.Record("Player.UserLevel", 2);
            GameStatusProbe probe = MonoSingleton<GameStatusProbe>.Instance;
            probe.EnableProbe = false;
            probe.EnableProbe = true;
            Engine.RunSeconds(1f);
            Assert.Equal("", tipText.text);

            // Level 3 meets the trigger: within a second, step 1's "welcome" is shown, the page is
            // active and the people image takes the registered Hero3_M sprite.
            DataMonitorManager.Instance.Record("Player.UserLevel", 3);
            Engine.RunSeconds(1f);
            Assert.Equal("welcome", tipText.text);
            Assert.Same(hero.GetComponent<SpriteRenderer>().sprite, page.uiGuide.imagePeople.sprite);
            Assert.True(page.PageObj.activeSelf);

            // Continue moves to step 2; the guide does not count as toggled while a step remains.
            page.OnClick_keepgoing();
            Engine.RunSeconds(1f);
            Assert.Equal("go fight", tipText.text);
            Assert.False(TechDataConfigBll.Instance.GuideIsToggle(1002));

            // Step 2 has nextStep 0, so this click ends guide 1002: it is toggled and the shade is
            // hidden.
            page.OnClick_keepgoing();
            Assert.True(TechDataConfigBll.Instance.GuideIsToggle(1002));
            Assert.False(page.uiGuide.shade.activeSelf);
        }

        [Fact]
        public void NextOnTheLastGuideStepClosesTheGuidePage()
        {
            EngineRun.NewScene();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            var page = new GameObject("NewGuideControl").AddComponent<NewGuidePageControl>();
            page.PageObj = new GameObject("NewGuidePage");
            page.uiGuide = new NewGuidePageControl.UIGuide { Shade = new GameObject("Shade") };
            DataMonitorManager.Instance.Record("startGuideNow", 0);
            // newGuideId points at the last entry of newGuideList, e.g. 4 when the list holds five
            // guides, with startGuideNow at 0.
            UICommonPageData.Instance.newGuideId = page.newGuideList.Count - 1;

            page.ClickNextStep();

            Assert.False(page.PageObj.activeSelf);
            // Next on the last step hides PageObj and records startGuideNow as 1; Convert accepts
            // whatever numeric type Get returns.
            Assert.Equal(1, Convert.ToInt32(DataMonitorManager.Instance.Get("startGuideNow")));
        }
    }
}
