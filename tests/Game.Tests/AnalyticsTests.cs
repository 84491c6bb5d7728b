using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AnalyticsTests
    {
        [Fact]
        public void FeedbackPageCountsTheCharactersLeftAsThePlayerTypes()
        {
            EngineRun.NewScene();
            var page = new GameObject("Feedback_Control").AddComponent<FeedbackPageControl>();
            page.TextInputField = new GameObject("TextInputField").AddComponent<InputField>();
            page.TextInputField.characterLimit = 200;
            page.Text_Tips_Help_Num = new GameObject("Text_Tips_Help_Num");
            Text left = page.Text_Tips_Help_Num.AddComponent<Text>();

            page.TextInputField.text = "the rifle jams";
            page.OnValueChange_FeedbackText();

            Assert.Equal("186", left.text);
        }

        [Fact]
        public void DebugViewShowsTheLastLineOnItsText()
        {
            EngineRun.NewScene();
            var view = new GameObject("DebugShowView");
            Text text = view.AddComponent<Text>();
            view.AddComponent<DebugShowView>();
            Engine.RunFrame();

            DebugShowView.Instance.Debug("ping 32ms");

            Assert.Equal("ping 32ms", text.text);
        }
    }
}
