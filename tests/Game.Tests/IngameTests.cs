/*
 * Battle tests that build the battle scene's objects by hand and drive them through Engine's clock
 * instead of a loaded scene. Most tests clear the scene with EngineRun.NewScene and build a PVE
 * battle with PveBattle. They then run ten frames so GameInitialize and MainGameControl find those
 * objects, call SetGameBegin and run two more seconds before the main player is in play. Input,
 * animation events and server messages are fed in by setting InputInGameManager's button and axis
 * items, calling event methods directly, or replying through a StandInServer call. Singletons such
 * as GamePlayerManager.Instance, GamePropManager.Instance, InGameDataSingleton and PlayerWeaponBll
 * outlive each test, so tests that load weapons clear them again at their end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MelvaLio.Bll;
using MelvaLio.Model;
using Sfs2X;
using Sfs2X.Entities.Data;
using MelvaLio.InGame.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each Fact, but the battle state lives in static singletons
    /// and in Engine's one scene, so every test starts by calling EngineRun.NewScene itself.
    /// </summary>
    public class IngameTests
    {
        // The player's data as the login reply fills it in: player 42, skin 1, level 3.
        internal static void SignIn()
        {
            // A minimal login reply: only the three ints the battle tests read are filled in,
            // nested under the key SetPlayerGameDataInfo reads.
            var reply = new SFSObject();
            var info = new SFSObject();
            info.PutInt("playerId", 42);
            info.PutInt("skinId", 1);
            info.PutInt("userLevel", 3);
            // The nested object must sit under exactly this key string, spelled as it stands; a
            // different key would leave the player's data unset.
            reply.PutSFSObject("PlayeInfo", info);
            // Player id 42 set here shows up later as the main player's name "ID42_Stance1", as
            // DamageFrom = 42 in kill statistics, and as the PVP update's player id.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(reply);
        }

        // The battle scene's objects as GameInitialize and MainGameControl look them up, in a PVE level (or level 101 of another mode).
        internal static MainGameControl PveBattle(MainGameMode mode = MainGameMode.PVE)
        {
            // SignIn runs first so the player id, skin and level are in place before the game data
            // and the player prefab are used; the level 3 is the one the fight-formula test's
            // defence of 10 comes from.
            SignIn();
            // Three zero entries leave the prop boxes without carried props, so each prop test
            // starts from nothing and adds its own with AddPropOnce.
            MelvaLio.Base.Utils.Singleton<GamePropBll>.Instance.SetCarriedProp(MainGameMode.PVE, new List<int> { 0, 0, 0 }); // none carried
            var data = InGameDataSingleton.Instance.GameDataMan;
            // A PVE battle uses level 0 and any other mode level 101; the "Scene_101" registered
            // below is the scene object the initialization loads.
            data.SetGameData(mode, MainGameDifficulty.EASY, mode == MainGameMode.PVE ? 0 : 101);
            // The PVE level's basic data is set directly rather than looked up; its four arguments
            // are passed as they stand.
            data.CurrentPVELevelData = new PVELevelBasicData(1, 1, false, 1);
            // The player prefab's hierarchy, Player_1/RoleCenter/RoleTarget/RealRole, is the path
            // the role components and the camera follow look up; the move test checks the camera
            // sits at RoleCenter/RoleTarget.
            var player = new GameObject("Player_1");
            var center = new GameObject("RoleCenter");
            center.transform.SetParent(player.transform);
            var target = new GameObject("RoleTarget");
            target.transform.SetParent(center.transform);
            var real = new GameObject("RealRole");
            real.transform.SetParent(target.transform);
            // The Animator and RoleAnimatorControl sit on the deepest child, which is why tests
            // reach RoleAnimatorControl with GetComponentInChildren.
            real.AddComponent<Animator>();
            real.AddComponent<RoleAnimatorControl>();
            player.AddComponent<CharacterController>();
            // Speed 5 is the movement speed along the player's path; the roll test expects x
            // between 4.2 and 5 two seconds after MoveRight.
            player.AddComponent<RoleMovementMode2>().Speed = 5f;
            player.AddComponent<RoleMovementControl>();
            player.AddComponent<RoleEntranceControl>();
            player.AddComponent<RoleHealthControl>();
            player.AddComponent<RoleStatusManager>();
            player.AddComponent<RoleInputManager>();
            // The prefab is registered under the player path formatted with 1, the skin id SignIn
            // gives, so the battle instantiates this object as its main player.
            Resources.Register(string.Format(MainGameData.Path_Player, 1), player);

            // The level's bundles are listed under StreamingAssets; loading them is the wait before the battle is made.
            string streaming = Path.Combine(Path.GetTempPath(), "battle-streaming-" + Guid.NewGuid().ToString("N"));
            // A fresh temporary folder per call keeps one test's bundle list from being read by
            // another.
            Directory.CreateDirectory(Path.Combine(streaming, "AssetBundles"));
            // The bundle list holds the single line "0 Common"; GameResourcesSystem reads it from
            // StreamingAssets/AssetBundles/resources.txt when Create runs.
            File.WriteAllText(Path.Combine(streaming, "AssetBundles", "resources.txt"), "0 Common\n");
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", streaming);
            GameResourcesSystem.Instance.Create();
            // The variable is process-wide, so it is set only around Create and cleared right
            // after, and no later code in the run reads this folder.
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
            // Registered as a resource rather than left in the scene; the initialize test then
            // expects an object named "Scene" to exist after ten frames.
            var scene = new GameObject("Scene_101");
            Resources.Register("Scene_101", scene);
            new GameObject("BunkerFactory").AddComponent<BunkerFactory>();
            // The camera rig CameraRoot/PivotY/PivotX/CameraOffsetEffect/RealCamera is built in
            // that nesting because the camera tests and components find its parts by those paths.
            var camera = new GameObject("CameraRoot");
            var pivotX = new GameObject("PivotX");
            new GameObject("PivotY").transform.SetParent(camera.transform);
            // Transform.Find only looks at direct children, so PivotY has to be parented under
            // CameraRoot before this line can find it.
            pivotX.transform.SetParent(camera.transform.Find("PivotY"));
            new GameObject("CameraOffsetEffect").transform.SetParent(pivotX.transform);
            var lens = new GameObject("RealCamera");
            // RealCamera ends up at PivotY/PivotX/CameraOffsetEffect/RealCamera; the rolling test
            // reads its local position from that path.
            lens.transform.SetParent(pivotX.transform.Find("CameraOffsetEffect"));
            lens.AddComponent<Camera>();
            lens.AddComponent<CameraShake>();
            var follow = camera.AddComponent<CameraEffectFollow>();
            // One follow property for every CameraType value, so a lookup by any type finds an
            // entry; the rolling test fetches the MOVING one and changes it.
            foreach (CameraType type in Enum.GetValues(typeof(CameraType)))
            {
                follow.CameraFollowPropertys.Add(new CameraFollowProperty { Type = type });
            }
            // The private currentProperty field gets an empty property through reflection; if the
            // field were renamed, GetField would return null and SetValue would throw.
            typeof(CameraEffectFollow).GetField("currentProperty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, new CameraFollowProperty());
            camera.AddComponent<CameraOffsetEffect>();
            camera.AddComponent<CameraEffectCombine>();
            camera.AddComponent<AutoAimSystem>();
            camera.AddComponent<CameraFollowControl>();
            new GameObject("SetScreen").AddComponent<SetScreen>();
            new GameObject("MusicManager").AddComponent<MusicManager>();
            new GameObject("MainGameTest").AddComponent<MainGameTest>();
            new GameObject("AIAppear").AddComponent<AIAppearControl>();
            new GameObject("AIFactory").AddComponent<AIFactory>();
            // The order of these button ids is what tests index by: 3 is MoveRight, 4 Pause, 5
            // Reload, 6 ChangeWeapon and 10 UseProp0, the first prop box.
            var input = new GameObject("Input").AddComponent<InputInGameManager>();
            // Array.ConvertAll turns each id into a new InputItemProperty object through
            // InputItem.
            input.buttons = Array.ConvertAll(new[] { "Fire", "Hidden", "MoveLeft", "MoveRight", "Pause", "Reload", "ChangeWeapon", "ChangeMode", "Skill", "UseProp", "UseProp0", "UseProp1", "UseProp2" }, InputItem);
            // Axis 0 is "Mouse X" and axis 1 "Mouse Y"; the look test sets them through these
            // indexes.
            input.axes = Array.ConvertAll(new[] { "Mouse X", "Mouse Y" }, InputItem);
            var props = new GameObject("GamePropManager");
            // The refresh control sits as a child of the prop manager's object, added before the
            // manager component itself.
            new GameObject("GamePropRefresh").AddComponent<GamePropRefreshControl>().transform.SetParent(props.transform);
            props.AddComponent<GamePropManager>();
            // MainGameControl's object holds GameInitialize, which in turn holds the player and
            // scene managers as named children.
            var main = new GameObject("MainGameControl");
            var init = new GameObject("GameInitialize");
            init.transform.SetParent(main.transform);
            new GameObject("GamePlayerManager").transform.SetParent(init.transform);
            new GameObject("GameSceneManager").transform.SetParent(init.transform);
            // The managers' components are added only after both children are parented, found
            // again by name under GameInitialize.
            init.transform.Find("GamePlayerManager").gameObject.AddComponent<GamePlayerManager>();
            init.transform.Find("GameSceneManager").gameObject.AddComponent<GameSceneManager>();
            // GameInitialize and then MainGameControl are added last, once every object they look
            // up exists.
            init.AddComponent<GameInitialize>();
            // The returned MainGameControl is what tests call SetGameBegin on and read gameStatus
            // and gamePastTimer from.
            return main.AddComponent<MainGameControl>();
        }

        // One touch control of the battle's page, as InputInGameManager's lists hold them.
        static InputItemProperty InputItem(string id)
        {
            // The object is named after its id and carries the same id, so tests can find each
            // control either way.
            var item = new GameObject(id).AddComponent<InputItemProperty>();
            item.id = id;
            return item;
        }

        #region props thrown and aimed

        // The player's props as its prefab holds them: two hands, a gun in the right one, the grenade and rocket effects with
        // the objects they show and make, plain effects for the others. The battle's camera is the main one (the props aim by it).
        static RolePropsControl ArmWithProps(GameObject player)
        {
            // Tagging RealCamera makes Camera.main return it; the grenade and rocket tests compute
            // the aim from Camera.main's centre-of-screen ray at 50 units.
            GameObject.Find("RealCamera").tag = "MainCamera";
            var attack = player.AddComponent<RoleAttackControl>();
            // WeaponsParent index 0 is the left hand and 1 the right; the grenade test expects the
            // rifle to move to Hand_L while the grenade is in the right hand.
            attack.WeaponsParent = new[] { Child(player, "Hand_L"), Child(player, "Hand_R") };
            // The grenade's in-hand effect is placed under this right-hand child; the test checks
            // its parents read "Hand_R/Prop_Grenade_Target".
            Child(attack.WeaponsParent[1].gameObject, "Prop_Grenade_Target");
            var gun = new GameObject("Weapon_Rifle").AddComponent<WeaponControl>();
            gun.weaponData = new WeaponBaseData { Type = WeaponTypeEnum.Rifle, BulletNumber = 30 };
            // The rifle goes into the private WeaponControlList through reflection, giving the
            // role one 30-bullet rifle without loading weapon data.
            var guns = (List<WeaponControl>)typeof(RoleAttackControl).GetField("WeaponControlList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(attack);
            guns.Add(gun);
            // Putting the weapon in the right hand is the starting state the props then move it
            // away from and back to.
            attack.ChangeWeaponHand(WeaponHand.HAND_RIGHT);

            var props = player.AddComponent<RolePropsControl>();
            var grenade = Child(player, "GrenadeProp").gameObject.AddComponent<GrenadePropEffect>();
            grenade.EffectObj = new GameObject("GrenadeInHand");
            grenade.CreateObj = new GameObject("Prop_Grenade");
            // The thrown grenade bursts where its flight ends; the test checks it reaches the aim
            // within one second before any burst appears.
            grenade.CreateObj.AddComponent<PropBombControl>().Type = PropBombControl.BombType.ENDPOSITION_TO_BOMB;
            // The warning and burst objects are cloned when the grenade is thrown and bursts, so
            // the tests look for "Par_Warning(Clone)" and "Par_Bomb(Clone)".
            grenade.CreateObj.GetComponent<PropBombControl>().ParBombProjector = new GameObject("Par_Warning");
            grenade.CreateObj.GetComponent<PropBombControl>().ParBombInAir = new GameObject("Par_Bomb");
            // One second of delay after landing; with the one-second flight, the burst shows
            // between one and two and a half seconds after the throw.
            grenade.CreateObj.AddComponent<PropGrenadeControl>().detonateDelay = 1f;
            props.GrenadeProp = grenade;
            props.RocketProp = RocketProp(player);
            props.PointFireProp = new GameObject("PointFireProp").AddComponent<RoleBasicPropEffect>();
            props.InvincibleProp = new GameObject("InvincibleProp").AddComponent<RoleBasicPropEffect>();
            props.MedikitProp = new GameObject("MedikitProp").AddComponent<RoleBasicPropEffect>();
            player.GetComponent<RoleStatusManager>().InitializeData(); // the role takes its controls up again, the props with them
            Engine.RunSeconds(2f);
            return props;
        }

        // The player's rocket launcher, with the rocket it fires: it flies at 100 a second and bursts where it ends.
        static RocketPropEffect RocketProp(GameObject player)
        {
            var rocket = Child(player, "RocketProp").gameObject.AddComponent<RocketPropEffect>();
            rocket.EffectObj = new GameObject("Launcher");
            // The launcher's shown rocket has a MeshRenderer so the rocket test can check it is
            // hidden once the rocket is fired.
            Child(rocket.EffectObj, "RocketShow").gameObject.AddComponent<MeshRenderer>();
            // The muzzle is where the fired rocket is made; the test asserts the clone starts at
            // CreateTarget's position.
            rocket.CreateTarget = Child(rocket.EffectObj, "Muzzle");
            rocket.CreateObj = new GameObject("Prop_Rocket");
            rocket.CreateObj.AddComponent<PropBombControl>().Type = PropBombControl.BombType.ENDPOSITION_TO_BOMB;
            rocket.CreateObj.GetComponent<PropBombControl>().ParBombInAir = new GameObject("Par_Bomb");
            // At FlySpeed 100 the rocket's flight time is its distance divided by 100, and with
            // IsEndToBomb it bursts on arrival.
            var flight = rocket.CreateObj.AddComponent<SimpleBulletControl>();
            flight.FlySpeed = 100f;
            flight.IsEndToBomb = true;
            return rocket;
        }

        /// <summary>
        /// Makes a named empty object under parent and returns its transform; the names matter
        /// because tests find these objects by name and path.
        /// </summary>
        static Transform Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child.transform;
        }

        /// <summary>
        /// Throws a grenade from the first prop box and follows it from the hand to its burst at
        /// the aim.
        /// </summary>
        [Fact]
        public void AThrownGrenadeIsSpentFliesFromTheFreeHandToTheAimAndExplodes()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            // Ten frames let GameInitialize and MainGameControl set the battle up before
            // SetGameBegin is called.
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            RolePropsControl props = ArmWithProps(player);
            var grenade = (GrenadePropEffect)props.GrenadeProp;
            // Two grenades are added so that one is left after the throw.
            GamePropManager.Instance.AddPropOnce(PropType.Grenade);
            GamePropManager.Instance.AddPropOnce(PropType.Grenade);
            int left = 0;
            // Each change of a box's count reports number plus picked; after one throw of two
            // grenades this leaves 1.
            GamePropManager.Instance.OnPropNumberChangeAction = (box, icon, number, picked) => left = number + picked;

            // The first prop box's button readies the grenade; it is thrown when its release time (1 s) runs out.
            var status = player.GetComponent<RoleStatusManager>();
            // Setting up on the item acts as the button's release, which readies the prop in the
            // first box.
            InputInGameManager.thisobj.buttons[10].up = true;
            Engine.RunFrame();
            Assert.Equal(PlayerStatus.READYTOUSEPROP, status.ThisPlayerStatus);
            // The in-hand grenade effect is parented under Prop_Grenade_Target in the right hand.
            Assert.Equal("Hand_R/Prop_Grenade_Target", grenade.EffectObj.transform.parent.parent.name + "/" + grenade.EffectObj.transform.parent.name);
            Assert.True(grenade.EffectObj.activeSelf);
            // While the grenade is readied, the rifle is held in the left hand.
            Assert.Equal("Hand_L", GameObject.Find("Weapon_Rifle").transform.parent.name);
            // 1.1 seconds is just past the one-second release time, so the status has moved on to
            // USEPROP.
            Engine.RunSeconds(1.1f);
            Assert.Equal(PlayerStatus.USEPROP, status.ThisPlayerStatus);
            // The throw and its end are animation events, called here by hand because nothing
            // plays the animation.
            status.UseProp_Grende(); // the throw animation's events
            status.UseProp_Over();
            Assert.False(grenade.EffectObj.activeSelf);
            Assert.Equal("Hand_R", GameObject.Find("Weapon_Rifle").transform.parent.name);
            // Two grenades minus the one thrown leaves 1.
            Assert.Equal(1, left);
            // Right after use the box is unusable; it is checked again at the end, 5.5 seconds
            // later, when it is usable once more.
            Assert.False(GamePropManager.Instance.IsPropCanUse(0));
            GameObject thrown = GameObject.Find("Prop_Grenade(Clone)");
            // The aim is the point 50 units along the ray through the screen centre of the main
            // camera.
            Vector3 aim = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f)).GetPoint(50f);
            // The warning marker hangs 5 units above the aim point.
            Assert.Equal(aim + Vector3.up * 5f, GameObject.Find("Par_Warning(Clone)").transform.position);

            Engine.RunSeconds(1f);
            // After one second the thrown grenade is within 0.01 of the aim.
            Assert.True((thrown.transform.position - aim).magnitude < 0.01f);
            Assert.False(GameObject.Find("Par_Bomb(Clone)"));
            // The one-second detonate delay runs inside these 1.5 seconds, so the burst has
            // appeared by the end.
            Engine.RunSeconds(1.5f);
            Assert.True(GameObject.Find("Par_Bomb(Clone)"));
            // A destroyed UnityEngine.Object converts to false, so these asserts check that the
            // grenade and its warning are gone.
            Assert.False(thrown);
            Assert.False(GameObject.Find("Par_Warning(Clone)"));
            Engine.RunSeconds(3f);
            // 5.5 seconds after the throw the first box can be used again.
            Assert.True(GamePropManager.Instance.IsPropCanUse(0));
        }

        /// <summary>
        /// Follows a rocket from the launcher in hand to its burst at the aim, calling the firing
        /// animation's events directly.
        /// </summary>
        [Fact]
        public void AFiredRocketIsSpentFromTheLauncherInHandAndExplodesAtTheAim()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            RolePropsControl props = ArmWithProps(GamePlayerManager.Instance.MainPlayer);
            var rocket = (RocketPropEffect)props.RocketProp;
            GameObject gun = GameObject.Find("Weapon_Rifle");
            GamePropManager.Instance.AddPropOnce(PropType.Rocket);

            // Readying the rocket hides the rifle and shows the launcher in the right hand.
            props.SetReadyToUseProp(PropType.Rocket);
            Assert.False(gun.activeSelf);
            Assert.Equal("Hand_R", rocket.EffectObj.transform.parent.name);
            Assert.True(rocket.EffectObj.activeSelf);
            // Use, the real launch and the end of use are called in the order the firing animation
            // would raise them.
            props.SetUseProp(PropType.Rocket);
            props.SetUseRealProp(PropType.Rocket); // the firing animation's events
            props.SetPropUseOver();
            // After firing, the launcher's shown rocket is hidden and the launcher itself turned
            // off, while the rifle is back.
            Assert.False(rocket.EffectObj.transform.Find("RocketShow").GetComponent<MeshRenderer>().enabled);
            Assert.False(rocket.EffectObj.activeSelf);
            Assert.True(gun.activeSelf);
            Assert.False(GamePropManager.Instance.IsPropCanUse(0));
            GameObject fired = GameObject.Find("Prop_Rocket(Clone)");
            // The fired rocket starts exactly at the muzzle's position.
            Assert.Equal(rocket.CreateTarget.position, fired.transform.position);

            // 50.3 units at 100 a second.
            Engine.RunSeconds(0.45f);
            Assert.True(fired);
            Assert.False(GameObject.Find("Par_Bomb(Clone)"));
            // 0.45 seconds at 100 a second covers 45 units, short of 50.3; another 0.1 reaches 55,
            // past the aim, so by then the rocket has burst.
            Engine.RunSeconds(0.1f);
            Assert.False(fired);
            Vector3 aim = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f)).GetPoint(50f);
            // The burst is made at the aim point, within 0.01.
            Assert.True((GameObject.Find("Par_Bomb(Clone)").transform.position - aim).magnitude < 0.01f);
        }

        /// <summary>
        /// Two enemy grenades, one at the player's feet and one out of range: a warning shows, and
        /// only the near one costs health.
        /// </summary>
        [Fact]
        public void AnEnemysGrenadeWarnsThePlayerAndHurtsItOnlyWithinItsRange()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            var warning = new GameObject("Warmming").AddComponent<UIWarmming>();
            warning.Image_WarmmingIcon = new GameObject("Image_WarmmingIcon").AddComponent<Image>();
            var icon = new GameObject("Warmming_Grenade").AddComponent<SpriteRenderer>();
            // A 64 by 64 sprite is registered under the warning icon's resource path so the
            // warning can show it; the test compares the shown sprite with it.
            icon.sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            Resources.Register("Sprite/Warmming_Grenade", icon.gameObject);
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            var health = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>();
            // A bare enemy grenade prefab, landing where thrown and bursting one second later.
            var prefab = new GameObject("AI_Grenade");
            prefab.AddComponent<PropBombControl>().Type = PropBombControl.BombType.ENDPOSITION_TO_BOMB;
            prefab.AddComponent<PropGrenadeControl>().detonateDelay = 1f;

            // As an AI throws: one at the player's feet, one 10 away (the grenade's range is 5).
            foreach (float z in new[] { 0f, 10f })
            {
                // Both grenades start at (0, 2, 20) and are thrown toward z 0 and z 10.
                var grenade = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 2f, 20f), Quaternion.identity);
                // The grenade prop's data comes from GamePropBll, loaded from the test database;
                // the other two arguments are passed as they stand.
                grenade.GetComponent<PropBombControl>().InitData(GamePropBll.Instance.GetPropData((int)PropType.Grenade), false, 7);
                // A throw gives the grenade its landing point.
                grenade.GetComponent<PropGrenadeControl>().Throw(new Vector3(0f, 0f, z));
            }
            Assert.True(warning.Image_WarmmingIcon.enabled);
            Assert.Equal(icon.sprite, warning.Image_WarmmingIcon.sprite);
            // Two seconds in, neither grenade has burst yet and the player's health is full.
            Engine.RunSeconds(2f);
            Assert.Equal(1f, health.PlayerBloodRation);

            // Trigger time 1 s after landing; 100 damage, a twice-halved hit on the player.
            Engine.RunSeconds(0.6f);
            // 0.75 of the 200 health is 150, so one 50-point hit landed; the grenade 10 away, past
            // its range of 5, did nothing.
            Assert.Equal(0.75f, health.PlayerBloodRation);
            Assert.False(warning.Image_WarmmingIcon.enabled);
            // Once both have burst the warning is off and no grenade clone is left.
            Assert.False(GameObject.Find("AI_Grenade(Clone)"));
        }

        /// <summary>
        /// Point fire in its own small scene: only an AIFactory, a player object and the prop, no
        /// battle.
        /// </summary>
        [Fact]
        public void PointFireMarksTheAimedEnemyForTheMercenariesForFiveSeconds()
        {
            EngineRun.NewScene();
            // The prop writes its target to AIFactory.Instance.MercenaryTarget, so the factory has
            // to exist.
            new GameObject("AIFactory").AddComponent<AIFactory>();
            var player = new GameObject("Player");
            var mark = new GameObject("EffectPar");
            var prop = Child(player, "PointFireProp").gameObject.AddComponent<PointFirePropEffect>();
            prop.EffectPar = mark;
            // A plain SimplePlayerData is enough for the prop's initialization.
            prop.InitializeData(new SimplePlayerData());
            Engine.RunFrame();
            Assert.False(mark.activeSelf);

            // Aimed at nothing, nothing is marked.
            prop.SetPropUse();
            Assert.False(mark.activeSelf);
            Assert.Null(AIFactory.Instance.MercenaryTarget);

            var enemy = new GameObject("AI_1");
            // EndTarget is set directly in place of aiming at the enemy.
            prop.EndTarget = enemy;
            prop.SetPropUse();
            Assert.True(mark.activeSelf);
            // The mark is parented to the marked enemy and shown on it.
            Assert.Equal(enemy.transform, mark.transform.parent);
            Assert.Equal(enemy, AIFactory.Instance.MercenaryTarget);
            // At 4.9 seconds the target is still held.
            Engine.RunSeconds(4.9f);
            Assert.Equal(enemy, AIFactory.Instance.MercenaryTarget);

            // Past five seconds the target is cleared, and the mark hidden and unparented.
            Engine.RunSeconds(0.2f);
            Assert.Null(AIFactory.Instance.MercenaryTarget);
            Assert.False(mark.activeSelf);
            // A null parent shows the mark has been taken back off the enemy.
            Assert.Null(mark.transform.parent);
        }

        #endregion

        /// <summary>
        /// Checks what ten frames of initialization make from the level's modes data, before the
        /// battle begins.
        /// </summary>
        [Fact]
        public void PveBattleIsInitializedFromItsModesData()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            // Without SetGameBegin the battle stays in WAITTOBEGIN.
            Engine.RunFrames(10);
            Assert.Equal(MainGameControl.GameStatus.WAITTOBEGIN, game.gameStatus);
            // The battle clock starts at 180 seconds and counts down; the pause test reads 178
            // after two seconds.
            Assert.Equal(180f, game.gamePastTimer);
            // The main player's name is made from player id 42 given by SignIn.
            Assert.Equal("ID42_Stance1", GamePlayerManager.Instance.MainPlayer.name);
            Assert.True(GameObject.Find("Scene"));
            // Fog is turned on by the level's settings.
            Assert.True(RenderSettings.fog);
        }

        /// <summary>
        /// MoveRight rolls the player along its path while the camera keeps to the player's
        /// RoleTarget.
        /// </summary>
        [Fact]
        public void MoveRightRollsThePlayerToTheNextPointOfItsPathWithTheCameraFollowing()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            Engine.RunSeconds(2f);
            Assert.Equal(PlayerStatus.HIDDEN, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            // After the two seconds of entrance the player hides at the origin.
            Assert.Equal(Vector3.zero, player.transform.position);

            // Button 3 is MoveRight; setting up acts as its release.
            InputInGameManager.thisobj.buttons[3].up = true;
            Engine.RunSeconds(2f);
            Assert.Equal(PlayerStatus.ROLLING_RIGHT, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            // Two seconds of rolling at speed 5 bring x somewhere between 4.2 and 5.
            Assert.InRange(player.transform.position.x, 4.2f, 5f);
            // The camera root sits exactly at the player's RoleTarget.
            Assert.Equal(player.transform.Find("RoleCenter/RoleTarget").position, CameraFollowControl.Instance.transform.position);
        }

        /// <summary>
        /// A hit, a near-death hit, a heal and a killing hit, followed on the HUD's health text and
        /// slider.
        /// </summary>
        [Fact]
        public void HitsTakeThePlayersLevelHealthOnTheHudUntilItDies()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            var hud = new GameObject("PlayerHealth").AddComponent<UIPlayerHealthInfo>();
            hud.Slider_HealthRate = new GameObject("Slider_HealthRate").AddComponent<Slider>();
            hud.Slider_HealthRate_Temp = new GameObject("Slider_HealthRate_Temp").AddComponent<Slider>();
            hud.Text_HealthBloodValue = new GameObject("Text_HealthBloodValue").AddComponent<Text>();
            var option = new GameObject("Option").AddComponent<UIOptionInfo>();
            // The HUD info is listed in the options so it is taken up with the battle; the mecha
            // list stays empty.
            option.UIBasicInfos = new UIBasicInfo[] { hud };
            option.UIBasicInfosInMecha = new UIBasicInfo[0];
            // The option page's object list has one joystick image.
            option.AllOptionObject = new List<GameObject> { new GameObject("Image_Joyskit") };
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            var health = player.GetComponent<RoleHealthControl>();

            // 50 off the level-3 player's 200 health leaves 150, a ratio of 0.75.
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal("150/200", hud.Text_HealthBloodValue.text);
            Assert.Equal(0.75f, hud.Slider_HealthRate.value);

            // at a tenth of its health the low-health alarm sounds; healed to almost half, it stops
            health.PlayerDecreaseHealth(new DamageData { Damage = 130, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Contains(MusicManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "71");
            // 150 minus 130 is 20, a tenth of 200, which set the alarm off; healing 70 makes 90,
            // 0.45 of full, and stops it.
            health.AddPlayerBloodByValue(70);
            Assert.Equal("90/200", hud.Text_HealthBloodValue.text);
            Assert.DoesNotContain(MusicManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "71");

            // 500 more takes health down to 0 and no lower, kills the player and moves the battle
            // to READYTOEND.
            health.PlayerDecreaseHealth(new DamageData { Damage = 500, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal("0/200", hud.Text_HealthBloodValue.text);
            Assert.True(health.IsDead);
            Assert.Equal(PlayerStatus.DEFEAT, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            // Once dead, a negative damage does not raise the health shown.
            health.PlayerDecreaseHealth(new DamageData { Damage = -50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal("0/200", hud.Text_HealthBloodValue.text);
        }

        /// <summary>
        /// An enemy's attack event hurts the player by the fight formula using its attack and the
        /// player's defence and level.
        /// </summary>
        [Fact]
        public void AnEnemysAttackTakesThePlayersHealthByTheFightFormula()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            // Registers the trooper prefab the wave's enemy is made from.
            AiTests.RegisterTrooper();
            Engine.RunFrames(10);
            // IC 61 is the key the enemy is stored under; the test looks it up in
            // AllAliveAIDic[61].
            var wave = new AIWaveData { IC = 61, BornType = AIBornType.UNCONDITIONAL };
            wave.Property = new AIProperty { Type = 1, Name = "corpse", Level = 1, Health = 100, Attack = 200, ClipNumber = 3, ReloadTimer = 1f, MoveSpeed = 2f, MonsterType = AIMonsterType.COMMON };
            // The enemy's path has one point, 10 units ahead along z.
            wave.PathPositionList.Add(new Vector3(0f, 0f, 10f));
            // At path point 0 the enemy only stands idle, so it attacks only when the test calls
            // its event.
            wave.PathActionList.Add(new Dictionary<int, List<AIPathAction>> { { 0, new List<AIPathAction> { new AIPathAction((int)AIActionType.IDLE_STAND, 100, 1f) } } });
            // The wave is added to the battle's AI data after initialization and before
            // SetGameBegin, so the enemy appears when the battle begins.
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(wave);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            var health = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>();
            Assert.Equal(1f, health.PlayerBloodRation);

            // The corpse's attack animation's event: 200 attack against the level-3 player's 10 defence, by the fight
            // formula's constants (DataTests): 200 * (1 - 10*10 / (10*10 + 3*3*1)) = 16.5, 16 off its 200.
            AIFactory.Instance.AllAliveAIDic[61].GetComponentInChildren<AIAnimationEven>().CorpseAttack();
            // 200 minus the 16 taken leaves 184, a ratio of 0.92.
            Assert.Equal(184f / 200f, health.PlayerBloodRation);
        }

        // One message of the PVP server to the room: an action (BO, RV, ...) with its values, and the players' update.
        static void PvpAction(ExtensionCall room, string action, ISFSArray players, params object[] values)
        {
            // The action command carries the action name and its values; the update carries the
            // players' array.
            ISFSObject command = new SFSObject();
            command.PutUtfString(PVPConst.PVP_ACTION, action);
            // values holds name and value in pairs, so its length has to be even and every name a
            // string.
            for (int i = 0; i < values.Length; i += 2)
            {
                // A boxed float is written as a float; any other value is cast to int, so values
                // must be floats or ints.
                if (values[i + 1] is float)
                {
                    command.PutFloat((string)values[i], (float)values[i + 1]);
                }
                else
                {
                    command.PutInt((string)values[i], (int)values[i + 1]);
                }
            }
            // The players' update goes under PVP_MATCH, separately from the action.
            ISFSObject update = new SFSObject();
            update.PutSFSArray(PVPConst.PVP_MATCH, players);
            ISFSObject transmit = new SFSObject();
            transmit.PutSFSObject(PVPConst.PVP_ACTION, command);
            transmit.PutSFSObject(PVPConst.UPDATE_COMMAND, update);
            // Both parts go out in one TRANSMIT_COMMAND reply to the room call.
            room.Reply(PVPConst.TRANSMIT_COMMAND, transmit);
            // One frame lets the game take the message in before the test checks its effects.
            Engine.RunFrame();
        }

        // A PVP match of the player (42, with BattleData's rifle) fought in level 101, as UnitsTests' match test makes it; it
        // answers the room: the PVP server's call that the server's messages answer.
        static ExtensionCall PvpBattle()
        {
            // Stays null unless the game sends PVP_READY during the match below; the call is then
            // kept for the test's later messages.
            ExtensionCall room = null;
            // Connects through a freshly reset StandInServer, with server 3 chosen.
            EngineRun.ConnectToServer();
            SignIn();
            var weapons = new SFSArray();
            // One Leader rifle, 9501, as the primary weapon on hand.
            weapons.AddSFSObject(WeaponsTests.Weapon(9501L, 9501, 1, 1, (int)RoleTypeEnum.Leader, (int)WeaponOnHandTypeEnum.Primary));
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            // The match reply gives position 1 and an empty result list.
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 1);
            match.PutSFSArray("result", new SFSArray());
            MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.PVPMatchHandler(match);
            // The login answers with room "pvp-42", whatever user, zone and password arrive.
            StandInServer.LoginHandler = (u, z, p) =>
            {
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "pvp-42");
                return data;
            };
            // On PVP_READY the call is kept as the room and answered with success and a net timer
            // of 0.
            StandInServer.OnExtension(PVPConst.PVP_READY, call =>
            {
                room = call;
                ISFSObject confirm = new SFSObject();
                confirm.PutBool(PVPConst.PVP_SUCCESS, true);
                confirm.PutLong(PVPConst.UPDATE_NET_TIMER, 0L);
                call.Reply(PVPConst.PVP_CONFIRM, confirm);
            });
            // Starting the match sends the ready call, which the handler above answers.
            PVPMatchManager.Instance.StartMatch();
            UnitsTests.MatchedBattle(MainGameMode.PVP);
            // The test's PVP messages go through the call kept from PVP_READY.
            return room;
        }

        // A player of the PVP server's update: its health and deaths.
        static ISFSObject PvpPlayer(int id, int health, int deaths)
        {
            // Score is always 0; only health and deaths vary between updates.
            ISFSObject player = new SFSObject();
            player.PutInt(PVPConst.UPDATE_ID, id);
            player.PutInt(PVPConst.UPDATE_HEALTH, health);
            player.PutInt(PVPConst.UPDATE_SCORE, 0);
            player.PutInt(PVPConst.UPDATE_DEATH, deaths);
            return player;
        }

        /// <summary>
        /// A PVP death and revive driven by server messages, followed on the revive page.
        /// </summary>
        [Fact]
        public void APvpPlayerKilledByTheServerWaitsOnTheRevivePageAndIsRevivedAtItsFortWithFullHealth()
        {
            EngineRun.NewScene();
            ExtensionCall room = PvpBattle();
            // A Canvas with a GraphicRaycaster exists for the revive page's UI.
            new GameObject("Canvas").AddComponent<GraphicRaycaster>();
            var page = new GameObject("ReviveInPVP").AddComponent<UIReviveInPVP>();
            page.Obj_PVPRevivePage = new GameObject("PVPRevivePage");
            page.Obj_PVPRevivePage.SetActive(false);
            page.Obj_Revive = new GameObject("Revive");
            page.Obj_God = new GameObject("God");
            page.Text_Time = new GameObject("Text_Time").AddComponent<Text>();
            page.Image_WudiTime = new GameObject("Image_WudiTime").AddComponent<Image>();
            Engine.RunSeconds(1f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            var health = player.GetComponent<RoleHealthControl>();
            var dead = new SFSArray();
            // The update after the kill gives player 42 0 health and one death.
            dead.AddSFSObject(PvpPlayer(42, 0, 1));

            // Enemy 502's shot kills the player; the update counts its death, and the page counts the revive down.
            PvpAction(room, PVPConst.BLOOD_ACTION, dead, PVPConst.BLOOD_DAMAGE, 1000, PVPConst.BLOOD_DAMAGE_NAME, 42, PVPConst.BLOOD_KILL_NAME, 502, PVPConst.BLOOD_DAMAGE_TYPE, 0);
            Assert.True(health.IsDead);
            Assert.Equal(PlayerStatus.DEATH, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            Assert.True(page.Obj_PVPRevivePage.activeSelf);
            // Half a second after the death the countdown reads 2 and the revive part is shown.
            Engine.RunSeconds(0.5f);
            Assert.Equal("2", page.Text_Time.text);
            Assert.True(page.Obj_Revive.activeSelf);

            // The server revives it at its second fort.
            var revived = new SFSArray();
            revived.AddSFSObject(PvpPlayer(42, 300, 1));
            // UPDATE_BUNKERNUMBER is passed as a float, so PvpAction writes it with PutFloat; fort
            // 1 is the second one.
            PvpAction(room, PVPConst.REVIVE_ACTION, revived, PVPConst.PVP_OWNER_ID, 42, PVPConst.UPDATE_BUNKERNUMBER, 1f);
            Assert.False(health.IsDead);
            // The update's health of 300 brings the ratio back to 1.
            Assert.Equal(1f, health.PlayerBloodRation);
            Assert.Equal(PlayerStatus.HIDDEN, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            // The second fort's position is (5, 0, 0).
            Assert.Equal(new Vector3(5f, 0f, 0f), player.transform.position);
            // 2.7 seconds later the page has switched from the revive part to the God part.
            Engine.RunSeconds(2.7f);
            Assert.True(page.Obj_God.activeSelf);
            Assert.False(page.Obj_Revive.activeSelf);
            // After three more seconds the whole revive page has closed.
            Engine.RunSeconds(3f);
            Assert.False(page.Obj_PVPRevivePage.activeSelf);
            // The page is turned off and the weapons cleared because PlayerWeaponBll's data
            // outlives the test.
            page.gameObject.SetActive(false);
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }

        /// <summary>
        /// The invincible prop blocks hits for three seconds, then hits count again.
        /// </summary>
        [Fact]
        public void InvinciblePropKeepsHitsOffThePlayerForThreeSeconds()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            var health = player.GetComponent<RoleHealthControl>();
            var shield = new GameObject("InvincibleProp");
            shield.transform.SetParent(player.transform);
            var glow = new GameObject("EffectPar");
            glow.SetActive(false);
            var prop = shield.AddComponent<InvinciblePropEffect>();
            prop.EffectPar = glow;
            // The prop gets the main player's role data.
            prop.InitializeData(player.GetComponent<RoleStatusManager>().RoleData);

            prop.SetPropUse();
            Assert.True(glow.activeSelf);
            // A 50-point hit while invincible leaves health full.
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(1f, health.PlayerBloodRation);
            // At 2.8 seconds the player is still invincible; at 3.2 it no longer is.
            Engine.RunSeconds(2.8f);
            Assert.True(health.IsInvincible);

            Engine.RunSeconds(0.4f);
            Assert.False(health.IsInvincible);
            Assert.False(glow.activeSelf);
            // The same 50-point hit now takes health from 1 to 0.75.
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.75f, health.PlayerBloodRation);
        }

        /// <summary>
        /// A medikit in the prop box heals at once, is spent, and shows its glow briefly.
        /// </summary>
        [Fact]
        public void APickedUpMedikitHealsByItsRateAndIsUsedUp()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            var health = player.GetComponent<RoleHealthControl>();
            // Every prop slot is filled, with the medikit the only one that does anything here.
            var props = player.AddComponent<RolePropsControl>();
            props.InvincibleProp = new GameObject("InvincibleProp").AddComponent<InvinciblePropEffect>();
            props.RocketProp = RocketProp(player);
            props.GrenadeProp = new GameObject("GrenadeProp").AddComponent<RoleBasicPropEffect>();
            props.PointFireProp = new GameObject("PointFireProp").AddComponent<RoleBasicPropEffect>();
            var medikit = new GameObject("MedikitProp");
            medikit.transform.SetParent(player.transform);
            var glow = new GameObject("EffectPar");
            glow.SetActive(false);
            medikit.AddComponent<MedikitPropEffect>().EffectPar = glow;
            props.MedikitProp = medikit.GetComponent<MedikitPropEffect>();
            // Gives the props the main player's role data.
            props.InitializePlayerData(player.GetComponent<RoleStatusManager>().RoleData);
            // 150 off 200 leaves 50, a ratio of 0.25.
            health.PlayerDecreaseHealth(new DamageData { Damage = 150, Type = DamageType.PROP_GRENADE_DAMAGE });

            GamePropManager.Instance.AddPropOnce(PropType.Medikit);
            Assert.True(GamePropManager.Instance.IsPropCanUse(0));
            // The ratio goes from 0.25 to 0.75, half of full health.
            props.SetUseProp(PropType.Medikit);
            Assert.Equal(0.75f, health.PlayerBloodRation);
            Assert.True(glow.activeSelf);
            // Using it empties the first box.
            Assert.False(GamePropManager.Instance.IsPropCanUse(0));
            Engine.RunSeconds(2.1f);
            Assert.False(glow.activeSelf);
        }

        /// <summary>
        /// A two-bullet rifle with a 0.2-second fire time, fired straight through its
        /// WeaponControl.
        /// </summary>
        [Fact]
        public void EachShotSpendsABulletInItsFireTimeUntilTheClipIsReloaded()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            var gun = new GameObject("Weapon_Rifle");
            gun.transform.SetParent(GamePlayerManager.Instance.MainPlayer.transform);
            gun.AddComponent<WeaponEffect>();
            var weapon = gun.AddComponent<WeaponControl>();
            // BulletNumber 2 and CDTimer 0.2 are the clip size and the time between shots.
            weapon.weaponData = new WeaponBaseData { Type = WeaponTypeEnum.Rifle, BulletNumber = 2, CDTimer = 0.2f, Range = 100f };
            weapon.InitWeaponData();

            // The first shot fires; a second right after it falls inside the 0.2-second fire time
            // and is refused.
            Assert.True(weapon.SetFireOnce());
            Assert.False(weapon.SetFireOnce());
            Assert.Equal(1, weapon.NowBulletNumber);
            // 0.3 seconds is past the fire time, so the last bullet fires.
            Engine.RunSeconds(0.3f);
            Assert.True(weapon.SetFireOnce());
            Engine.RunSeconds(0.3f);
            // With the clip empty the shot is refused even after the fire time.
            Assert.False(weapon.SetFireOnce());
            Assert.Equal(0, weapon.NowBulletNumber);

            // LoadingOver fills the clip back to its 2 bullets.
            weapon.LoadingOver();
            Assert.Equal(2, weapon.NowBulletNumber);
            Assert.True(weapon.SetFireOnce());
        }

        /// <summary>
        /// Pausing stops the battle clock and the HUD text with Time.timeScale at 0.
        /// </summary>
        [Fact]
        public void PauseButtonStopsTheBattleClockOnTheHudUntilResumed()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            var info = new GameObject("GameInfo").AddComponent<UIGameInfo>();
            info.Text_LeftTimer = new GameObject("Text_LeftTimer").AddComponent<Text>();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            // Two seconds take the clock from 180 to about 178.
            Assert.InRange(game.gamePastTimer, 177.8f, 178.2f);
            Assert.Equal("02:57", info.Text_LeftTimer.text);

            // Button 4 is Pause.
            InputInGameManager.thisobj.buttons[4].up = true;
            Engine.RunFrames(2);
            Assert.Equal(MainGameControl.GameStatus.PAUSE, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.IsGamePause);
            // A timeScale of 0 stops scaled time.
            Assert.Equal(0f, Time.timeScale);
            float paused = game.gamePastTimer;
            // Thirty frames later the clock and its text have not moved.
            Engine.RunFrames(30);
            Assert.Equal(paused, game.gamePastTimer);
            Assert.Equal("02:57", info.Text_LeftTimer.text);

            // Resuming puts the status back to INGAME.
            game.SetGamePauseDeActive();
            Engine.RunSeconds(1f);
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);
            // After one second the clock is about one second lower than when paused.
            Assert.InRange(game.gamePastTimer, paused - 1.1f, paused - 0.9f);
        }

        /// <summary>
        /// The look axes turn the camera pivots until they stop at the level's limits.
        /// </summary>
        [Fact]
        public void LookAxesTurnTheCameraWithinTheLevelsLimits()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            Transform pivotY = CameraFollowControl.Instance.transform.Find("PivotY");
            Transform pivotX = pivotY.Find("PivotX");
            // The Y pivot's yaw starts at 0, read as under 0.01 or just under 360 because Euler
            // angles wrap.
            Assert.True(pivotY.eulerAngles.y < 0.01f || pivotY.eulerAngles.y > 359.99f);

            // Positive Mouse X turns right; negative Mouse Y pitches down, a positive x angle.
            InputInGameManager.thisobj.axes[0].axis = 1f;
            InputInGameManager.thisobj.axes[1].axis = -1f;
            Engine.RunSeconds(0.5f);
            // After half a second both pivots have turned part of the way.
            Assert.InRange(pivotY.eulerAngles.y, 5f, 65f);
            Assert.InRange(pivotX.localEulerAngles.x, 5f, 70f);

            // GameSettingConfig's limits: 70 degrees aside, 75 up.
            Engine.RunSeconds(10f);
            // Ten more seconds reach the limits: 70 degrees of yaw and 75 of pitch, to two decimal
            // places.
            Assert.Equal(70f, pivotY.eulerAngles.y, 2);
            Assert.Equal(75f, pivotX.localEulerAngles.x, 2);
        }

        // The battle's result page, closed, with its PVE part.
        static InGameResultPageControl ResultPage()
        {
            // Both the page and its PVE wait page start off, so the tests can see them open.
            var result = new GameObject("ResultPage").AddComponent<InGameResultPageControl>();
            result.PageObj = new GameObject("Page");
            result.PageObj.SetActive(false);
            result.Mode_PVE = new GameObject("Mode_PVE").AddComponent<WaitPVEResultControl>();
            result.Mode_PVE.PageObj = new GameObject("WaitPage");
            result.Mode_PVE.PageObj.SetActive(false);
            return result;
        }

        /// <summary>
        /// The clock running out loses the battle and opens the result page after a delay.
        /// </summary>
        [Fact]
        public void BattleIsLostWhenItsClockRunsOutAndItsResultPageOpens()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            InGameResultPageControl result = ResultPage();
            BasicPageControl pve = result.Mode_PVE;
            Engine.RunFrames(10);
            game.SetGameBegin();
            // At 179 of the 180 seconds the battle is still going.
            Engine.RunSeconds(179f);
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            // By 180.5 seconds it is READYTOEND with a TIMER_OFF defeat.
            Engine.RunSeconds(1.5f);
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData;
            Assert.False(statistics.GameWin);
            Assert.Equal(DefeatReason.TIMER_OFF, statistics.GameDefeatReason);
            // The result page does not open at once.
            Assert.False(result.PageObj.activeSelf);
            // Five seconds later the battle has ended, time runs at normal speed and the result
            // and PVE pages are open.
            Engine.RunSeconds(5f);
            Assert.Equal(MainGameControl.GameStatus.END, game.gameStatus);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(result.PageObj.activeSelf);
            Assert.True(pve.PageObj.activeSelf);
        }

        /// <summary>
        /// DestorySelf after its dtime either destroys its object or, with IsDestory off, only
        /// turns it off.
        /// </summary>
        [Fact]
        public void DestorySelfRemovesItsObjectAfterItsTime()
        {
            EngineRun.NewScene();
            var effect = new GameObject("effect");
            effect.AddComponent<DestorySelf>().dtime = 1f;
            var shell = new GameObject("shell");
            var hide = shell.AddComponent<DestorySelf>();
            hide.dtime = 1f;
            // With IsDestory false the shell is hidden but kept.
            hide.IsDestory = false;

            // At 0.9 seconds, before dtime, both are still there.
            Engine.RunSeconds(0.9f);
            Assert.True(effect);
            Assert.True(shell.activeSelf);

            // At 1.1 seconds the effect is destroyed and the shell exists but is inactive.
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
            // The curve rises from 0 to 1 at half a second and falls back to 0 at one second.
            shake.Camerashake = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            Engine.RunFrame();

            // The key is pressed through the Input class, which Engine reads on the next frame.
            Input.SetKey(KeyCode.I, false);
            Engine.RunFrame();
            Engine.RunSeconds(0.4f);
            // Near the curve's peak the camera is more than 19 units above its starting height of
            // 1, with z unchanged.
            Assert.True(camera.transform.localPosition.y > 20f);
            Assert.Equal(-3f, camera.transform.localPosition.z, 3);

            Engine.RunSeconds(0.7f);
            // After 1.1 seconds, past the curve's end, the camera is back at (0, 1, -3).
            Assert.Equal(new Vector3(0f, 1f, -3f), camera.transform.localPosition);
        }

        /// <summary>
        /// A weapon's recoil kicks the offset child up on a shot and settles it back.
        /// </summary>
        [Fact]
        public void EachShotKicksTheCameraUpByTheWeaponsRecoilAndSettlesItBack()
        {
            EngineRun.NewScene();
            var camera = new GameObject("CameraRoot");
            var pivotY = new GameObject("PivotY");
            pivotY.transform.SetParent(camera.transform);
            var pivotX = new GameObject("PivotX");
            pivotX.transform.SetParent(pivotY.transform);
            var offset = new GameObject("CameraOffsetEffect");
            offset.transform.SetParent(pivotX.transform);
            var effect = camera.AddComponent<CameraOffsetEffect>();
            Engine.RunFrame();
            effect.SetWeapon(new WeaponBaseData { Type = WeaponTypeEnum.Rifle, Recoil = 100f });

            // A rifle of 100 recoil kicks 60 degrees a second for 0.05 s (two frames: 4 degrees), then settles at half that speed.
            effect.SetEffectBegin();
            Engine.RunFrames(2);
            // An upward kick is a negative x rotation, which Euler angles show wrapped: 4 degrees
            // up reads as 356.
            Assert.InRange(offset.transform.localEulerAngles.x, 355.5f, 356.5f);
            Assert.Equal(0f, offset.transform.localEulerAngles.y, 3);

            // At the settling speed of 30 degrees a second, 4 degrees take about 0.13 seconds,
            // well inside this half second.
            Engine.RunSeconds(0.5f);
            Assert.Equal(0f, offset.transform.localEulerAngles.x, 3);
        }

        /// <summary>
        /// Two kills in a row make a combo with its score on the HUD, and the combo runs out seven
        /// seconds after the last kill.
        /// </summary>
        [Fact]
        public void KillsInARowShowTheComboAndItsScoreOnTheHudUntilTheComboRunsOut()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            var hud = new GameObject("Statistics");
            var combo = hud.AddComponent<UIStatisticsCombo>();
            combo.Text_CommonNumber = new GameObject("Text_CommonNumber").AddComponent<Text>();
            combo.Ani_CommonNumber = new GameObject("Ani_CommonNumber").AddComponent<Animation>();
            combo.Slider_CommonLeftTimer = new GameObject("Slider_CommonLeftTimer").AddComponent<Slider>();
            hud.AddComponent<UIStatisticsDamageType>();
            var score = hud.AddComponent<UIStatisticsScore>();
            score.ScoreParent = new GameObject("ScoreParent").transform;
            score.Obj_CommonKillScore = new GameObject("Obj_CommonKillScore");
            new GameObject("Text").AddComponent<Text>().transform.SetParent(score.Obj_CommonKillScore.transform);
            hud.AddComponent<UIStatisticsInformation>();
            Engine.RunFrames(10);
            game.SetGameBegin();
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager;
            // Kills credited to player 42, the main player from SignIn.
            var kill = new DamageData { Damage = 100, Type = DamageType.COMMON, DamageFrom = 42 };

            // A single kill is not yet a combo and shows no score.
            statistics.SetAIDead_InPVE(kill, 7);
            Assert.Equal(0, score.ScoreParent.childCount);
            // The second kill makes a combo of 2 and one score entry.
            statistics.SetAIDead_InPVE(kill, 7);
            Assert.Equal("2", combo.Text_CommonNumber.text);
            Assert.Equal(1, score.ScoreParent.childCount);
            // The first score entry's text ends in +100 for this combo.
            Assert.Equal("连击加成+100", score.ScoreParent.GetChild(0).GetComponentInChildren<Text>().text);
            Assert.Equal(2, statistics.StatisticsDataInPVE.MainPlayerData.KillAIDic[0]);

            // The combo lasts 7 seconds after the last kill.
            Engine.RunSeconds(3.5f);
            // Halfway through the 7 seconds the timer slider is at about 0.5.
            Assert.InRange(combo.Slider_CommonLeftTimer.value, 0.45f, 0.55f);
            // At 7.5 seconds the combo is 0 and the slider empty.
            Engine.RunSeconds(4f);
            Assert.Equal(0, statistics.CurrentCommboNumber);
            Assert.Equal(0f, combo.Slider_CommonLeftTimer.value);
            hud.SetActive(false); // its OnDisable lets go of the battle statistics, which outlive the scene
        }

        /// <summary>
        /// InputMouseLookInPC multiplies the mouse axes by its sensitivity into its axis items.
        /// </summary>
        [Fact]
        public void MouseMovesTurnTheLookAxesBySensitivity()
        {
            EngineRun.NewScene();
            var look = new GameObject("look").AddComponent<InputMouseLookInPC>();
            look.InputX = new GameObject("x").AddComponent<InputItemProperty>();
            look.InputY = new GameObject("y").AddComponent<InputItemProperty>();
            look.Sensitivity = 2f;
            look.IsActive = true;

            // Axes set on Input are read each frame.
            Input.SetAxis("Mouse X", 0.5f);
            Input.SetAxis("Mouse Y", -1f);
            Engine.RunFrames(2);
            // The axes go back to 0 so later frames read no mouse movement; the items keep the
            // values they have.
            Input.SetAxis("Mouse X", 0f);
            Input.SetAxis("Mouse Y", 0f);

            // 0.5 times 2 is 1, and -1 times 2 is -2.
            Assert.Equal(1f, look.InputX.axis);
            Assert.Equal(-2f, look.InputY.axis);
        }

        // The leader's two battle weapons (BattleData's rifle r95 and machine gun mg96) as the login gives them, their gun
        // prefabs, and the hands of the battle's player prefab (PveBattle's) that hold them.
        static void LeadersGuns()
        {
            // Makes the leader's two weapons and their gun prefabs, then adds hands to the already
            // registered player prefab.
            var weapons = new SFSArray();
            // Each pair is the weapon id and its on-hand type.
            foreach (int[] w in new[] { new[] { 9501, 1 }, new[] { 9502, 2 } })
            {
                weapons.AddSFSObject(WeaponsTests.Weapon(w[0], w[0], 1, 1, (int)RoleTypeEnum.Leader, w[1]));
                var gun = new GameObject("Gun");
                gun.AddComponent<WeaponEffect>();
                gun.AddComponent<WeaponControl>().weaponData = new WeaponBaseData { Range = 100f };
                // 9501 is registered under the name r95 and 9502 under mg96, each as a gun with a
                // range of 100.
                Resources.Register(string.Format(MainGameData.Path_Weapon, w[0] == 9501 ? "r95" : "mg96"), gun);
            }
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            // The registered player prefab is changed in place, so LeadersGuns must be called
            // after PveBattle and before the ten frames in which the player is made.
            var prefab = (GameObject)Resources.Load(string.Format(MainGameData.Path_Player, 1));
            var hands = new[] { new GameObject("Hand_L").transform, new GameObject("Hand_R").transform };
            hands[0].SetParent(prefab.transform);
            hands[1].SetParent(prefab.transform);
            prefab.AddComponent<RoleAttackControl>().WeaponsParent = hands;
        }

        /// <summary>
        /// The change-weapon button swaps the leader's guns, each keeping its own ammunition on the
        /// HUD.
        /// </summary>
        [Fact]
        public void ChangeWeaponButtonSwapsTheLeadersGunsWithTheirAmmunitionOnTheHud()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            // Adds the guns and hands after PveBattle has registered the player and before the
            // battle is made.
            LeadersGuns();
            var hud = new GameObject("WeaponInfo").AddComponent<UIWeaponInfo>();
            hud.Text_WeaponBulletNumber = new GameObject("Text_WeaponBulletNumber").AddComponent<Text>();
            hud.Text_WeaponBulletNumber2 = new GameObject("Text_WeaponBulletNumber2").AddComponent<Text>();
            var option = new GameObject("Option").AddComponent<UIOptionInfo>();
            option.UIBasicInfos = new UIBasicInfo[] { hud };
            option.UIBasicInfosInMecha = new UIBasicInfo[0];
            option.AllOptionObject = new List<GameObject> { new GameObject("Image_Joyskit") };
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            var attack = player.GetComponent<RoleAttackControl>();
            // r95 is the current weapon at the start.
            Assert.Equal("r95", attack.CurrentWeaponBaseData.Name);

            // The fire animation's event starts the shots: one in the rifle's half second.
            player.GetComponent<RoleStatusManager>().SetToReadyToAttack();
            Engine.RunSeconds(0.3f);
            player.GetComponent<RoleStatusManager>().SetAttackToHidden();
            // The clip of 26 is down to 25 after one shot.
            Assert.Equal("25/26", hud.Text_WeaponBulletNumber.text);

            // The button starts the change animation; its events swap the guns and end it.
            InputInGameManager.thisobj.buttons[6].down = true;
            Engine.RunFrame();
            Assert.Equal(PlayerStatus.CHANGEWEAPON, player.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            var animator = player.GetComponentInChildren<RoleAnimatorControl>();
            animator.SetChangeWeapon();
            animator.SetChangeWeaponOver();
            Assert.Equal("mg96", attack.CurrentWeaponBaseData.Name);
            // mg96 is full at 50/50, and the second text keeps the rifle's 25/26.
            Assert.Equal("50/50", hud.Text_WeaponBulletNumber.text);
            Assert.Equal("25/26", hud.Text_WeaponBulletNumber2.text);
            // Each gun hangs under Hand_R under its own name, with only the current one active.
            Assert.True(player.transform.Find("Hand_R/mg96").gameObject.activeSelf);
            Assert.False(player.transform.Find("Hand_R/r95").gameObject.activeSelf);
            // Clearing the weapons keeps them from reaching later tests through PlayerWeaponBll.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray()); // no weapons, as a logged-out game has
        }

        /// <summary>
        /// Reload refills the rifle's clip after its two-second reload time.
        /// </summary>
        [Fact]
        public void ReloadButtonRefillsTheClipAfterTheReloadTime()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            LeadersGuns();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            var status = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>();
            var attack = status.GetComponent<RoleAttackControl>();
            status.SetToReadyToAttack();
            Engine.RunSeconds(0.3f);
            status.SetAttackToHidden();
            // One shot has left 25 of 26.
            Assert.Equal(25, attack.CurrentWeaponControl.NowBulletNumber);

            // The button readies the reload; the rifle's 2 s reload (its formula) later the clip is full and the player back in the fight.
            InputInGameManager.thisobj.buttons[5].up = true;
            // At 1.9 seconds the player is still LOADING with 25 bullets.
            Engine.RunSeconds(1.9f);
            Assert.Equal(PlayerStatus.LOADING, status.ThisPlayerStatus);
            Assert.Equal(25, attack.CurrentWeaponControl.NowBulletNumber);
            // By 2.1 seconds the clip is full at 26 and the player is back to HIDDEN.
            Engine.RunSeconds(0.2f);
            Assert.Equal(26, attack.CurrentWeaponControl.NowBulletNumber);
            Assert.Equal(PlayerStatus.HIDDEN, status.ThisPlayerStatus);
            // Clears the weapons so they do not reach later tests.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }

        /// <summary>
        /// Killing the last enemy wins the battle, with its kills, head shots and time on the
        /// result.
        /// </summary>
        [Fact]
        public void LastEnemysDeathWinsTheBattleWithItsKillsAndTimeOnTheResult()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            InGameResultPageControl result = ResultPage();
            BasicPageControl pve = result.Mode_PVE;
            Engine.RunFrames(10);
            // No two-second wait this time, so the battle time counts from here.
            game.SetGameBegin();
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager;
            // A common kill, then five seconds later a head shot, both by player 42.
            statistics.SetAIDead_InPVE(new DamageData { Damage = 100, Type = DamageType.COMMON, DamageFrom = 42 }, 7);
            Engine.RunSeconds(5f);
            statistics.SetAIDead_InPVE(new DamageData { Damage = 100, Type = DamageType.HEAD_DAMAGE, DamageFrom = 42 }, 7);

            // AIFactory's call when the last enemy falls.
            game.SetGameOver_ByAIDead();
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.Equal(PlayerStatus.WIN, GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>().ThisPlayerStatus);
            GameStatisticsData data = statistics.StatisticsDataInPVE.MainPlayerData;
            Assert.True(statistics.CommonStatisticsData.GameWin);
            Assert.True(data.GameWin);
            // The battle took about the five seconds between the begin and the end.
            Assert.InRange(data.GameUseTimer, 4.9f, 5.1f);
            Assert.Equal(2, data.TotalKillNumber);
            Assert.Equal(1, data.HeadShotNumber);
            // The combo adds 50 and the head shot 120.
            Assert.Equal(50, data.AddComboTotalScore);
            Assert.Equal(120, data.AddHeadShotTotalScore);
            // A win reaches END and the result page within 2.5 seconds, sooner than the five
            // seconds after a timeout.
            Engine.RunSeconds(2.5f);
            Assert.Equal(MainGameControl.GameStatus.END, game.gameStatus);
            Assert.True(pve.PageObj.activeSelf);
        }

        /// <summary>
        /// GVE kills are scored by GVE's rules, using a smaller scene with no PveBattle.
        /// </summary>
        [Fact]
        public void GveKillsScoreByTheGveRulesOnTheHud()
        {
            EngineRun.NewScene();
            // GVE mode at level 1, set without the battle initialization.
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.GVE, MainGameDifficulty.EASY, 1);
            new GameObject("GamePlayerManager").AddComponent<GamePlayerManager>();
            new GameObject("AIFactory").AddComponent<AIFactory>();
            new GameObject("MusicManager").AddComponent<MusicManager>();
            var hud = new GameObject("Statistics");
            var combo = hud.AddComponent<UIStatisticsCombo>();
            combo.Text_CommonNumber = new GameObject("Text_CommonNumber").AddComponent<Text>();
            combo.Ani_CommonNumber = new GameObject("Ani_CommonNumber").AddComponent<Animation>();
            combo.Slider_CommonLeftTimer = new GameObject("Slider_CommonLeftTimer").AddComponent<Slider>();
            hud.AddComponent<UIStatisticsDamageType>();
            var score = hud.AddComponent<UIStatisticsScore>();
            score.ScoreParent = new GameObject("ScoreParent").transform;
            score.Obj_CommonKillScore = new GameObject("Obj_CommonKillScore");
            new GameObject("Text").AddComponent<Text>().transform.SetParent(score.Obj_CommonKillScore.transform);
            score.Obj_HeadKillScore = new GameObject("Obj_HeadKillScore");
            new GameObject("Text").AddComponent<Text>().transform.SetParent(score.Obj_HeadKillScore.transform);
            hud.AddComponent<UIStatisticsInformation>();
            var statistics = InGameDataSingleton.Instance.GameStatisticsManager;
            // The local player's stance is the id GVE kills are credited to.
            int me = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.Stance;

            // A common enemy: 0.8 of 30 and 5 a kill of the combo; a head shot 10 more.
            statistics.SetAIDead_InGVE(new DamageData { Type = DamageType.COMMON, DamageFrom = me }, 7);
            statistics.SetAIDead_InGVE(new DamageData { Type = DamageType.COMMON, DamageFrom = me }, 7);
            statistics.SetAIDead_InGVE(new DamageData { Type = DamageType.HEAD_DAMAGE, DamageFrom = me }, 7);
            // The fourth kill goes to another player, so it adds neither a score entry nor to the
            // local combo.
            statistics.SetAIDead_InGVE(new DamageData { Type = DamageType.COMMON, DamageFrom = me + 1 }, 7);
            // The first kill shows no score, so the second and third make the two entries: the
            // combo one and the head shot one.
            Assert.Equal(2, score.ScoreParent.childCount);
            Assert.Equal("连击加成+32", score.ScoreParent.GetChild(0).GetComponentInChildren<Text>().text);
            Assert.Equal("爆头加成+44", score.ScoreParent.GetChild(1).GetComponentInChildren<Text>().text);
            // Three kills by the local player make a combo of 3, its greatest.
            Assert.Equal("3", combo.Text_CommonNumber.text);
            Assert.Equal(3, statistics.StatisticsDataInGVE.PlayerDataDic[me].MaxCommonKillCount);
            Assert.Equal(1, statistics.StatisticsDataInGVE.PlayerDataDic[me + 1].KillCount);
            hud.SetActive(false);
        }

        /// <summary>
        /// Rolling eases the camera to its MOVING view, and a blast shakes it by its distance.
        /// </summary>
        [Fact]
        public void RollingEasesTheCameraToItsMovingViewAndANearBlastShakesIt()
        {
            EngineRun.NewScene();
            MainGameControl game = PveBattle();
            var camera = GameObject.Find("CameraRoot");
            // The MOVING view's timing, offset and field of view are set before the battle starts.
            CameraFollowProperty moving = camera.GetComponent<CameraEffectFollow>().CameraFollowPropertys.Find(p => p.Type == CameraType.MOVING);
            moving.ClampTimer = 0.5f;
            moving.OffsetInLeft = new Vector3(1f, 2f, 4f);
            moving.CameraFOV = 50f;
            Transform pivotX = camera.transform.Find("PivotY/PivotX");
            Transform lens = pivotX.Find("CameraOffsetEffect/RealCamera");
            lens.GetComponent<CameraShake>().Camerashake = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            // Before rolling the field of view is 30.
            Assert.Equal(30f, lens.GetComponent<Camera>().fieldOfView);

            InputInGameManager.thisobj.buttons[3].up = true;
            // At 0.25 seconds, half the 0.5-second clamp time, the pivot's height is about 1 of 2
            // and the field of view about 40 of the way from 30 to 50.
            Engine.RunSeconds(0.25f);
            Assert.InRange(pivotX.localPosition.y, 0.8f, 1.2f);
            Assert.InRange(lens.GetComponent<Camera>().fieldOfView, 38f, 42f);
            Engine.RunSeconds(0.5f);
            // At the end, x and y of the offset go to the pivot.
            Assert.Equal(new Vector3(1f, 2f, 0f), pivotX.localPosition);
            // The offset's z goes to the lens as a negative local z, -4.
            Assert.Equal(new Vector3(0f, 0f, -4f), lens.localPosition);
            Assert.Equal(50f, lens.GetComponent<Camera>().fieldOfView);

            // A blast half the shake's 15 reach away shakes half as hard; one beyond it does not.
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, lens.position + new Vector3(0f, 0f, 7.5f));
            Engine.RunSeconds(0.35f);
            // 0.35 seconds into the half-strength shake the lens is between 0.55 and 0.63 above
            // its rest.
            Assert.InRange(lens.localPosition.y, 0.55f, 0.63f);
            Engine.RunSeconds(0.4f);
            Assert.Equal(new Vector3(0f, 0f, -4f), lens.localPosition);
            // A blast 20 away, past the 15 reach, leaves the lens still.
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, lens.position + new Vector3(0f, 0f, 20f));
            Engine.RunSeconds(0.35f);
            Assert.Equal(0f, lens.localPosition.y);
        }
    }
}
