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
    public class WeaponsTests
    {
        const long M4 = 900100001L, M4Copy = 900100002L, M4Max = 900100003L, AK = 900200001L, Used = 900200002L;
        const int SmallCard = 9012, BigCard = 9014;

        // The weapon config of these tests: two star-5 rifles (levels to 40 over 4 colour levels), their sale price,
        // the exp per level and two weapon exp cards (the cards: ModesTests.Rows). TestData puts them in before any test.
        internal static void Rows()
        {
            GameBaseDal.GetSqliteDatabase().ExecuteScript(
                "insert into mfweaponbaseinfo(id,weaponCode,name,weaponType,initLevel,levelLimit,initColorLevel,colorLevelLimit,starLevel,descript,image) values "
                + "(9001,'M4','M4A1',1,1,40,1,4,5,'','m4'),(9002,'AK','AK47',1,1,40,1,4,5,'','ak');"
                + "insert into materialsprice(materialsType,materialsId,resourceId,priceType,price,discount) values (1,9001,2,2,300,1),(1,9002,2,2,500,1);"
                + "insert into mfweaponupgradeconfig(level,starLevel,needExpVal,needResourceId,needResourceVal) values "
                + "(1,5,100,2,50),(2,5,100,2,60),(3,5,100,2,70),(4,5,100,2,80),(5,5,100,2,90),(6,5,100,2,100),(7,5,100,2,110),(8,5,100,2,120),(9,5,100,2,130),(10,5,100,2,140);");
            // Raising a weapon to colour level 2 takes one same-name weapon of colour 1 and two small exp cards.
            MelvaLio.Bll.MF.WeaponColorLevelUpgradeCostBll.AddData("color=2;1_1_1_0_1,5_0_2_9012_2");
        }

        static ISFSObject Weapon(long id, int weaponId, int level, int quality, int userType = 0, int onHand = 0)
        {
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

        // The player's data as the server's login answer fills it in, a connected game connection, and the lobby's managers.
        static void NewLobby(int softMoney, int smallCards)
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            var conn = new NewSmartFoxNetConnection();
            conn.Client.Connect(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);
            new NetMessageHandle(conn);
            ServerListManage servers = MelvaLio.Commom.MonoSingleton<DataControlCenter>.Instance.ServerList;
            servers.CleanData();
            servers.ServerList.Add(new ServerListModel { ServerId = 3, ServerName = "s3" });
            servers.SetCurrentServer(3);

            ISFSArray weapons = new SFSArray();
            weapons.AddSFSObject(Weapon(M4, 9001, 1, 1, 1, 1));
            weapons.AddSFSObject(Weapon(M4Copy, 9001, 3, 1));
            weapons.AddSFSObject(Weapon(AK, 9002, 2, 1));
            weapons.AddSFSObject(Weapon(Used, 9002, 1, 1, 2));
            weapons.AddSFSObject(Weapon(M4Max, 9001, 10, 1));
            PlayerWeaponBll.InitPlayrWeapon(weapons, new SFSArray());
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
            defends.AddSFSObject(clothes);
            PlayerDefendBll.InitPlayerDefendData(defends);

            var root = new GameObject("CommonToolPageManager");
            root.AddComponent<GameAudioManager>();
            root.AddComponent<SystemControl>();
            root.AddComponent<CommonToolPageManager>().AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            root.AddComponent<AllPageManager>();
            root.AddComponent<UICommonPageData>();
        }

        static T NewPage<T>(string name) where T : BasicPageControl
        {
            var page = new GameObject(name).AddComponent<T>();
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
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // The level page as its prefab sets it: the weapon's info items, the upgrade info with its texts, the chosen-goods row.
        static WeaponUpgradeInfoItem NewLevelPage(out WeaponUpgradeLevelPageControl page)
        {
            page = NewPage<WeaponUpgradeLevelPageControl>("WeaponUpgradeLevelPage");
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
            UICommonPageData.Instance.UpdateTempChooseGoodDic(new UICommonPageData.ChooseGood { Goodid = consumeId, Type = UICommonPageData.ChooseGoodType.Consumption, Number = number });
            UICommonPageData.Instance.UpdateChooseGoodList();
        }

        [Fact]
        public void ExpCardsChosenOnTheLevelPageShowTheirCostAndRaiseTheWeaponsLevel()
        {
            NewLobby(1000, 5);
            WeaponUpgradeLevelPageControl page;
            WeaponUpgradeInfoItem info = NewLevelPage(out page);
            UICommonPageData.Instance.OnfocusWeapon_Id = M4;
            page.SetPageActive();
            Assert.Equal("100", info.uiWeaponUpgradeInfoItem.Text_NeededExp.text);

            ChooseCards(SmallCard, 3);
            Assert.Equal("1/6", info.uiWeaponUpgradeInfoItem.Text_ChooseNumberRate.text);
            Assert.Equal("300", info.uiWeaponUpgradeInfoItem.Text_ChooseAddExp.text);
            Assert.Equal("210", info.uiWeaponUpgradeInfoItem.Text_MoneyCost.text);

            page.OnClick_UpgradeWeaponLevel();
            Assert.Equal(4, PlayerWeaponBll.GetPlayerWeaponInfo(M4).Level);
            Assert.Equal(790, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(2, PlayerConsumeBll.GetPlayerConsumeModel(SmallCard).Number);
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "weaponUpgrade");
            Assert.Equal(M4, call.Params.GetLong("playerWeaponId"));
        }

        [Fact]
        public void AWeaponAtItsColourLevelCapIsAdvancedWithASameNameWeaponAndCards()
        {
            NewLobby(1000, 5);
            var button = new GameObject("WeaponUpStarButton").AddComponent<WeaponUpStarButtonControl>();
            for (int i = 0; i < 2; i++)
            {
                var cost = new GameObject("Cost" + i).AddComponent<GoodColorLevelCost>();
                cost.gameObject.AddComponent<EventTrigerListener>();
                cost.Text_Count = NewText("Text_Count");
                button.Costlist.Add(cost);
            }
            Engine.RunFrame();
            UICommonPageData.Instance.OnfocusWeapon_Id = M4Max;

            button.InitData();
            Assert.Equal("<color=#30e300>1/1</color>", button.Costlist[0].Text_Count.text);
            button.OnClick_AdvanceWeaponStarConfirm();

            Assert.Equal(QualityEnum.Green, PlayerWeaponBll.GetPlayerWeaponInfo(M4Max).Quality);
            Assert.Null(PlayerWeaponBll.GetPlayerWeaponInfo(M4Copy));
            Assert.Equal(3, PlayerConsumeBll.GetPlayerConsumeModel(SmallCard).Number);
            ExtensionCall call = StandInServer.Received.Single(c => c.Command == "pclup");
            Assert.Equal(M4Max, call.Params.GetLong("playerWeaponId"));
        }


        [Fact]
        public void SellingAWeaponPaysItsPriceRemovesItAndTellsTheServer()
        {
            NewLobby(1000, 0);
            var page = NewPage<WeaponSoldPageControl>("WeaponSoldPage");
            Engine.RunFrame();
            UICommonPageData.Instance.OnfocusWeapon_Id = AK;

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
            Assert.Equal(LocalizetionKeyConstant.WeaponIsUse, PlayerWeaponBll.SalePlayerWeapon(M4).ErrorCode);
            Assert.Equal(LocalizetionKeyConstant.WeaponIsUse, PlayerWeaponBll.SalePlayerWeapon(Used).ErrorCode);
            PlayerWeaponBll.GetPlayerWeaponInfo(AK).TakeType = WeaponTakeTypeEnum.Hire;
            Assert.Equal(LocalizetionKeyConstant.WeaponTakeTypeLimitUserDontSale, PlayerWeaponBll.SalePlayerWeapon(AK).ErrorCode);
            Assert.Equal(5, PlayerWeaponBll.GetPlayerAllWeapon().Count);
            Assert.Equal(1000, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Empty(StandInServer.Received);
        }
    }
}
