using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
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
    }
}
