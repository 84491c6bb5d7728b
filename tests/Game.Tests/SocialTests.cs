using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        static Text NewText(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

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

            item.InitData("[战队]", "集合打GVE", (id, name, vip, level) => { calledId = id; calledName = name; }, "Lv5:老王", 1007);
            item.button.onClick.Invoke();

            Assert.Equal("[战队]", item.Channel.text);
            Assert.Equal("<color=#FF0000>Lv5:老王:</color>集合打GVE", item.Content.text);
            Assert.Equal(1007, calledId);
            Assert.Equal("老王", calledName);
        }

        [Fact]
        public void AMemberManagementConfirmShowsTheDutyAndRunsTheChangeOnYes()
        {
            EngineRun.NewScene();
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

            page.ShowLegionConfig("任命为副队长？", LegionData.ComType.MANAGE, () => { changed = true; });

            Assert.Equal("任命为副队长？", page.ManageDuty.GetComponent<Text>().text);
            Assert.False(page.ContentText.activeSelf);
            Assert.True(page.Button_R.activeSelf);
            Assert.False(page.Button_C.activeSelf);

            page.OnClick_Button_R();
            Assert.True(changed);
            Assert.False(page.PageObj.activeSelf);
        }
    }
}
