using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock for the process: tests run one at a time, each on a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class EngineRun
    {
        public static void NewScene()
        {
            Engine.ClearScene(true);
            Time.timeScale = 1f;
        }
    }
}
