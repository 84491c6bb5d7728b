using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock for the process: tests run one at a time, each on a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class EngineRun
    {
        // The game's Blls read their config tables once, on first use: every test class's static constructor (where config
        // rows go in) runs when the test assembly loads, before any test can make a Bll read its table.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InsertAllConfigFirst()
        {
            foreach (System.Type type in typeof(EngineRun).Assembly.GetTypes())
            {
                if (type.Name.EndsWith("Tests"))
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                }
            }
        }

        public static void NewScene()
        {
            Engine.ClearScene(true);
            Time.timeScale = 1f;
        }
    }
}
