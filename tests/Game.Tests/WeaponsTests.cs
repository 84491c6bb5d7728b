/*
 * Checks the lobby's weapon, part, armour, storage and handbook features against the shared config
 * rows and a player filled in the way the server's login answer fills it. NewLobby builds that
 * player (five colour-1 weapons, the copy's six parts, part and clothes materials, gold and small
 * exp cards), connects the game and adds the lobby's managers; the New... helpers then give each
 * page the child objects its prefab would. Tests drive pages or Blls and read the requests sent
 * from StandInServer.Received. Replies registered with ReplySuccess reach the pages only when
 * Connection.ProcessEvents runs. Dispose empties the player data and unhooks the warning page
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelvaLio.Bll;
using MelvaLio.Constant;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeaponsTests : System.IDisposable
    {
        // The player's data is the game's, kept for the process: each test leaves it as a logged-out game has it.
        public void Dispose()
        {
            // The warning page's handler stays on UICommonPageData's static events until it is
            // removed here; Warning is then nulled so a later Dispose skips this unless a new page
            // was built.
            if (Warning != null)
            {
                UICommonPageData.CommonWarmmingActionList -= Warning.InitWarmmingPage;
                UICommonPageData.CommonWarmmingAction -= Warning.InitWarmmingPage;
                Warning = null;
            }
            // Empty arrays reset weapons and parts, mercenaries, resources and consumables, so one
            // test's spending never reaches the next; NewLobby fills them again.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
            PlayerEmployeeBll.InitEmployeeModel(new SFSArray());
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            PlayerConsumeBll.InitData(new SFSArray());
            PlayerGameDataInfoBll.ClearPlayerData();
            MelvaLio.Scripts.NetScript.NetSupplement.ReStart();
            StandInServer.Reset();
        }

        /// <summary>
        /// Player weapon ids: M4, M4Copy and M4Max are M4s (config 9001), AK and Used are AKs
        /// (9002); NewLobby gives them their levels and holders.
        /// </summary>
        const long M4 = 900100001L, M4Copy = 900100002L, M4Max = 900100003L, AK = 900200001L, Used = 900200002L;
        const int SmallCard = 9012, BigCard = 9014;
        // A rifle's (1) gun body (2) materials of colour 1 and 2.
        const int BodyMat = 121, BodyMat2 = 122;
        /// <summary>
        /// The colour-1 bulletproof clothes material id, derived from the defend type and quality
        /// 1; NewLobby gives the player six of them.
        /// </summary>
        static readonly int ClothesMat = MelvaLio.Commom.MaterialsIdConvertUtils.GetDefendMeatialsId((int)DefendTypeEnum.DefendBulletproofClothes, 1);

        // The weapon config of these tests: two star-5 rifles (levels to 40 over 4 colour levels; the M4's base attack is 20,
        // times 1.5 for star 5 and 1.2 at colour 2, 1.5 at colour 4), their sale price, the exp per level, two weapon exp cards, the rifle's gun
        // body with its gold cost a level, and the leader's grade-A bulletproof clothes going to levels 2 and 3 for four
        // colour-1 clothes materials and 100 gold each. Level props, part material costs and property weights are those
        // DataTests loads before any test (their Blls read their tables once; the game reads them at star 1): a level-3 rifle
        // has 12.5 attack more, a gun body takes five colour-1 materials to level 2 and seven plus one colour-2 to level 3,
        // and fire power counts attack twice. The exp cards are ModesTests.Rows'. TestData puts them in before any test.
        // The M4's shot values (by its id, as the info items ask) and the fight formula constants the weapon info texts go through;
        // its crit, penetration and clip are 0 (the part page reads them).
        internal static void Rows()
        {
            // The upgrade rows stop at level 10, where the level tests meet colour 1's cap (40
            // levels over 4 colour levels); each level needs 100 exp, and the gold for a level
            // reached is that level's needResourceVal.
            GameBaseDal.GetSqliteDatabase().ExecuteScript(
                "insert into mfweaponbaseinfo(id,weaponCode,name,weaponType,initLevel,levelLimit,initColorLevel,colorLevelLimit,starLevel,descript,image) values "
                + "(9001,'M4','M4A1',1,1,40,1,4,5,'','m4'),(9002,'AK','AK47',1,1,40,1,4,5,'','ak');"
                + "insert into materialsprice(materialsType,materialsId,resourceId,priceType,price,discount) values (1,9001,2,2,300,1),(1,9002,2,2,500,1);"
                + "insert into mfweaponupgradeconfig(level,starLevel,needExpVal,needResourceId,needResourceVal) values "
                + "(1,5,100,2,50),(2,5,100,2,60),(3,5,100,2,70),(4,5,100,2,80),(5,5,100,2,90),(6,5,100,2,100),(7,5,100,2,110),(8,5,100,2,120),(9,5,100,2,130),(10,5,100,2,140);"
                + "insert into weaponcomponenttype(id,name,weaponType,initLevel,type) values (9402,'body',1,1,2);"
                + "insert into mfweaponpropinitval(weaponId,propKey,propVal) values (9001,'atk',20),(9001,'crit',0),(9001,'per',0),(9001,'clip',0);"
                + "insert into weapontypepropinitval(weaponType,propKey,propVal) values (9001,'bulletbasenum',1),(9001,'shootperiod',0.5),(9001,'correction',0.5),(9001,'atkloop',1),(9001,'reloadtime',2),(9001,'maxoffset',1),(9001,'recoilbase',1);"
                + "insert into fightcalcbase(propKey,propVal) values ('RELOAD_R1',1),('MIN_RES',0),('MAX_RELOAD_RES',0.5),('CRITICAL_C1',1),('MIN_RATE_CRIT',0),"
                + "('MAX_CRITICAL_RATE',0.5),('ATTACK_SPEED_S1',1),('MIN_SPEED',0),('MAX_ATTACK_SPEED',0.5),('HIT_A1',1),('HIT_I1',1),('MIN_HIT',0),('MAX_HIT',1),"
                + "('STR_T1',1),('MIN_STR',0),('MAX_STR',0.5);"
                + "insert into Advanced(type,colorLevel,coefficient) values (2,1,1),(2,2,1.2),(2,4,1.5);"
                + "insert into coefficient(type,grade,star,coefficient) values (2,'0',5,1.5);"
                + "insert into defendupgradematerials(userType,grade,defendTypeId,level,qualityId,number) values (1,'A',2,2,1,4),(1,'A',2,3,1,4);"
                + "insert into defendupgradecostresource(userType,grade,defendTypeId,level,resourceId,resourceNum) values (1,'A',2,2,2,100),(1,'A',2,3,2,100);"
                + "insert into mfweaponcomupgradecostresource(componentType,starLevel,level,resourceId,resourceNum) values (2,1,2,2,40),(2,1,3,2,40),(2,1,4,2,40);"
                // the M4's gun body adds 1 precision and 2 fire rate a level
                + "insert into mfweaponcomponentpropinitval(weaponId,componentId,propKey,propVal) values (9001,2,'hit',1),(9001,2,'speed',2);"
                // the small, medium and big weapon exp cards the weapon page shows by their ids
                + "insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (12,'exp S',4,'','c12',99,1),(13,'exp M',4,'','c13',99,2),(14,'exp L',4,'','c14',99,3);"
                // the rifle body's materials of colour 1 and 2 and the colour-1 bulletproof clothes material, as the storage names them
                + "insert into mfweaponcomponent(id,name,type,weaponType,colorLevel,descript,iconname,superimPosition) values (121,'body 1',2,1,1,'','b1',99),(122,'body 2',2,1,2,'','b2',99);"
                + "insert into defendcomponent(id,name,type,qualityId,descript,iconname,superimPosition) values (21,'clothes 1',2,1,'','d1',99);"
                // raising a weapon to colour level 2 takes one same-name weapon of colour 1 and two small exp cards
                + "insert into mfweaponcolorlevelupgradecost(content) values ('color=2;1_1_1_0_1,5_0_2_9012_2');");
        }

        // A player's weapon as the server's login answer has it (bought).
        internal static ISFSObject Weapon(long id, int weaponId, int level, int quality, int userType = 0, int onHand = 0)
        {
            // Fields under the names the login answer uses; exp starts at 0 and takeType is 2 for
            // every weapon, so the sale test sets TakeType to Hire itself to see a weapon refused.
            ISFSObject w = new SFSObject();
            w.PutLong("id", id);
            w.PutInt("weaponId", weaponId);
            w.PutInt("level", level);
            w.PutInt("qualityId", quality);
            w.PutInt("expValue", 0);
            w.PutInt("userType", userType);
            w.PutInt("onHandType", onHand);
            w.PutInt("takeType", 2);
            return w;
        }

        /// <summary>
        /// The connection of the current lobby; tests call its ProcessEvents to deliver the
        /// server's replies to the pages.
        /// </summary>
        static NewSmartFoxNetConnection Connection;

        // The player's data as the server's login answer fills it in, a connected game connection, and the lobby's managers.
        static void NewLobby(int softMoney, int smallCards, int bodyMats = 0, int bodyMats2 = 0)
        {
            EngineRun.NewScene();
            Connection = EngineRun.ConnectToServer();

            ISFSObject info = new SFSObject();
            ISFSObject player = new SFSObject();
            player.PutInt("playerId", 7);
            player.PutInt("userLevel", 5);
            info.PutSFSObject("PlayeInfo", player);
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(info);
            PlayerEmployeeBll.InitEmployeeModel(new SFSArray());
            ISFSArray weapons = new SFSArray();
            // Weapon(id, config, level, quality, userType, onHand): M4 is level 1 with user type 1
            // in hand 1, which the tests read as the leader's primary; M4Copy is level 3, AK level
            // 2, Used level 1 with user type 2 (a mercenary's), and M4Max level 10.
            weapons.AddSFSObject(Weapon(M4, 9001, 1, 1, 1, 1));
            weapons.AddSFSObject(Weapon(M4Copy, 9001, 3, 1));
            weapons.AddSFSObject(Weapon(AK, 9002, 2, 1));
            weapons.AddSFSObject(Weapon(Used, 9002, 1, 1, 2));
            weapons.AddSFSObject(Weapon(M4Max, 9001, 10, 1));
            // the copy's six parts (gun stock to bullet) at level 1
            ISFSArray components = new SFSArray();
            // Only M4Copy gets parts, so it is the weapon the part tests upgrade; each part type
            // in the enum from GUNSTOCK to BULLET starts at level 1.
            for (int type = (int)WeaponComponentTypeEnum.GUNSTOCK; type <= (int)WeaponComponentTypeEnum.BULLET; type++)
            {
                ISFSObject part = new SFSObject();
                part.PutLong("playerWeaponId", M4Copy);
                part.PutInt("type", type);
                part.PutInt("level", 1);
                components.AddSFSObject(part);
            }
            PlayerWeaponBll.InitPlayrWeapon(weapons, components);
            ISFSArray mats = new SFSArray();
            // Both body materials always get a row, with a count of 0 when not given.
            foreach (int[] mat in new[] { new[] { BodyMat, bodyMats }, new[] { BodyMat2, bodyMats2 } })
            {
                ISFSObject m = new SFSObject();
                m.PutInt("componentMatId", mat[0]);
                m.PutInt("number", mat[1]);
                mats.AddSFSObject(m);
            }
            PlayerWeaponComponentMatBll.InitData(mats);
            ISFSArray resources = new SFSArray();
            ISFSObject gold = new SFSObject();
            gold.PutInt("resourceId", (int)ResourceTypeEnum.SoftMoney);
            gold.PutInt("resourceValue", softMoney);
            resources.AddSFSObject(gold);
            PlayerResourceBll.InitPlayerResource(resources);
            ISFSArray consumes = new SFSArray();
            ISFSObject card = new SFSObject();
            card.PutInt("consumeId", SmallCard);
            card.PutInt("number", smallCards);
            consumes.AddSFSObject(card);
            PlayerConsumeBll.InitData(consumes);
            ISFSArray defends = new SFSArray();
            ISFSObject clothes = new SFSObject();
            clothes.PutInt("defendId", (int)DefendTypeEnum.DefendBulletproofClothes);
            clothes.PutInt("userType", (int)RoleTypeEnum.Leader);
            clothes.PutInt("level", 1);
            clothes.PutUtfString("grade", "A");
            defends.AddSFSObject(clothes);
            PlayerDefendBll.InitPlayerDefendData(defends);
            ISFSArray clothesMats = new SFSArray();
            ISFSObject clothesMat = new SFSObject();
            clothesMat.PutInt("componentMatId", ClothesMat);
            // Six clothes materials: enough for one level that costs four, leaving two.
            clothesMat.PutInt("number", 6);
            clothesMats.AddSFSObject(clothesMat);
            PlayerDefendComponentMatBll.InitData(clothesMats);

            new GameObject("StoragePageWeaponControl").AddComponent<StoragePageWeaponControl>();
            var root = new GameObject("CommonToolPageManager");
            root.AddComponent<GameAudioManager>();
            root.AddComponent<SystemControl>();
            // AllPageList starts empty; NewWeaponPage and the handbook test add the pages
            // CommonToolPageManager opens by name.
            root.AddComponent<CommonToolPageManager>().AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            root.AddComponent<AllPageManager>();
            root.AddComponent<UICommonPageData>();
        }

        static T NewPage<T>(string name) where T : BasicPageControl
        {
            var page = new GameObject(name).AddComponent<T>();
            // The page's own object is its PageObj, so showing or hiding the page toggles this
            // object.
            page.PageObj = page.gameObject;
            return page;
        }

        static UnityEngine.UI.Text NewText(string name)
        {
            return new GameObject(name).AddComponent<UnityEngine.UI.Text>();
        }

        static T Child<T>(Component parent, string name) where T : Component
        {
            var child = new GameObject(name).AddComponent<T>();
            // SetParent with false keeps local values; being a child lets transform.Find and
            // GetComponentInChildren reach it from the parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // The level page as its prefab sets it: the weapon's info items, the upgrade info with its texts, the chosen-goods row.
        static WeaponUpgradeInfoItem NewLevelPage(out WeaponUpgradeLevelPageControl page)
        {
            page = NewPage<WeaponUpgradeLevelPageControl>("WeaponUpgradeLevelPage");
            // Both depth infos get empty ui structs; only the upgrade info below has texts the
            // test reads.
            foreach (string name in new[] { "CurrentWeaponDepthInfo", "WeaponSlider_MaxProp" })
            {
                var depth = Child<WeaponDepthInfoItem>(page, name);
                depth.uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem();
                depth.uiWeaponDepthInfoItem = new WeaponDepthInfoItem.UIWeaponDepthInfoItem();
            }
            Child<WeaponBasicInfoItem>(page, "WeaponAddBasicInfo").uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem();
            Child<UpgradeObjectsControl>(page, "UpgradeObjects");
            var info = Child<WeaponUpgradeInfoItem>(page, "WeaponUpgradeInfo");
            info.uiWeaponUpgradeInfoItem = new WeaponUpgradeInfoItem.UIWeaponUpgradeInfoItem
            {
                Text_ChooseNumberRate = NewText("Text_ChooseNumberRate"),
                Text_ChooseAddExp = NewText("Text_ChooseAddExp"),
                Text_MoneyCost = NewText("Text_MoneyCost"),
                Text_NeededExp = NewText("Text_NeededExp"),
            };
            Engine.RunFrame();
            return info;
        }

        static void ChooseCards(int consumeId, int number)
        {
            // Every choice is two calls, UpdateTempChooseGoodDic with the good and then
            // UpdateChooseGoodList, the same pair the level test uses to choose and unchoose a
            // weapon.
            UICommonPageData.Instance.UpdateTempChooseGoodDic(new UICommonPageData.ChooseGood { Goodid = consumeId, Type = UICommonPageData.ChooseGoodType.Consumption, Number = number });
            UICommonPageData.Instance.UpdateChooseGoodList();
        }

        [Fact]
        public void ExpCardsChosenOnTheLevelPageShowTheirCostAndRaiseTheWeaponsLevel()
        {
            NewLobby(1000, 5);
            NewWarningPage();
            WeaponUpgradeLevelPageControl page;
            WeaponUpgradeInfoItem info = NewLevelPage(out page);
            UICommonPageData.Instance.OnfocusWeapon_Id = M4;
            page.SetPageActive();
            // At level 1 the next level needs the 100 exp every upgrade row asks for.
            Assert.Equal("100", info.uiWeaponUpgradeInfoItem.Text_NeededExp.text);

            // a weapon chosen and taken off again is not eaten
            UICommonPageData.Instance.UpdateTempChooseGoodDic(new UICommonPageData.ChooseGood { Goodid = AK, Type = UICommonPageData.ChooseGoodType.Weapon, Number = 1 });
            UICommonPageData.Instance.UpdateChooseGoodList();
            // A number of 0 for the same AK unchooses it, so the upgrade below has nothing to eat
            // and sends no request.
            UICommonPageData.Instance.UpdateTempChooseGoodDic(new UICommonPageData.ChooseGood { Goodid = AK, Type = UICommonPageData.ChooseGoodType.Weapon, Number = 0 });
            UICommonPageData.Instance.UpdateChooseGoodList();
            page.OnClick_UpgradeWeaponLevel();
            Assert.NotNull(PlayerWeaponBll.GetPlayerWeaponInfo(AK));
            Assert.Empty(StandInServer.Received);

            ChooseCards(SmallCard, 3);
            // Three small cards give 300 exp, three levels at 100 each; the gold for each level
            // reached is that level's row, so going from 1 to 4 costs 60 + 70 + 80 = 210.
            Assert.Equal("1/6", info.uiWeaponUpgradeInfoItem.Text_ChooseNumberRate.text);
            Assert.Equal("300", info.uiWeaponUpgradeInfoItem.Text_ChooseAddExp.text);
            Assert.Equal("210", info.uiWeaponUpgradeInfoItem.Text_MoneyCost.text);

            page.OnClick_UpgradeWeaponLevel();
            // 1000 − 210 leaves 790 gold and 5 − 3 leaves two cards; the request names the weapon
            // by playerWeaponId.
            Assert.Equal(4, PlayerWeaponBll.GetPlayerWeaponInfo(M4).Level);
            Assert.Equal(790, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(2, PlayerConsumeBll.GetPlayerConsumeModel(SmallCard).Number);
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "weaponUpgrade");
            Assert.Equal(M4, call.Params.GetLong("playerWeaponId"));
        }

        // The server's answer to a part upgrade request: the upgrade is done.
        static void ReplySuccess(string command)
        {
            // Whenever the game sends this command, the handler answers the same command with
            // success true; the tests read the page's texts only after Connection.ProcessEvents
            // delivers it.
            StandInServer.OnExtension(command, call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply(command, reply);
            });
        }

        // The weapon's part page as its prefab sets it: the weapon's info now and after the part's upgrade, the part texts, and the
        // parts list whose gun body row shows its two materials; it returns that row.
        static WeaponPartUpgradePageControl NewWeaponPartPage(out WeaponPartsInfoItem.UIPartsInfoItem body)
        {
            var page = NewPage<WeaponPartUpgradePageControl>("WeaponPartUpgradePage");
            page.gameObject.AddComponent<UITogglePage>();
            DepthInfo(page, "CurrentWeaponDepthInfo");
            WeaponDepthInfoItem add = DepthInfo(page, "AddWeaponDepthInfo");
            add.ChangePropNameList = new List<UnityEngine.UI.Text>();
            add.ChangePropValueList = new List<UnityEngine.UI.Text>();
            add.AddPropValueList = new List<UnityEngine.UI.Text>();
            page.uiWeaponPartUpgradePageControl = new WeaponPartUpgradePageControl.UIWeaponPartUpgradePageControl
            {
                Text_Cost = NewText("Text_Cost"), Text_Part_Level = NewText("Text_Part_Level"), Text_Part_Add_Level = NewText("Text_Part_Add_Level"),
            };
            // Only the gun body row is built, with its level text and two material items; the page
            // fills it from the focused weapon's GUNBODY part.
            body = new WeaponPartsInfoItem.UIPartsInfoItem { PartType = (int)WeaponComponentTypeEnum.GUNBODY, Text_Level = NewText("Text_Level") };
            Child<WeaponPartsInfoItem>(page, "WeaponPartsInfo").UIPartsInfoItemList.Add(body);
            for (int i = 0; i < 2; i++)
            {
                var mat = Child<UpgradeComponentItem>(page, "Material" + i);
                mat.uiUpgradeComponentItem = new UpgradeComponentItem.UIUpgradeComponentItem { Text_Name = NewText("Text_Name"), Text_Number = NewText("Text_Number") };
                body.ComponentList.Add(mat);
            }
            Engine.RunFrame();
            return page;
        }

        [Fact]
        public void APartChosenOnTheWeaponsPartPageIsUpgradedForItsMaterialsAndGoldUntilTheyRunOut()
        {
            // Eight colour-1 body materials and no colour-2 ones; ReplySuccess answers the
            // componentUpgrade request the page sends.
            NewLobby(1000, 0, 8);
            ReplySuccess("componentUpgrade");
            WeaponPartsInfoItem.UIPartsInfoItem body;
            WeaponPartUpgradePageControl page = NewWeaponPartPage(out body);
            var texts = page.uiWeaponPartUpgradePageControl;
            UICommonPageData.Instance.OnfocusWeapon_Id = M4Copy;
            UICommonPageData.Instance.OnfocusWeapon_PartId = 1;
            page.SetPageActive();
            // The copy's gun body goes from level 1 to 2 for the 40 gold of the part cost row for
            // level 2; 8 materials against the 5 needed make the row green, the count reads 8/5,
            // and the colour-2 item is hidden since level 2 needs none.
            Assert.Equal("1", texts.Text_Part_Level.text);
            Assert.Equal("2", texts.Text_Part_Add_Level.text);
            Assert.Equal("40", texts.Text_Cost.text);
            Assert.Equal("<color=#30e300>可升级</color>", body.Text_Level.text);
            Assert.Equal("body 1", body.ComponentList[0].uiUpgradeComponentItem.Text_Name.text);
            Assert.Equal("8/5", body.ComponentList[0].uiUpgradeComponentItem.Text_Number.text);
            Assert.False(body.ComponentList[1].gameObject.activeSelf);
            // the body at level 2 raises precision and fire rate, each shown in its own text (the rifle fires one bullet a cycle)
            WeaponDepthInfoItem.UIWeaponDepthInfoItem add = page.transform.Find("AddWeaponDepthInfo").GetComponent<WeaponDepthInfoItem>().uiWeaponDepthInfoItem;
            Assert.Equal("39.03", add.Text_Precision.text);
            Assert.Equal("1.00", add.Text_RateOfFire.text);

            // The press spends at once: level 2, 8 − 5 = 3 materials, 1000 − 40 = 960 gold, and a
            // componentUpgrade request with the weapon id and part type.
            page.OnClick_UpgradeWeaponComponent();
            Assert.Equal(2, PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy).WeaponComponentDic[WeaponComponentTypeEnum.GUNBODY].Level);
            Assert.Equal(3, PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(BodyMat).Number);
            Assert.Equal(960, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "componentUpgrade");
            Assert.Equal(M4Copy, call.Params.GetLong("weaponId"));
            Assert.Equal((int)WeaponComponentTypeEnum.GUNBODY, call.Params.GetInt("type"));
            // The reply updates the page to level 2 with no next-level text, and shows level 3's
            // needs: 7 colour-1 against 3, in red, and 1 colour-2 against 0.
            Connection.ProcessEvents();
            Assert.Equal("2", texts.Text_Part_Level.text);
            Assert.False(texts.Text_Part_Add_Level.gameObject.activeSelf);
            Assert.Equal("等级:2", body.Text_Level.text);
            Assert.Equal("3/7", body.ComponentList[0].uiUpgradeComponentItem.Text_Number.text);
            Assert.Equal(Color.red, body.ComponentList[0].uiUpgradeComponentItem.Text_Number.color);
            Assert.Equal("0/1", body.ComponentList[1].uiUpgradeComponentItem.Text_Number.text);

            // level 3 wants seven colour-1 materials and one of colour 2: three and none are there
            page.OnClick_UpgradeWeaponComponent();
            // The refusal shows the localized not-enough-materials tip, keeps level 2 and sends no
            // second request.
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(LocalizetionKeyConstant.PlayerWeaponComponentMatNumIsNotEnough), CommonToolPageManager.Instance.Current_Tips);
            Assert.Equal(2, PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy).WeaponComponentDic[WeaponComponentTypeEnum.GUNBODY].Level);
            Assert.Single(StandInServer.Received, c => c.Command == "componentUpgrade");
        }

        [Fact]
        public void APartStopsAtItsWeaponsLevelAndWantsGold()
        {
            // 20 colour-1 and 2 colour-2 materials could pay for more, but the copy is level 3, so
            // the one-key upgrade stops there: 20 − 5 − 7 = 8 and 2 − 1 = 1 are left, 1000 − 40 −
            // 40 = 920 gold, with one wcomkup request.
            NewLobby(1000, 0, 20, 2);
            Assert.Equal(3, PlayerWeaponBll.OneKeyUpgradeWeaponComponentLevel(M4Copy, WeaponComponentTypeEnum.GUNBODY).ResultData.UpgradeOverLevel);
            // With the part at its weapon's level, any further upgrade is refused with the
            // max-weapon-level code.
            Assert.Equal(LocalizetionKeyConstant.DontFindWeaponComponentLevelMaxWeaponLevel, PlayerWeaponBll.CanUpgradWeaponComponentLevel(M4Copy, WeaponComponentTypeEnum.GUNBODY).ErrorCode);
            Assert.Equal(8, PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(BodyMat).Number);
            Assert.Equal(1, PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(BodyMat2).Number);
            Assert.Equal(920, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Single(StandInServer.Received, c => c.Command == "wcomkup");

            // 30 gold is under level 2's 40, so the upgrade is refused before any of the eight
            // materials is spent.
            NewLobby(30, 0, 8);
            Assert.Equal(LocalizetionKeyConstant.PlayerSoftMoneyNotEnough, PlayerWeaponBll.UpgradeWeaponComponentLevel(M4Copy, WeaponComponentTypeEnum.GUNBODY).ErrorCode);
            Assert.Equal(8, PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(BodyMat).Number);
        }

        [Fact]
        public void ALevelUpgradeWantsGoldAndCardsAndStopsAtTheColourLevelsCap()
        {
            // 100 gold and five cards: three cards would cost 210 gold, an empty choice has its
            // own error, six cards is more than the five owned, and feeding Used, a mercenary's
            // weapon, is refused; none of these changes the level or sends anything.
            NewLobby(100, 5);
            var cards = new Dictionary<int, int> { { SmallCard, 3 } };
            Assert.Equal(LocalizetionKeyConstant.PlayerSoftMoneyNotEnough, PlayerWeaponBll.UpgradeWeaponLevel(M4, new List<long>(), cards).ErrorCode);
            Assert.Equal(LocalizetionKeyConstant.DontHaveAnyUpgradeWeaponLevelMaterials, PlayerWeaponBll.UpgradeWeaponLevel(M4, new List<long>(), new Dictionary<int, int>()).ErrorCode);
            Assert.False(PlayerWeaponBll.UpgradeWeaponLevel(M4, new List<long>(), new Dictionary<int, int> { { SmallCard, 6 } }).IsSuccess);
            Assert.Equal(LocalizetionKeyConstant.UpgradeWeaponLevelUseWeaponDontHaveUsingWeapon, PlayerWeaponBll.UpgradeWeaponLevel(AK, new List<long> { Used }, null).ErrorCode);
            Assert.Equal(1, PlayerWeaponBll.GetPlayerWeaponInfo(M4).Level);
            Assert.Empty(StandInServer.Received);

            NewLobby(5000, 20);
            // With 5000 gold and 20 cards, the AK and 12 cards take the M4 to level 10, the last
            // upgrade row and colour 1's cap; the AK is eaten.
            Assert.True(PlayerWeaponBll.UpgradeWeaponLevel(M4, new List<long> { AK }, new Dictionary<int, int> { { SmallCard, 12 } }).IsSuccess);
            Assert.Equal(10, PlayerWeaponBll.GetPlayerWeaponInfo(M4).Level);
            Assert.Null(PlayerWeaponBll.GetPlayerWeaponInfo(AK));
            // At the cap, more cards are refused until the star (colour) level is raised.
            Assert.Equal(LocalizetionKeyConstant.PleaseToUpgradeStarLevelFirst, PlayerWeaponBll.UpgradeWeaponLevel(M4, new List<long>(), cards).ErrorCode);
        }


        [Fact]
        public void AWeaponsInfoShowsItsLevelAndFirePowerFromTheTablesAndItsColourLevel()
        {
            NewLobby(1000, 0);
            var item = new GameObject("WeaponBasicInfo").AddComponent<WeaponBasicInfoItem>();
            item.uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem { Text_Level = NewText("Text_Level"), Text_Power = NewText("Text_Power") };

            // Level-1 fire power: attack 20 × 1.5 for star 5 = 30, counted twice = 60.
            item.UpdateData(M4);
            Assert.Equal("1", item.uiWeaponBasicInfoItem.Text_Level.text);
            Assert.Equal("60", item.uiWeaponBasicInfoItem.Text_Power.text);

            // Green (colour 2) applies the 1.2 row: 30 × 1.2 × 2 = 72.
            PlayerWeaponBll.GetPlayerWeaponInfo(M4).Quality = QualityEnum.Green;
            item.UpdateData(M4);
            Assert.Equal("72", item.uiWeaponBasicInfoItem.Text_Power.text);
        }


        [Fact]
        public void ALeadersGunWithoutPropertiesFiresWithNoOffset()
        {
            NewLobby(1000, 0);
            // the AK has no properties in the tables: its fight data have no parameters
            ISFSArray weapons = new SFSArray();
            weapons.AddSFSObject(Weapon(AK, 9002, 2, 1, (int)RoleTypeEnum.Leader, (int)WeaponOnHandTypeEnum.Primary));
            // Loading only the AK, held by the leader in the primary hand, makes it the leader's
            // primary weapon.
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
            Assert.Equal(Vector3.zero, PlayerWeaponBll.GetLeaderPrimaryWeaponFightingData().GetFireOffset());
        }

        [Fact]
        public void TheSettingsPagePutsTheChosenWeaponInTheLeadersFreeSecondHand()
        {
            NewLobby(1000, 0);
            var page = NewPage<WeaponSettingPageControl>("WeaponSettingPage");
            page.NowWeapon = Child<WeaponBasicInfoItem>(page, "NowWeapon");
            page.ChooseWeapon = Child<WeaponBasicInfoItem>(page, "ChooseWeapon");
            foreach (WeaponBasicInfoItem item in new[] { page.NowWeapon, page.ChooseWeapon })
            {
                item.uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem { Text_Name = NewText("Text_Name"), Text_Power = NewText("Text_Power") };
            }
            // Five slots the page fills from the player's weapons: slot 0 shows the M4 and slot 4
            // stays empty, with an id of 0.
            for (int i = 0; i < 5; i++)
            {
                var slot = Child<GoodWeaponItem>(page, "Slot" + i);
                slot.uiGoodWeaponItem = new GoodWeaponItem.UIGoodWeaponItem();
                page.GoodWeaponItemCaseList.Add(new WeaponSettingPageControl.GoodWeaponItemCase { Item = slot });
            }
            Engine.RunFrame();
            UICommonPageData.Instance.OnfocusWeapon_Id = AK;
            page.SetPageActive();
            Assert.Equal(M4, page.GoodWeaponItemCaseList[0].EquipWeaponId);
            Assert.Equal(0L, page.GoodWeaponItemCaseList[4].EquipWeaponId);
            Assert.Equal("未装备", page.NowWeapon.uiWeaponBasicInfoItem.Text_Name.text);

            // Choosing slot 4 with the AK in focus puts it in the leader's free second hand: its
            // user type becomes Leader, the M4 stays primary, a success tip shows, and equWeapon
            // is sent with handType 2.
            page.OnClick_EquipmentWeaponMode(4);
            page.OnClick_EquipChooseWeapon();

            PlayerWeaponModel ak = PlayerWeaponBll.GetPlayerWeaponInfo(AK);
            Assert.Equal(RoleTypeEnum.Leader, ak.UserType);
            Assert.Same(ak, PlayerWeaponBll.GetLeaderSecondaryWeapon());
            Assert.Equal(M4, PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId);
            Assert.Equal("武器装备成功!", CommonToolPageManager.Instance.Current_Tips);
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "equWeapon");
            Assert.Equal(AK, call.Params.GetLong("weaponId"));
            Assert.Equal(2, call.Params.GetInt("handType"));
        }

        [Fact]
        public void ANewPrimaryTakesTheOldOneOffAndWeaponsInHandOrWithAMercenaryAreNotTaken()
        {
            NewLobby(1000, 0);
            // Three refusals and no request: the M4 is already the primary, the M4 cannot also be
            // the secondary, and Used belongs to a mercenary.
            Assert.Equal(LocalizetionKeyConstant.ReplaceWeaponEqualsUsedWeapon, PlayerWeaponBll.ReplaceLeaderWeapon(M4, WeaponOnHandTypeEnum.Primary).ErrorCode);
            Assert.Equal(LocalizetionKeyConstant.ThisWeaponIsHave, PlayerWeaponBll.ReplaceLeaderWeapon(M4, WeaponOnHandTypeEnum.Secondary).ErrorCode);
            Assert.Equal(LocalizetionKeyConstant.WeaponIsUse, PlayerWeaponBll.ReplaceLeaderWeapon(Used, WeaponOnHandTypeEnum.Primary).ErrorCode);
            Assert.Empty(StandInServer.Received);

            // Putting the copy in the primary hand takes the M4 off, with an unknown user and the
            // UnUse hand.
            Assert.True(PlayerWeaponBll.ReplaceLeaderWeapon(M4Copy, WeaponOnHandTypeEnum.Primary).IsSuccess);
            Assert.Equal(M4Copy, PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId);
            Assert.Equal(RoleTypeEnum.UnKnow, PlayerWeaponBll.GetPlayerWeaponInfo(M4).UserType);
            Assert.Equal(WeaponOnHandTypeEnum.UnUse, PlayerWeaponBll.GetPlayerWeaponInfo(M4).OnhandType);
        }


        [Fact]
        public void TheStorageListsTheLeadersWeaponFirstThenMercenariesThenByColourAttackAndLevel()
        {
            NewLobby(1000, 0);
            StoragePageWeaponControl storage = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>();

            List<PlayerWeaponModel> list = storage.SortWeapon();

            // The order the sort gives these five colour-1 weapons; with only the M4 and Used
            // left, the mercenary's weapon follows the leader's.
            Assert.Equal(new[] { M4, M4Copy, Used, M4Max, AK }, list.Select(w => w.PlayerWeaponId));

            // a player with only his primary and a mercenary's weapon
            ISFSArray two = new SFSArray();
            two.AddSFSObject(Weapon(M4, 9001, 1, 1, 1, 1));
            two.AddSFSObject(Weapon(Used, 9002, 1, 1, 2));
            PlayerWeaponBll.InitPlayrWeapon(two, new SFSArray());
            Assert.Equal(new[] { M4, Used }, storage.SortWeapon().Select(w => w.PlayerWeaponId));
        }


        // The player's part page as its prefab sets it: the leader's and a mercenary's info now and after the upgrade, the part
        // texts, and the lobby's 3D show the leader's info puts his model in.
        static PlayerPartUpgradePageControl NewPlayerPartPage()
        {
            new GameObject("3DShow").AddComponent<ShowModelController>().Model_parent = new GameObject("Model").transform;
            var page = NewPage<PlayerPartUpgradePageControl>("PlayerPartUpgradePage");
            page.gameObject.AddComponent<UITogglePage>();
            foreach (string name in new[] { "CurrentPlayerDepthInfo", "AddPlayerDepthInfo" })
            {
                var depth = Child<PlayerDepthInfoItem>(page, name);
                depth.uiPlayerBasicInfoItem = new PlayerBasicInfoItem.UIPlayerBasicInfoItem();
                depth.uiPlayerDepthInfoItem = new PlayerDepthInfoItem.UIPlayerDepthInfoItem();
            }
            Child<MercenaryDepthInfoItem>(page, "CurrentMercenaryDepthInfo");
            Child<MercenaryDepthInfoItem>(page, "AddMercenaryDepthInfo");
            page.uiPlayerPartUpgradePageControl = new PlayerPartUpgradePageControl.UIPlayerPartUpgradePageControl
            {
                Text_Cost = NewText("Text_Cost"), Text_Level = NewText("Text_Level"), Text_Add_Level = NewText("Text_Add_Level"),
            };
            Engine.RunFrame();
            return page;
        }

        [Fact]
        public void ALeadersPartChosenOnThePlayersPartPageIsUpgradedForItsMaterialsAndGoldUntilTheyRunOut()
        {
            NewLobby(1000, 0);
            ReplySuccess("defendUpgrade");
            PlayerPartUpgradePageControl page = NewPlayerPartPage();
            var texts = page.uiPlayerPartUpgradePageControl;
            // The page works on the leader (Player) and his bulletproof clothes; level 1 to 2
            // costs the row's 100 gold, so the next-level text is shown.
            UICommonPageData.Instance.currentDefendPartType = UICommonPageData.DefendPartType.Player;
            UICommonPageData.Instance.OnfocusPlayer_PartId = (int)DefendTypeEnum.DefendBulletproofClothes;
            page.SetPageActive();
            Assert.Equal("1", texts.Text_Level.text);
            Assert.True(texts.Text_Add_Level.gameObject.activeSelf);
            Assert.Equal("100", texts.Text_Cost.text);

            // One press: level 2, 6 − 4 = 2 materials, 1000 − 100 = 900 gold, and a defendUpgrade
            // request for the clothes.
            page.OnClick_UpgradePlayerComponent();
            Assert.Equal(2, PlayerDefendBll.GetLeaderDefendById(DefendTypeEnum.DefendBulletproofClothes).Level);
            Assert.Equal(2, PlayerDefendComponentMatBll.GetPlayerDefendComponentMatModel(ClothesMat).Number);
            Assert.Equal(900, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal((int)DefendTypeEnum.DefendBulletproofClothes, StandInServer.Received.Single(c => c.Command == "defendUpgrade").Params.GetInt("defendId"));
            // a second press waits for the server's answer to the first
            page.OnClick_UpgradePlayerComponent();
            Assert.Equal(2, PlayerDefendBll.GetLeaderDefendById(DefendTypeEnum.DefendBulletproofClothes).Level);
            // Delivering the reply shows the success tip and moves the page to level 2, with no
            // next-level text.
            Connection.ProcessEvents();
            Assert.Equal("升级成功!!!", CommonToolPageManager.Instance.Current_Tips);
            Assert.Equal("2", texts.Text_Level.text);
            Assert.False(texts.Text_Add_Level.gameObject.activeSelf);

            // level 3 wants four colour-1 clothes materials: two are left
            page.OnClick_UpgradePlayerComponent();
            // Refused with the localized materials tip, keeping level 2, with no second request.
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(LocalizetionKeyConstant.PlayerDefendComponentMatNumIsNotEnough), CommonToolPageManager.Instance.Current_Tips);
            Assert.Equal(2, PlayerDefendBll.GetLeaderDefendById(DefendTypeEnum.DefendBulletproofClothes).Level);
            Assert.Single(StandInServer.Received, c => c.Command == "defendUpgrade");
        }

        [Fact]
        public void SellingAWeaponPaysItsPriceRemovesItAndTellsTheServer()
        {
            NewLobby(1000, 0);
            var page = NewPage<WeaponSoldPageControl>("WeaponSoldPage");
            Engine.RunFrame();
            UICommonPageData.Instance.OnfocusWeapon_Id = AK;

            // Selling the focused AK adds its materialsprice of 500 to 1000 gold, removes it and
            // sends saleMateirals with its id and the weapon type.
            page.OnClick_SoldWeapon();

            Assert.Null(PlayerWeaponBll.GetPlayerWeaponInfo(AK));
            Assert.Equal(1500, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "saleMateirals");
            Assert.Equal(AK, call.Params.GetLong("id"));
            Assert.Equal((int)MaterialsTypeEnum.Weapon, call.Params.GetInt("type"));
            Assert.Equal("出售成功！！", CommonToolPageManager.Instance.Current_Tips);
        }

        [Fact]
        public void AWeaponInUseOrOnHireIsNotSold()
        {
            NewLobby(1000, 0);
            // The leader's M4 and the mercenary's Used are in use, and the AK made a hire is
            // refused by its take type; all five weapons, the gold and the request list stay as
            // they were.
            Assert.Equal(LocalizetionKeyConstant.WeaponIsUse, PlayerWeaponBll.SalePlayerWeapon(M4).ErrorCode);
            Assert.Equal(LocalizetionKeyConstant.WeaponIsUse, PlayerWeaponBll.SalePlayerWeapon(Used).ErrorCode);
            PlayerWeaponBll.GetPlayerWeaponInfo(AK).TakeType = WeaponTakeTypeEnum.Hire;
            Assert.Equal(LocalizetionKeyConstant.WeaponTakeTypeLimitUserDontSale, PlayerWeaponBll.SalePlayerWeapon(AK).ErrorCode);
            Assert.Equal(5, PlayerWeaponBll.GetPlayerAllWeapon().Count);
            Assert.Equal(1000, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Empty(StandInServer.Received);
        }

        static WeaponDepthInfoItem DepthInfo(Component page, string name)
        {
            var item = Child<WeaponDepthInfoItem>(page, name);
            item.uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem();
            // Every property text the compare and part pages fill.
            item.uiWeaponDepthInfoItem = new WeaponDepthInfoItem.UIWeaponDepthInfoItem
            {
                Text_Damage = NewText("Text_Damage"), Text_ReloadTime = NewText("Text_ReloadTime"), Text_CriticalProbably = NewText("Text_CriticalProbably"),
                Text_RateOfFire = NewText("Text_RateOfFire"), Text_ClipSize = NewText("Text_ClipSize"), Text_Precision = NewText("Text_Precision"),
                Text_Penetrate = NewText("Text_Penetrate"), Text_Recoil = NewText("Text_Recoil"),
            };
            return item;
        }

        // A difference text with its arrow image under it, as the compare page's prefab has them.
        static UnityEngine.UI.Text ArrowText(Component page, string name)
        {
            // The arrow is the text's child Image, which the compare test finds with
            // GetComponentInChildren to check its colour.
            var text = Child<UnityEngine.UI.Text>(page, name);
            Child<UnityEngine.UI.Image>(text, "Arrow");
            return text;
        }

        [Fact]
        public void TheComparePageShowsWhatTheChosenWeaponAddsToTheOneInHand()
        {
            NewLobby(1000, 0);
            var page = NewPage<WeaponComparePageControl>("WeaponComparePage");
            page.CurrentWeaponInfo = DepthInfo(page, "CurrentWeaponDepthInfo");
            page.ChooseWeaponInfo = DepthInfo(page, "ChooseWeaponDepthInfo");
            page.Toggle_NowInfo = Child<UnityEngine.UI.Toggle>(page, "Toggle_NowInfo");
            page.Toggle_TopInfo = Child<UnityEngine.UI.Toggle>(page, "Toggle_TopInfo");
            page.Text_WeaponType = NewText("Text_WeaponType");
            page.Damage_Text = ArrowText(page, "Damage_Text");
            page.ReloadTime_Text = ArrowText(page, "ReloadTime_Text");
            page.CriticalProbably_Text = ArrowText(page, "CriticalProbably_Text");
            page.RateOfFire_Text = ArrowText(page, "RateOfFire_Text");
            page.ClipSize_Text = ArrowText(page, "ClipSize_Text");
            page.Precision_Text = ArrowText(page, "Precision_Text");
            page.Penetrate_Text = ArrowText(page, "Penetrate_Text");
            page.Recoil_Text = ArrowText(page, "Recoil_Text");
            Engine.RunFrame();
            // The M4 is the weapon in hand and M4Copy the chosen one, in the leader's main-hand
            // mode.
            UICommonPageData.Instance.CurrentCompare_WeaponId = M4;
            UICommonPageData.Instance.CurrentChoose_WeaponId = M4Copy;
            UICommonPageData.Instance.Current_EquipMode = UICommonPageData.EquipMode.Player_Main;

            page.SetPageActive();
            page.OnValueChange_InfoMode(0);

            Assert.Equal("主角主手", page.Text_WeaponType.text);
            // a level-1 and a level-3 M4: 30 and 48.75 attack, half taken by armour, one bullet a shot cycle of 1
            Assert.Equal("15", page.CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_Damage.text);
            Assert.Equal("24", page.ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_Damage.text);
            Assert.Equal("9.00", page.Damage_Text.text);
            Assert.Equal(Color.green, page.Damage_Text.color);
            Assert.Equal(Color.green, page.Damage_Text.GetComponentInChildren<UnityEngine.UI.Image>().color);
            // Both weapons are M4s with the same reload time, so that difference text is hidden.
            Assert.False(page.ReloadTime_Text.gameObject.activeSelf);
        }

        [Fact]
        public void ThePlayersInfoPageShowsHisPartsLevelsAndWhetherOneCanBeUpgraded()
        {
            NewLobby(1000, 0);
            var page = NewPage<PlayerInfoPageControl>("PlayerInfoPage");
            page.Image_CanUpgrade = Child<UnityEngine.UI.Image>(page, "Image_CanUpgrade");
            var parts = Child<PlayerPartsInfoItem>(page, "PlayerPartsInfo");
            var clothes = new PlayerPartsInfoItem.UIPartsInfoItem
            {
                PartType = (int)DefendTypeEnum.DefendBulletproofClothes,
                Text_Level = NewText("Text_Level"),
                Image_CanUpgrade = NewText("CanUpgrade").gameObject.AddComponent<UnityEngine.UI.Image>(),
            };
            parts.UIPartsInfoItemList.Add(clothes);
            Engine.RunFrame();

            page.SetPageActive();
            Assert.Equal("Lv.1", clothes.Text_Level.text);
            Assert.True(clothes.Image_CanUpgrade.gameObject.activeSelf);
            Assert.True(page.Image_CanUpgrade.gameObject.activeSelf);

            // four materials are there but not the 100 gold
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            page.SetPageActive();
            Assert.False(clothes.Image_CanUpgrade.gameObject.activeSelf);
            Assert.False(page.Image_CanUpgrade.gameObject.activeSelf);
        }

        // The weapon page the storage opens (NewWeaponUpGrade) as its prefab sets it: the weapon's info now and at the next level,
        // its star (advance) panel, the three weapon exp cards and the upgrade effect.
        static WeaponUpGradeControl NewWeaponPage()
        {
            var page = NewPage<WeaponUpGradeControl>("WeaponUpGrade");
            page.bManager = new WeaponUpGradeControl.ButtonManage();
            WeaponDepthInfoItem current = DepthInfo(page, "WeaponCurrentInfo");
            current.uiWeaponBasicInfoItem = new WeaponBasicInfoItem.UIWeaponBasicInfoItem { Text_Level = NewText("Text_Level"), Text_Power = NewText("Text_Power") };
            DepthInfo(page, "WeaponUpGradeInfo");
            var star = Child<WeaponUpStarButtonControl>(page, "WeaponUpStarInfo");
            // Two cost items for the colour upgrade's two costs; the star test reads item 1 as the
            // card cost.
            for (int i = 0; i < 2; i++)
            {
                var cost = Child<GoodColorLevelCost>(star, "Cost" + i);
                cost.gameObject.AddComponent<EventTrigerListener>();
                cost.Text_Count = NewText("Text_Count");
                star.Costlist.Add(cost);
            }
            page.text_Desc = NewText("text_Desc");
            page.text_exp = NewText("text_exp");
            page.text_MoneyCost = NewText("text_MoneyCost");
            page.WeaponName = NewText("WeaponName");
            page.NowGradeNum = NewText("NowGradeNum");
            page.MaxGradeNum = NewText("MaxGradeNum");
            page.QualityBG = Child<UnityEngine.UI.Image>(page, "QualityBG");
            page.fullGradeActive = Child<UnityEngine.UI.Image>(page, "fullGradeActive");
            page.fullGradeDeActive = new GameObject("fullGradeDeActive");
            page.shengji = new GameObject("shengji");
            page.shengxing = new GameObject("shengxing");
            // Three exp card slots with their counts, and sprites c12 to c14 registered under
            // Sprite/ for the consume rows' icon names.
            for (int i = 0; i < 3; i++)
            {
                page.ExpCardList[i] = Child<GoodCardControl>(page, "ExpCard" + i);
                page.ExpCardList[i].Text_Name = NewText("Text_Name");
                page.ExpCardList[i].Image_Icon = Child<UnityEngine.UI.Image>(page.ExpCardList[i], "Image_Icon");
                page.text_cardNum[i] = NewText("text_cardNum");
                var icon = new GameObject("c" + (12 + i)).AddComponent<SpriteRenderer>();
                Resources.Register("Sprite/c" + (12 + i), icon.gameObject);
            }
            page.effectcontrol = Child<WeaponEffectControl>(page, "Effect");
            page.effectcontrol.LoopPart = new GameObject("LoopPart");
            page.effectcontrol.IsntLoopPart = new GameObject("IsntLoopPart");
            page.effectcontrol.Mask = new GameObject("Mask");
            // Registered as NewWeaponUpGrade, the name the storage item opens, so
            // OnClick_ChangePage finds this page.
            CommonToolPageManager.Instance.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "NewWeaponUpGrade", BasicPageCon = page });
            return page;
        }

        [Fact]
        public void AWeaponChosenInTheStorageOpensItsPageWithItsPropertiesAndTheNextLevelsCost()
        {
            NewLobby(1000, 0);
            WeaponUpGradeControl page = NewWeaponPage();
            var item = new GameObject("GoodWeaponItem").AddComponent<GoodWeaponItem>();
            item.uiGoodWeaponItem = new GoodWeaponItem.UIGoodWeaponItem();
            // The storage item shows the copy, and its click opens the weapon page registered
            // above.
            item.UpdateData(M4Copy);
            Engine.RunFrame();

            item.OnClick_ChangePage();

            // a level-3 M4 (48.75 attack, half taken by armour) with no exp yet; the player has none of the exp cards
            WeaponDepthInfoItem current = page.transform.Find("WeaponCurrentInfo").GetComponent<WeaponDepthInfoItem>();
            // Level 3, damage 24 (from 48.75), 0 of 100 exp, 80 gold from row 4 as the next
            // level's cost, the small card named and counted 0, and the level panel shown rather
            // than the star panel.
            Assert.Equal("3", current.uiWeaponBasicInfoItem.Text_Level.text);
            Assert.Equal("24", current.uiWeaponDepthInfoItem.Text_Damage.text);
            Assert.Equal("0/100经验值", page.text_exp.text);
            Assert.Equal("80", page.text_MoneyCost.text);
            Assert.Equal("exp S", page.ExpCardList[0].Text_Name.text);
            Assert.Equal("0", page.text_cardNum[0].text);
            Assert.True(page.shengji.activeSelf);
            Assert.False(page.shengxing.activeSelf);
        }

        static CommonWarmmingPageControl Warning;

        // The warning page with its button panels as its prefab has them; once loaded it shows the game's warnings.
        static void NewWarningPage()
        {
            // The Option panel holds a one-button and a two-button panel, each button with a Text
            // child.
            Warning = NewPage<CommonWarmmingPageControl>("CommonWarmmingPage");
            Warning.Text_PageTips = NewText("Text_PageTips");
            var option = new GameObject("Option");
            option.transform.SetParent(Warning.transform, false);
            var one = new GameObject("OneButtonPanel");
            one.transform.SetParent(option.transform, false);
            var two = new GameObject("DoubleButtonPanel");
            two.transform.SetParent(option.transform, false);
            Child<UnityEngine.UI.Text>(Child<UnityEngine.UI.Button>(one.transform, "Button_Sure"), "Text");
            Child<UnityEngine.UI.Text>(Child<UnityEngine.UI.Button>(two.transform, "Button_Sure"), "Text");
            Child<UnityEngine.UI.Text>(Child<UnityEngine.UI.Button>(two.transform, "Button_Cancel"), "Text");
        }

        [Fact]
        public void AStarUpgradeShowsItsCostsIsRefusedWithoutEnoughCardsOrASameNameWeaponAndIsDoneWithThem()
        {
            NewLobby(1000, 1);
            WeaponUpGradeControl page = NewWeaponPage();
            NewWarningPage();
            Engine.RunFrame();
            UICommonPageData.Instance.OnfocusWeapon_Id = M4Max;
            // a weapon at its colour level's cap opens on the star panel: colour 2 wants a colour-1 M4 and two small cards (no gold)
            page.SetPageActive();
            Assert.True(page.shengxing.activeSelf);
            Assert.Equal("1", page.NowGradeNum.text);
            var star = page.transform.Find("WeaponUpStarInfo").GetComponent<WeaponUpStarButtonControl>();
            Assert.Equal("<color=#e00000>1/2</color>", star.Costlist[1].Text_Count.text);

            // Refused for too few cards: the quality, the copy and the single card are all kept.
            star.OnClick_AdvanceWeaponStarConfirm();
            Assert.Equal("消耗品数量不足，可前往以下途径获取：", Warning.Text_PageTips.text);
            Assert.Equal(QualityEnum.White, PlayerWeaponBll.GetPlayerWeaponInfo(M4Max).Quality);
            Assert.NotNull(PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy));
            Assert.Equal(1, PlayerConsumeBll.GetPlayerConsumeModel(SmallCard).Number);

            // the only other M4 free to use is of colour 2
            PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy).Quality = QualityEnum.Green;
            star.OnClick_AdvanceWeaponStarConfirm();
            Assert.Equal("所需枪械不足，可前往以下途径获取：", Warning.Text_PageTips.text);
            Assert.Equal(QualityEnum.White, PlayerWeaponBll.GetPlayerWeaponInfo(M4Max).Quality);
            Assert.DoesNotContain(StandInServer.Received, c => c.Command == "pclup");

            // with the colour-1 M4 and two cards it advances and tells the server; its answer brings the page back to level upgrades
            PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy).Quality = QualityEnum.White;
            PlayerConsumeBll.AddPlayerConsume(SmallCard, 1);
            ReplySuccess("pclup");
            star.OnClick_AdvanceWeaponStarConfirm();
            Assert.Equal(QualityEnum.Green, PlayerWeaponBll.GetPlayerWeaponInfo(M4Max).Quality);
            Assert.Null(PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy));
            Assert.Null(PlayerConsumeBll.GetPlayerConsumeModel(SmallCard));
            Assert.Equal(M4Max, StandInServer.Received.Single(c => c.Command == "pclup").Params.GetLong("playerWeaponId"));
            Connection.ProcessEvents();
            Assert.Equal(CommonToolPageManager.UpgradeSuccessType.WeaponAdvance, CommonToolPageManager.Instance.ThisUpgradeSuccessType);
            Assert.True(page.shengji.activeSelf);
            Assert.Equal("0/100经验值", page.text_exp.text);
        }

        // A storage list as its prefab has it: the template of its items (the item's name and count texts) and the list they go in.
        static UICreateChildren StorageList<T>(System.Action<T, UnityEngine.UI.Text, UnityEngine.UI.Text> setTexts) where T : Component
        {
            // Clones of Item go under Parent_List; setTexts hands the template's two text children
            // to the item's ui struct.
            var list = new GameObject("List").AddComponent<UICreateChildren>();
            list.Parent_List = new GameObject("Parent_List").transform;
            T item = new GameObject("Item").AddComponent<T>();
            setTexts(item, Child<UnityEngine.UI.Text>(item, "Text_Name"), Child<UnityEngine.UI.Text>(item, "Text_Number"));
            list.Item = item.gameObject;
            return list;
        }

        static string[] Listed(UICreateChildren list)
        {
            // All texts under Parent_List in hierarchy order, so each row gives its name and then
            // its count.
            return list.Parent_List.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
        }

        [Fact]
        public void TheStoragesMaterialsTabListsThePlayersPartMaterialsArmourMaterialsAndConsumablesWithTheirCounts()
        {
            NewLobby(1000, 5, 8, 2);
            // Empty fragment and mecha material data, so the lists fed from them stay empty.
            PlayerWeaponFragmentBll.InitData(new SFSArray());
            PlayerMechaMatBll.InitData(new SFSArray());
            var page = NewPage<StoragePageControl>("Storage_Page");
            var materials = page.MaterialControl = Child<StoragePageMaterialControl>(page, "Material");
            // The patch item wires only its name text.
            materials.UICreate_Mode3_Patch = StorageList<GoodPatchItem>((item, name, number) => item.uiGoodPatchItem = new GoodPatchItem.UIGoodPatchItem { Text_Name = name });
            materials.UICreate_Mode4_Consumable = StorageList<GoodConsumableItem>((item, name, number) => item.uiConsumableItem = new GoodConsumableItem.UIGoodConsumableItem { Text_Name = name, Text_Number = number });
            materials.UICreate_Mode5_Material = StorageList<GoodMaterialItem>((item, name, number) => item.uiGoodMaterialItem = new GoodMaterialItem.UIGoodMaterialItem { Text_Name = name, Text_Number = number });
            materials.UICreate_Mode6_Material = StorageList<GoodMaterialItem>((item, name, number) => item.uiGoodMaterialItem = new GoodMaterialItem.UIGoodMaterialItem { Text_Name = name, Text_Number = number });
            materials.UICreate_Mode7_Material = StorageList<GoodMaterialItem>((item, name, number) => item.uiGoodMaterialItem = new GoodMaterialItem.UIGoodMaterialItem { Text_Name = name, Text_Number = number });
            Engine.RunFrame();

            page.OnMaterialToggle();

            Assert.Empty(Listed(materials.UICreate_Mode3_Patch));
            // Five small cards in mode 4, the eight and two body materials in mode 5, and the six
            // clothes materials in mode 6.
            Assert.Equal(new[] { "small", "5" }, Listed(materials.UICreate_Mode4_Consumable));
            Assert.Equal(new[] { "body 1", "8", "body 2", "2" }, Listed(materials.UICreate_Mode5_Material));
            Assert.Equal(new[] { "clothes 1", "6" }, Listed(materials.UICreate_Mode6_Material));
            Assert.Empty(Listed(materials.UICreate_Mode7_Material));

            // the materials spent elsewhere leave the list when it is shown again
            PlayerWeaponComponentMatBll.InitData(new SFSArray());
            page.OnMaterialToggle();
            Assert.False(materials.UICreate_Mode5_Material.Parent_List.GetChild(0).gameObject.activeSelf);
        }

        // The weapon handbook (every configured weapon, marked when the player has one) and the info page it opens for one.
        [Fact]
        public void TheHandbookListsTheConfiguredWeaponsAndShowsOnesTopProperties()
        {
            NewLobby(1000, 0);
            var book = NewPage<WeaponMessagePageControl>("WeaponMessagePage");
            book.uiCreateWeapon = new GameObject("List").AddComponent<UICreateChildren>();
            book.uiCreateWeapon.Parent_List = new GameObject("Parent_List").transform;
            var template = new GameObject("Item").AddComponent<WeaponHandBookItem>();
            template.uiWeapon = new WeaponHandBookItem.UIWeaponHandBook
            {
                Text_Name = Child<UnityEngine.UI.Text>(template, "Text_Name"),
                Image_IsHave = Child<UnityEngine.UI.Image>(template, "Image_IsHave"),
                Text_IsHave = Child<UnityEngine.UI.Text>(template, "Text_IsHave"),
            };
            book.uiCreateWeapon.Item = template.gameObject;
            var info = NewPage<WeapomInfoPageControl>("WeaponInfoPage");
            info.uiWeaponinfo = new WeapomInfoPageControl.UIWeaponInfo { Text_Name = NewText("Text_Name"), Text_Fire = NewText("Text_Fire") };
            CommonToolPageManager.Instance.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "WeaponInfoPage", BasicPageCon = info });
            Engine.RunFrame();

            // Init lists one item for each configured weapon; the M4, which the player owns, shows
            // Text_IsHave and hides Image_IsHave.
            book.Init();
            WeaponHandBookItem[] items = book.uiCreateWeapon.Parent_List.GetComponentsInChildren<WeaponHandBookItem>();
            Assert.Equal(MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.GetAllWeaponBaseInfoDic().Count, items.Length);
            WeaponHandBookItem m4 = items.Single(i => i.uiWeapon.Text_Name.text.Contains("M4A1"));
            Assert.True(m4.uiWeapon.Text_IsHave.gameObject.activeSelf);
            Assert.False(m4.uiWeapon.Image_IsHave.gameObject.activeSelf);

            // the M4 at its top level 40 and colour 4: attack 20 counted twice in fire power, its level-40 gun body's precision 40
            // counted half and fire rate 80, all times 1.5 for star 5 and 1.5 at colour 4
            m4.OnClick_GotoWeaponMore();
            Assert.Equal("M4A1", info.uiWeaponinfo.Text_Name.text);
            // (20 × 2 + 40 × 0.5 + 80) × 1.5 × 1.5 = 140 × 2.25 = 315.
            Assert.Equal("315", info.uiWeaponinfo.Text_Fire.text);
        }
    }
}
