using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingAnimationTurnsItsImagesEachFrameUntilStopped()
        {
            EngineRun.NewScene();
            var wheel = new GameObject("wheel");
            var page = new GameObject("LoadingPage");
            var control = page.AddComponent<LoadingAnimationControl>();
            control.Page = page;
            control.Anima = new List<LoadingAnimationControl.RotateAnimation>
            {
                new LoadingAnimationControl.RotateAnimation { tex = wheel, Speed = 0.25f, IsLeftRotate = true }
            };

            Engine.RunSeconds(0.5f);
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);

            control.StopPlay();
            Engine.RunSeconds(0.5f);
            Assert.Equal(315f, wheel.transform.localEulerAngles.z, 1);
            Assert.False(page.activeSelf);
        }
    }
}
