using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CrewTests
    {
        static Text NewText(string name, string text = "")
        {
            var t = new GameObject(name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        [Fact]
        public void TeamCampChoosesAMercenaryToCompareAndTakesItBackOut()
        {
            EngineRun.NewScene();
            var camp = new GameObject("MercenaryCamp").AddComponent<MercenaryCamp>();
            camp.PageObj = camp.gameObject;
            camp.ChoiceActive = new GameObject("ChoiceActive");
            camp.ChoiceActive.SetActive(false);
            camp.TheMercenaryName = NewText("TheMercenaryName");
            camp.TheMercenaryPower = NewText("TheMercenaryPower");
            camp.TheChoiceName = NewText("TheChoiceName");
            camp.TheChoicePower = NewText("TheChoicePower");
            var head = new GameObject("MercenaryHead").AddComponent<MercenaryImages>();
            head.MercenaryName = NewText("Name", "黑桃A");
            head.Power = NewText("Power", "战力 5300");
            head.ChoiceMark = new GameObject("ChoiceMark");
            head.ChoiceMark.SetActive(false);
            Engine.RunFrame();

            head.ChoiceMe();
            Assert.True(camp.ChoiceActive.activeSelf);
            Assert.True(head.ChoiceMark.activeSelf);
            Assert.Equal("已上阵      红桃K", camp.TheMercenaryName.text);
            Assert.Equal("当前选择      黑桃A", camp.TheChoiceName.text);
            Assert.Equal("战力        <color=red>5300</color>", camp.TheChoicePower.text);

            head.ChoiceMe();
            Assert.False(camp.ChoiceActive.activeSelf);
            Assert.Equal("当前选择      未选择", camp.TheChoiceName.text);
            Assert.Equal("战力        <color=red>0</color>", camp.TheChoicePower.text);
        }
    }
}
