/*
 * Drives the enemy AI through a scene that the test engine runs. A factory or a PVE battle turns
 * wave data into live enemies, and the tests then run frames or seconds so the enemies move, take
 * hits, get buffs, heal, call other waves and are removed. Wave builds a two-point wave,
 * RegisterTrooper puts the enemy prefab and its message box where the loaders look, and Factory
 * adds the scene objects the factory needs. Each test starts with EngineRun.NewScene, registers
 * prefabs before any enemy is made and fills the wave list before CreateAIByIC or SetGameBegin
 * reads it. One test checks the sound object pool on its own.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Most tests check the live enemies through AIFactory.Instance.AllAliveAIDic, which is keyed
    /// by the wave's IC and loses an enemy when it dies.
    /// </summary>
    public class AiTests
    {
        // An assault trooper as a wave names it: born at its first point, it moves on to the second and does its action there.
        static AIWaveData Wave(int ic, int health, AIActionType second = AIActionType.IDLE_STAND)
        {
            // Unconditional waves are the ones a battle creates as it begins; the wave-birth and
            // monitor tests change BornType after calling this.
            var wave = new AIWaveData { IC = ic, BornType = AIBornType.UNCONDITIONAL };
            // Property.Type picks the prefab "ID"+Type that RegisterTrooper made, so a test that
            // sets another Type must register that number too. MoveSpeed 2 is the speed the buff
            // and walking tests measure against.
            wave.Property = new AIProperty { Type = 1, Name = "trooper", Level = 1, Health = health, Attack = 10, ClipNumber = 3, ReloadTimer = 1f, MoveSpeed = 2f, MonsterType = AIMonsterType.COMMON };
            // The first point is where the enemy is born, (0,0,10), which several tests assert;
            // the second point lies 4 units along x.
            wave.PathPositionList.Add(new Vector3(0f, 0f, 10f));
            wave.PathPositionList.Add(new Vector3(4f, 0f, 10f));
            // Each point's actions sit in a dictionary under key 0. The first point's only action
            // is MOVE, which sends the enemy on to the next point.
            wave.PathActionList.Add(new Dictionary<int, List<AIPathAction>> { { 0, new List<AIPathAction> { new AIPathAction((int)AIActionType.MOVE, 1, 1f) } } });
            // The caller picks the action at the second point, idle by default, so the enemy stays
            // there once it arrives.
            wave.PathActionList.Add(new Dictionary<int, List<AIPathAction>> { { 0, new List<AIPathAction> { new AIPathAction((int)second, 100, 1f) } } });
            return wave;
        }

        // The trooper's model as its asset bundle holds it: an animated body, the gun and the head AIScriptConfig names.
        internal static void RegisterTrooper(int type = 1)
        {
            // The children are looked up by name, so "model", "gun" and "head" must keep these
            // names; the factory test checks the gun by its name.
            var prefab = new GameObject("ID" + type);
            new GameObject("model").AddComponent<Animator>().transform.SetParent(prefab.transform);
            new GameObject("gun").transform.SetParent(prefab.transform);
            new GameObject("head").transform.SetParent(prefab.transform);
            Resources.Register("ID" + type, prefab);
            // The message box is a prefab of its own, loaded by its path. The hit and medic tests
            // read its Hp to see that a change in health reaches it.
            var box = new GameObject("AIMessageBox");
            box.AddComponent<AIMessage_Box>();
            Resources.Register("Prefabs/Enemy/AIMessageBox", box);
        }

        /// <summary>
        /// Builds the smallest scene the factory needs without a battle: the trooper prefab, the
        /// appear control, MainGameTest (whose DebugText the duplicate check reads) and finally the
        /// factory, which is returned so tests can add waves to its own list.
        /// </summary>
        static AIFactory Factory()
        {
            RegisterTrooper();
            new GameObject("AIAppear").AddComponent<AIAppearControl>();
            new GameObject("MainGameTest").AddComponent<MainGameTest>();
            return new GameObject("AIFactory").AddComponent<AIFactory>();
        }

        [Fact]
        public void FactoryMakesAnEnemyWithItsKindsComponentsAtItsFirstPoint()
        {
            EngineRun.NewScene();
            var factory = Factory();
            // The wave must be in the list before CreateAIByIC, which finds the wave by its IC.
            factory.AIWaveDataList.Add(Wave(7, 100));

            AIGetFunction enemy = factory.CreateAIByIC(7);
            // A few frames let the new enemy's components start, so its attack part and its data
            // are set before they are read.
            Engine.RunFrames(3);

            Assert.Equal("7", enemy.gameObject.name);
            Assert.Equal(new Vector3(0f, 0f, 10f), enemy.transform.position);
            // The behaviour class comes from the wave's monster data; a common type-1 monster gets
            // an AssaultTrooper.
            Assert.IsType<AssaultTrooper>(enemy.GetComponent<AIControl>().GetAI);
            Assert.Equal("gun", enemy.AI_Attack.GunPos.name);
            // MaxHP is the wave's Health, 100 here.
            Assert.Equal(100, enemy.AI_Data.MaxHP);
            Assert.Same(enemy.AI_Data, factory.AllAliveAIDic[7]);
            // Creating the same IC a second time returns null and leaves the first enemy
            // registered. It also writes the message asserted on the next line to the test scene's
            // debug text.
            Assert.Null(factory.CreateAIByIC(7));
            Assert.Equal("重复创建AI IC=7", MainGameTest.Instance.DebugText);
        }
    
        [Fact]
        public void FactoryTestSceneBringsItsTestWave()
        {
            EngineRun.NewScene();
            Factory();
            // AIFactoryTest brings a wave of its own. Factory adds no wave, so after one frame the
            // only live enemy is its IC 10101.
            new GameObject("AIFactoryTest").AddComponent<AIFactoryTest>();
            Engine.RunFrame();

            Assert.Equal(new[] { 10101 }, AIFactory.Instance.AllAliveAIDic.Keys);
        }

        [Fact]
        public void BattleBeginBringsTheWaveAndTheEnemyWalksToItsPointFacingThePlayer()
        {
            EngineRun.NewScene();
            // IngameTests.PveBattle builds the battle scene. The trooper is registered after it
            // but before the ten frames that start it.
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            Engine.RunFrames(10);
            // The wave goes into the game's AI data. SetGameBegin creates the unconditional waves
            // straight away, so the enemy is in the dictionary on the next line without running a
            // frame.
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(Wave(8, 100));
            game.SetGameBegin();

            AIFunction_Data enemy = AIFactory.Instance.AllAliveAIDic[8];
            Assert.Equal(new Vector3(0f, 0f, 10f), enemy.transform.position);
            // At speed 2 the 4-unit walk takes about 2 seconds; the other 2 seconds leave room for
            // starting and turning.
            Engine.RunSeconds(4f);

            Assert.True(Vector3.Distance(new Vector3(4f, 0f, 10f), enemy.transform.position) < 0.2f);
            Vector3 toPlayer = (GamePlayerManager.Instance.MainPlayer.transform.position - enemy.transform.position).normalized;
            // Once at its point, the enemy turns to face the main player: a dot product above 0.99
            // means its forward is within a few degrees of the direction to the player.
            Assert.True(Vector3.Dot(toPlayer, enemy.transform.forward) > 0.99f);
        }
    
        [Fact]
        public void HitsTakeTheEnemysHealthAndKillingTheLastEnemyWinsTheBattleWithItsStatistics()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            // The hostage and wave-birth tests also add this control before the battle's frames
            // run.
            new GameObject("EnemyTimeWarmming").AddComponent<EnemyTimeWarmmingControl>();
            Engine.RunFrames(10);
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(Wave(9, 100));
            game.SetGameBegin();
            AIFunction_Data enemy = AIFactory.Instance.AllAliveAIDic[9];
            Engine.RunSeconds(1f);

            // AIDecreaseHealth returns whether the hit killed. 100 − 40 = 60 leaves the enemy
            // alive, so it returns false and the battle stays in game.
            Assert.False(enemy.AIDecreaseHealth(new DamageData { Damage = 40, Type = DamageType.COMMON }));
            Assert.Equal(60, enemy.NowHP);
            Assert.Equal(60, enemy.GetComponentInChildren<AIMessage_Box>().Hp);
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            // 70 is more than the 60 left. The DOT hit kills, returns true and removes the enemy
            // from the live dictionary; as it was the last enemy, the game goes to READYTOEND with
            // a win.
            Assert.True(enemy.AIDecreaseHealth(new DamageData { Damage = 70, Type = DamageType.DOT }));
            Assert.True(enemy.GetComponent<AIControl>().IsDead);
            Assert.False(AIFactory.Instance.AllAliveAIDic.ContainsKey(9));
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager;
            Assert.True(statistics.CommonStatisticsData.GameWin);
            // The statistics count all the damage dealt, 40 + 70 = 110, not only the 60 the enemy
            // had left.
            Assert.Equal(110, statistics.StatisticsDataInPVE.TotalDamage);
            Assert.Equal(1, statistics.StatisticsDataInPVE.MainPlayerData.TotalKillNumber);
            // The dead enemy's object is destroyed within three seconds; Unity's overloaded
            // boolean makes a destroyed object test false.
            Engine.RunSeconds(3f);
            Assert.False(enemy);
        }
    
        [Fact]
        public void HostagesAreNoEnemiesSoKillingTheLastEnemyWinsWhileTheyLive()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            RegisterTrooper(9);
            RegisterTrooper(49);
            new GameObject("EnemyTimeWarmming").AddComponent<EnemyTimeWarmmingControl>();
            Engine.RunFrames(10);
            AIWaveData hostage = Wave(15, 100), harry = Wave(16, 100);
            // Only the first wave keeps type 1. As the asserts below show, the battle's end check
            // does not wait for the types 9 and 49 given to these two.
            hostage.Property.Type = 9;
            harry.Property.Type = 49;
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.AddRange(new[] { Wave(14, 100), hostage, harry });
            game.SetGameBegin();

            // 100 damage equals the wave's 100 health, which is enough to kill.
            AIFactory.Instance.AllAliveAIDic[14].AIDecreaseHealth(new DamageData { Damage = 100, Type = DamageType.DOT });
            // The other two waves are still alive, yet the next two asserts show the battle
            // already won.
            Assert.Equal(new[] { 15, 16 }, AIFactory.Instance.AllAliveAIDic.Keys);
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
        }

        [Fact]
        public void BuffsChangeTheEnemyForTheirTimeAndAreThenTakenOff()
        {
            EngineRun.NewScene();
            var factory = Factory();
            factory.AIWaveDataList.Add(Wave(10, 100));
            AIGetFunction enemy = factory.CreateAIByIC(10);
            Engine.RunFrame();

            // Two buffs run at once: invincibility for 1 second, and a move-speed change of −0.5
            // for 2 seconds.
            enemy.AI_Buff.CreateNewBuff(AIFunction_Buff.BuffType.Invincible, 1f);
            enemy.AI_Buff.CreateNewBuff(AIFunction_Buff.BuffType.ChangeMoveSpeed, 2f, -0.5f);
            // While the enemy is invincible the hit takes nothing, so it returns false.
            Assert.False(enemy.AI_Data.AIDecreaseHealth(new DamageData { Damage = 30, Type = DamageType.COMMON }));
            Assert.Equal(100, enemy.AI_Data.NowHP);
            // The speed change is a share of the wave's MoveSpeed: 2 × (1 − 0.5) = 1.
            Assert.Equal(1f, enemy.AI_Data.getData.Runspeed);

            Engine.RunSeconds(1.2f);
            // After 1.2 seconds the 1-second buff has ended, but the 2-second one is still on.
            Assert.False(enemy.AI_Buff.IsInvincible);
            enemy.AI_Data.AIDecreaseHealth(new DamageData { Damage = 30, Type = DamageType.COMMON });
            // Without invincibility the same 30 lands: 100 − 30 = 70.
            Assert.Equal(70, enemy.AI_Data.NowHP);
            Assert.Equal(1f, enemy.AI_Data.getData.Runspeed);

            Engine.RunSeconds(1f);
            // At 2.2 seconds the speed buff has been taken off and the speed is back to the wave's
            // 2. With no buff left, the buff part stops updating.
            Assert.Equal(2f, enemy.AI_Data.getData.Runspeed);
            Assert.False(enemy.AI_Buff.IsUpdate);
        }

        [Fact]
        public void SoundPoolReusesAnObjectOnceItHasStoppedPlaying()
        {
            EngineRun.NewScene();
            // The pool hands out copies of this prefab. Its looping clip keeps a copy playing
            // until the test stops it.
            var prefab = new GameObject("sound");
            var source = prefab.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sound/shot");
            source.loop = true;
            Resources.Register("sound", prefab);
            var pool = new ObjectPool(prefab, ObjectPoolType.SoundEffect);

            GameObject first = pool.GetObject();
            first.GetComponent<AudioSource>().Play();
            // While the first copy is playing, the pool makes a new object instead of handing that
            // copy out again.
            GameObject second = pool.GetObject();
            Assert.NotSame(first, second);

            first.GetComponent<AudioSource>().Stop();
            // Once it has stopped, the first copy counts as free and is handed out again before
            // any new object is made.
            Assert.Same(first, pool.GetObject());
        }
    
        [Fact]
        public void LaterWavesAreBornByTheBattleClockOrByTheDeathCount()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            new GameObject("EnemyTimeWarmming").AddComponent<EnemyTimeWarmmingControl>();
            Engine.RunFrames(10);
            var waves = InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList;
            AIWaveData byTime = Wave(12, 100), byDeath = Wave(13, 100);
            // Both later waves wait on a condition. byTime waits for 2 seconds on the clock or 5
            // deaths, so its clock comes first. byDeath waits for 1 death, as its 100-second clock
            // is out of reach.
            byTime.BornType = byDeath.BornType = AIBornType.CHOOSEAIDIE;
            byTime.BornTime = 2;
            byTime.BornValue = 5;
            byDeath.BornTime = 100;
            byDeath.BornValue = 1;
            waves.AddRange(new[] { Wave(11, 100), byTime, byDeath });
            game.SetGameBegin();
            // Only the unconditional wave is made when the battle begins.
            Assert.Equal(new[] { 11 }, AIFactory.Instance.AllAliveAIDic.Keys);

            // The countdown's whole seconds: 179.x counts as one second gone, 178.x as two.
            Engine.RunSeconds(0.5f);
            // At 0.5 seconds the clock shows one second gone, below byTime's 2.
            Assert.False(AIFactory.Instance.AllAliveAIDic.ContainsKey(12));
            Engine.RunSeconds(1f);
            // At 1.5 seconds two seconds have gone, so byTime is born.
            Assert.True(AIFactory.Instance.AllAliveAIDic.ContainsKey(12));

            // Killing wave 11 is the battle's first death, which meets byDeath's count of 1.
            AIFactory.Instance.AllAliveAIDic[11].AIDecreaseHealth(new DamageData { Damage = 100, Type = DamageType.DOT });
            Assert.Equal(new[] { 12, 13 }, AIFactory.Instance.AllAliveAIDic.Keys);
            // Wave 11 was not the last enemy: the two later waves keep the battle going.
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);
        }
    
        [Fact]
        public void BloodChangeMonitorCallsItsWaveWhenHealthFallsBelowItsShare()
        {
            EngineRun.NewScene();
            var factory = Factory();
            AIWaveData leader = Wave(20, 100), called = Wave(21, 100);
            // A called wave is not born on its own; it waits for another enemy's action result to
            // name it by ID.
            called.BornType = AIBornType.CALLED;
            // The leader's action compares its health with the value "50"; its result names wave
            // 21.
            var monitor = new AIActionData { ActionReason = new AIActionReason { Type = 2, Value = "50" } };
            monitor.ActionResultList.Add(new AIActionResult { Type = AIData.ActionContent.RoutineName, ID = 21 });
            leader.ActionDataList.Add(monitor);
            factory.AIWaveDataList.AddRange(new[] { leader, called });
            AIGetFunction enemy = factory.CreateAIByIC(20);

            // 50 damage leaves exactly 50 of 100, which is not below the share, so no call
            // follows.
            enemy.AI_Data.AIDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.COMMON });
            Engine.RunFrames(3);
            Assert.False(factory.AllAliveAIDic.ContainsKey(21));

            // One more point leaves 49, which is below the share, and the called wave appears.
            enemy.AI_Data.AIDecreaseHealth(new DamageData { Damage = 1, Type = DamageType.COMMON });
            Engine.RunFrames(3);
            Assert.True(factory.AllAliveAIDic.ContainsKey(21));
            // The called enemy is born at its own wave's first point.
            Assert.Equal(new Vector3(0f, 0f, 10f), factory.AllAliveAIDic[21].transform.position);
        }
    
        [Fact]
        public void SpaceTimeMonitorCallsItsWaveOnlyOnceItsTimeHasPassed()
        {
            EngineRun.NewScene();
            var factory = Factory();
            AIWaveData leader = Wave(22, 100), called = Wave(23, 100);
            called.BornType = AIBornType.CALLED;
            // This reason, type 4 with the value "2", fires 2 seconds after the leader is created.
            var monitor = new AIActionData { ActionReason = new AIActionReason { Type = 4, Value = "2" } };
            monitor.ActionResultList.Add(new AIActionResult { Type = AIData.ActionContent.RoutineName, ID = 23 });
            leader.ActionDataList.Add(monitor);
            factory.AIWaveDataList.AddRange(new[] { leader, called });
            factory.CreateAIByIC(22);

            Engine.RunSeconds(1.5f);
            // 1.5 seconds is not enough; by 2.5 seconds the called wave is alive.
            Assert.False(factory.AllAliveAIDic.ContainsKey(23));
            Engine.RunSeconds(1f);
            Assert.True(factory.AllAliveAIDic.ContainsKey(23));
        }
    
        [Fact]
        public void BurningTakesTwoHealthASecondForTenSeconds()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            Engine.RunFrames(10);
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(Wave(30, 100));
            game.SetGameBegin();
            AIGetFunction enemy = AIFactory.Instance.AllAliveAIDic[30].GetFunction;

            // Setting IsBurning starts the burn, which takes 2 health a second.
            enemy.AI_Buff.IsBurning = true;
            Engine.RunSeconds(3.1f);
            // After 3.1 seconds three ticks have landed, 100 − 3 × 2 = 94, and the burn is still
            // running.
            Assert.Equal(94, enemy.AI_Data.NowHP);
            Assert.True(enemy.AI_Buff.IsUpdate);

            Engine.RunSeconds(10f);
            // By 13.1 seconds all ten ticks have landed, 100 − 10 × 2 = 80. Nothing burns after
            // that, so the buff part stops updating.
            Assert.Equal(80, enemy.AI_Data.NowHP);
            Assert.False(enemy.AI_Buff.IsUpdate);
        }
    
        [Fact]
        public void ComaHoldsAWalkingEnemyStillForItsTime()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            Engine.RunFrames(10);
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(Wave(31, 100));
            game.SetGameBegin();
            AIFunction_Data enemy = AIFactory.Instance.AllAliveAIDic[31];
            Engine.RunSeconds(1f);
            Vector3 stunned = enemy.transform.position;
            // After 1 second the enemy is partway along its walk toward x = 4.
            Assert.True(stunned.x > 0f);

            // A 1-second coma freezes the position. 0.9 seconds in it has not moved; at 1.4
            // seconds it is walking again.
            enemy.AIComa(1f);
            Engine.RunSeconds(0.9f);
            Assert.Equal(stunned, enemy.transform.position);
            Engine.RunSeconds(0.5f);
            Assert.True(enemy.transform.position.x > stunned.x);
        }
    
        [Fact]
        public void MedicHealsEveryLivingEnemyByFiftyUpToItsHealth()
        {
            EngineRun.NewScene();
            var factory = Factory();
            factory.AIWaveDataList.AddRange(new[] { Wave(40, 100), Wave(41, 100) });
            // The factory makes both enemies without a battle, and MedicalAI is then called
            // directly on one of them.
            AIGetFunction medic = factory.CreateAIByIC(40), other = factory.CreateAIByIC(41);
            medic.AI_Data.AIDecreaseHealth(new DamageData { Damage = 60, Type = DamageType.COMMON });
            other.AI_Data.AIDecreaseHealth(new DamageData { Damage = 10, Type = DamageType.COMMON });

            medic.AI_Data.MedicalAI();
            // The medic heals itself too: 100 − 60 = 40, then 40 + 50 = 90.
            Assert.Equal(90, medic.AI_Data.NowHP);
            // The other enemy had 90; 90 + 50 is capped at its 100.
            Assert.Equal(100, other.AI_Data.NowHP);
            // The healed health reaches each enemy's message box as well.
            Assert.Equal(90, medic.GetComponentInChildren<AIMessage_Box>().Hp);
            Assert.Equal(100, other.GetComponentInChildren<AIMessage_Box>().Hp);
        }
    
        [Fact]
        public void SuicideTakesTheEnemyOutWithoutCountingAKill()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            RegisterTrooper();
            Engine.RunFrames(10);
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.AddRange(new[] { Wave(50, 100), Wave(51, 100) });
            game.SetGameBegin();
            AIFunction_Data bomber = AIFactory.Instance.AllAliveAIDic[50];

            // Suicide kills the enemy without any damage from the player.
            bomber.Suicide();
            Assert.True(bomber.GetComponent<AIControl>().IsDead);
            Assert.Equal(new[] { 51 }, AIFactory.Instance.AllAliveAIDic.Keys);
            // No kill reaches the statistics: the combo stays at 0 and the player's kill
            // dictionary stays empty.
            Assert.Equal(0, InGameDataSingleton.Instance.GameStatisticsManager.CurrentCommboNumber);
            Assert.Empty(InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData.KillAIDic);
            // Wave 51 is still alive, so the battle goes on.
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);
            // The bomber's object is destroyed within 2.5 seconds.
            Engine.RunSeconds(2.5f);
            Assert.False(bomber);
        }
    }
}
