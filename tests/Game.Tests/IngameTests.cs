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
    

        [Fact]
        public void KeyIShakesTheCameraUpAndDownAndPutsItBack()
        {
            EngineRun.NewScene();
            var camera = new GameObject("camera");
            camera.transform.localPosition = new Vector3(0f, 1f, -3f);
            var shake = camera.AddComponent<CameraShakeControl>();
            shake.Camerashake = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            Engine.RunFrame();

            Input.SetKey(KeyCode.I, false);
            Engine.RunFrame();
            Engine.RunSeconds(0.4f);
            Assert.True(camera.transform.localPosition.y > 20f);
            Assert.Equal(-3f, camera.transform.localPosition.z, 3);

            Engine.RunSeconds(0.7f);
            Assert.Equal(new Vector3(0f, 1f, -3f), camera.transform.localPosition);
        }

        [Fact]
        public void MouseMovesTurnTheLookAxesBySensitivity()
        {
            EngineRun.NewScene();
            var look = new GameObject("look").AddComponent<InputMouseLookInPC>();
            look.InputX = new GameObject("x").AddComponent<InputItemProperty>();
            look.InputY = new GameObject("y").AddComponent<InputItemProperty>();
            look.Sensitivity = 2f;
            look.IsActive = true;

            Input.SetAxis("Mouse X", 0.5f);
            Input.SetAxis("Mouse Y", -1f);
            Engine.RunFrames(2);
            Input.SetAxis("Mouse X", 0f);
            Input.SetAxis("Mouse Y", 0f);

            Assert.Equal(1f, look.InputX.axis);
            Assert.Equal(-2f, look.InputY.axis);
        }
    }
}
