using System;
using System.Collections.Generic;
using System.IO;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        static ShopTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            // config rows go in before the game's Blls first read their tables
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (9101,'Medkit',1,'heals','icon_med',99,2),(9102,'Grenade',2,'boom','icon_gr',99,1);");
            // VIP module 1: diamonds charged to reach each level; module 2: a privilege per level
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into VIPInfo(VIPid,description,textType,level0,level1,level2,level3,level4,level5,level6,level7,level8,level9,level10) values "
                + "(1,'charge',1,0,10,50,100,200,400,800,1600,3200,6400,12800),(2,'buy power {0} times',1,1,1,2,3,3,4,4,5,5,6,6);");
            Icon("Sprite/Icon_Gem");
            Icon("Sprite/Icon_GoldCoin");
            Icon("Sprite/VIP_Buy");
            Icon("Sprite/icon_med");
            Icon("Sprite/Icon_Quality_1");
            Icon("Sprite/Icon_Quality_2");
        }

        // A sprite prefab as the game keeps its icons under Resources/Sprite.
        static Sprite Icon(string path)
        {
            var go = new GameObject(path);
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>(path + ".png");
            Resources.Register(path, go);
            return renderer.sprite;
        }

        // The game's connection to the stand-in server, as the lobby makes it after login.
        static NewSmartFoxNetConnection Server()
        {
            StandInServer.Reset();
            NetSupplement.ReStart();
            ServerListManage servers = MonoSingleton<DataControlCenter>.Instance.ServerList;
            if (servers.getServerById(3) == null)
            {
                servers.ServerList.Add(new ServerListModel { ServerId = 3, ServerName = "S3" });
            }
            servers.SetCurrentServer(3);
            var connection = new NewSmartFoxNetConnection();
            connection.Client.Connect(SystemConfig.BalancerServerIp, SystemConfig.BalancerServerPort);
            new NetMessageHandle(connection);
            return connection;
        }

        static void Money(int hard, int soft)
        {
            ISFSArray arr = new SFSArray();
            arr.AddSFSObject(Resource(ResourceTypeEnum.HardMoney, hard));
            arr.AddSFSObject(Resource(ResourceTypeEnum.SoftMoney, soft));
            PlayerResourceBll.InitPlayerResource(arr);
        }

        static ISFSObject Resource(ResourceTypeEnum type, int value)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("resourceId", (int)type);
            obj.PutInt("resourceValue", value);
            return obj;
        }

        static CommonToolPageManager Tips()
        {
            new GameObject("GameAudioManager").AddComponent<GameAudioManager>();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            return tools;
        }

        static Text NewText(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

        static ShopGoodConsumptionItem ConsumableItem()
        {
            var item = new GameObject("Consumable").AddComponent<ShopGoodConsumptionItem>();
            item.uiShopGoodBasicItem = new uiShopGoodBasicItem
            {
                Text_Name = NewText("Text_Name"),
                Text_Price = NewText("Text_Price"),
                Image_MoneyTyp = new GameObject("Image_MoneyTyp").AddComponent<Image>()
            };
            item.uiShopGoodBasicItem.Text_Name.transform.SetParent(item.transform);
            item.uiShopGoodBasicItem.Text_Price.transform.SetParent(item.transform);
            item.uiShopGoodBasicItem.Image_MoneyTyp.transform.SetParent(item.transform);
            return item;
        }

        static ISFSObject StoreConsume(int id, int price, double discount)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("consumeId", id);
            obj.PutInt("saleNum", 1);
            obj.PutInt("resourceId", (int)ResourceTypeEnum.HardMoney);
            obj.PutInt("price", price);
            obj.PutDouble("discount", discount);
            return obj;
        }

        [Fact]
        public void ShopPageAsksForItsConsumablesAndShowsThemWithTheirNamesAndPrices()
        {
            EngineRun.NewScene();
            NewSmartFoxNetConnection connection = Server();
            StandInServer.OnExtension("consumeInShop", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray consume = new SFSArray();
                consume.AddSFSObject(StoreConsume(9101, 100, 0.8));
                consume.AddSFSObject(StoreConsume(9102, 30, 1));
                reply.PutSFSArray("consume", consume);
                call.Reply("consumeInShop", reply);
            });
            var shop = new GameObject("Shop_Control").AddComponent<ShopPageControl>();
            shop.PageObj = new GameObject("Shop_Page");
            shop.CreateConsumable = new GameObject("CreateConsumable").AddComponent<UICreateChildren>();
            shop.CreateConsumable.Item = ConsumableItem().gameObject;
            shop.CreateConsumable.Parent_List = new GameObject("List").transform;

            shop.SetPageActive();
            Assert.Contains(StandInServer.Received, c => c.Command == "consumeInShop");
            connection.ProcessEvents();

            var items = shop.CreateConsumable.Parent_List.GetComponentsInChildren<ShopGoodConsumptionItem>();
            Assert.Equal(2, items.Length);
            Assert.Equal("Medkit", items[0].uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("80", items[0].uiShopGoodBasicItem.Text_Price.text);
            Assert.Equal("Grenade", items[1].uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("30", items[1].uiShopGoodBasicItem.Text_Price.text);
            Assert.True(shop.PageObj.activeSelf);
        }

        [Fact]
        public void BuyingAConsumableSendsTheGamesRequestAndShowsTheServersAnswer()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = Server();
            StandInServer.OnExtension("buyConsume", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("buyConsume", reply);
            });
            Money(500, 0);
            ShopGoodConsumptionItem item = ConsumableItem();
            item.InitData(new ConsumeStoreModel(StoreConsume(9101, 100, 0.8)));

            item.OnClick_Buy();
            ExtensionCall sent = StandInServer.Received.Find(c => c.Command == "buyConsume");
            Assert.Equal(9101, sent.Params.GetInt("id"));
            Assert.Equal(1, sent.Params.GetInt("num"));
            Assert.Equal(3, sent.Params.GetInt("SSID"));
            Assert.True(NetSupplement.Blocked);

            connection.ProcessEvents();
            Assert.False(NetSupplement.Blocked);
            Assert.Equal("购买成功", tools.Current_Tips);
        }

        [Fact]
        public void AConsumableTheDiamondsCannotPayIsRefusedWithoutARequest()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            Server();
            Money(79, 1000);
            ShopGoodConsumptionItem item = ConsumableItem();
            item.InitData(new ConsumeStoreModel(StoreConsume(9101, 100, 0.8)));

            item.OnClick_Buy();

            Assert.Empty(StandInServer.Received);
            Assert.Equal("钻石不足", tools.Current_Tips);
        }

        static ISFSObject Box(LuckDrawTypeEnum type, int price, int freeNum, int buyNum)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("type", (int)type);
            obj.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
            obj.PutInt("mId", 9101);
            obj.PutInt("saleNum", 1);
            obj.PutInt("resourceId", (int)ResourceTypeEnum.SoftMoney);
            obj.PutInt("price", price);
            obj.PutDouble("discount", 1);
            obj.PutInt("freeNum", freeNum);
            obj.PutInt("buyNum", buyNum);
            obj.PutLong("nextFreeTime", 0);
            return obj;
        }

        static ShopTreasureBoxInfo BoxInfo()
        {
            var box = new GameObject("TreasureBox").AddComponent<ShopTreasureBoxInfo>();
            box.uiShopTreasureBoxInfo = new ShopTreasureBoxInfo.UIShopTreasureBoxInfo
            {
                Text_Price = NewText("Text_Price"),
                Image_Price = new GameObject("Image_Price").AddComponent<Image>(),
                Text_Free = NewText("Text_Free")
            };
            box.AllOptions = new GameObject("AllOptions");
            return box;
        }

        [Fact]
        public void ATreasureBoxDrawPaysItsPriceAndPutsTheDrawnGoodsInTheStorage()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = Server();
            StandInServer.OnExtension("ldInShop", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray boxes = new SFSArray();
                boxes.AddSFSObject(Box(LuckDrawTypeEnum.SoftMoney_One, 200, 0, 0));
                reply.PutSFSArray("luckData", boxes);
                call.Reply("ldInShop", reply);
            });
            StandInServer.OnExtension("ldData", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray drawn = new SFSArray();
                ISFSObject mat = new SFSObject();
                mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
                mat.PutInt("mId", 9102);
                mat.PutInt("num", 3);
                mat.PutInt("colorLevel", 1);
                drawn.AddSFSObject(mat);
                reply.PutSFSArray("luckDraw", drawn);
                call.Reply("ldData", reply);
            });
            Money(0, 250);
            NetMessageHandle.Instance.RequestGetLuckDrawInShop();
            connection.ProcessEvents();
            var shop = new GameObject("Shop_Control").AddComponent<ShopPageControl>();
            ShopTreasureBoxInfo box = BoxInfo();
            shop.ShopTreasureBoxInfoList.Add(box);
            shop.UpdateData_TreasureBox();
            Assert.Equal("200", box.uiShopTreasureBoxInfo.Text_Price.text);
            int before = PlayerConsumeBll.GetPlayerConsumeModel(9102) == null ? 0 : PlayerConsumeBll.GetPlayerConsumeModel(9102).Number;

            box.OnClick_TreasureBox();
            ExtensionCall sent = StandInServer.Received.Find(c => c.Command == "ldData");
            Assert.Equal((int)LuckDrawTypeEnum.SoftMoney_One, sent.Params.GetInt("type"));
            Assert.Equal((int)OpenStatusEnum.Unopen, sent.Params.GetInt("free"));
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.False(box.AllOptions.activeSelf);

            connection.ProcessEvents();
            Assert.Equal(before + 3, PlayerConsumeBll.GetPlayerConsumeModel(9102).Number);
        }
    
        static ISFSObject PlayerInfo(int playerId, int vipLevel)
        {
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", playerId);
            info.PutInt("userVIPLevel", vipLevel);
            ISFSObject response = new SFSObject();
            response.PutSFSObject("PlayeInfo", info);
            return response;
        }

        static ISFSObject ChargeLimit(int diamonds, int reward, int price, bool first)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("b_number", diamonds);
            obj.PutInt("r_number", reward);
            obj.PutInt("price", price);
            obj.PutBool("isFirst", first);
            return obj;
        }

        static ChargeMoneyItem ChargeItem()
        {
            var item = new GameObject("ChargeItem").AddComponent<ChargeMoneyItem>();
            item.FirstCharge = new GameObject("FirstCharge");
            item.FirstCharge.transform.SetParent(item.transform);
            item.Diamond = NewText("Diamond");
            item.Diamond.transform.SetParent(item.transform);
            item.Price = NewText("Price");
            item.Price.transform.SetParent(item.transform);
            var reward = new GameObject("Reward");
            reward.transform.SetParent(item.transform);
            item.RewardDiamond = NewText("RewardDiamond");
            item.RewardDiamond.transform.SetParent(reward.transform);
            return item;
        }

        [Fact]
        public void VipPageShowsTheChargeListTheLevelReachedAndItsPrivileges()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = Server();
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 2));
            VIPManager.Instance.InitServerData(60);
            StandInServer.OnExtension("gvdcl", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray arr = new SFSArray();
                arr.AddSFSObject(ChargeLimit(60, 6, 6, true));
                arr.AddSFSObject(ChargeLimit(300, 0, 30, false));
                reply.PutSFSArray("arr", arr);
                call.Reply("gvdcl", reply);
            });
            StandInServer.OnExtension("vlrl", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray gifts = new SFSArray();
                for (int level = 1; level <= 10; level++)
                {
                    ISFSObject gift = new SFSObject();
                    gift.PutBool("isTake", level <= 2);
                    gift.PutBool("isTaked", level == 1);
                    gift.PutSFSArray("mat", new SFSArray());
                    gifts.AddSFSObject(gift);
                }
                reply.PutSFSArray("vlrl", gifts);
                call.Reply("vlrl", reply);
            });
            var page = new GameObject("VIP_Control").AddComponent<VIPPageControl>();
            page.PageObj = new GameObject("VIP_Page");
            page.Reward = new GameObject("Reward");
            page.Charge = new GameObject("Charge");
            page.uiVIPInfo = new VIPPageControl.UIVIPInfo
            {
                Text_Go_Button = NewText("Text_Go_Button"),
                Image_VIP_In_Gift = new GameObject("Image_VIP_In_Gift"),
                Image_VIP_In_Charge = new GameObject("Image_VIP_In_Charge"),
                Show_Hiding_ObjList = new List<GameObject>(),
                Text_ChargeDiamondCount = NewText("Text_ChargeDiamondCount"),
                Text_PlayerVIPLevel = NewText("Text_PlayerVIPLevel"),
                Text_NextVIPLevel_Need_Count = NewText("Text_NextVIPLevel_Need_Count"),
                Slider_VIPDiamond = new GameObject("Slider").AddComponent<Slider>(),
                Obj_GiftBagLock = new GameObject("Obj_GiftBagLock"),
                Text_GiftBagLock = NewText("Text_GiftBagLock")
            };
            page.ChargeCreate = new GameObject("ChargeCreate").AddComponent<UICreateChildren>();
            page.ChargeCreate.Item = ChargeItem().gameObject;
            page.ChargeCreate.Parent_List = new GameObject("ChargeList").transform;
            page.InfoCreate = new GameObject("InfoCreate").AddComponent<UICreateChildren>();
            var info = new GameObject("Info").AddComponent<VIPInfoItem>();
            info.Description = NewText("Description");
            info.Description.transform.SetParent(info.transform);
            info.Image_Icon = new GameObject("Icon").AddComponent<Image>();
            info.Image_Icon.transform.SetParent(info.transform);
            page.InfoCreate.Item = info.gameObject;
            page.InfoCreate.Parent_List = new GameObject("InfoList").transform;
            page.GiftCreate = new GameObject("GiftCreate").AddComponent<UICreateChildren>();
            page.GiftCreate.Parent_List = new GameObject("GiftList").transform;

            page.SetPageActive();
            Assert.True(page.Reward.activeSelf);
            Assert.False(page.Charge.activeSelf);
            Assert.Equal("前往充值", page.uiVIPInfo.Text_Go_Button.text);
            connection.ProcessEvents();
            Assert.Contains(StandInServer.Received, c => c.Command == "vlrl");
            connection.ProcessEvents();

            var charges = page.ChargeCreate.Parent_List.GetComponentsInChildren<ChargeMoneyItem>();
            Assert.Equal(2, charges.Length);
            Assert.Equal("x60", charges[0].Diamond.text);
            Assert.Equal("￥6", charges[0].Price.text);
            Assert.True(charges[0].FirstCharge.activeSelf);
            Assert.False(charges[1].FirstCharge.activeSelf);
            Assert.Equal("2", page.uiVIPInfo.Text_PlayerVIPLevel.text);
            Assert.Equal("60/100", page.uiVIPInfo.Text_ChargeDiamondCount.text);
            Assert.Equal("40", page.uiVIPInfo.Text_NextVIPLevel_Need_Count.text);
            Assert.Equal(0.2f, page.uiVIPInfo.Slider_VIPDiamond.value, 3);
            // the level-2 gift is open to take; the level-2 privilege is the one that grew
            Assert.False(page.uiVIPInfo.Obj_GiftBagLock.activeSelf);
            VIPInfoItem shown = page.InfoCreate.Parent_List.GetComponentInChildren<VIPInfoItem>();
            Assert.Equal("buy power 2 times\n", shown.Description.text);
        }

        [Fact]
        public void AChargeGoesToTheBillingSdkUnpaidAndOnlyTheServersChargeReplyAddsDiamonds()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = Server();
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 0));
            VIPManager.Instance.InitServerData(0);
            Money(5, 0);
            ChargeMoneyItem item = ChargeItem();
            item.InitData(new ChargeLimitModel(ChargeLimit(60, 6, 6, true)), 0);
            Assert.Equal("6", item.RewardDiamond.text);
            TDGAVirtualCurrency.Orders.Clear();

            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            try
            {
                item.OnClick_Charge();
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            }
            TDGAVirtualCurrency.ChargeOrder order = Assert.Single(TDGAVirtualCurrency.Orders);
            Assert.StartsWith("1001_", order.OrderId);
            Assert.Equal(6d, order.CurrencyAmount);
            connection.ProcessEvents();
            Engine.RunFrame();
            Assert.False(order.Paid);
            Assert.Equal(5, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));

            // the game server tells of the charge it was paid for
            StandInServer.OnExtension("pdr", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutUtfString("result", "android;6;60;0;0;" + order.OrderId);
                call.Reply("pdr", reply);
            });
            NetMessageHandle.Instance.RequestPlayerDimondChargeReward(60);
            connection.ProcessEvents();
            Assert.True(order.Paid);
            Assert.Equal(65, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            Assert.Equal(2, PlayerData.Instance.UserVipLevel);
        }
    
        static int Consumables(int id)
        {
            PlayerConsumeModel model = PlayerConsumeBll.GetPlayerConsumeModel(id);
            return model == null ? 0 : model.Number;
        }

        static KeyPageControl KeyPage()
        {
            var page = new GameObject("Key_Control").AddComponent<KeyPageControl>();
            page.PageObj = new GameObject("Key_Page");
            page.inputText = NewText("Input");
            return page;
        }

        [Fact]
        public void ARedeemKeyIsSentAndItsGoodsAreShownAndTakenIntoTheStorage()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = Server();
            StandInServer.OnExtension("prem", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray goods = new SFSArray();
                ISFSObject mat = new SFSObject();
                mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
                mat.PutInt("mId", 9101);
                mat.PutInt("num", 4);
                goods.AddSFSObject(mat);
                reply.PutSFSArray("prem", goods);
                call.Reply("prem", reply);
            });
            var show = new GameObject("ShowRedeem_Control").AddComponent<ShowRedeemItemPageControl>();
            show.PageObj = new GameObject("ShowRedeem_Page");
            show.uiCreate = new GameObject("Create").AddComponent<UICreateChildren>();
            var template = new GameObject("RedeemItem").AddComponent<RedeemKeyItem>();
            template.gameObject.AddComponent<EventTrigerListener>();
            template.Name = NewText("Name");
            template.Name.transform.SetParent(template.transform);
            template.Number = NewText("Number");
            template.Number.transform.SetParent(template.transform);
            template.Quality = new GameObject("Quality").AddComponent<Image>();
            template.Quality.transform.SetParent(template.transform);
            show.uiCreate.Item = template.gameObject;
            show.uiCreate.Parent_List = new GameObject("List").transform;
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShowRedeemItemPage", BasicPageCon = show });
            KeyPageControl page = KeyPage();
            page.SetPageActive();
            page.inputText.text = "GIFT2026";
            int before = Consumables(9101);

            page.OnClick_Confirm();
            Assert.Equal("GIFT2026", StandInServer.Received.Find(c => c.Command == "prem").Params.GetUtfString("rc"));
            connection.ProcessEvents();

            Assert.Equal("兑换成功", tools.Current_Tips);
            Assert.False(page.PageObj.activeSelf);
            RedeemKeyItem shown = show.uiCreate.Parent_List.GetComponentInChildren<RedeemKeyItem>();
            Assert.Equal("Medkit", shown.Name.text);
            Assert.Equal("4", shown.Number.text);
            show.OnClick_Sure();
            Assert.Equal(before + 4, Consumables(9101));
            Assert.False(show.PageObj.activeSelf);
        }

        [Fact]
        public void AnEmptyOrShortRedeemKeyIsRefusedWithoutARequest()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            Server();
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into localization(id,language,content) values (28010,'zh_cn','兑换码长度不对');");
            KeyPageControl page = KeyPage();

            page.inputText.text = "   ";
            page.OnClick_Confirm();
            Assert.Equal("请输入兑换码", tools.Current_Tips);

            page.SetPageActive();
            page.inputText.text = "abc";
            page.OnClick_Confirm();
            Assert.Equal("兑换码长度不对", tools.Current_Tips);
            Assert.False(page.PageObj.activeSelf);
            Assert.Empty(StandInServer.Received);
        }

        static ISFSObject AccumulatedSignIns(int signNum)
        {
            ISFSObject obj = new SFSObject();
            ISFSArray accu = new SFSArray();
            foreach (int days in new[] { 7, 3 })
            {
                ISFSObject day = new SFSObject();
                day.PutInt("days", days);
                day.PutBool("isSign", false);
                ISFSArray mats = new SFSArray();
                ISFSObject mat = new SFSObject();
                mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
                mat.PutInt("mId", 9102);
                mat.PutInt("num", days);
                mats.AddSFSObject(mat);
                day.PutSFSArray("datMa", mats);
                accu.AddSFSObject(day);
            }
            obj.PutSFSArray("accu", accu);
            obj.PutInt("signNum", signNum);
            return obj;
        }

        static SignInShowPageControl SignInShowPage(AccumulateSignModel model)
        {
            var item = new GameObject("AccumulateItem").AddComponent<AccumulateMaterialItem>();
            item.gameObject.AddComponent<Button>();
            item.Days = NewText("Days");
            item.InitAccumulateMaterialItemData(model);
            item.GetComponent<Button>().onClick.Invoke();
            var page = new GameObject("SignInShow_Control").AddComponent<SignInShowPageControl>();
            page.PageObj = new GameObject("SignInShow_Page");
            return page;
        }

        [Fact]
        public void AnAccumulatedSignInRewardIsTakenOnceItsDaysAreReached()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = Server();
            StandInServer.OnExtension("pgasm", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pgasm", reply);
            });
            ISFSObject login = AccumulatedSignIns(5);
            PlayerSignRecordBll.Instance.HandlerGetAccumulateSign(login);
            int before = Consumables(9102);

            SignInShowPageControl page = SignInShowPage(new AccumulateSignModel(login.GetSFSArray("accu").GetSFSObject(1)));
            page.OnClick_TakeAccumulateSignMaterial();
            Assert.Equal(3, StandInServer.Received.Find(c => c.Command == "pgasm").Params.GetInt("days"));
            connection.ProcessEvents();
            Assert.Equal("领取成功 ", tools.Current_Tips);
            Assert.Equal(before + 3, Consumables(9102));

            // taken once: a second take is refused, and so are the 7 days the player has not reached
            StandInServer.Received.Clear();
            page.OnClick_TakeAccumulateSignMaterial();
            page = SignInShowPage(new AccumulateSignModel(login.GetSFSArray("accu").GetSFSObject(0)));
            page.OnClick_TakeAccumulateSignMaterial();
            Assert.Empty(StandInServer.Received);
            Assert.Equal(before + 3, Consumables(9102));
        }
    }
}
