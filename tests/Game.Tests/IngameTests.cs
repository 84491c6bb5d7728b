using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IngameTests
    {
        [Fact]
        public void DestorySelfRemovesItsObjectAfterItsTime()
        {
            EngineRun.NewScene();
            var effect = new GameObject("effect");
            effect.AddComponent<DestorySelf>().dtime = 1f;
            var shell = new GameObject("shell");
            var hide = shell.AddComponent<DestorySelf>();
            hide.dtime = 1f;
            hide.IsDestory = false;

            Engine.RunSeconds(0.9f);
            Assert.True(effect);
            Assert.True(shell.activeSelf);

            Engine.RunSeconds(0.2f);
            Assert.False(effect);
            Assert.True(shell);
            Assert.False(shell.activeSelf);
        }
    }
}
