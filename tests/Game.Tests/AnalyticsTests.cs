using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Model;
using Sfs2X;
using Sfs2X.Entities.Data;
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
            [Fact]
        public void AnalyticsRecordIsSentToTheAnalyticsZoneAsALogin()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            var logins = new List<string>();
            ISFSObject sent = null;
            StandInServer.LoginHandler = (user, zone, data) => { logins.Add(zone); sent = data; return null; };

            MonoSingleton<DataAnalyticsConnection>.Instance.LogData(new DaModel(DALogType.PVE_COMPLETE, "1-3"));
            Engine.RunFrames(10);

            Assert.Equal(new[] { SystemConfig.AnalyticsZone }, logins);
            Assert.Equal((int)DALogType.PVE_COMPLETE, sent.GetInt("t"));
            Assert.Equal("1-3", sent.GetUtfString("d"));
            Assert.Equal(SystemConfig.GameCode, sent.GetInt("g"));
        }

        [Fact]
        public void AnalyticsConnectionRetriesAfterAFailedConnect()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            ISFSObject sent = null;
            StandInServer.LoginHandler = (user, zone, data) => { sent = data; return null; };
            StandInServer.ConnectionFails = true;

            MonoSingleton<DataAnalyticsConnection>.Instance.LogData(new DaModel(DALogType.SHOP_TEN, "box"));
            Engine.RunFrames(10);
            Assert.Null(sent);

            StandInServer.ConnectionFails = false;
            Engine.RunSeconds(SystemConfig.pvpReconnectDealyTime + 1);
            Assert.Equal("box", sent.GetUtfString("d"));

            // a connection that keeps failing is given up after the threshold of tries
            StandInServer.ConnectionFails = true;
            MonoSingleton<DataAnalyticsConnection>.Instance.LogData(new DaModel(DALogType.SHOP_TEN, "ten"));
            Engine.RunSeconds((SystemConfig.pvpReconnectDealyTime + 1) * SystemConfig.pvpReconnectThreshold);
            StandInServer.ConnectionFails = false;
            Engine.RunSeconds(SystemConfig.pvpReconnectDealyTime + 1);
            Assert.Equal("box", sent.GetUtfString("d"));
        }

        [Fact]
        public void MonitoredValueReportsEachChangeWithItsOldValue()
        {
            var seen = new List<string>();
            DataMonitorManager.Instance.RegisterDataHandler("Test.guideStep", (old, now, reason) => seen.Add(old + ">" + now.Data + ":" + reason));
            DataMonitorManager.Instance.Reson = "guide";
            DataMonitorManager.Instance.RecordIncrment("Test.guideStep", 1);
            DataMonitorManager.Instance.RecordIncrment("Test.guideStep", 2);

            Assert.Equal(new[] { "0>1:guide", "1>3:guide" }, seen);
            Assert.Equal(3, DataMonitorManager.Instance.Get("Test.guideStep"));
        }

        [Fact]
        public void GmPageAsksTheServerForItsContactsAndOpensWithThemWhenTheyArrive()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("si", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutUtfStringArray("info", new[] { "QQ 80001", "gm@game" });
                call.Reply("si", reply);
            });
            var page = new GameObject("GM_Control").AddComponent<GMPageControl>();
            page.PageObj = new GameObject("GM_Page");
            page.PageObj.SetActive(false);
            page.Content = new GameObject("Content");
            Text content = page.Content.AddComponent<Text>();

            page.SetPageActive();
            Assert.Contains(StandInServer.Received, c => c.Command == "si");
            Assert.False(page.PageObj.activeSelf);

            connection.ProcessEvents();
            Assert.Equal("QQ 80001\ngm@game\n", content.text);
            Assert.True(page.PageObj.activeSelf);
        }
            [Fact]
        public void FpsControlLetsTheScreenTurnBetweenLandscapesAndPinsTheFrameRate()
        {
            EngineRun.NewScene();
            var fps = new GameObject("ShowFPS").AddComponent<ShowFPSControl>();
            fps.IsFrameStatic = true;
            fps.TargetFrameRate = 45;
            Engine.RunFrame();

            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
            Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
            Assert.Equal(45, Application.targetFrameRate);
        }
    }
}
