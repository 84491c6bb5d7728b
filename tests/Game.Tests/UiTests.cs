using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UiTests
    {
        static AllPageManager NewManager()
        {
            EngineRun.NewScene();
            var manager = new GameObject("AllPageManager");
            manager.AddComponent<GameAudioManager>();
            return manager.AddComponent<AllPageManager>();
        }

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

            manager.ChangePageWithButtonClick("Chat_Page", false);
            manager.ChangePageWithButtonClick("About_Page", false);
            Assert.False(chat.PageObj.activeSelf);
            Assert.True(about.PageObj.activeSelf);
            Assert.Equal("Chat_Page", about.ComeFromPage);
            Assert.Equal("About_Page", manager.currentPageName);

            manager.ChangePageWhitReturnButton();
            Assert.True(chat.PageObj.activeSelf);
            Assert.False(about.PageObj.activeSelf);
            Assert.Equal("About_Page", manager.lastPageName);
            Assert.Same(chat, manager.GetPageControl<ChatPageControl>("Chat_Page"));
        }

        [Fact]
        public void OpeningAPageWithTheButtonSoundPlaysItOnTheAudioSource()
        {
            AllPageManager manager = NewManager();
            NewPage<ChatPageControl>("Chat_Page");
            Resources.Register("Audio/UI_Button_Common", new AudioClip { name = "UI_Button_Common", length = 0.5f });

            manager.ChangePageWithButtonClick("Chat_Page");

            AudioSource source = manager.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal("UI_Button_Common", source.clip.name);
        }
    }
}
