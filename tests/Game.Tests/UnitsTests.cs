/*
 * Drives the game's units and battle modes through xUnit facts on scenes built in code:
 * mercenaries, the boardable mecha, the carrier, bunkers, and the PVP, GVE, PVC and PVE flows that
 * talk to StandInServer. Helpers register prefabs with Resources under the paths the game loads
 * them by. At builds scene objects from slash paths, and SFS objects shaped like server replies
 * fill the player's data. Facts then step frames with Engine and check state, UI and the calls
 * sent out. Much of what they touch is static or singleton state, so Dispose puts it back after
 * every fact.
 */
using System.Collections.Generic;
using System.Reflection;
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using MelvaLio.Game.PVC;
using MelvaLio.Game.PVE;
using MelvaLio.Game.PVP;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit makes one instance of this class per fact and disposes it afterwards, so Dispose runs
    /// after every fact, whether it passed or failed.
    /// </summary>
    public class UnitsTests : System.IDisposable
    {
        // The player's data is the game's, kept for the process: each test leaves it as a logged-out game has it.
        public void Dispose()
        {
            // Empty arrays leave no resources, consumables or employees. The day-shop and PVC
            // facts set resources and HireMercenaries sets employees, so without this reset the
            // next fact would start with them.
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            PlayerConsumeBll.InitData(new SFSArray());
            PlayerGameDataInfoBll.ClearPlayerData();
            PlayerEmployeeBll.InitEmployeeModel(new SFSArray());
            MelvaLio.Game.Rule.RuleManager.Instance.RestoreAdditive();
            // MechaPageModel is one shared instance. The pure-mode fact sets BattleType 0, the
            // skill fact steps MechaID through 2, 3, 4, 7 and 5, and the cannon fact adds four
            // shells, so here they go back to battle type 1, mecha 1 and no shells.
            MechaPageModel.Instance.BattleType = 1;
            MechaPageModel.Instance.MechaID = 1;
            MechaPageModel.Instance.cannonBall.Clear();
            CameraOffsetEffect.weaponType = default(WeaponTypeEnum);
            // Mecha keeps its instance in a private static field, so it is cleared by reflection;
            // GetField returns null for a wrong name, and the call would then throw.
            typeof(Mecha).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The server's recorded calls are reset so that each fact's StandInServer.Received[0]
            // is that fact's first call.
            NetSupplement.ReStart();
            StandInServer.Reset();
        }

        /// <summary>
        /// Builds one day-shop entry as the shop reply lists it: always consumable 9102 priced in
        /// PK money, in the given cell, with none bought. With amount 1, the entry in cell 1 sells
        /// once and then refuses.
        /// </summary>
        static ISFSObject DayShopGood(int cell, int price, int amount)
        {
            ISFSObject good = new SFSObject();
            good.PutInt("matType", (int)MaterialsTypeEnum.Consumption);
            good.PutInt("matId", 9102);
            good.PutInt("cell", cell);
            good.PutInt("price", price);
            good.PutInt("amount", amount);
            good.PutInt("buynum", 0);
            good.PutInt("resourceId", (int)ResourceTypeEnum.PK_Money);
            return good;
        }

        #region Mercenaries, mechas, carriers and bunkers in battle (s2u1)

        /// <summary>
        /// Sets an instance field, public or not, by reflection, for the prefab fields the
        /// components keep private. An unknown name makes GetField return null, so a misspelt field
        /// throws NullReferenceException here rather than being skipped.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        // A mercenary's prefab as the game loads it by its employ id: animated body, gun place, skill effects, its components.
        static void RegisterMercenary(int employId, MercenaryControl.MercenaryType type)
        {
            // At looks up its first name across the scene, so paths starting with Mercenary are
            // built under an object of this name.
            var prefab = new GameObject("Mercenary");
            // The Animator and MercenaryChangeData share the model child; the first fact sends
            // Fire to that object in place of the shoot clip's event.
            At("Mercenary/model").AddComponent<Animator>().gameObject.AddComponent<MercenaryChangeData>();
            At("Mercenary/MedikitPropEffect/Prop_Medikit/Effect");
            // Skill_Frenzy starts hidden; the skills fact checks that the Frenzy skill shows it.
            At("Mercenary/MedikitPropEffect/Skill_Frenzy").SetActive(false);
            // typeMercenary decides which skill the mercenary has: the facts use Langya for
            // Frenzy, lilis for Stimulate and Shanmao for Defend.
            Set(prefab.AddComponent<MercenaryControl>(), "typeMercenary", type);
            prefab.AddComponent<MercenaryData>();
            prefab.AddComponent<MercenaryFunction>();
            prefab.AddComponent<MercenaryBehavior>();
            var fire = prefab.AddComponent<MercenaryFire>();
            Set(fire, "GunPos", At("Mercenary/GunPos"));
            // The bullet object that MercenaryFire clones on each shot; the first fact finds the
            // copy by the name MercenaryBullet(Clone).
            Set(fire, "ShootFlyBullet", At("MercenaryBullet").AddComponent<BulletControl>().gameObject);
            fire.WeaponParticle = At("MuzzleFlash");
            // The key is Path_Mercenary filled with the employ id, so it must match the employId
            // given to HireMercenaries, or the battle finds no prefab for that mercenary.
            Resources.Register(string.Format(MainGameData.Path_Mercenary, employId), prefab);
            // Every call registers a new message box at the same path, and the last one wins; the
            // first fact reads this box's Hp after the mercenary is hurt.
            var box = new GameObject("MercenaryMessageBox");
            box.AddComponent<AIMessage_Box>();
            Resources.Register("Prefabs/Mercenary/MercenaryMessageBox", box);
        }

        // The player's level-5 mercenaries of these employ ids, in fight cells 1, 2, ...
        static void HireMercenaries(params int[] employIds)
        {
            // Employee ids run 6100, 6101 and on, and fight cells run from 1, in argument order.
            // So HireMercenaries(301, 302, 303) puts 301 in cell 1 and 303 in cell 3, the order in
            // which the skills fact indexes MainMercenary.
            ISFSArray employees = new SFSArray();
            for (int i = 0; i < employIds.Length; i++)
            {
                ISFSObject e = new SFSObject();
                e.PutLong("playerEmployeeId", 6100 + i);
                e.PutInt("playerId", 42);
                e.PutInt("employId", employIds[i]);
                e.PutInt("starLevel", 1);
                e.PutInt("level", 5);
                e.PutInt("expValue", 0);
                e.PutInt("fightCell", i + 1);
                employees.AddSFSObject(e);
            }
            // Dispose passes an empty array to this same call to undo it.
            PlayerEmployeeBll.InitEmployeeModel(employees);
        }

        // The object at this path of the scene, made with its parents where they are missing.
        static GameObject At(string path)
        {
            // Only the first name is searched scene-wide, with GameObject.Find, which matches any
            // active object of that name and skips inactive ones. The later names are direct
            // children found with Transform.Find, which also finds inactive children.
            string[] names = path.Split('/');
            GameObject node = GameObject.Find(names[0]) ?? new GameObject(names[0]);
            for (int i = 1; i < names.Length; i++)
            {
                Transform child = node.transform.Find(names[i]);
                // Missing steps are made and parented in order. At("A/B/C") on an empty scene
                // makes A, B under A and C under B, and returns C; a second call returns the same
                // C.
                if (child == null)
                {
                    child = new GameObject(names[i]).transform;
                    child.SetParent(node.transform);
                }
                node = child.gameObject;
            }
            return node;
        }

        // The battle page's mecha controls and the mecha's models, as the scene and the mecha's prefabs hold them.
        static void MechaScene()
        {
            // The mecha page's cool-down images and count texts get the UI components it reads.
            // Later facts read fillAmount from Mecha_LoadingCD and Mecha_CannonCD and text from
            // Text_MechaBullet_Number and Text_HuoPaoNowNum.
            foreach (string image in new[] { "Option_Mecha/Button_Loading/Mecha_LoadingCD", "Option_Mecha/Button_Cannon/Mecha_CannonCD", "Option_Mecha/Button_Skill/Mecha_SkillCD",
                "Option_Mecha/Button_Skill/Button_Hidden/Mask/MechaSkillIcon", "Option_Mecha/Power/battlePowerCoefficient", "Option/Button_ChangeMecha/powerCoefficient", "Option/Button_ChangeMecha/Button_MechaIcon",
                "Option_Mecha/Button_Prop0/Image_CD", "Option_Mecha/Button_Prop1/Image_CD", "Option_Mecha/Button_Prop2/Image_CD" })
            {
                At("Page_InGame/" + image).AddComponent<UnityEngine.UI.Image>();
            }
            foreach (string text in new[] { "Option_Mecha/MechaWeaponInfo/Image_Weapon_BG/Text_JiGuanQiangNowNum", "Option_Mecha/MechaWeaponInfo/Image_Weapon_BG2/Text_HuoPaoNowNum", "Option_Mecha/Button_Loading/Button_Loading/Text_MechaBullet_Number" })
            {
                At("Page_InGame/" + text).AddComponent<UnityEngine.UI.Text>();
            }
            At("CrossHair/Obj_Shooting_Mecha/Obj_OutFire/Image_LoadingMecha").AddComponent<UnityEngine.UI.Image>();
            At("CrossHair/Obj_Shooting_Mecha/Obj_OutFire/Text_LoadingMecha").AddComponent<UnityEngine.UI.Text>();
            At("CrossHair/Obj_Shooting_Mecha/Obj_OutFire/Image_MechaAim").AddComponent<UnityEngine.UI.Image>().gameObject.AddComponent<Animation>();
            At("CrossHair/Obj_Shooting");
            At("UIMechaCrossHairInfo/UIFireEffect").AddComponent<UICrossHairScaleEffectInfo>().Tran_CrosshairScaleEffect = (RectTransform)At("Page_InGame/Option_Mecha/Button_Fire").transform;
            At("UIMechaCrossHairInfo").AddComponent<UICrossHairScaleEffectInfo>().Tran_CrosshairScaleEffect = (RectTransform)At("UIMechaCrossHairInfo/Image_CrossHair").transform;
            // The camera rig, by the name the mecha's page looks it up by.
            GameObject.Find("CameraRoot").name = "CameraFollowControl";
            // The option page gets empty info arrays and one option object. The change tip starts
            // hidden, so the first mecha fact can see it turn on once power is full.
            var option = At("Page_InGame/Option").AddComponent<UIOptionInfo>();
            option.UIBasicInfos = new UIBasicInfo[0];
            option.UIBasicInfosInMecha = new UIBasicInfo[0];
            option.AllOptionObject = new List<GameObject> { At("Page_InGame/Option/Image_Joyskit") };
            option.Obj_ChangeMechaTip = At("Page_InGame/Option/ChangeMechaTip");
            option.Obj_ChangeMechaTip.SetActive(false);

            // Model paths take the current MechaID, so setting MechaID before MechaInBattle, as
            // the skill fact does, registers that mecha's own prefabs and icon.
            int id = MechaPageModel.Instance.MechaID;
            foreach (string model in new[] { "R_GunOld/boneBase", "R_GunOld/boneBase/BaseRoot/Gun", "L_cannonOld/boneBase", "L_cannon/Cannon" })
            {
                At("MechaFPS/" + model).AddComponent<Animator>();
            }
            At("MechaFPS/R_GunOld/BulletCreateTargetPos");
            At("MechaFPS/MechaSkill_Transform");
            At("MechaFPS/UAV_Transform");
            Resources.Register("Prefabs/Mecha/MechaFPS_" + id, At("MechaFPS"));
            // At builds Cannon with its CannonCreateTargetPos child, and transform.root returns
            // Cannon, so the whole cannon is registered with the child point in place; Mech is
            // registered the same way.
            Resources.Register("Prefabs/Mecha/Cannon_" + MechaPageModel.Instance.CannonID, At("Cannon/CannonCreateTargetPos").transform.root.gameObject);
            // The gun's bullet, and the skill's missile (kept where it lands, for the test to count).
            At("Bullet").AddComponent<BulletControl>();
            At("Missile").AddComponent<PropBombControl>();
            var missile = At("Missile").AddComponent<Daodan>().gameObject.AddComponent<SimpleBulletControl>();
            missile.FlySpeed = 30f;
            missile.IsDestoryOnEnd = false;
            Resources.Register("Pre_UI/MechaWeapon/Missile", At("Missile"));
            Resources.Register("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletMechaCommon", At("Bullet"));
            // The cannon's shell: it flies to its end and bursts there.
            At("Shell").AddComponent<PropBombControl>().Type = PropBombControl.BombType.ENDPOSITION_TO_BOMB;
            // ParBombInAir is cloned where the shell bursts; the cannon fact finds Par_Bomb(Clone)
            // at the aim.
            At("Shell").GetComponent<PropBombControl>().ParBombInAir = new GameObject("Par_Bomb");
            var shell = At("Shell").AddComponent<SimpleBulletControl>();
            shell.FlySpeed = 20f;
            shell.IsEndToBomb = true;
            Resources.Register("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletMechaCannon", At("Shell"));
            Resources.Register("Prefabs/Mecha/Mech_" + id, At("Mech/RoleCenter/RoleTarget").transform.root.gameObject);
            // One sprite object each for the mecha's icon and its skill image, under the Sprite
            // paths the page loads them from.
            foreach (string icon in new[] { "MechaIcon_" + id, MechaPageModel.Instance.MechaSkillImage })
            {
                var sprite = new GameObject("Icon");
                sprite.AddComponent<SpriteRenderer>();
                Resources.Register("Sprite/" + icon, sprite);
            }
        }

        // A PVE battle (its camera the main one) with the player's mecha made in it by its control, then begun.
        static DataSystem MechaInBattle(params AIWaveData[] waves)
        {
            // The battle and the mecha's scene objects are made and run for ten frames before
            // MechaControl is added, so they already exist when it starts. The camera gets the
            // MainCamera tag first, because Camera.main looks objects up by that tag.
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            MechaScene();
            Engine.RunFrames(10);
            GameObject.Find("RealCamera").tag = "MainCamera";
            new GameObject("Mecha").AddComponent<MechaControl>();
            Engine.RunFrame();
            // Waves join the AI data before SetGameBegin, so the fight starts with them; when no
            // waves are passed, the battle has none.
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.AddRange(waves);
            game.SetGameBegin();
            // The mecha's data system, whose state, NowPower and Damage the mecha facts follow.
            return Mecha.Instance.GetDataSystem;
        }

        [Fact]
        public void MercenaryIdlesThenShootsTheFirstEnemyAndReloadsAndDiesOfItsWounds()
        {
            // The mercenary is registered and hired before PveBattle, so the battle finds employee
            // 301 and its prefab.
            EngineRun.NewScene();
            RegisterMercenary(301, MercenaryControl.MercenaryType.Langya);
            HireMercenaries(301);
            MainGameControl game = IngameTests.PveBattle();
            AiTests.RegisterTrooper();
            Engine.RunFrames(10);
            // One unconditional wave of a single trooper, IC 31, standing idle at (0, 0, 10),
            // which becomes the mercenary's target.
            var wave = new AIWaveData { IC = 31, BornType = AIBornType.UNCONDITIONAL };
            wave.Property = new AIProperty { Type = 1, Name = "trooper", Level = 1, Health = 100, Attack = 10, ClipNumber = 3, ReloadTimer = 1f, MoveSpeed = 2f, MonsterType = AIMonsterType.COMMON };
            wave.PathPositionList.Add(new Vector3(0f, 0f, 10f));
            wave.PathActionList.Add(new Dictionary<int, List<AIPathAction>> { { 0, new List<AIPathAction> { new AIPathAction((int)AIActionType.IDLE_STAND, 100, 1f) } } });
            InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList.Add(wave);
            game.SetGameBegin();
            // The only hired mercenary stands at the first fight cell's place and aims at the
            // trooper, looked up by its IC in AllAliveAIDic.
            GameObject mercenary = Assert.Single(GamePlayerManager.Instance.MainMercenary);
            Assert.Equal(new Vector3(3f, 0f, 1f), mercenary.transform.position);
            Assert.Equal(AIFactory.Instance.AllAliveAIDic[31].gameObject, mercenary.GetComponent<MercenaryFunction>().GetShootTarget());

            // Its body plays idle, shoot, idle and reload in turn.
            Animator body = mercenary.GetComponentInChildren<Animator>();
            MercenaryFire fire = mercenary.GetComponent<MercenaryFire>();
            GameObject.Find("RealCamera").tag = "MainCamera";
            // played adds a clip only when it differs from the last one added, and began keeps
            // when it started. So Idle, Shoot, Idle, Reload means the clip changed three times
            // within the 8 seconds of frames.
            var played = new List<string>();
            var began = new List<float>();
            bool shot = false;
            for (float t = 0f; t < 8f; t += Engine.FrameTime)
            {
                Engine.RunFrame();
                foreach (string clip in new[] { "Idle", "Shoot", "Reload", "Dead" })
                {
                    if (body.GetCurrentAnimatorStateInfo(0).IsName(clip) && (played.Count == 0 || played[played.Count - 1] != clip))
                    {
                        played.Add(clip);
                        began.Add(t);
                    }
                }
                // The shoot clip's event (the stand-in raises none): a bullet from the gun at the enemy, the muzzle flashing.
                if (!shot && body.GetCurrentAnimatorStateInfo(0).IsName("Shoot"))
                {
                    // Set once, so only one bullet is made and checked, on the first Shoot frame.
                    shot = true;
                    body.SendMessage("Fire");
                    GameObject bullet = GameObject.Find("MercenaryBullet(Clone)");
                    Vector3 gun = mercenary.transform.Find("GunPos").position;
                    Assert.Equal(gun, bullet.transform.position);
                    // A dot product over 0.95 puts the bullet's forward within about 18 degrees of
                    // the line from the gun to the trooper's point.
                    Assert.True(Vector3.Dot(bullet.transform.forward, (new Vector3(0f, 0f, 10f) - gun).normalized) > 0.95f);
                    Assert.True(fire.WeaponParticle.activeSelf);
                }
            }
            // The list ends at Reload: no further Shoot begins before the 8 seconds run out.
            Assert.Equal(new[] { "Idle", "Shoot", "Idle", "Reload" }, played);
            // It shoots its clip out, a clip length (1 s on the stand-in) a bullet, before it reloads.
            Assert.Equal(fire.GetWeaponInfo.ClipSize, began[2] - began[1], 1);
            // Hitting nothing, the bullet flew its 30 metres and is gone; the flash is out.
            Assert.Null(GameObject.Find("MercenaryBullet(Clone)"));
            Assert.False(fire.WeaponParticle.activeSelf);

            var function = mercenary.GetComponent<MercenaryFunction>();
            // A heal stops at full health.
            function.MercnearyAddHealth(50);
            // 300 is this level-5 mercenary's full health, so a heal of 50 on a fresh mercenary
            // changes nothing.
            Assert.Equal(300, mercenary.GetComponent<MercenaryData>().NowHp);
            function.MercenaryDecreaseHealth(new DamageData { Damage = 100 });
            // 100 off leaves 200, and the message box carries the same Hp.
            Assert.Equal(200, mercenary.GetComponent<MercenaryData>().NowHp);
            Assert.Equal(200, mercenary.GetComponentInChildren<AIMessage_Box>().Hp);
            // 250 is more than the 200 left, so it dies: Isdead is set, the Dead clip plays, and
            // it joins DeadMercenary.
            function.MercenaryDecreaseHealth(new DamageData { Damage = 250 });
            Assert.True(mercenary.GetComponent<MercenaryControl>().Isdead);
            Assert.True(body.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
            Assert.Contains(mercenary.GetComponent<MercenaryControl>(), GamePlayerManager.Instance.DeadMercenary);
            // Five seconds later it still plays Dead: nothing brings it back.
            Engine.RunSeconds(5f);
            Assert.True(body.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        }

        [Fact]
        public void MercenarySkillsRaiseDamageForTheirTimeRaiseAttackAndHealTheWoundedPlayerOncePerCoolDown()
        {
            EngineRun.NewScene();
            RegisterMercenary(301, MercenaryControl.MercenaryType.Langya);
            RegisterMercenary(302, MercenaryControl.MercenaryType.Irene);
            RegisterMercenary(303, MercenaryControl.MercenaryType.lilis);
            HireMercenaries(301, 302, 303);
            MainGameControl game = IngameTests.PveBattle();
            Engine.RunFrames(10);
            // One second after begin, MainMercenary holds the three mercenaries in fight-cell
            // order.
            game.SetGameBegin();
            Engine.RunSeconds(1f);
            List<GameObject> mercenaries = GamePlayerManager.Instance.MainMercenary;
            EmployeeWeaponFightingDataModel gun = mercenaries[0].GetComponent<MercenaryFire>().GetWeaponInfo;
            // The base damage of the first mercenary's gun, with the same arguments each time, so
            // every later ratio is taken against it.
            double damage = gun.CalcBulletDamage(0, 10f);

            // Frenzy: 30% more damage and its effect for 5 seconds, then not again before its 8-second cool-down ends.
            mercenaries[0].GetComponent<MercenaryFunction>().UseSkill();
            Assert.True(mercenaries[0].transform.Find("MedikitPropEffect/Skill_Frenzy").gameObject.activeSelf);
            // 1.3 within 0.001: a base of 100 would become 130.
            Assert.InRange(gun.CalcBulletDamage(0, 10f) / damage, 1.299, 1.301);
            // At 5.2 s the 5-second effect has ended; the second UseSkill also comes at 5.2 s,
            // inside the 8-second cool-down, so it does nothing.
            Engine.RunSeconds(5.2f);
            Assert.Equal(damage, gun.CalcBulletDamage(0, 10f), 3);
            mercenaries[0].GetComponent<MercenaryFunction>().UseSkill();
            Assert.Equal(damage, gun.CalcBulletDamage(0, 10f), 3);

            // Plus blood: the player hurt below 30% gets half its blood back; hurt again in the cool-down, at its end.
            var health = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>();
            health.PlayerDecreaseHealth(new DamageData { Damage = 100, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.5f, health.PlayerBloodRation, 3);
            health.PlayerDecreaseHealth(new DamageData { Damage = 60, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.7f, health.PlayerBloodRation, 3);
            // Back at 0.2 inside the cool-down, so no heal until the cool-down ends during the
            // next 8.2 s, again giving 0.2 + 0.5 = 0.7.
            health.PlayerDecreaseHealth(new DamageData { Damage = 100, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.2f, health.PlayerBloodRation, 3);
            Engine.RunSeconds(8.2f);
            Assert.Equal(0.7f, health.PlayerBloodRation, 3);

            // Stimulate: 20% more attack until the mercenary is stood down at the battle's end.
            mercenaries[2].GetComponent<MercenaryFunction>().UseSkill();
            Assert.Equal(damage * 1.2, gun.CalcBulletDamage(0, 10f), 3);
            GamePlayerManager.Instance.SetMercenaryActive();
            Assert.Equal(damage, gun.CalcBulletDamage(0, 10f), 3);
        }

        [Fact]
        public void MercenaryDefendKeepsHitsOffThePlayerForItsTimeOncePerCoolDown()
        {
            EngineRun.NewScene();
            RegisterMercenary(301, MercenaryControl.MercenaryType.Shanmao);
            HireMercenaries(301);
            MainGameControl game = IngameTests.PveBattle();
            // The player's props as its prefab holds them.
            var player = (GameObject)Resources.Load(string.Format(MainGameData.Path_Player, 1));
            var props = player.AddComponent<RolePropsControl>();
            props.InvincibleProp = At("Props/Invincible").AddComponent<InvinciblePropEffect>();
            props.MedikitProp = At("Props/Medikit").AddComponent<MedikitPropEffect>();
            props.RocketProp = At("Props/Rocket").AddComponent<RocketPropEffect>();
            props.GrenadeProp = At("Props/Grenade").AddComponent<GrenadePropEffect>();
            props.PointFireProp = At("Props/PointFire").AddComponent<PointFirePropEffect>();
            At("Props").transform.SetParent(player.transform);
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(1f);
            var health = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>();
            MercenaryFunction mercenary = GamePlayerManager.Instance.MainMercenary[0].GetComponent<MercenaryFunction>();

            // Held 2 seconds, cooling down 8.
            mercenary.UseSkill();
            // With full blood at 200, 50 off is 0.25. Inside the hold the hit takes nothing, so
            // blood stays at 1.
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(1f, health.PlayerBloodRation);
            Engine.RunSeconds(2.5f);
            // At 2.5 s the hold is over and this cast falls inside the cool-down, so the hit
            // lands: 1 − 0.25 = 0.75.
            mercenary.UseSkill();
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.75f, health.PlayerBloodRation);
            Engine.RunSeconds(6f);
            // At 8.5 s, the cool-down that began with the first cast is over, so this cast holds
            // again and the hit is kept off: still 0.75.
            mercenary.UseSkill();
            health.PlayerDecreaseHealth(new DamageData { Damage = 50, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(0.75f, health.PlayerBloodRation);
        }

        [Fact]
        public void CarrierWaitsAtItsPointsMovesOnFiresItsClipOutAndLaunchesRockets()
        {
            EngineRun.NewScene();
            MainGameControl game = IngameTests.PveBattle();
            Engine.RunFrames(10);
            game.SetGameBegin();
            // Two input buttons with the ids the carrier's input reads, added to the manager's
            // buttons so the fact can press them by setting down, got and up.
            var fire = new GameObject("CarrierFire").AddComponent<InputItemProperty>();
            fire.id = "CarrierFire";
            var launch = new GameObject("CarrierSkill").AddComponent<InputItemProperty>();
            launch.id = "CarrierSkill";
            InputInGameManager.thisobj.buttons = new List<InputItemProperty>(InputInGameManager.thisobj.buttons) { fire, launch }.ToArray();
            // The carrier waits 1 s at the first point, then goes to the second point, 10 m along
            // x and turned to 90 degrees, and waits there 100 s, so it stays put for the rest of
            // the fact.
            InGameDataSingleton.Instance.GameDataMan.CarrierPathData = new GameCarrierPathData
            {
                CarrierPointList = { new Vector3(0f, 0f, 20f), new Vector3(10f, 0f, 20f) },
                CarrierAngleList = { Vector3.zero, new Vector3(0f, 90f, 0f) },
                CarrierWaitTimerList = { 1, 100 },
            };
            // The carrier as its prefab holds it: a machine gun of 3 bullets, a rocket launcher, its movement and controls.
            var carrier = new GameObject("Carrier");
            // A machine gun with 3 bullets and 0.2 s between shots, a rocket launcher aiming from
            // the carrier itself, and movement at 5 m/s. InitializerData and SetActive start it
            // after every component is on.
            carrier.AddComponent<WeaponEffect>();
            carrier.AddComponent<WeaponControl>().weaponData = new WeaponBaseData { Type = WeaponTypeEnum.MachineGun, BulletNumber = 3, CDTimer = 0.2f, Range = 100f };
            carrier.AddComponent<CarrierMovementControl>().MoveSpeed = 5f;
            carrier.AddComponent<CarrierAttackControl>();
            var rocket = new GameObject("Rocket");
            rocket.AddComponent<SimpleBulletControl>().FlySpeed = 10f;
            Resources.Register("Prefabs/Carrier/Rocket", rocket);
            var launcher = carrier.AddComponent<CarrierSkillControl>();
            launcher.SkillTarget = carrier.transform;
            launcher.SkillObject = rocket;
            var status = carrier.AddComponent<CarrierStatusManager>();
            carrier.AddComponent<CarrierInputManager>();
            status.InitializerData();
            status.SetActive(true, true);

            // At 5 m/s, 1 s of waiting and 1 s of moving put it about 5 m along at 2 s. By 3.5 s
            // it has had the 2 s the 10 m take, so it stands on the point, turned to 90.
            Engine.RunSeconds(2f);
            Assert.InRange(carrier.transform.position.x, 4.5f, 5.5f);
            Engine.RunSeconds(1.5f);
            Assert.Equal(new Vector3(10f, 0f, 20f), carrier.transform.position);
            Assert.Equal(90f, carrier.transform.eulerAngles.y, 3);

            // Setting down and got in one frame starts the attack and fires one of the 3 bullets,
            // leaving 2. At 0.2 s a shot, the other two are spent well inside the next second.
            fire.down = true;
            fire.got = true;
            Engine.RunFrame();
            Assert.Equal(CarrierStatus.ATTACK, status.ThisCarrierStatus);
            Assert.Equal(2, carrier.GetComponent<WeaponControl>().NowBulletNumber);
            Engine.RunSeconds(1f);
            Assert.Equal(0, carrier.GetComponent<WeaponControl>().NowBulletNumber);
            // Clearing got and setting up releases the button and ends the attack.
            fire.got = false;
            fire.up = true;
            Engine.RunFrame();
            Assert.Equal(CarrierStatus.OUTATTACK, status.ThisCarrierStatus);

            // Rockets go where the battle's camera looks, about 50 metres out as nothing is hit.
            GameObject.Find("RealCamera").tag = "MainCamera";
            var left = new List<int>();
            // The callback gets the uses left after each launch, so two launches log 3 and then 2.
            launcher.OnSkillUseCountChangeAction = (count, max) => left.Add(count);
            // Each frame gets its own press, which gives two launches and two rockets.
            launch.down = true;
            Engine.RunFrame();
            launch.down = true;
            Engine.RunFrame();
            Assert.Equal(new[] { 3, 2 }, left);
            SimpleBulletControl[] rockets = Object.FindObjectsOfType<SimpleBulletControl>();
            Assert.Equal(2, rockets.Length);
            Transform view = Camera.main.transform;
            // A dot product over 0.99 keeps each rocket's end within about 8 degrees of the
            // camera's forward.
            Assert.True(Vector3.Dot((rockets[0].EndPosition - view.position).normalized, view.forward) > 0.99f);
            Assert.InRange(Vector3.Distance(rockets[0].EndPosition, view.position), 50f, 51f);
        }

        [Fact]
        public void MechaGathersPowerFromTimeAndKillsIsBoardedWhenFullAndLeftWhenTheBattleCloses()
        {
            DataSystem data = MechaInBattle();
            // Battle type 1, set by Dispose, needs boarding, so the mecha waits.
            Assert.Equal(DataSystem.MechaState.WaitAttack, data.state);

            // Half a point of power a second while waiting, twelve a kill; full, the change tip shows.
            Engine.RunSeconds(2f);
            // Two seconds at half a point give 1, shown as a fill of 0.01, so full power is 100.
            Assert.Equal(1f, data.NowPower);
            Assert.Equal(0.01f, At("Page_InGame/Option/Button_ChangeMecha/powerCoefficient").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
            // Nine kills at twelve each are 108, plus the 1 from time, which is past the 100
            // needed.
            for (int i = 0; i < 9; i++)
            {
                PowerForMecha.Instance.PowerKillAdd();
            }
            Engine.RunFrame();
            Assert.True(UIOptionInfo.Instance.Obj_ChangeMechaTip.activeSelf);

            // The change button boards it: a second of change, then the mecha's controls instead of the player's.
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(DataSystem.MechaState.Attack, data.state);
            Assert.Equal(PlayerMode.USE_MECHA, GamePlayerManager.Instance.CurrentPlayerMode);
            Assert.True(At("Page_InGame/Option_Mecha").activeSelf);
            Assert.False(UIOptionInfo.Instance.gameObject.activeSelf);

            // Its machine gun fires its clip of one.
            InputInGameManager.thisobj.buttons[0].down = true;
            Engine.RunFrame();
            Assert.Equal("0/1", GameObject.Find("Text_MechaBullet_Number").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Single(Object.FindObjectsOfType<BulletControl>());
            Assert.True(GameObject.Find("R_GunOld/boneBase/BaseRoot/Gun").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shoot"));

            // Closing the battle empties its power and the player gets out.
            GamePlayerManager.Instance.SetMechaClose();
            // 0.7 s covers the change back, after which the mecha waits again and the player's
            // options return.
            Engine.RunSeconds(0.7f);
            Assert.Equal(DataSystem.MechaState.WaitAttack, data.state);
            Assert.Equal(PlayerMode.USE_PLAYER, GamePlayerManager.Instance.CurrentPlayerMode);
            Assert.True(UIOptionInfo.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void PureModeMechaTakesThePlayersPlaceAndMovesBetweenThePointsOfItsPath()
        {
            // Battle type 0 is the pure mode; it is set before MechaInBattle so the mecha starts
            // in it, and Dispose puts it back to 1.
            MechaPageModel.Instance.BattleType = 0;
            DataSystem data = MechaInBattle();
            // Two frames after begin, the mecha is already in use at the path's first point, the
            // origin, with no boarding.
            Engine.RunFrames(2);
            Assert.Equal(DataSystem.MechaState.Attack, data.state);
            Assert.Equal(PlayerMode.USE_MECHA, GamePlayerManager.Instance.CurrentPlayerMode);
            Assert.Equal(Vector3.zero, data.mecha.transform.position);
            Assert.True(At("Page_InGame/Option_Mecha").activeSelf);

            // Left of the first point it cannot go; right it goes to the next in a second, and no further than the last.
            InputInGameManager.thisobj.buttons[2].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(Vector3.zero, data.mecha.transform.position);
            InputInGameManager.thisobj.buttons[3].up = true;
            // Halfway through the second, x is between 2 and 3, on the way to the next point at x
            // 5.
            Engine.RunSeconds(0.5f);
            Assert.InRange(data.mecha.transform.position.x, 2f, 3f);
            Engine.RunSeconds(0.7f);
            // A press at the last point leaves it there.
            InputInGameManager.thisobj.buttons[3].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(new Vector3(5f, 0f, 0f), data.mecha.transform.position);

            // Its power is full, and a hit takes a tenth of its damage off.
            data.mecha.SendMessage("PlayerDecreaseHealth", new DamageData { Damage = 500 });
            Assert.Equal(0.5f, At("Page_InGame/Option_Mecha/Power/battlePowerCoefficient").GetComponent<UnityEngine.UI.Image>().fillAmount);
        }

        [Fact]
        public void BoardedMechasPropsSendAFiringDroneRaiseDamageAndPowerAndItsSkillLaunchesTenMissiles()
        {
            DataSystem data = MechaInBattle();
            // An enemy 30 m ahead, set as the MercenaryTarget the drone turns to and fires at.
            var enemy = new GameObject("Enemy");
            enemy.transform.position = new Vector3(0f, 0f, 30f);
            AIFactory.Instance.MercenaryTarget = enemy;
            for (int i = 0; i < 9; i++)
            {
                PowerForMecha.Instance.PowerKillAdd();
            }
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(DataSystem.MechaState.Attack, data.state);
            // A hit takes a tenth of its damage off the power.
            float damage = data.Damage, power = data.NowPower;
            data.mecha.SendMessage("PlayerDecreaseHealth", new DamageData { Damage = 500 });
            Assert.Equal(power - 50f, data.NowPower);
            power = data.NowPower;

            // Prop 0: a drone under the mecha fires at the enemy until it goes after 10 seconds; prop 1: 100 more damage for
            // 10 seconds; prop 2: 30% of the power back. Each is then cooling down.
            foreach (int prop in new[] { 10, 11, 12 })
            {
                InputInGameManager.thisobj.buttons[prop].up = true;
            }
            Engine.RunSeconds(1.5f);
            MechaUAVControl drone = Object.FindObjectOfType<MechaUAVControl>();
            // The drone is a child of UAV_Transform, has fired more than one bullet, and faces the
            // enemy within about 8 degrees. Damage is up by 100, and power is up by 30, less at
            // most 1.01 lost over the 1.5 s.
            Assert.Equal(GameObject.Find("UAV_Transform").transform, drone.transform.parent);
            Assert.True(Object.FindObjectsOfType<BulletControl>().Length > 1);
            Assert.True(Vector3.Dot((enemy.transform.position - drone.transform.position).normalized, drone.transform.forward) > 0.99f);
            Assert.Equal(damage + 100f, data.Damage);
            Assert.InRange(data.NowPower, power + 30f - 1.01f, power + 30f);
            // Pressing prop 1 again inside its cool-down adds nothing. The 9 seconds that follow
            // take the time since the press to 10.5 s, past the 10 seconds of both the drone and
            // the extra damage.
            InputInGameManager.thisobj.buttons[11].up = true;
            Engine.RunSeconds(9f);
            Assert.False(drone);
            Assert.Equal(damage, data.Damage);

            // The skill (mecha 1's cruise missiles): ten of them, one each tenth of a second.
            InputInGameManager.thisobj.buttons[8].down = true;
            Engine.RunSeconds(2f);
            Assert.Equal(10, Object.FindObjectsOfType<Daodan>().Length);
        }

        [Fact]
        public void BoardedMechasCannonSendsAShellToBurstAtTheAimAndReloadsItsClipOfOneInASecond()
        {
            DataSystem data = MechaInBattle();
            // The player's cannon's four shell skills (their rare triggers give a shell its skill).
            MechaPageModel.Instance.cannonBall.AddRange(new[] { new CannonBall(), new CannonBall(), new CannonBall(), new CannonBall() });
            for (int i = 0; i < 9; i++)
            {
                PowerForMecha.Instance.PowerKillAdd();
            }
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            // The aim is the point 50 m along the ray from the main camera through the screen's
            // centre, where the shell ends when nothing is hit.
            Vector3 aim = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f)).GetPoint(50f);
            var count = GameObject.Find("Text_HuoPaoNowNum").GetComponent<UnityEngine.UI.Text>();
            var reload = GameObject.Find("Mecha_CannonCD").GetComponent<UnityEngine.UI.Image>();
            Assert.Equal("1", count.text);

            // The change-weapon button fires the cannon: a shell to the aim, 50 metres out as nothing is hit.
            InputInGameManager.thisobj.buttons[6].down = true;
            Engine.RunFrame();
            // Just after the shot, the count text turns from 1 to a fraction between 0.9 and 0.99
            // while the reload runs.
            SimpleBulletControl shell = Assert.Single(Object.FindObjectsOfType<SimpleBulletControl>());
            Assert.Equal(aim, shell.EndPosition);
            Assert.InRange(float.Parse(count.text), 0.9f, 0.99f);

            // Empty, it fires nothing while the second of its reload counts down; then it is full and fires again.
            Engine.RunSeconds(0.5f);
            InputInGameManager.thisobj.buttons[6].down = true;
            Engine.RunFrame();
            Assert.Single(Object.FindObjectsOfType<SimpleBulletControl>());
            Assert.InRange(reload.fillAmount, 0.35f, 0.5f);
            // By 1.1 s the clip is full again, the fill is 0, and the next press makes a second
            // shell.
            Engine.RunSeconds(0.6f);
            Assert.Equal("1", count.text);
            Assert.Equal(0f, reload.fillAmount);
            InputInGameManager.thisobj.buttons[6].down = true;
            Engine.RunFrame();
            Assert.Equal(2, Object.FindObjectsOfType<SimpleBulletControl>().Length);

            // The first shell has burst where it was aimed and is gone.
            Engine.RunSeconds(2f);
            Assert.False(shell);
            Assert.True((GameObject.Find("Par_Bomb(Clone)").transform.position - aim).magnitude < 0.01f);
        }

        [Fact]
        public void BoardedMechasGunHoldsFireWhileItReloadsItsEmptyClipForASecond()
        {
            DataSystem data = MechaInBattle();
            for (int i = 0; i < 9; i++)
            {
                PowerForMecha.Instance.PowerKillAdd();
            }
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            var clip = GameObject.Find("Text_MechaBullet_Number").GetComponent<UnityEngine.UI.Text>();
            var reload = GameObject.Find("Mecha_LoadingCD").GetComponent<UnityEngine.UI.Image>();
            InputInGameManager.thisobj.buttons[0].down = true;
            Engine.RunFrame();
            Assert.Equal("0/1", clip.text);

            // Held down, it fires nothing while the reload fills; then its clip is full and it fires again.
            InputInGameManager.thisobj.buttons[0].got = true;
            Engine.RunSeconds(0.5f);
            Assert.Single(Object.FindObjectsOfType<BulletControl>());
            Assert.InRange(reload.fillAmount, 0.35f, 0.6f);
            // Released, by 1.1 s the clip reads 1/1 and the fill is back to 0; a new press fires
            // again.
            InputInGameManager.thisobj.buttons[0].got = false;
            Engine.RunSeconds(0.6f);
            Assert.Equal("1/1", clip.text);
            Assert.Equal(0f, reload.fillAmount);
            InputInGameManager.thisobj.buttons[0].down = true;
            Engine.RunFrame();
            Assert.Equal("0/1", clip.text);
        }

        [Fact]
        public void EachMechasSkillHitsItsWayThenCoolsDownTenSeconds()
        {
            // The mercenary, the trooper and its wave are set up once before the loop and used by
            // each battle the loop opens.
            RegisterMercenary(301, MercenaryControl.MercenaryType.Langya);
            HireMercenaries(301);
            AiTests.RegisterTrooper();
            var wave = new AIWaveData { IC = 31, BornType = AIBornType.UNCONDITIONAL };
            wave.Property = new AIProperty { Type = 1, Name = "trooper", Level = 1, Health = 100, Attack = 10, ClipNumber = 3, ReloadTimer = 1f, MoveSpeed = 2f, MonsterType = AIMonsterType.COMMON };
            wave.PathPositionList.Add(new Vector3(0f, 0f, 10f));
            wave.PathActionList.Add(new Dictionary<int, List<AIPathAction>> { { 0, new List<AIPathAction> { new AIPathAction((int)AIActionType.IDLE_STAND, 100, 1f) } } });
            // Mecha 2's homing missiles (ten), 3's thunder (five) and 4's battery wave (one) go to the enemy; 7's fire bombs
            // (three) to the aim; 5's medical robot gives back half the power and half the mercenaries' blood; 6 and 8 do nothing.
            DataSystem data = null;
            float power = 0f;
            // Mecha 5 runs last, so after the loop data is its data, and the cool-down check below
            // uses its medical robot.
            foreach (int id in new[] { 2, 3, 4, 7, 5 })
            {
                MechaPageModel.Instance.MechaID = id;
                data = MechaInBattle(wave);
                for (int i = 0; i < 9; i++)
                {
                    PowerForMecha.Instance.PowerKillAdd();
                }
                InputInGameManager.thisobj.buttons[7].up = true;
                Engine.RunSeconds(1.2f);
                // 1000 damage takes 100 off the power; power is read after the hit, so the change
                // checked below comes from the skill alone.
                data.mecha.SendMessage("PlayerDecreaseHealth", new DamageData { Damage = 1000 });
                power = data.NowPower;
                var mercenary = GamePlayerManager.Instance.MainMercenary[0].GetComponent<MercenaryFunction>();
                // 200 off leaves the mercenary 100 of its 300, so getting half its blood back
                // gives 100 + 150 = 250.
                mercenary.MercenaryDecreaseHealth(new DamageData { Damage = 200 });
                Vector3 enemy = AIFactory.Instance.AllAliveAIDic[31].transform.position;
                InputInGameManager.thisobj.buttons[8].down = true;
                Engine.RunSeconds(3f);
                Daodan[] missiles = Object.FindObjectsOfType<Daodan>();
                // Only mecha 7's bombs end more than 0.5 from the trooper, at the aim; the others
                // end on it. Mecha 5 makes no missile, and power rises by 48 to 50, half of the
                // full 100. For the others, power falls by at most 2 over the 3 s.
                Assert.Equal(new Dictionary<int, int> { { 2, 10 }, { 3, 5 }, { 4, 1 }, { 7, 3 }, { 5, 0 } }[id], missiles.Length);
                Assert.All(missiles, m => Assert.Equal(id == 7, (m.transform.position - enemy).magnitude > 0.5f));
                Assert.Equal(id == 5 ? 250 : 100, mercenary.GetComponent<MercenaryData>().NowHp);
                Assert.InRange(data.NowPower - power, id == 5 ? 48f : -2f, id == 5 ? 50f : 0f);
            }

            // Not cast again before ten seconds.
            data.mecha.SendMessage("PlayerDecreaseHealth", new DamageData { Damage = 300 });
            power = data.NowPower;
            InputInGameManager.thisobj.buttons[8].down = true;
            Engine.RunSeconds(3f);
            Assert.InRange(data.NowPower - power, -2f, 0f);
            Engine.RunSeconds(4.5f);
            power = data.NowPower;
            InputInGameManager.thisobj.buttons[8].down = true;
            Engine.RunFrames(2);
            Assert.InRange(data.NowPower - power, 49f, 50f);
        }

        [Fact]
        public void MechaIsNotBoardedShortOfFullPowerAndLeavesOnItsOwnWhenHitsSpendItsPower()
        {
            DataSystem data = MechaInBattle();
            // Eight kills are 96, and 1.2 s of waiting adds about 0.6, still short of 100, so the
            // change button does nothing.
            for (int i = 0; i < 8; i++)
            {
                PowerForMecha.Instance.PowerKillAdd();
            }
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(DataSystem.MechaState.WaitAttack, data.state);
            Assert.Equal(PlayerMode.USE_PLAYER, GamePlayerManager.Instance.CurrentPlayerMode);

            // The ninth kill passes 100, and the same press now boards it.
            PowerForMecha.Instance.PowerKillAdd();
            InputInGameManager.thisobj.buttons[7].up = true;
            Engine.RunSeconds(1.2f);
            Assert.Equal(DataSystem.MechaState.Attack, data.state);

            // Its power spent, it changes back in half a second and the player fights on.
            data.mecha.SendMessage("PlayerDecreaseHealth", new DamageData { Damage = 1100 });
            Assert.Equal(DataSystem.MechaState.Transformation, data.state);
            Assert.Equal(PlayerMode.USE_PLAYER, GamePlayerManager.Instance.CurrentPlayerMode);
            Engine.RunSeconds(0.7f);
            Assert.Equal(DataSystem.MechaState.WaitAttack, data.state);
            Assert.False(At("Page_InGame/Option_Mecha").activeSelf);
            Assert.True(UIOptionInfo.Instance.gameObject.activeSelf);
        }

        #endregion

        [Fact]
        public void PvpDayShopListsTheServersGoodsAndSellsEachForPkMoneyUpToItsLimit()
        {
            EngineRun.NewScene();
            // The player has 100 PK money and no consumables.
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            ISFSArray resources = new SFSArray();
            ISFSObject money = new SFSObject();
            money.PutInt("resourceId", (int)ResourceTypeEnum.PK_Money);
            money.PutInt("resourceValue", 100);
            resources.AddSFSObject(money);
            PlayerResourceBll.InitPlayerResource(resources);
            PlayerConsumeBll.InitData(new SFSArray());
            PVPManager pvp = Singleton<PVPManager>.Instance;

            // The request goes out as gpcds; the fact replies on that call with two goods, and
            // ProcessEvents delivers the reply, which fills the shop list.
            NetMessageHandle.Instance.RequestGetPvpDayShop();
            Assert.Equal("gpcds", StandInServer.Received[0].Command);
            ISFSObject reply = new SFSObject();
            reply.PutBool("success", true);
            reply.PutInt("shopType", 1);
            ISFSArray goods = new SFSArray();
            goods.AddSFSObject(DayShopGood(1, 40, 1));
            goods.AddSFSObject(DayShopGood(2, 500, 3));
            reply.PutSFSArray("dayShop", goods);
            StandInServer.Received[0].Reply("gpcds", reply);
            conn.ProcessEvents();
            Assert.Equal(2, pvp.EveryDayShopGoodsList.Count);

            // Buying cell 1, 9102 at 40: 100 − 40 leaves 60, one consumable is added, and a bgpcds
            // call names cell 1.
            Assert.True(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 1));
            Assert.Equal(60, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            Assert.Equal(1, PlayerConsumeBll.GetPlayerConsumeModel(9102).Number);
            Assert.Equal("bgpcds", StandInServer.Received[1].Command);
            Assert.Equal(1, StandInServer.Received[1].Params.GetInt("cell"));

            // Bought up to its limit, too dear, or not on the list: refused, nothing spent or sent.
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 1));
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 2));
            Assert.False(pvp.BuyEveryDayShopGoods((int)MaterialsTypeEnum.Consumption, 9102, 3));
            Assert.Equal(60, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money));
            Assert.Equal(2, StandInServer.Received.Count);
        }

        [Fact]
        public void PvpMatchLogsInToTheZoneWithTheMainTeammatesSessionJoinsItsRoomAndLoadsTheBattle()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            // The signed-in player's id, 77, comes from a login reply's PlayeInfo.
            ISFSObject me = new SFSObject();
            me.PutInt("playerId", 77);
            ISFSObject loginReply = new SFSObject();
            loginReply.PutSFSObject("PlayeInfo", me);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(loginReply);
            // A match reply with the player at position 2 and one teammate at position 1, id 501,
            // with no weapons.
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 2);
            ISFSArray result = new SFSArray();
            ISFSObject mate = new SFSObject();
            mate.PutInt("posi", 1);
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 501);
            mate.PutSFSObject("PlayeInfo", info);
            mate.PutSFSArray("weaponInfo", new SFSArray());
            result.AddSFSObject(mate);
            match.PutSFSArray("result", result);
            Singleton<PVPManager>.Instance.PVPMatchHandler(match);
            string user = null, zone = null;
            ISFSObject login = null;
            // The handler keeps the login's user, zone and parameters, and answers with the room
            // and the random seed the battle stores.
            StandInServer.LoginHandler = (u, z, p) =>
            {
                user = u;
                zone = z;
                login = p;
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "pvp-501");
                data.PutIntArray("rand", new[] { 4, 8 });
                return data;
            };

            PVPMatchManager.Instance.StartMatch();
            // Up to 30 frames for the InGame level to load; the match is then stopped.
            for (int i = 0; i < 30 && Application.loadedLevelName != "InGame"; i++)
            {
                Engine.RunFrame();
            }
            PVPMatchManager.Instance.StopMatch();

            Assert.Equal("InGame", Application.loadedLevelName);
            // The login goes out as user 77 to the PVP zone with the teammate's id as key; team 2
            // is the player's position, and room and seed come from the login answer.
            Assert.Equal("77", user);
            Assert.Equal(MelvaLio.Commom.SystemConfig.pvpZone, zone);
            Assert.Equal("501", login.GetUtfString("key"));
            Assert.Equal(2, PVPMatchManager.Instance.GetTeamID());
            Assert.Equal("pvp-501", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetMatchRoom);
            Assert.Equal(new[] { 4, 8 }, MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetRandomSeed);
        }

        [Fact]
        public void BattleBuildsTheLevelsBunkerWhoseShotBlocksBreakDownTheirColumn()
        {
            EngineRun.NewScene();
            // The Wall prefab with three blocks named by column and row: column 1 holds 1_1 and
            // 1_2, column 2 holds 2_1.
            var wall = new GameObject("Wall");
            foreach (string block in new[] { "1_1", "1_2", "2_1" })
            {
                new GameObject(block).transform.SetParent(wall.transform);
            }
            Resources.Register("Prefabs/WorldObjects/Wall", wall);
            MainGameControl game = IngameTests.PveBattle();
            Engine.RunFrames(10);

            // The level's data gives the battle one bunker, named 3, at (2, 0, 3).
            BunkerControl bunker = Assert.Single(BunkerFactory.Instance.AllBunkerList);
            Assert.Equal("3", bunker.name);
            Assert.Equal(new Vector3(2f, 0f, 3f), bunker.transform.position);

            // Each hit names the block that was shot. The first 20 leaves 1_2 standing; the second
            // breaks it, and 1_1 in the same column goes with it while 2_1 stays.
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
            // The shield object is private to the control, so it is set by reflection before any
            // frame runs.
            typeof(ShieldBunkerControl).GetField("shield", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, shield);

            // Shown for 2 to 6 seconds, then hidden for 1 to 4: over 11 seconds it is up, down and up again.
            var turns = new List<bool>();
            // turns records the shield's state only when it changes. The longest up and down times
            // add to 6 + 4 = 10 s, so within 11 s the shield has been up, down and up again,
            // whatever times are drawn.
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

        // A won PVE battle opens its wait page (IngameTests); the pass goes to the server through PVEManager.
        [Fact]
        public void APveSectionPassTheServerRefusesRecordsNoStarsAndGivesNoMoney()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            // No PVE records to start with, so a refused pass must still leave none.
            PlayerPveRecordBll.InitData(new SFSArray());
            // The server answers every psot call with success false.
            StandInServer.OnExtension("psot", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", false);
                call.Reply("psot", reply);
            });
            PVEManager pve = Singleton<PVEManager>.Instance;
            object passed = null;
            // The handler keeps the response's value; it is registered only around the pass.
            CallbackHandlerDelegate onPass = r => passed = r;
            pve.RegisterHandler("PlayerSectionPassOverResponse", onPass);
            // True here means the request went out; the refusal arrives with ProcessEvents.
            Assert.True(pve.PassPVESection(1, 1, false, 1, new List<int> { 11 }));
            conn.ProcessEvents();
            pve.UnregisterHandler("PlayerSectionPassOverResponse", onPass);

            // The request carries the section id 1110; the handler gets false, and neither a
            // record nor soft money is added.
            Assert.Equal(1110, StandInServer.Received[0].Params.GetInt("sId"));
            Assert.Equal(false, passed);
            Assert.Null(PlayerPveRecordBll.GetPlayerPveRecordModel(1, 1, PveSectionHardLevelEnum.Common, false));
            Assert.Equal(0, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
        }

        // The battle scene a match loads: frames run until the match loads "InGame", then the scene's objects are made in the
        // match's mode (the player's prefab with its network control, the camera, the role message box) and run until the fight begins.
        internal static MainGameControl MatchedBattle(MainGameMode mode)
        {
            for (int i = 0; i < 30 && Application.loadedLevelName != "InGame"; i++)
            {
                Engine.RunFrame();
            }
            MainGameControl game = IngameTests.PveBattle(mode);
            ((GameObject)Resources.Load(string.Format(MainGameData.Path_Player, 1))).AddComponent<RoleNetworkControl>();
            GameObject.Find("RealCamera").tag = "MainCamera";
            var messageBox = new GameObject("RoleMessageBox");
            messageBox.AddComponent<RoleMessageControl>();
            Resources.Register("Prefabs/Player/RoleMessageBox", messageBox);
            // Up to 60 frames for the fight to reach INGAME after the server's confirm.
            for (int i = 0; i < 60 && game.gameStatus != MainGameControl.GameStatus.INGAME; i++)
            {
                Engine.RunFrame();
            }
            return game;
        }

        /// <summary>
        /// Builds a GVE player's line: its position, then key and value pairs, stored as bool or
        /// int. Any other value type throws InvalidCastException, and an odd count throws
        /// IndexOutOfRangeException.
        /// </summary>
        static ISFSObject GvePlayer(int posi, params object[] values)
        {
            ISFSObject player = new SFSObject();
            player.PutInt(GVEConst.GVE_POSITION, posi);
            for (int i = 0; i < values.Length; i += 2)
            {
                if (values[i + 1] is bool)
                {
                    player.PutBool((string)values[i], (bool)values[i + 1]);
                }
                else
                {
                    player.PutInt((string)values[i], (int)values[i + 1]);
                }
            }
            return player;
        }

        [Fact]
        public void GveMatchLogsInToItsFightBeginsOnTheConfirmTakesThePlayersDataAndEndsWithTheServersResult()
        {
            EngineRun.NewScene();
            EngineRun.ConnectToServer();
            IngameTests.SignIn();
            GVEManagerBll gve = Singleton<GVEManagerBll>.Instance;
            // The manager is started and given its section before the match; the pass call at the
            // end carries sId 111.
            gve.Start();
            gve.InitSelectSectionData(1, 1);
            // A match reply with the player at position 1 in fight 9001, with the GVE server's
            // address, port and zone, and no other players.
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 1);
            match.PutLong("fId", 9001L);
            match.PutUtfString("zoneIP", MelvaLio.Commom.SystemConfig.gveServerAddress);
            match.PutUtfString("zonePort", MelvaLio.Commom.SystemConfig.gveServerPort.ToString());
            match.PutUtfString("zoneName", MelvaLio.Commom.SystemConfig.gveZone);
            match.PutSFSArray("result", new SFSArray());
            gve.GVEOpponentEndHandler(match);
            ISFSObject login = null;
            // Login answers with the room; its parameters are kept to check the fight id.
            StandInServer.LoginHandler = (u, z, p) =>
            {
                login = p;
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "gve-9001");
                return data;
            };
            ExtensionCall ready = null;
            // The ready call is kept so later server pushes can be sent back on it; the confirm,
            // with success and timer 0, starts the fight.
            StandInServer.OnExtension(GVEConst.GVE_READY, call =>
            {
                ready = call;
                ISFSObject confirm = new SFSObject();
                confirm.PutBool(PVPConst.PVP_SUCCESS, true);
                confirm.PutLong(GVEConst.UPDATE_NET_TIMER, 0L);
                call.Reply(PVPConst.PVP_CONFIRM, confirm);
            });

            GVEMatchManager.Instance.StartMatch();
            MainGameControl game = MatchedBattle(MainGameMode.GVE);
            Assert.Equal(9001L, login.GetLong("fId"));
            Assert.Equal(1, ready.Params.GetInt(GVEConst.GVE_POSITION));
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            ISFSObject update = new SFSObject();
            ISFSArray players = new SFSArray();
            // Player 1 at 150 health and player 2 at 0: one down but not both, so CheckAcedDead is
            // false.
            players.AddSFSObject(GvePlayer(1, GVEConst.UPDATE_HEALTH, 150, GVEConst.UPDATE_SCORE, 20, GVEConst.UPDATE_JOINED, true, GVEConst.UPDATE_COMMUNICATE_SPEED, 40));
            players.AddSFSObject(GvePlayer(2, GVEConst.UPDATE_HEALTH, 0, GVEConst.UPDATE_SCORE, 10, GVEConst.UPDATE_JOINED, true, GVEConst.UPDATE_COMMUNICATE_SPEED, 60));
            update.PutSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA, players);
            ISFSObject transmit = new SFSObject();
            transmit.PutSFSObject(GVEConst.UPDATE_COMMAND, update);
            ready.Reply(PVPConst.TRANSMIT_COMMAND, transmit);
            Engine.RunFrame();
            Assert.Equal(0, GamePlayerManager.Instance.AllGVEPlayerDataDic[2].Health);
            Assert.False(GamePlayerManager.Instance.CheckAcedDead());

            // Game over arrives as a disconnect carrying the final command: success, and player
            // 1's score of 300 and damage of 900.
            ISFSObject over = new SFSObject();
            over.PutBool(GVEConst.GAME_OVER_SUCCESS, true);
            ISFSArray ends = new SFSArray();
            ends.AddSFSObject(GvePlayer(1, GVEConst.GAME_OVER_SCORE, 300, GVEConst.GAME_OVER_DAMAGE, 900));
            over.PutSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA, ends);
            ISFSObject gone = new SFSObject();
            gone.PutUtfStringArray("users", new string[0]);
            gone.PutSFSObject(GVEConst.UPDATE_COMMAND, over);
            ready.Reply(PVPConst.PVP_DISCONNECTED, gone);
            Engine.RunFrame();
            // The battle turns to READYTOEND as won. FindLast takes the latest gvepl call, the
            // pass sent with sId 111 and isWin.
            Assert.Equal(300, GamePlayerManager.Instance.AllGVEPlayerDataDic[1].Score);
            Assert.Equal(900, GamePlayerManager.Instance.AllGVEPlayerDataDic[1].Damage);
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
            ExtensionCall passed = StandInServer.Received.FindLast(c => c.Command == "gvepl");
            Assert.Equal(111, passed.Params.GetInt("sId"));
            Assert.True(passed.Params.GetBool("isWin"));
        }

        [Fact]
        public void PvcBattleCountsUpAndADeathWithRevivesLeftWaitsOnTheRevivePageWhosePaidReviveResumesTheFight()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection conn = EngineRun.ConnectToServer();
            // Both commands answer success. C# foreach gives each pass its own command variable,
            // so each handler replies with its own command.
            foreach (string command in new[] { "pecs", "pric" })
            {
                StandInServer.OnExtension(command, call =>
                {
                    ISFSObject reply = new SFSObject();
                    reply.PutBool("success", true);
                    call.Reply(command, reply);
                });
            }
            // 100 gems, HardMoney, to pay for a revive.
            ISFSArray resources = new SFSArray();
            ISFSObject gems = new SFSObject();
            gems.PutInt("resourceId", (int)ResourceTypeEnum.HardMoney);
            gems.PutInt("resourceValue", 100);
            resources.AddSFSObject(gems);
            PlayerResourceBll.InitPlayerResource(resources);
            IngameTests.SignIn();
            // EnterChallenge(0) sends its call, and ProcessEvents delivers the reply before the
            // battle is built.
            PVCManager.Instance.EnterChallenge(0);
            conn.ProcessEvents();
            MainGameControl game = IngameTests.PveBattle(MainGameMode.PVC);
            // The revive page, hidden until a death shows it.
            var revive = new GameObject("PVCRelife").AddComponent<PVCRelifeControl>();
            revive.PageObj = new GameObject("RelifePage");
            revive.PageObj.SetActive(false);
            revive.Text_RelifeTime = new GameObject("Text_RelifeTime").AddComponent<UnityEngine.UI.Text>();
            Engine.RunFrames(10);
            game.SetGameBegin();
            Engine.RunSeconds(2f);
            // The battle's timer counts the 2 s to within 0.2.
            Assert.InRange(game.gamePastTimer, 1.8f, 2.2f);

            // The player's death waits on the revive page.
            var status = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>();
            var health = status.GetComponent<RoleHealthControl>();
            // 500 damage kills the player: the game waits to revive, the page shows the two
            // revives left, and time stops at timeScale 0.
            health.PlayerDecreaseHealth(new DamageData { Damage = 500, Type = DamageType.PROP_GRENADE_DAMAGE });
            Assert.Equal(MainGameControl.GameStatus.WAITTORIVIVE, game.gameStatus);
            Assert.True(revive.PageObj.activeSelf);
            Assert.Equal("2 次", revive.Text_RelifeTime.text);
            Assert.Equal(0f, Time.timeScale);

            // Paying to revive: 100 − 50 leaves 50 gems, one revive is used, and the fight resumes
            // with the page hidden.
            revive.HandleButton();
            conn.ProcessEvents();
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);
            Assert.False(revive.PageObj.activeSelf);
            Assert.Equal(1, PVCManager.Instance.GetPlayerNowReplayCount());
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            // The player stays down for three seconds, then fights on at full health.
            Engine.RunSeconds(2.9f);
            Assert.Equal(PlayerStatus.TempPVCDeath, status.ThisPlayerStatus);
            Engine.RunSeconds(0.2f);
            Assert.Equal(PlayerStatus.HIDDEN, status.ThisPlayerStatus);
            Assert.False(health.IsDead);
            Assert.Equal(1f, health.PlayerBloodRation);
            Assert.InRange(game.gamePastTimer, 4.9f, 5.3f);
        }

        /// <summary>
        /// Builds one player's line in a PVP update: id, health, score and deaths under the
        /// PVPConst keys.
        /// </summary>
        static ISFSObject PvpPlayer(int id, int health, int score, int deaths)
        {
            ISFSObject player = new SFSObject();
            player.PutInt(PVPConst.UPDATE_ID, id);
            player.PutInt(PVPConst.UPDATE_HEALTH, health);
            player.PutInt(PVPConst.UPDATE_SCORE, score);
            player.PutInt(PVPConst.UPDATE_DEATH, deaths);
            return player;
        }

        [Fact]
        public void PvpMatchSendsReadyWithThePlayersPvpHealthTakesTheEnemysHealthFromTheServerAndIsWonByTheServersFinalScores()
        {
            EngineRun.NewScene();
            EngineRun.ConnectToServer();
            IngameTests.SignIn();
            // A primary weapon for the leader is set before the match; Dispose does not clear
            // weapons, so the fact empties them at its end.
            ISFSArray weapons = new SFSArray();
            weapons.AddSFSObject(WeaponsTests.Weapon(700100001L, 9001, 1, 1, (int)RoleTypeEnum.Leader, (int)WeaponOnHandTypeEnum.Primary));
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            // A match reply with the player at position 1 and enemy 502 at position 2, with skin
            // 1, level 3 and weapon 9001.
            ISFSObject match = new SFSObject();
            match.PutInt("posi", 1);
            ISFSObject enemy = new SFSObject();
            enemy.PutInt("posi", 2);
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", 502);
            info.PutInt("skinId", 1);
            info.PutInt("userLevel", 3);
            enemy.PutSFSObject("PlayeInfo", info);
            ISFSArray enemyWeapons = new SFSArray();
            ISFSObject enemyGun = new SFSObject();
            enemyGun.PutInt("weaponId", 9001);
            enemyGun.PutInt("onHandType", (int)WeaponOnHandTypeEnum.Primary);
            enemyGun.PutInt("level", 1);
            enemyWeapons.AddSFSObject(enemyGun);
            enemy.PutSFSArray("weaponInfo", enemyWeapons);
            ISFSArray result = new SFSArray();
            result.AddSFSObject(enemy);
            match.PutSFSArray("result", result);
            Singleton<PVPManager>.Instance.PVPMatchHandler(match);
            StandInServer.LoginHandler = (u, z, p) =>
            {
                ISFSObject data = new SFSObject();
                data.PutUtfString("room", "pvp-42");
                return data;
            };
            ExtensionCall ready = null;
            StandInServer.OnExtension(PVPConst.PVP_READY, call =>
            {
                ready = call;
                ISFSObject confirm = new SFSObject();
                confirm.PutBool(PVPConst.PVP_SUCCESS, true);
                confirm.PutLong(PVPConst.UPDATE_NET_TIMER, 0L);
                call.Reply(PVPConst.PVP_CONFIRM, confirm);
            });

            PVPMatchManager.Instance.StartMatch();
            MainGameControl game = MatchedBattle(MainGameMode.PVP);
            // B carries the player's PVP health, 300, and S is 1.
            Assert.Equal(300.0, ready.Params.GetDouble("B"));
            Assert.Equal(1, ready.Params.GetInt("S"));
            Assert.Equal(MainGameControl.GameStatus.INGAME, game.gameStatus);

            ISFSObject update = new SFSObject();
            ISFSArray players = new SFSArray();
            // Enemy 502 at 120 health: 120 / 300 = 0.4. Its object is named from its id and
            // position, ID502_Stance2.
            players.AddSFSObject(PvpPlayer(42, 300, 100, 0));
            players.AddSFSObject(PvpPlayer(502, 120, 0, 1));
            update.PutSFSArray(PVPConst.PVP_MATCH, players);
            ISFSObject transmit = new SFSObject();
            transmit.PutSFSObject(PVPConst.UPDATE_COMMAND, update);
            ready.Reply(PVPConst.TRANSMIT_COMMAND, transmit);
            Engine.RunFrame();
            RoleHealthControl enemyHealth = GameObject.Find("ID502_Stance2").GetComponent<RoleHealthControl>();
            Assert.Equal(0.4f, enemyHealth.PlayerBloodRation, 3);

            // Final scores of 300 to 0, with the enemy dead three times; the disconnect carrying
            // them ends the battle as won.
            ISFSObject over = new SFSObject();
            ISFSArray ends = new SFSArray();
            ends.AddSFSObject(PvpPlayer(42, 300, 300, 0));
            ends.AddSFSObject(PvpPlayer(502, 0, 0, 3));
            over.PutSFSArray(PVPConst.PVP_MATCH, ends);
            ISFSObject gone = new SFSObject();
            gone.PutUtfStringArray("users", new string[0]);
            gone.PutSFSObject(PVPConst.UPDATE_COMMAND, over);
            ready.Reply(PVPConst.PVP_DISCONNECTED, gone);
            Engine.RunFrame();
            Assert.Equal(MainGameControl.GameStatus.READYTOEND, game.gameStatus);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win);
            Assert.True(InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin);
            // Weapons go back to empty here, because Dispose does not reset them.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
        }
    }
}
