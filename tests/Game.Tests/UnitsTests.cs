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
    }
}
