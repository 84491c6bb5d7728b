using System;
using System.IO;
using System.Runtime.CompilerServices;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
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
            // Time.timeScale goes back to 1 because a test that ends paused (timeScale 0) would
            // otherwise freeze the next one.
            Engine.ClearScene(true);
            Time.timeScale = 1f;
        }

        // The game's connection to the stand-in server with NetMessageHandle over it and server 3 chosen, as the login leaves it.
        public static NewSmartFoxNetConnection ConnectToServer()
        {
            StandInServer.Reset();
            NetSupplement.ReStart();
            var conn = new NewSmartFoxNetConnection();
            conn.Client.Connect(SystemConfig.BalancerServerIp, SystemConfig.BalancerServerPort);
            // Only the object is made; nothing here keeps a reference to it.
            new NetMessageHandle(conn);
            ServerListManage servers = MonoSingleton<DataControlCenter>.Instance.ServerList;
            servers.CleanData();
            servers.ServerList.Add(new ServerListModel { ServerId = 3, ServerName = "s3" });
            servers.SetCurrentServer(3);
            return conn;
        }
    }

    // One game.db for the whole run, made from the schema; the game's http addresses go to this machine (a test that serves
    // them points UNITY_WWW_HOST at its own listener and puts NoServer back), never to the addresses SystemConfig names.
    // The game's config Blls read their table once, so every test class's rows go in first, then the Blls are loaded;
    // no test moves the database afterwards.
    public static class TestData
    {
        public const string NoServer = "127.0.0.1:9";

        [ModuleInitializer]
        internal static void SetUp()
        {
            // A new folder each run, so game.db from another run is never reused.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            // Port 9 on this machine, so an http call that no test serves goes nowhere.
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", NoServer);
            // Every class's rows go in before the first Load, because a Bll loaded earlier would
            // never see rows added after it.
            OnceLoadedData.Rows();
            DataTests.Rows();
            ModesTests.Rows();
            ShopTests.Rows();
            TutorialTests.Rows();
            StartTests.Rows();
            BattleData.Rows();
            WeaponsTests.Rows();
            CrewTests.Rows();
            OnceLoadedData.Load();
            DataTests.Load();
            ModesTests.Load();
            TutorialTests.Load();
        }
    }
}
