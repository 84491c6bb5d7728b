using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void BattleBuildsTheLevelsBunkerWhoseShotBlocksBreakDownTheirColumn()
        {
            EngineRun.NewScene();
            var wall = new GameObject("Wall");
            foreach (string block in new[] { "1_1", "1_2", "2_1" })
            {
                new GameObject(block).transform.SetParent(wall.transform);
            }
            Resources.Register("Prefabs/WorldObjects/Wall", wall);
            MainGameControl game = IngameTests.PveBattle();
            Engine.RunFrames(10);

            BunkerControl bunker = Assert.Single(BunkerFactory.Instance.AllBunkerList);
            Assert.Equal("3", bunker.name);
            Assert.Equal(new Vector3(2f, 0f, 3f), bunker.transform.position);

            bunker.BunkerDecreaseHealth(new DamageData { DamageName = "1_2", Damage = 20 });
            Assert.True(bunker.transform.Find("1_2").gameObject.activeSelf);
            bunker.BunkerDecreaseHealth(new DamageData { DamageName = "1_2", Damage = 20 });
            Assert.False(bunker.transform.Find("1_2").gameObject.activeSelf);
            Assert.False(bunker.transform.Find("1_1").gameObject.activeSelf);
            Assert.True(bunker.transform.Find("2_1").gameObject.activeSelf);
        }
    
        [Fact]
        public void ShieldBunkerRaisesAndLowersItsShieldInTurns()
        {
            EngineRun.NewScene();
            var bunker = new GameObject("ShieldBunker");
            var shield = new GameObject("Shield");
            shield.transform.SetParent(bunker.transform);
            var control = bunker.AddComponent<ShieldBunkerControl>();
            typeof(ShieldBunkerControl).GetField("shield", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, shield);

            // Shown for 2 to 6 seconds, then hidden for 1 to 4: over 11 seconds it is up, down and up again.
            var turns = new List<bool>();
            for (float t = 0f; t < 11f; t += Engine.FrameTime)
            {
                Engine.RunFrame();
                if (turns.Count == 0 || turns[turns.Count - 1] != shield.activeSelf)
                {
                    turns.Add(shield.activeSelf);
                }
            }
            Assert.True(turns.Count >= 3);
            Assert.Equal(new[] { true, false, true }, turns.GetRange(0, 3));
        }
    }
}
