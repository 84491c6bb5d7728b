using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
    /// <summary>
    /// IDisposable lets xUnit call Dispose after each test, since it builds a new instance of the
    /// class for every fact.
    /// </summary>
    public class ShopTests : IDisposable
    {
        // The weapon store the server sent and the player's weapons and money stay for the process: each test leaves them as a
        // logged-out game has them (the shop page of another test must not get this one's store or its subscription).
        public void Dispose()
        {
            // Drops any callback a page registered for the weapon-store reply, so a later test's
            // reply cannot reach a page from an earlier scene.
            WeaponStoreBll.OnServerWeaponStoreDataReturnAction = null;
            // storeList is a private static field with no public reset, so reflection sets it to
            // null, leaving the store as it is before any weapon-store reply.
            typeof(WeaponStoreBll).GetField("storeList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Empty arrays replace the player's weapon lists, so the weapon-buy test's check that
            // exactly one weapon exists holds whatever test ran before it.
            PlayerWeaponBll.InitPlayrWeapon(new SFSArray(), new SFSArray());
            // An empty resource array leaves no diamonds or gold, so tests that never call Money
            // start from nothing.
            PlayerResourceBll.InitPlayerResource(new SFSArray());
            // Clears the consumable storage. Tests still read a before count through Consumables,
            // so their assertions hold as differences.
            PlayerConsumeBll.InitData(new SFSArray());
            // EveryDaySigns with no arguments yields an empty day list, which wipes the sign-in
            // rows a sign-in test loaded.
            PlayerSignRecordBll.Instance.HandlerGetEveryDaySign(EveryDaySigns());
        }

        /// <summary>
        /// Runs once per process, before the first test, so every test finds these icon paths
        /// registered.
        /// </summary>
        static ShopTests()
        {
            // Each path gets a GameObject carrying a SpriteRenderer and is registered under that
            // path, for the pages to find when they load an icon by name.
            Icon("Sprite/Icon_Gem");
            Icon("Sprite/Icon_GoldCoin");
            Icon("Sprite/VIP_Buy");
            Icon("Sprite/icon_med");
            Icon("Sprite/icon_gr");
            Icon("Sprite/PlayerMission/Mission_16");
            Icon("Sprite/PlayerMission/Mission_6");
            Icon("Sprite/Icon_Quality_1");
            Icon("Sprite/Icon_Quality_2");
        }

        // The shop's config rows, put in the game database the tests use now (other test classes may point it elsewhere).
        internal static void Rows()
        {
            // VIP module 1: diamonds charged to reach each level; module 2: a privilege per level (1, 2 and the consumables: ModesTests.Rows)
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into VIPInfo(VIPid,description,textType,level0,level1,level2,level3,level4,level5,level6,level7,level8,level9,level10) values "
                + "(3,'free tickets {0}',1,0,0,0,1,1,1,2,2,2,3,3),(4,'buy gold {0} times',1,1,2,2,3,3,4,4,5,5,6,6);");
            // gold bought with diamonds: exchanges 1-2 of the day cost 10 diamonds, 3-5 cost 20; a level-10 player gets 100 gold a diamond
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into changesoftmoney(startNum,endNum,diamondCost) values (1,2,10),(3,5,20);"
                + "insert into changesoftmoneylevel(level,softMoney) values (10,100);");
            // power bought with diamonds: a VIP-1 player may buy twice a day, 90 power for 50 diamonds then 110 for 100
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into batteryexchange(vipLevel,buyCount,diamondCost,batteryVal) values (1,1,50,90),(1,2,100,110);"
                + "insert into systemconfig(strKey,value) values ('PlayerBatteryMaxLimit','999'),('PlaeyrInitBatteryLimit','60'),('PlayerBatteryLimitUpgradeValue','2');");
            // The about text holds one description per task, separated by ';'. The recruit test
            // expects the first part, 'win 5 PK games', as the day-2 mission-one text.
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into RecruitSpecialPracticeConfig(day,reward,task,about) values (2,'5-9101-1','pk,5;day,2','win 5 PK games;log in 2 days');");
            // 9301 has type 2 and 9302 type 1. The mission test expects the first in the daily
            // list and the second in the main list, with 9301's '5-9102-2' reward shown as two of
            // consumable 9102.
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into MissionInfo(id,next_mission,name,request,deeptype,finish,type,ptype,iconname,uipage,reward) values "
                + "(9301,0,'Play PVP','play 3 PVP games',16,'16-3',2,1,'','','5-9102-2-0-0-0-0-0'),(9302,0,'Get weapons','own 5 weapons',6,'6-5',1,0,'','','5-9101-1-0-0-0-0-0');");
            // a flashbang the storage sells back for 15 gold each
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (9103,'Flashbang',1,'','icon_fb',99,1);"
                + "insert into materialsprice(materialsType,materialsId,resourceId,priceType,price,discount) values (5,9103,2,2,15,1);");
            // a random gift box (gift 1: the game numbers its gifts from 1) opened with one gift key
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into consume(id,name,type,descript,iconname,superimPosition,colorlv) values (9104,'Gift box',15,'','icon_gb',99,1),(9105,'Gift key',6,'','icon_gk',99,1);"
                + "insert into RandomGiftBoxConfig(id,type,cId,tip,cost) values (1,1,9104,'flashbangs or grenades','5-9105-1');");
            // two rifles the weapon page sells
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into mfweaponbaseinfo(id,weaponCode,name,weaponType,initLevel,levelLimit,initColorLevel,colorLevelLimit,starLevel,descript,image) values "
                + "(9601,'P96','P96',1,1,40,1,4,3,'','p96'),(9602,'S96','S96',1,1,40,1,4,3,'','s96');");
        }

        // A sprite prefab as the game keeps its icons under Resources/Sprite.
        static Sprite Icon(string path)
        {
            // The GameObject is named after the path, which keeps the registered prefabs apart
            // when inspecting the scene.
            var go = new GameObject(path);
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            // The sprite is loaded with the '.png' suffix, while the GameObject is registered
            // under the bare path.
            renderer.sprite = Resources.Load<Sprite>(path + ".png");
            Resources.Register(path, go);
            return renderer.sprite;
        }

        /// <summary>
        /// Replaces the whole resource list, so any resource other than diamonds (HardMoney) and
        /// gold (SoftMoney) is gone afterwards. Money(500, 0), for example, leaves 500 diamonds and
        /// 0 gold.
        /// </summary>
        static void Money(int hard, int soft)
        {
            ISFSArray arr = new SFSArray();
            arr.AddSFSObject(Resource(ResourceTypeEnum.HardMoney, hard));
            arr.AddSFSObject(Resource(ResourceTypeEnum.SoftMoney, soft));
            PlayerResourceBll.InitPlayerResource(arr);
        }

        /// <summary>
        /// One resource row in the shape the login sends it: a resourceId holding the enum's number
        /// and a resourceValue.
        /// </summary>
        static ISFSObject Resource(ResourceTypeEnum type, int value)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("resourceId", (int)type);
            obj.PutInt("resourceValue", value);
            return obj;
        }

        /// <summary>
        /// Builds the scene singletons the pages look up when they play sounds, read page data,
        /// show tips or open other pages. It returns the tool page manager, whose Current_Tips the
        /// tests read for the last tip shown.
        /// </summary>
        static CommonToolPageManager Tips()
        {
            new GameObject("GameAudioManager").AddComponent<GameAudioManager>();
            new GameObject("UICommonPageData").AddComponent<UICommonPageData>();
            new GameObject("SystemControl").AddComponent<SystemControl>();
            var tools = new GameObject("CommonToolPageManager").AddComponent<CommonToolPageManager>();
            // An empty page list means a page opened by name is found only if the test registered
            // it. Tests add exactly the pages their flow opens.
            tools.AllPageList = new List<CommonToolPageManager.CommonPageItem>();
            return tools;
        }

        static Text NewText(string name)
        {
            // A bare Text on its own GameObject. Callers reparent it when it must travel with a
            // template that UICreateChildren clones.
            return new GameObject(name).AddComponent<Text>();
        }

        /// <summary>
        /// A consumable shop item template whose name, price and currency icon are children, so a
        /// clone made from it carries its own copies of them.
        /// </summary>
        static ShopGoodConsumptionItem ConsumableItem()
        {
            var item = new GameObject("Consumable").AddComponent<ShopGoodConsumptionItem>();
            item.uiShopGoodBasicItem = new uiShopGoodBasicItem
            {
                Text_Name = NewText("Text_Name"),
                Text_Price = NewText("Text_Price"),
                Image_MoneyTyp = new GameObject("Image_MoneyTyp").AddComponent<Image>()
            };
            // Without the reparenting, clones of the item would point at the template's texts
            // rather than their own.
            item.uiShopGoodBasicItem.Text_Name.transform.SetParent(item.transform);
            item.uiShopGoodBasicItem.Text_Price.transform.SetParent(item.transform);
            item.uiShopGoodBasicItem.Image_MoneyTyp.transform.SetParent(item.transform);
            return item;
        }

        /// <summary>
        /// One store row in the consumeInShop reply, always selling one unit priced in diamonds.
        /// StoreConsume(9101, 100, 0.8), for example, costs 100 × 0.8 = 80 diamonds.
        /// </summary>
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

        /// <summary>
        /// The shop opens on the tab another page asked for, and only then fills the consumable
        /// list from the server's reply.
        /// </summary>
        [Fact]
        public void ShopPageOpensOnTheAskedTabAndShowsTheServersConsumablesWithTheirNamesAndPrices()
        {
            // Only the scene and the connection are fresh here; the store rows come wholly from
            // the handler below.
            EngineRun.NewScene();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // The handler answers the shop's consumable request with two goods: 9101 at 100
            // diamonds with discount 0.8, and 9102 at 30 with no discount.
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
            // The page's fields are set by hand because nothing loads a prefab into this scene.
            var shop = new GameObject("Shop_Control").AddComponent<ShopPageControl>();
            shop.PageObj = new GameObject("Shop_Page");
            shop.CreateConsumable = new GameObject("CreateConsumable").AddComponent<UICreateChildren>();
            shop.CreateConsumable.Item = ConsumableItem().gameObject;
            shop.CreateConsumable.Parent_List = new GameObject("List").transform;
            // tabs: weapons, mercenaries, consumables; another page asks the shop to open on the consumables
            var tabs = new GameObject("ShopUIToggle");
            // A component on an inactive GameObject gets no Awake until the object is activated.
            // Keeping the tabs inactive lets the toggle list be filled before UITogglePage first
            // sees it.
            tabs.SetActive(false);
            shop.ShopUIToggle = tabs.AddComponent<UITogglePage>();
            foreach (string tab in new[] { "Weapon", "Mercenary", "Consumable" })
            {
                // List order sets the tab index: 0 weapons, 1 mercenaries, 2 consumables.
                shop.ShopUIToggle.TogglePageList.Add(new UITogglePage.TogglePage { TogglePageButton = new GameObject(tab + "Toggle").AddComponent<Toggle>(), TogglePageObj = new GameObject(tab + "Page") });
            }
            tabs.SetActive(true);
            shop.checkControl = new GameObject("checkControl").AddComponent<GroupParent>();
            // A shop page id of 2 asks for the consumables tab, index 2 in the list above.
            UICommonPageData.shopPageID = 2;

            // Opening checks the asked-for tab right away, before any reply arrives.
            shop.SetPageActive();
            Assert.True(shop.ShopUIToggle.TogglePageList[2].TogglePageObj.activeSelf);
            Assert.False(shop.ShopUIToggle.TogglePageList[0].TogglePageObj.activeSelf);
            Assert.Equal(2, shop.checkControl.Focus);
            // The request is consumed on opening: the id goes back to -1, so the next opening with
            // no request falls to the default tab.
            Assert.Equal(-1, UICommonPageData.shopPageID);
            // The consumable request has gone out, but the list is still empty until the reply is
            // processed.
            Assert.Contains(StandInServer.Received, c => c.Command == "consumeInShop");
            connection.ProcessEvents();

            var items = shop.CreateConsumable.Parent_List.GetComponentsInChildren<ShopGoodConsumptionItem>();
            Assert.Equal(2, items.Length);
            // 9101 and 9102 show as Medkit and Grenade. The first price is 100 × 0.8 = 80 and the
            // second stays at 30 with discount 1.
            Assert.Equal("Medkit", items[0].uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("80", items[0].uiShopGoodBasicItem.Text_Price.text);
            Assert.Equal("Grenade", items[1].uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("30", items[1].uiShopGoodBasicItem.Text_Price.text);
            Assert.True(shop.PageObj.activeSelf);
        }

        /// <summary>
        /// A purchase sends the request and blocks further network actions until the reply arrives,
        /// then applies the reply.
        /// </summary>
        [Fact]
        public void BuyingAConsumableSendsTheGamesRequestAndShowsTheServersAnswer()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("buyConsume", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("buyConsume", reply);
            });
            // 500 diamonds and no gold, enough for the 80-diamond price.
            Money(500, 0);
            ShopGoodConsumptionItem item = ConsumableItem();
            // The item is built straight from a store row here, rather than through the shop page.
            item.InitData(new ConsumeStoreModel(StoreConsume(9101, 100, 0.8)));
            // The storage count before the purchase, so the check below holds whatever the storage
            // already holds.
            int before = Consumables(9101);

            item.OnClick_Buy();
            ExtensionCall sent = StandInServer.Received.Find(c => c.Command == "buyConsume");
            Assert.Equal(9101, sent.Params.GetInt("id"));
            Assert.Equal(1, sent.Params.GetInt("num"));
            // The test expects 3 in SSID, alongside the consumable id and the count of one.
            Assert.Equal(3, sent.Params.GetInt("SSID"));
            // While the request is waiting, NetSupplement.Blocked stays true. It turns false once
            // the reply has been handled.
            Assert.True(NetSupplement.Blocked);

            connection.ProcessEvents();
            Assert.False(NetSupplement.Blocked);
            Assert.Equal("购买成功", tools.Current_Tips);
            // 500 diamonds minus the 80-diamond price leaves 420.
            Assert.Equal(420, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            Assert.Equal(before + 1, Consumables(9101));
        }

        /// <summary>
        /// A purchase the diamonds cannot cover stops at the client, before any request.
        /// </summary>
        [Fact]
        public void AConsumableTheDiamondsCannotPayIsRefusedWithoutARequest()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            EngineRun.ConnectToServer();
            // 79 diamonds is one short of the 80 price. The 1000 gold does not help, because this
            // good is priced in diamonds.
            Money(79, 1000);
            ShopGoodConsumptionItem item = ConsumableItem();
            item.InitData(new ConsumeStoreModel(StoreConsume(9101, 100, 0.8)));

            item.OnClick_Buy();

            // No extension call reached the server at all.
            Assert.Empty(StandInServer.Received);
            // The tip text names the missing currency.
            Assert.Equal("钻石不足", tools.Current_Tips);
        }

        /// <summary>
        /// One treasure-box row in the ldInShop reply: it draws from consumable 9101 and is priced
        /// in gold. freeNum and buyNum give the free draws and the draws bought so far.
        /// </summary>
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
            // A nextFreeTime of 0 means there is no pending free-draw time.
            obj.PutLong("nextFreeTime", 0);
            return obj;
        }

        /// <summary>
        /// A box button with the price, currency icon and free-draw widgets its data fills in.
        /// AllOptions is the group the click hides.
        /// </summary>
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

        /// <summary>
        /// A paid draw takes the price at once, sends the draw, and on the reply adds the drawn
        /// goods. It then plays the opening page, and after that shows the reveal page.
        /// </summary>
        [Fact]
        public void ATreasureBoxDrawPaysItsPriceAndPutsTheDrawnGoodsInTheStorage()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // The shop's box list: one single gold draw costing 200, with no free draws.
            StandInServer.OnExtension("ldInShop", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray boxes = new SFSArray();
                boxes.AddSFSObject(Box(LuckDrawTypeEnum.SoftMoney_One, 200, 0, 0));
                reply.PutSFSArray("luckData", boxes);
                call.Reply("ldInShop", reply);
            });
            // The draw result: three of consumable 9102 at colour level 1.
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
            // 250 gold covers the 200-gold price and leaves 50.
            Money(0, 250);
            // Loading the box list before the shop page exists lets UpdateData_TreasureBox show it
            // without the page's own requests.
            NetMessageHandle.Instance.RequestGetLuckDrawInShop();
            connection.ProcessEvents();
            // A music manager must exist before the box pages run their effects.
            new GameObject("MusicManager").AddComponent<MusicManager>();
            var shop = new GameObject("Shop_Control").AddComponent<ShopPageControl>();
            ShopTreasureBoxInfo box = BoxInfo();
            shop.ShopTreasureBoxInfoList.Add(box);
            // The box's price text comes from the stored ldInShop row.
            shop.UpdateData_TreasureBox();
            Assert.Equal("200", box.uiShopTreasureBoxInfo.Text_Price.text);
            shop.gameObject.SetActive(false); // its other lists are not set up here: it must not start
            int before = Consumables(9102);
            // the box page that reveals what a draw gave
            var boxPage = new GameObject("ShopTreasureBox_Control").AddComponent<ShopTreasureBoxPageControl>();
            boxPage.PageObj = new GameObject("ShopTreasureBox_Page");
            boxPage.uiShopTreasureBoxPageControl = new ShopTreasureBoxPageControl.UIShopTreasureBoxPageControl();
            // The reveal page finds its box info and item list among its children, so both are
            // parented under it.
            BoxInfo().transform.SetParent(boxPage.transform);
            var revealed = new GameObject("Revealed").AddComponent<ShopGoodTreasureItem>();
            revealed.uiShopGoodBasicItem = new uiShopGoodBasicItem { Text_ByTimerRate = NewText("Number") };
            revealed.uiShopGoodBasicItem.Text_ByTimerRate.transform.SetParent(revealed.transform);
            revealed.Obj_Show = new GameObject("Obj_Show");
            revealed.Obj_Show.transform.SetParent(revealed.transform);
            // The reveal item is the template of a UICreateChildren under the box page. The shown
            // item is read back through it.
            Create(revealed.gameObject).transform.SetParent(boxPage.transform);
            // the box opening page before it: a box effect, then the reveal
            var opening = new GameObject("ShopBoxShow_Control").AddComponent<ShopBoxPageControl>();
            opening.PageObj = new GameObject("ShopBoxShow_Page");
            opening.boxParticle = new GameObject("BoxParticle");
            // The particle holder carries an OrderLayer, with a canvas as its child, as the
            // opening page expects.
            opening.boxParticle.AddComponent<OrderLayer>();
            var ui = new GameObject("20070_UI");
            ui.AddComponent<Canvas>();
            ui.transform.SetParent(opening.boxParticle.transform);
            CommonToolPageManager tools = CommonToolPageManager.Instance;
            // The opening and reveal pages are opened by these names through the tool page
            // manager, so both must be listed.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShopBoxShowPage", BasicPageCon = opening });
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShopTreasureBoxPage", BasicPageCon = boxPage });
            // One frame runs the new components' Start before the click.
            Engine.RunFrame();

            box.OnClick_TreasureBox();
            ExtensionCall sent = StandInServer.Received.Find(c => c.Command == "ldData");
            // The draw request sends the box type, and marks the draw as not free because freeNum
            // is 0.
            Assert.Equal((int)LuckDrawTypeEnum.SoftMoney_One, sent.Params.GetInt("type"));
            Assert.Equal((int)OpenStatusEnum.Unopen, sent.Params.GetInt("free"));
            // The gold is taken before the reply arrives: 250 − 200 = 50.
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            // The box options hide as soon as the draw is sent.
            Assert.False(box.AllOptions.activeSelf);

            connection.ProcessEvents();
            // The reply's three drawn 9102 go into the storage.
            Assert.Equal(before + 3, Consumables(9102));
            Assert.True(opening.PageObj.activeSelf);
            // The opening page runs for a timed stretch. After 2.5 seconds the reveal page has
            // taken over.
            Engine.RunSeconds(2.5f);
            Assert.True(boxPage.PageObj.activeSelf);
            ShopGoodTreasureItem shown = boxPage.GetComponentInChildren<UICreateChildren>().Parent_List.GetComponentInChildren<ShopGoodTreasureItem>();
            Assert.Equal(9102, shown.TreasureBoxMat.MaterialId);
            // The reveal item shows the drawn count 3 in Text_ByTimerRate and marks itself shown.
            Assert.Equal("3", shown.uiShopGoodBasicItem.Text_ByTimerRate.text);
            Assert.True(shown.Obj_Show.activeSelf);
        }
    
        /// <summary>
        /// A login reply for the player: level 10 with 10 power at the given VIP level. chMonNum is
        /// the count of gold exchanges used today, so 0 means none used.
        /// </summary>
        static ISFSObject PlayerInfo(int playerId, int vipLevel)
        {
            ISFSObject info = new SFSObject();
            info.PutInt("playerId", playerId);
            info.PutInt("userVIPLevel", vipLevel);
            info.PutInt("userLevel", 10);
            info.PutInt("battery", 10);
            ISFSObject response = new SFSObject();
            response.PutSFSObject("PlayeInfo", info);
            response.PutInt("chMonNum", 0);
            return response;
        }

        /// <summary>
        /// One charge option: b_number is the diamonds bought, r_number the bonus diamonds, price
        /// the money price, and isFirst marks a first-charge offer.
        /// </summary>
        static ISFSObject ChargeLimit(int diamonds, int reward, int price, bool first)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("b_number", diamonds);
            obj.PutInt("r_number", reward);
            obj.PutInt("price", price);
            obj.PutBool("isFirst", first);
            return obj;
        }

        /// <summary>
        /// A charge list template with its texts and first-charge badge as children, so clones
        /// carry their own copies.
        /// </summary>
        static ChargeMoneyItem ChargeItem()
        {
            var item = new GameObject("ChargeItem").AddComponent<ChargeMoneyItem>();
            item.FirstCharge = new GameObject("FirstCharge");
            item.FirstCharge.transform.SetParent(item.transform);
            item.Diamond = NewText("Diamond");
            item.Diamond.transform.SetParent(item.transform);
            item.Price = NewText("Price");
            item.Price.transform.SetParent(item.transform);
            // The bonus text sits under its own Reward object, which the item can show or hide as
            // a group.
            var reward = new GameObject("Reward");
            reward.transform.SetParent(item.transform);
            item.RewardDiamond = NewText("RewardDiamond");
            item.RewardDiamond.transform.SetParent(reward.transform);
            return item;
        }

        /// <summary>
        /// The VIP page opens on the gift tab, fetches the charge list and the level gifts, and
        /// shows how far the player's charged diamonds go.
        /// </summary>
        [Fact]
        public void VipPageShowsTheChargeListTheLevelReachedAndItsPrivileges()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 2));
            // 60 diamonds charged so far. The assertions below expect level 2, with 100 as the
            // next level's total.
            VIPManager.Instance.InitServerData(60);
            StandInServer.OnExtension("gvdcl", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray arr = new SFSArray();
                // The first option is a first-charge offer of 60 diamonds plus 6 bonus for 6. The
                // second, 300 for 30, is not.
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
                // Ten level gifts, levels 1 to 10. Levels 1 and 2 are takable and only level 1 is
                // taken, which leaves the level-2 gift open.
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

            // Opening shows the gift side with the go-to-charge button text, and hides the charge
            // side.
            page.SetPageActive();
            Assert.True(page.Reward.activeSelf);
            Assert.False(page.Charge.activeSelf);
            Assert.Equal("前往充值", page.uiVIPInfo.Text_Go_Button.text);
            // The vlrl request appears only once the first replies are processed, so a second pass
            // is needed to deliver its own reply.
            connection.ProcessEvents();
            Assert.Contains(StandInServer.Received, c => c.Command == "vlrl");
            connection.ProcessEvents();

            var charges = page.ChargeCreate.Parent_List.GetComponentsInChildren<ChargeMoneyItem>();
            Assert.Equal(2, charges.Length);
            Assert.Equal("x60", charges[0].Diamond.text);
            // The price is shown with the yuan sign and the diamonds with a leading 'x'. Only the
            // first-charge option shows its badge.
            Assert.Equal("￥6", charges[0].Price.text);
            Assert.True(charges[0].FirstCharge.activeSelf);
            Assert.False(charges[1].FirstCharge.activeSelf);
            Assert.Equal("2", page.uiVIPInfo.Text_PlayerVIPLevel.text);
            // 60 of the 100 diamonds the next level needs, so 100 − 60 = 40 remain.
            Assert.Equal("60/100", page.uiVIPInfo.Text_ChargeDiamondCount.text);
            Assert.Equal("40", page.uiVIPInfo.Text_NextVIPLevel_Need_Count.text);
            // The slider is compared to three decimal places.
            Assert.Equal(0.2f, page.uiVIPInfo.Slider_VIPDiamond.value, 3);
            // the level-2 gift is open to take; the level-2 privilege is the one that grew
            Assert.False(page.uiVIPInfo.Obj_GiftBagLock.activeSelf);
            VIPInfoItem shown = page.InfoCreate.Parent_List.GetComponentInChildren<VIPInfoItem>();
            // Only one privilege item is built, and its text ends in a newline.
            Assert.Equal("buy power 2 times\n", shown.Description.text);
        }

        /// <summary>
        /// A charge only opens an order with the billing SDK. Diamonds come solely from the
        /// server's charge reply, which also marks the order paid.
        /// </summary>
        [Fact]
        public void AChargeGoesToTheBillingSdkUnpaidAndOnlyTheServersChargeReplyAddsDiamonds()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 0));
            VIPManager.Instance.InitServerData(0);
            // 5 diamonds to start, so the charge's 60 show as a rise to 65.
            Money(5, 0);
            ChargeMoneyItem item = ChargeItem();
            // The option's 6 bonus diamonds fill the reward text.
            item.InitData(new ChargeLimitModel(ChargeLimit(60, 6, 6, true)), 0);
            Assert.Equal("6", item.RewardDiamond.text);
            // Orders is static, so it is cleared to make Assert.Single count only this charge.
            TDGAVirtualCurrency.Orders.Clear();

            // The charge takes the Android path only with this variable set. The finally clears
            // it, so no other test runs as Android.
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
            // The order id starts with the player id and an underscore.
            Assert.StartsWith("1001_", order.OrderId);
            // The order carries the option's price of 6 as its currency amount.
            Assert.Equal(6d, order.CurrencyAmount);
            connection.ProcessEvents();
            Engine.RunFrame();
            // Processing events and a frame add nothing: with no server charge reply, the order
            // stays unpaid and the diamonds stay at 5.
            Assert.False(order.Paid);
            Assert.Equal(5, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));

            // the game server tells of the charge it was paid for
            StandInServer.OnExtension("pdr", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                // The result is ';'-separated and ends with the order id, which is how the reply
                // names the order it pays.
                reply.PutUtfString("result", "android;6;60;0;0;" + order.OrderId);
                call.Reply("pdr", reply);
            });
            NetMessageHandle.Instance.RequestPlayerDimondChargeReward(60);
            connection.ProcessEvents();
            Assert.True(order.Paid);
            // 5 + 60 = 65. The 60 diamonds charged also bring the player to VIP 2, as in the VIP
            // page test where 60 charged means level 2.
            Assert.Equal(65, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            Assert.Equal(2, PlayerData.Instance.UserVipLevel);
        }
    
        /// <summary>
        /// 0 when the storage has no row for the id, so a good the player never held still counts.
        /// </summary>
        static int Consumables(int id)
        {
            PlayerConsumeModel model = PlayerConsumeBll.GetPlayerConsumeModel(id);
            return model == null ? 0 : model.Number;
        }

        /// <summary>
        /// The redeem-key page, with the text field the confirm button reads.
        /// </summary>
        static KeyPageControl KeyPage()
        {
            var page = new GameObject("Key_Control").AddComponent<KeyPageControl>();
            page.PageObj = new GameObject("Key_Page");
            page.inputText = NewText("Input");
            return page;
        }

        /// <summary>
        /// The key goes to the server. The reply's goods are shown on their own page and reach the
        /// storage when that page is confirmed.
        /// </summary>
        [Fact]
        public void ARedeemKeyIsSentAndItsGoodsAreShownAndTakenIntoTheStorage()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // The reply gives four of consumable 9101.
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
            // The goods item needs an event listener on its object, as the show page uses one on
            // its items.
            template.gameObject.AddComponent<EventTrigerListener>();
            template.Name = NewText("Name");
            template.Name.transform.SetParent(template.transform);
            template.Number = NewText("Number");
            template.Number.transform.SetParent(template.transform);
            template.Quality = new GameObject("Quality").AddComponent<Image>();
            template.Quality.transform.SetParent(template.transform);
            show.uiCreate.Item = template.gameObject;
            show.uiCreate.Parent_List = new GameObject("List").transform;
            // The key page opens the show page by this name.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShowRedeemItemPage", BasicPageCon = show });
            KeyPageControl page = KeyPage();
            page.SetPageActive();
            page.inputText.text = "GIFT2026";
            int before = Consumables(9101);

            // The key is sent as it was typed, under 'rc'.
            page.OnClick_Confirm();
            Assert.Equal("GIFT2026", StandInServer.Received.Find(c => c.Command == "prem").Params.GetUtfString("rc"));
            connection.ProcessEvents();

            Assert.Equal("兑换成功", tools.Current_Tips);
            // A successful redeem closes the key page.
            Assert.False(page.PageObj.activeSelf);
            RedeemKeyItem shown = show.uiCreate.Parent_List.GetComponentInChildren<RedeemKeyItem>();
            Assert.Equal("Medkit", shown.Name.text);
            Assert.Equal("4", shown.Number.text);
            show.OnClick_Sure();
            // The four medkits are counted after the confirm, which also closes the show page.
            Assert.Equal(before + 4, Consumables(9101));
            Assert.False(show.PageObj.activeSelf);
        }

        /// <summary>
        /// A key of only spaces counts as empty and never leaves the client.
        /// </summary>
        [Fact]
        public void AnEmptyRedeemKeyIsRefusedWithoutARequest()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            EngineRun.ConnectToServer();
            KeyPageControl page = KeyPage();
            page.SetPageActive();

            // Whitespace alone, so the key is empty once trimmed.
            page.inputText.text = "   ";
            page.OnClick_Confirm();

            Assert.Equal("请输入兑换码", tools.Current_Tips);
            // The page stays open for a new key.
            Assert.True(page.PageObj.activeSelf);
            Assert.Empty(StandInServer.Received);
        }

        /// <summary>
        /// The accumulated sign-in rewards for a login: one row needing 7 days and one needing 3,
        /// each paying as many grenades as its days. signNum is the days signed so far.
        /// </summary>
        static ISFSObject AccumulatedSignIns(int signNum)
        {
            ISFSObject obj = new SFSObject();
            ISFSArray accu = new SFSArray();
            foreach (int days in new[] { 7, 3 })
            {
                ISFSObject day = new SFSObject();
                day.PutInt("days", days);
                // Neither reward is taken yet.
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

        // the login's daily sign-in: today not signed, and a row a day of 3 grenades, doubled for VIP 1 from the second day
        static ISFSObject EveryDaySigns(params bool[] signed)
        {
            ISFSObject obj = new SFSObject();
            obj.PutBool("todaySign", false);
            ISFSArray every = new SFSArray();
            for (int i = 0; i < signed.Length; i++)
            {
                ISFSObject day = new SFSObject();
                day.PutInt("days", i + 1);
                day.PutBool("isSign", signed[i]);
                day.PutInt("vl", i == 0 ? 0 : 1);
                day.PutInt("mul", 2);
                day.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
                day.PutInt("mId", 9102);
                day.PutInt("num", 3);
                every.AddSFSObject(day);
            }
            obj.PutSFSArray("every", every);
            return obj;
        }

        /// <summary>
        /// A sign-in day widget. Every image and text the page sets is given, so none is left null.
        /// </summary>
        static SignInItems SignInItem()
        {
            var item = new GameObject("SignInItem").AddComponent<SignInItems>();
            item.Icon_Goods = new GameObject("Icon_Goods").AddComponent<Image>();
            item.Icon_SignOut = new GameObject("Icon_SignOut").AddComponent<Image>();
            item.Icon_FrameNow = new GameObject("Icon_FrameNow").AddComponent<Image>();
            item.Image_Quality = new GameObject("Image_Quality").AddComponent<Image>();
            item.Text_Value = NewText("Text_Value");
            item.Text_Vip = NewText("Text_Vip");
            item.VipTipObj = new GameObject("VipTip");
            item.FragmentObj = new GameObject("Fragment");
            return item;
        }

        /// <summary>
        /// Day 1 signed and day 2 current. Signing in pays day 2's 3 grenades twice for a VIP-1
        /// player, and a second sign-in the same day is refused.
        /// </summary>
        [Fact]
        public void TheSignInPageShowsTheDaysAndSigningInPaysTheNextDayOnceADayAtItsVipMultiple()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // VIP 1 meets day 2's threshold, so the doubled pay applies.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 1));
            StandInServer.OnExtension("peds", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("peds", reply);
            });
            // Sign-in data as the login gives it: day 1 already signed, day 2 not.
            PlayerSignRecordBll.Instance.HandlerGetEveryDaySign(EveryDaySigns(true, false));
            var page = new GameObject("SignIn_Control").AddComponent<SignInPageControl>();
            page.PageObj = new GameObject("SignIn_Page");
            page.SignInItemList = new List<SignInItems> { SignInItem(), SignInItem() };
            int before = Consumables(9102);

            page.SetPageActive();
            // Day 1 shows its signed mark. Day 2 is unsigned and framed as today's.
            Assert.True(page.SignInItemList[0].Icon_SignOut.gameObject.activeSelf);
            Assert.False(page.SignInItemList[1].Icon_SignOut.gameObject.activeSelf);
            Assert.True(page.SignInItemList[1].Icon_FrameNow.gameObject.activeSelf);
            // Day 2 shows its VIP threshold and multiple, and its base count of 3.
            Assert.Equal("V1 2倍", page.SignInItemList[1].Text_Vip.text);
            Assert.Equal("X3", page.SignInItemList[1].Text_Value.text);

            page.OnClick_SignIn();
            // The request carries isr as false.
            Assert.False(StandInServer.Received.Find(c => c.Command == "peds").Params.GetBool("isr"));
            connection.ProcessEvents();
            // 3 grenades × 2 for VIP 1 = 6.
            Assert.Equal(before + 6, Consumables(9102));
            Assert.True(PlayerSignRecordBll.Instance.TodayIsSignIn);
            Assert.True(page.SignInItemList[1].Icon_SignOut.gameObject.activeSelf);

            // signed today: refused without a request
            page.OnClick_SignIn();
            // Still one peds request: the second click is refused because today is already signed.
            Assert.Single(StandInServer.Received, c => c.Command == "peds");
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(MelvaLio.Constant.LocalizetionKeyConstant.PlayerTodayIsSign), tools.Current_Tips);
        }

        /// <summary>
        /// Builds the reward button for one accumulated row and clicks it before the show page
        /// exists. The page created after it then takes whatever that click chose.
        /// </summary>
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

        /// <summary>
        /// A reward whose days are reached is taken only on the server's yes. A refused take shows
        /// a tip and is not sent again by itself.
        /// </summary>
        [Fact]
        public void AnAccumulatedSignInRewardIsTakenOnceItsDaysAreReached()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("pgasm", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pgasm", reply);
            });
            // 5 days signed, which reaches the 3-day reward but not the 7-day one.
            ISFSObject login = AccumulatedSignIns(5);
            PlayerSignRecordBll.Instance.HandlerGetAccumulateSign(login);
            int before = Consumables(9102);

            // Row index 1 is the 3-day reward.
            SignInShowPageControl page = SignInShowPage(new AccumulateSignModel(login.GetSFSArray("accu").GetSFSObject(1)));
            // a refused take is told and not asked again (the server here refuses only the first)
            StandInServer.OnExtension("pgasm", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", StandInServer.Received.FindAll(c => c.Command == "pgasm").Count > 1);
                call.Reply("pgasm", reply);
            });
            page.OnClick_TakeAccumulateSignMaterial();
            connection.ProcessEvents();
            // The tip strings end in a space.
            Assert.Equal("领取失败 ", tools.Current_Tips);
            Assert.Single(StandInServer.Received, c => c.Command == "pgasm");
            // A refused take adds no goods.
            Assert.Equal(before, Consumables(9102));

            page.OnClick_TakeAccumulateSignMaterial();
            // The request names the reward by its days.
            Assert.Equal(3, StandInServer.Received.Find(c => c.Command == "pgasm").Params.GetInt("days"));
            connection.ProcessEvents();
            Assert.Equal("领取成功 ", tools.Current_Tips);
            // The 3-day row pays 3 grenades.
            Assert.Equal(before + 3, Consumables(9102));
        }
    
        /// <summary>
        /// A mission row with one reward slot. Every widget is parented under the item so its
        /// clones have their own.
        /// </summary>
        static PlayerMissionItem MissionItem()
        {
            var item = new GameObject("Mission").AddComponent<PlayerMissionItem>();
            GameObject reward = new GameObject("Reward");
            reward.transform.SetParent(item.transform);
            item.uiPlayerMissionItem = new PlayerMissionItem.UIPlayerMissionItem
            {
                Text_Name = NewText("Text_Name"),
                Text_Description = NewText("Text_Description"),
                Obj_Reward = new[] { reward },
                Image_Reward = new[] { new GameObject("Image_Reward").AddComponent<Image>() },
                Text_Reward = new[] { NewText("Text_Reward") },
                Image_Quality = new[] { new GameObject("Image_Quality").AddComponent<Image>() },
                Button_Complete = new GameObject("Button_Complete"),
                MissionComplete = new GameObject("MissionComplete"),
                Button_GoToComplete = new GameObject("Button_GoToComplete")
            };
            foreach (Component c in new Component[] { item.uiPlayerMissionItem.Text_Name, item.uiPlayerMissionItem.Text_Description, item.uiPlayerMissionItem.Image_Reward[0],
                item.uiPlayerMissionItem.Text_Reward[0], item.uiPlayerMissionItem.Image_Quality[0], item.uiPlayerMissionItem.Button_Complete.transform,
                item.uiPlayerMissionItem.MissionComplete.transform, item.uiPlayerMissionItem.Button_GoToComplete.transform })
            {
                c.transform.SetParent(item.transform);
            }
            return item;
        }

        /// <summary>
        /// A UICreateChildren whose clones of the template go under a new List object. Tests read
        /// the built items back from Parent_List.
        /// </summary>
        static UICreateChildren Create(GameObject template)
        {
            var create = new GameObject("Create").AddComponent<UICreateChildren>();
            create.Item = template;
            create.Parent_List = new GameObject("List").transform;
            return create;
        }

        /// <summary>
        /// A goods row of name, count and quality, used by the pages that list received goods.
        /// </summary>
        static RedeemKeyItem GoodsItem()
        {
            var item = new GameObject("GoodsItem").AddComponent<RedeemKeyItem>();
            item.gameObject.AddComponent<EventTrigerListener>();
            item.Name = NewText("Name");
            item.Name.transform.SetParent(item.transform);
            item.Number = NewText("Number");
            item.Number.transform.SetParent(item.transform);
            item.Quality = new GameObject("Quality").AddComponent<Image>();
            item.Quality.transform.SetParent(item.transform);
            return item;
        }

        /// <summary>
        /// The missions split into daily and main lists by their config type. Taking a finished
        /// mission's reward opens the reward page, and its goods reach the storage on confirm.
        /// </summary>
        [Fact]
        public void MissionsAreListedByKindAndAFinishedOnesRewardGoesToTheStorage()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            new GameObject("RedPointControl").AddComponent<RedPointControl>();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // Flips to true once the reward is taken. Any later mission reply then reports 9301
            // with isFinish 0.
            bool finished = false;
            StandInServer.OnExtension("gptr", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray missions = new SFSArray();
                foreach (int id in new[] { 9302, 9301 })
                {
                    ISFSObject mission = new SFSObject();
                    mission.PutInt("taskId", id);
                    // 9301 has done 3 of its 3 PVP games and is finished. 9302 owns 2 of the 5
                    // weapons it needs.
                    mission.PutInt("isFinish", id == 9301 && !finished ? 1 : 0);
                    mission.PutInt("overNumber", id == 9301 ? 3 : 2);
                    missions.AddSFSObject(mission);
                }
                reply.PutSFSArray("gptr", missions);
                call.Reply("gptr", reply);
            });
            StandInServer.OnExtension("ptftr", call =>
            {
                finished = true;
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("ptftr", reply);
            });
            var rewardPage = new GameObject("Reward_Control").AddComponent<PlayerMissionRewardPageControl>();
            rewardPage.PageObj = new GameObject("Reward_Page");
            // The reward page starts hidden, so its showing later comes from the reward reply.
            rewardPage.PageObj.SetActive(false);
            rewardPage.showName = NewText("showName");
            rewardPage.uiCreate = Create(GoodsItem().gameObject);
            // The mission page opens the reward page by this name.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "ShowMissionRewardPage", BasicPageCon = rewardPage });
            var page = new GameObject("Mission_Control").AddComponent<MissionPageControl>();
            page.PageObj = new GameObject("Mission_Page");
            page.CreateMissionInEveryDay = Create(MissionItem().gameObject);
            page.CreateMissionInMain = Create(MissionItem().gameObject);

            page.SetPageActive();
            connection.ProcessEvents();
            // Half a second lets the pages finish building their lists after the reply.
            Engine.RunSeconds(0.5f);

            PlayerMissionItem daily = Assert.Single(page.CreateMissionInEveryDay.Parent_List.GetComponentsInChildren<PlayerMissionItem>());
            PlayerMissionItem main = Assert.Single(page.CreateMissionInMain.Parent_List.GetComponentsInChildren<PlayerMissionItem>());
            // The name is followed by the progress: overNumber 3 of the 3 the request needs.
            Assert.Equal("Play PVP(3/3)", daily.uiPlayerMissionItem.Text_Name.text);
            // The mission's '5-9102-2' reward shows as two units.
            Assert.Equal("  x2", daily.uiPlayerMissionItem.Text_Reward[0].text);
            Assert.True(daily.uiPlayerMissionItem.Button_Complete.activeSelf);
            Assert.Equal("Get weapons", main.uiPlayerMissionItem.Text_Name.text);
            // 9302, at 2 of 5, gets a go-to-complete button instead of a complete button.
            Assert.True(main.uiPlayerMissionItem.Button_GoToComplete.activeSelf);
            Assert.False(main.uiPlayerMissionItem.Button_Complete.activeSelf);
            int before = Consumables(9102);

            daily.OnClick_MissionComplete();
            // The take request names the mission by taskId.
            Assert.Equal(9301, StandInServer.Received.Find(c => c.Command == "ptftr").Params.GetInt("taskId"));
            connection.ProcessEvents();
            Assert.True(rewardPage.PageObj.activeSelf);
            Assert.Equal("Play PVP", rewardPage.showName.text);
            // The reward page lists the two grenades before they are stored.
            Assert.Equal("2", rewardPage.uiCreate.Parent_List.GetComponentInChildren<RedeemKeyItem>().Number.text);
            rewardPage.OnClick_Sure();
            // The two grenades reach the storage once the reward page is confirmed.
            Assert.Equal(before + 2, Consumables(9102));
        }
    
        /// <summary>
        /// The page prices today's next gold exchange from the config rows. The diamonds and gold
        /// change only when the server replies.
        /// </summary>
        [Fact]
        public void DiamondsAreExchangedForGoldAtTheDaysPriceAndTheServersReplyPaysTheGold()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // Level 10 at VIP 1. Row 4 of VIPInfo gives VIP 1 two gold exchanges a day, and
            // changesoftmoneylevel gives level 10 100 gold a diamond.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 1));
            // 25 diamonds and 7 gold, so the reply's effects show as 15 and 1007.
            Money(25, 7);
            StandInServer.OnExtension("pdem", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                // The reply pays 1000 gold for 10 diamonds at multiple 1.
                reply.PutInt("totalMoney", 1000);
                reply.PutInt("diamondCost", 10);
                reply.PutDouble("multiple", 1);
                call.Reply("pdem", reply);
            });
            var page = new GameObject("HCToSC_Control").AddComponent<HCToSCPageControl>();
            page.PageObj = new GameObject("HCToSC_Page");
            page.uiHCToSCPageControl = new HCToSCPageControl.UIHCToSCPageControl
            {
                Text_ExchangeCount = NewText("Text_ExchangeCount"),
                Text_HardCashValue = NewText("Text_HardCashValue"),
                Text_SoftCashValue = NewText("Text_SoftCashValue"),
                SuccessObj = new GameObject("SuccessObj"),
                Text_EndSoftCashValue = NewText("Text_EndSoftCashValue")
            };
            // OnLoad runs by hand, as the page's loading step is not otherwise triggered here.
            page.OnLoad();

            page.SetPageActive();
            // 2 of 2 exchanges left today, since chMonNum is 0.
            Assert.Equal(" (今日可购买金币的次数2/2)", page.uiHCToSCPageControl.Text_ExchangeCount.text);
            // Exchange 1 falls in changesoftmoney's first row, which costs 10 diamonds. At 100
            // gold a diamond that gives 10 × 100 = 1000 gold.
            Assert.Equal("10", page.uiHCToSCPageControl.Text_HardCashValue.text);
            Assert.Equal("1000", page.uiHCToSCPageControl.Text_SoftCashValue.text);
            Assert.False(page.uiHCToSCPageControl.SuccessObj.activeSelf);

            page.OnClick_BuySoftMoney_Confirm();
            Assert.Contains(StandInServer.Received, c => c.Command == "pdem");
            // Confirming sends the request but leaves the diamonds untouched until the reply.
            Assert.Equal(25, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            connection.ProcessEvents();

            Assert.True(page.uiHCToSCPageControl.SuccessObj.activeSelf);
            Assert.Equal("1000", page.uiHCToSCPageControl.Text_EndSoftCashValue.text);
            // 7 + 1000 = 1007 gold and 25 − 10 = 15 diamonds, and one exchange is counted as used
            // today.
            Assert.Equal(1007, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(15, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            Assert.Equal(1, PlayerGameDataInfoBll.GetPlayerInfo().ExchangeMoneyNum);
        }
    
        /// <summary>
        /// The seven-day page shows only once its data arrives. Taking asks for the first untaken
        /// day and marks it taken when the server pays.
        /// </summary>
        [Fact]
        public void SevenDayPageShowsTheLoginDaysAndTheServersRewardMarksTheDayTaken()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("ptla", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray days = new SFSArray();
                // Days are sent from 7 down to 1, so the page orders them itself. Days 1 and 2 are
                // already taken, and day n pays n medkits.
                for (int day = 7; day >= 1; day--)
                {
                    ISFSObject login = new SFSObject();
                    login.PutInt("days", day);
                    login.PutBool("isTake", day <= 2);
                    login.PutBool("isTaked", day <= 2);
                    ISFSArray mats = new SFSArray();
                    ISFSObject mat = new SFSObject();
                    mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
                    mat.PutInt("mId", 9101);
                    mat.PutInt("num", day);
                    mats.AddSFSObject(mat);
                    login.PutSFSArray("datMa", mats);
                    days.AddSFSObject(login);
                }
                reply.PutSFSArray("tla", days);
                // Today's reward is not taken yet, so the button offers a take.
                reply.PutBool("todayTake", false);
                reply.PutUtfString("time", "12.1-12.7");
                call.Reply("ptla", reply);
            });
            var page = new GameObject("SevenDay_Control").AddComponent<SevenDayControl>();
            page.PageObj = new GameObject("SevenDay_Page");
            // The page object starts hidden, and the test expects it to stay hidden until the
            // reply arrives.
            page.PageObj.SetActive(false);
            page.LoginModelItem = new List<GameObject>();
            page.TakedImage = new List<GameObject>();
            for (int i = 0; i < 7; i++)
            {
                page.LoginModelItem.Add(new GameObject("Day" + (i + 1)));
                // Each day slot carries a SevenDayItem and a hidden taken mark.
                page.LoginModelItem[i].AddComponent<SevenDayItem>();
                page.TakedImage.Add(new GameObject("Taked" + (i + 1)));
                page.TakedImage[i].SetActive(false);
            }
            page.TakeText = NewText("TakeText");
            page.sevenRole = NewText("sevenRole");

            page.SetPageActive();
            // Opening only sends the request. The page shows when the reply is processed.
            Assert.False(page.PageObj.activeSelf);
            connection.ProcessEvents();
            Assert.True(page.PageObj.activeSelf);
            Assert.Equal("领取", page.TakeText.text);
            // The activity time text begins with the reply's time string.
            Assert.StartsWith("活动时间：12.1-12.7", page.sevenRole.text);
            int before = Consumables(9101);

            // the take asks for the first day not taken and the game server pays it
            StandInServer.OnExtension("ptlar", call =>
            {
                ISFSObject reward = new SFSObject();
                reward.PutBool("success", true);
                reward.PutInt("day", call.Params.GetInt("day"));
                call.Reply("ptlar", reward);
            });
            page.TakeSevenDayReward();
            // Days 1 and 2 are taken, so the first untaken day is 3.
            Assert.Equal(3, StandInServer.Received.Find(c => c.Command == "ptlar").Params.GetInt("day"));
            connection.ProcessEvents();

            // Day 3 pays 3 medkits.
            Assert.Equal(before + 3, Consumables(9101));
            Assert.True(page.TakedImage[2].activeSelf);
            // Only the day-3 mark turns on. Day 4 stays unmarked.
            Assert.False(page.TakedImage[3].activeSelf);
            Assert.Equal("已领取", page.TakeText.text);
            // After a second and a bit, the page closes by itself.
            Engine.RunSeconds(1.1f);
            Assert.False(page.PageObj.activeSelf);
        }
    
        /// <summary>
        /// Buying power uses the VIP level's batteryexchange row for the next buy of the day. The
        /// diamonds and power change at confirmation, and the server's reply shows the tip.
        /// </summary>
        [Fact]
        public void PowerIsBoughtWithDiamondsAtTheVipLevelsPriceAndTheServerConfirmsIt()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            // VIP 1 with 10 power.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(PlayerInfo(1001, 1));
            Money(200, 0);
            StandInServer.OnExtension("exBattery", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("exBattery", reply);
            });
            var page = new GameObject("HCToPower_Control").AddComponent<HCToPowerPageControl>();
            page.PageObj = new GameObject("HCToPower_Page");
            page.uiHCToPowerPageControl = new HCToPowerPageControl.UIHCToPowerPageControl
            {
                Text_Exchange_Value = NewText("Text_Exchange_Value"),
                Text_Exchange_Count = NewText("Text_Exchange_Count")
            };

            page.SetPageActive();
            // The first VIP-1 buy costs 50 diamonds for 90 power.
            Assert.Equal("是否花费50钻石购买90点体力？", page.uiHCToPowerPageControl.Text_Exchange_Value.text);
            Assert.Equal("今日还可购买2次", page.uiHCToPowerPageControl.Text_Exchange_Count.text);

            page.OnClick_BuyPower_Confirm();
            Assert.Contains(StandInServer.Received, c => c.Command == "exBattery");
            // Confirming closes the page and applies the buy before any reply: power 10 + 90 = 100
            // and diamonds 200 − 50 = 150.
            Assert.False(page.PageObj.activeSelf);
            Assert.Equal(100, PlayerGameDataInfoBll.GetPlayerInfo().Battery);
            Assert.Equal(150, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney));
            connection.ProcessEvents();
            Assert.Equal("购买成功！", tools.Current_Tips);

            // Reopening moves on to the second buy, 100 diamonds for 110 power, with one buy left
            // today.
            page.SetPageActive();
            Assert.Equal("是否花费100钻石购买110点体力？", page.uiHCToPowerPageControl.Text_Exchange_Value.text);
            Assert.Equal("今日还可购买1次", page.uiHCToPowerPageControl.Text_Exchange_Count.text);
        }
    
        /// <summary>
        /// A word group with its serials id. It needs the given number of medkits (9101) and one
        /// grenade (9102), and exchanging it pays 3 grenades.
        /// </summary>
        static ISFSObject WordGroup(int serials, int medkits)
        {
            ISFSObject group = new SFSObject();
            group.PutInt("serials", serials);
            ISFSArray words = new SFSArray();
            foreach (int[] word in new[] { new[] { 9101, medkits }, new[] { 9102, 1 } })
            {
                ISFSObject w = new SFSObject();
                w.PutInt("mId", word[0]);
                w.PutInt("num", word[1]);
                words.AddSFSObject(w);
            }
            group.PutSFSArray("wordGroup", words);
            ISFSArray mats = new SFSArray();
            ISFSObject mat = new SFSObject();
            mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
            mat.PutInt("mId", 9102);
            mat.PutInt("num", 3);
            mat.PutInt("cLevel", 1);
            mats.AddSFSObject(mat);
            group.PutSFSArray("mat", mats);
            return group;
        }

        /// <summary>
        /// Each group shows the words it needs, coloured by whether the storage holds enough. Only
        /// a group that is fully held sends an exchange request.
        /// </summary>
        [Fact]
        public void CollectWordsShowsTheGroupsAndExchangesOnlyAGroupWhoseWordsThePlayerHas()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("pgcwa", call =>
            {
                ISFSObject reply = new SFSObject();
                ISFSArray groups = new SFSArray();
                groups.AddSFSObject(WordGroup(1, 2));
                // Group 2 needs 100000 medkits, more than the storage holds.
                groups.AddSFSObject(WordGroup(2, 100000));
                reply.PutSFSArray("wordGroups", groups);
                call.Reply("pgcwa", reply);
            });
            StandInServer.OnExtension("pgcwar", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pgcwar", reply);
            });
            // Exactly what group 1 needs: 2 medkits and 1 grenade.
            PlayerConsumeBll.AddPlayerConsume(9101, 2);
            PlayerConsumeBll.AddPlayerConsume(9102, 1);
            var norlaro = new GameObject("NorlaroActivity").AddComponent<NorlaroActivityManager>();
            norlaro.CollectActivity = new GameObject("CollectActivity");
            var data = new GameObject("CollectActivityData").AddComponent<CollectActivityData>();
            data.WordGroupModelItem = new GameObject("Groups").transform;
            // The group list has a grid layout, as the page lays it out.
            data.WordGroupModelItem.gameObject.AddComponent<GridLayoutGroup>();
            data.WordGroupModelItemList = new List<GameObject>();
            data.Activity_Text = new GameObject("Activity_Text");
            var word = new GameObject("Word").AddComponent<CollectWordItem>();
            word.Text_NowNumber = NewText("Now");
            word.Text_NowNumber.transform.SetParent(word.transform);
            word.Text_NeedNumber = NewText("Need");
            word.Text_NeedNumber.transform.SetParent(word.transform);
            var group = new GameObject("Group").AddComponent<WordGroupItem>();
            group.Lock = new GameObject("Lock");
            group.Lock.transform.SetParent(group.transform);
            group.Text_description = NewText("Text_description");
            group.Text_description.transform.SetParent(group.transform);
            group.cantakButton = new GameObject("Button");
            group.cantakButton.AddComponent<Button>();
            group.cantakButton.transform.SetParent(group.transform);
            // Word items are built under the group itself, and wordlist collects them.
            group.parent = group.transform;
            group.wordlist = new List<GameObject>();
            group.wordPrefab = word.gameObject;
            data.Simple_Wrod_Item_Prefab = group.gameObject;

            // Refreshing sends the request for the word groups.
            data.UpdataData();
            Assert.Contains(StandInServer.Received, c => c.Command == "pgcwa");
            connection.ProcessEvents();

            WordGroupItem first = data.WordGroupModelItemList[0].GetComponent<WordGroupItem>();
            WordGroupItem second = data.WordGroupModelItemList[1].GetComponent<WordGroupItem>();
            Assert.Equal("兑换该组合可获得:3Grenade", first.Text_description.text);
            CollectWordItem medkits = first.wordlist[0].GetComponent<CollectWordItem>();
            // The needed count follows a slash. With 2 medkits held out of 2 needed, the held
            // count is green.
            Assert.Equal("/ 2", medkits.Text_NeedNumber.text);
            Assert.Equal(Color.green, medkits.Text_NowNumber.color);
            // Group 2's medkit count is red, since 2 held is short of 100000.
            Assert.Equal(Color.red, second.wordlist[0].GetComponent<CollectWordItem>().Text_NowNumber.color);

            second.cantakButton.GetComponent<Button>().onClick.Invoke();
            // The short group is refused with a tip, and no exchange request is sent.
            Assert.Equal("兑换失败，所需数量不足", tools.Current_Tips);
            Assert.DoesNotContain(StandInServer.Received, c => c.Command == "pgcwar");

            first.cantakButton.GetComponent<Button>().onClick.Invoke();
            // The exchange names the group by its serials.
            Assert.Equal(1, StandInServer.Received.Find(c => c.Command == "pgcwar").Params.GetInt("serials"));
            connection.ProcessEvents();
            Assert.Equal("兑换成功", tools.Current_Tips);
        }
    
        /// <summary>
        /// Activity content items are built from the content list, each placed below the one before
        /// it. The container grows to their total height.
        /// </summary>
        [Fact]
        public void NorlaroActivityStacksItsContentItemsUnderEachOther()
        {
            EngineRun.NewScene();
            var item = new GameObject("ContentItem").AddComponent<NorlaroActivityData>();
            item.TitleName = NewText("Title");
            item.TitleName.transform.SetParent(item.transform);
            item.ContentText = NewText("Content");
            item.ContentText.transform.SetParent(item.transform);
            item.TitleFrameRect = (RectTransform)new GameObject("TitleFrame").transform;
            item.TitleFrameRect.SetParent(item.transform);
            // The title frame is 40 high. Every item's height starts from it.
            item.TitleFrameRect.sizeDelta = new Vector2(300, 40);
            item.ContentRect = (RectTransform)item.ContentText.transform;
            item.ContentRect.sizeDelta = new Vector2(300, 100);
            // The template carries its own content object, and each clone is given the entry from
            // the list.
            item.iContent = new NorlaroContent();
            var manager = new GameObject("NorlaroActivityItemManager").AddComponent<NorlaroActivityItemManager>();
            manager.ContentItemPrefab = item.gameObject;
            manager.tParent = new GameObject("Contents").transform;
            manager.TargetRect = (RectTransform)manager.tParent;
            manager.ContentItemList = new List<GameObject>();
            manager.ContentList = new List<NorlaroContent>
            {
                new NorlaroContent { TitleName = "Double gold", Content = "all weekend" },
                new NorlaroContent { TitleName = "New mecha", Content = "in the shop" }
            };

            // InitData builds one item per entry in ContentList, in order.
            manager.InitData();

            Assert.Equal(2, manager.tParent.childCount);
            NorlaroActivityData second = manager.ContentItemList[1].GetComponent<NorlaroActivityData>();
            Assert.Equal("New mecha", second.TitleName.text);
            Assert.Equal("in the shop", second.iContent.Content);
            Assert.Equal("Double gold", manager.ContentItemList[0].GetComponent<NorlaroActivityData>().iContent.TitleName);
            // The first item sits at the top, at x −172.
            Assert.Equal(new Vector3(-172, 0, 0), ((RectTransform)manager.ContentItemList[0].transform).anchoredPosition3D);
            // each item is as high as its title frame and its text fitted to the text's height
            NorlaroActivityData first = manager.ContentItemList[0].GetComponent<NorlaroActivityData>();
            // Item height = 40 for the title frame + the content text's preferred height.
            Assert.Equal(40 + first.ContentText.preferredHeight, first.Rect_w_h.y);
            // The second item starts where the first ends: one first-item height down, at the same
            // x.
            Assert.Equal(new Vector3(-172, -first.Rect_w_h.y, 0), ((RectTransform)second.transform).anchoredPosition3D);
            // The container keeps width 300 and takes the sum of both heights.
            Assert.Equal(new Vector2(300, first.Rect_w_h.y + second.Rect_w_h.y), manager.TargetRect.sizeDelta);
        }
    
        /// <summary>
        /// A recruit day lists its tasks and their state. Its take button sends the day, and the
        /// reply marks the reward taken.
        /// </summary>
        [Fact]
        public void ARecruitDayShowsItsTasksAndItsRewardIsTakenWhenTheServerAgrees()
        {
            EngineRun.NewScene();
            Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("gprspd", call =>
            {
                ISFSObject record = new SFSObject();
                record.PutInt("days", 2);
                // overTime is in milliseconds since 1970 UTC, one hour ahead. By the time the text
                // is built a little of that hour has passed, so it shows 0 hours 59 minutes.
                record.PutLong("overTime", (long)(DateTime.UtcNow.AddHours(1) - new DateTime(1970, 1, 1)).TotalMilliseconds);
                // The first task is complete and the second is not. buttonStatus 2 leaves the take
                // button shown.
                record.PutInt("firstTask", 1);
                record.PutInt("secondTask", 2);
                record.PutInt("buttonStatus", 2);
                ISFSArray arr = new SFSArray();
                arr.AddSFSObject(record);
                ISFSObject data = new SFSObject();
                data.PutInt("sDays", 2);
                data.PutSFSArray("arr", arr);
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutSFSObject("gprspd", data);
                call.Reply("gprspd", reply);
            });
            StandInServer.OnExtension("ptrspr", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("ptrspr", reply);
            });
            // The record is fetched through the Bll first, so the item reads it by day.
            PlayerRecruitSpecialPracticeBll.Instance.RequestGetPlayerRecruitPraticeData();
            connection.ProcessEvents();
            var item = new GameObject("NewRecruitsItem").AddComponent<NewRecruitsItem>();
            item.Text_Day = NewText("Text_Day");
            item.Text_MissionOne = NewText("Text_MissionOne");
            item.Text_MissionTwo = NewText("Text_MissionTwo");
            item.Image_MissionOneComplete = new GameObject("OneComplete").AddComponent<Image>();
            item.Text_MissionTwoNoComplete = NewText("TwoNoComplete");
            item.Text_OverTime = NewText("Text_OverTime");
            item.Text_MisstionState = NewText("Text_MisstionState");
            item.Button_Get = new GameObject("Button_Get").AddComponent<Button>();
            item.Button_Get.gameObject.AddComponent<Image>();

            // Day 2's config row gives the task texts, and the stored record gives their state.
            item.Init(2, PlayerRecruitSpecialPracticeBll.Instance.GetRecruitModelByDays(2));
            // One frame lets the item fill in its texts, including the time left.
            Engine.RunFrame();
            Assert.Equal("2", item.Text_Day.text);
            Assert.Equal("win 5 PK games", item.Text_MissionOne.text);
            Assert.True(item.Image_MissionOneComplete.gameObject.activeSelf);
            // The second task, not done, shows the not-complete text.
            Assert.Equal("未完成", item.Text_MissionTwoNoComplete.text);
            Assert.StartsWith("距离任务结束：0小时59分钟", item.Text_OverTime.text);
            Assert.True(item.Button_Get.gameObject.activeSelf);
            Assert.False(item.Text_MisstionState.gameObject.activeSelf);

            item.Button_Get.onClick.Invoke();
            // The take request names the day.
            Assert.Equal(2, StandInServer.Received.Find(c => c.Command == "ptrspr").Params.GetInt("days"));
            connection.ProcessEvents();
            Assert.Equal("成功领取", item.Text_MisstionState.text);
            // After the reply, the button hides and the state text shows.
            Assert.False(item.Button_Get.gameObject.activeSelf);
        }
    
        /// <summary>
        /// A gift package bought under its limit pays its gold, adds its goods, and its shop item
        /// hides.
        /// </summary>
        [Fact]
        public void AGiftPackageBoughtOnceOfItsLimitPaysAndStoresItsGoodsAndLeavesTheShop()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("pbgps", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("pbgps", reply);
            });
            Money(0, 300);
            ISFSObject gift = new SFSObject();
            gift.PutInt("id", 77);
            gift.PutUtfString("name", "Starter pack");
            gift.PutInt("rDay", 7);
            gift.PutInt("dDiff", 3);
            gift.PutInt("quality", 2);
            // cbNum 2 and pbNum 1: one of two buys has been made.
            gift.PutInt("cbNum", 2);
            gift.PutInt("pbNum", 1);
            gift.PutInt("rId", (int)ResourceTypeEnum.SoftMoney);
            // The package costs 250 gold.
            gift.PutInt("rNum", 250);
            gift.PutUtfString("icon", "icon_gr");
            ISFSArray mats = new SFSArray();
            ISFSObject mat = new SFSObject();
            mat.PutInt("id", 77);
            mat.PutInt("mType", (int)MaterialsTypeEnum.Consumption);
            mat.PutInt("mId", 9102);
            mat.PutInt("num", 5);
            mats.AddSFSObject(mat);
            gift.PutSFSArray("ma", mats);
            var item = new GameObject("Gift").AddComponent<ShopGoodGiftItem>();
            item.uiShopGoodBasicItem = new uiShopGoodBasicItem { Text_Name = NewText("Text_Name"), Text_Price = NewText("Text_Price"), Text_ByTimerRate = NewText("Text_ByTimerRate") };
            item.InitData(new GiftPackageStoreModel(gift));
            Assert.Equal("Starter pack", item.uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("250", item.uiShopGoodBasicItem.Text_Price.text);
            // Buys shown as bought/limit: 1/2.
            Assert.Equal("1/2次", item.uiShopGoodBasicItem.Text_ByTimerRate.text);
            int before = Consumables(9102);

            item.OnClick_Buy();
            Assert.Equal(77, StandInServer.Received.Find(c => c.Command == "pbgps").Params.GetInt("id"));
            connection.ProcessEvents();

            Assert.Equal("购买成功", tools.Current_Tips);
            // 300 − 250 = 50 gold, plus the package's 5 grenades.
            Assert.Equal(50, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(before + 5, Consumables(9102));
            Assert.False(item.gameObject.activeSelf);
        }

        /// <summary>
        /// A weapon store row sold outright in gold, with no time limit. cbNum is the buy limit and
        /// pbNum the buys made so far.
        /// </summary>
        static ISFSObject StoreWeapon(int goodsId, int weaponId, int price, int canBuy)
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("goodsId", goodsId);
            obj.PutInt("weaponId", weaponId);
            obj.PutInt("saleType", (int)StoreWeaponBuyType.Sale);
            obj.PutInt("colorLevel", 1);
            obj.PutInt("days", 0);
            obj.PutLong("endTime", 0);
            obj.PutInt("cbNum", canBuy);
            obj.PutInt("pbNum", 0);
            obj.PutInt("resourceId", (int)ResourceTypeEnum.SoftMoney);
            obj.PutInt("price", price);
            obj.PutDouble("discount", 1);
            return obj;
        }

        /// <summary>
        /// A weapon buy takes the gold, adds the weapon at once, and opens the new-weapon notice on
        /// the reply. A second buy past the limit and a buy the gold cannot cover are both refused.
        /// </summary>
        [Fact]
        public void AWeaponBoughtOnTheWeaponPagePaysGoesToTheStorageAndIsRefusedPastItsLimitOrTheMoney()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("weaponInShop", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                ISFSArray weapons = new SFSArray();
                // P96 costs 100 gold with a limit of 1. S96 costs 500 with cbNum 0.
                weapons.AddSFSObject(StoreWeapon(61, 9601, 100, 1));
                weapons.AddSFSObject(StoreWeapon(62, 9602, 500, 0));
                reply.PutSFSArray("weapon", weapons);
                call.Reply("weaponInShop", reply);
            });
            StandInServer.OnExtension("buyWeapon", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                call.Reply("buyWeapon", reply);
            });
            // 250 gold: enough for P96, then 150 left, which is short of S96's 500.
            Money(0, 250);
            var template = new GameObject("WeaponGood").AddComponent<ShopGoodWeaponItem>();
            template.uiShopGoodBasicItem = new uiShopGoodBasicItem { Text_Name = NewText("Text_Name"), Text_Price = NewText("Text_Price"), Text_ByTimerRate = NewText("Text_ByTimerRate") };
            template.uiShopGoodBasicItem.Text_Name.transform.SetParent(template.transform);
            template.uiShopGoodBasicItem.Text_Price.transform.SetParent(template.transform);
            template.uiShopGoodBasicItem.Text_ByTimerRate.transform.SetParent(template.transform);
            template.uiShopGoodWeaponItem = new ShopGoodWeaponItem.UIShopGoodWeaponItem();
            var shop = new GameObject("Shop_Control").AddComponent<ShopPageControl>();
            shop.PageObj = new GameObject("Shop_Page");
            shop.CreateWeapon = Create(template.gameObject);
            // The consumable list is also given, as opening the shop uses it too.
            shop.CreateConsumable = Create(ConsumableItem().gameObject);

            // Opening the shop sends the weapon-store request.
            shop.SetPageActive();
            connection.ProcessEvents();
            ShopGoodWeaponItem[] goods = shop.CreateWeapon.Parent_List.GetComponentsInChildren<ShopGoodWeaponItem>();
            Assert.Equal(2, goods.Length);
            // Weapon names are shown in brackets.
            Assert.Equal("[P96]", goods[0].uiShopGoodBasicItem.Text_Name.text);
            Assert.Equal("100", goods[0].uiShopGoodBasicItem.Text_Price.text);
            // 1 of 1 buys left for P96.
            Assert.Equal("1/1次", goods[0].uiShopGoodBasicItem.Text_ByTimerRate.text);

            goods[0].OnClick_Buy();
            ExtensionCall sent = StandInServer.Received.Find(c => c.Command == "buyWeapon");
            Assert.Equal(61, sent.Params.GetInt("goodsId"));
            // The buy request sends the store goods id and the sale type.
            Assert.Equal((int)StoreWeaponBuyType.Sale, sent.Params.GetInt("type"));
            // Gold drops before any reply: 250 − 100 = 150. The new weapon is already listed,
            // taken by purchase, and marked as the newest.
            Assert.Equal(150, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            PlayerWeaponModel bought = Assert.Single(PlayerWeaponBll.GetPlayerAllWeapon());
            Assert.Equal(9601, bought.WeaponId);
            Assert.Equal(WeaponTakeTypeEnum.Buy, bought.TakeType);
            Assert.Equal(bought.PlayerWeaponId, UICommonPageData.NewWeaponnewId);
            // The bought good hides from the list.
            Assert.False(goods[0].gameObject.activeSelf);
            connection.ProcessEvents();
            // The reply brings up the new-weapon notice.
            Assert.Equal(CommonToolPageManager.UpgradeSuccessType.WeaponGetNew, tools.ThisUpgradeSuccessType);

            // once more (its info page keeps a buy button), and a rifle dearer than the gold left
            goods[0].OnClick_Buy();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(MelvaLio.Constant.LocalizetionKeyConstant.StoreWeaponBuyNumIsLimit), tools.Current_Tips);
            // S96's 500 gold is more than the 150 left.
            goods[1].OnClick_Buy();
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(MelvaLio.Constant.LocalizetionKeyConstant.PlayerSoftMoneyNotEnough), tools.Current_Tips);
            // Only the first buy reached the server, and the weapons and gold are unchanged since
            // then.
            Assert.Single(StandInServer.Received, c => c.Command == "buyWeapon");
            Assert.Single(PlayerWeaponBll.GetPlayerAllWeapon());
            Assert.Equal(150, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
        }

        /// <summary>
        /// Selling a stored consumable prices the count chosen at the materialsprice row, pays at
        /// once, tells the server, and closes both pages a moment later.
        /// </summary>
        [Fact]
        public void AConsumableSoldFromItsSalePagePaysItsPriceForTheNumberChosenAndTellsTheServer()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            EngineRun.ConnectToServer();
            // Four flashbangs to sell, at 15 gold each per the materialsprice row.
            PlayerConsumeBll.AddPlayerConsume(9103, 4);
            // the storage's good info page, with its consumable and its sale page inside
            var info = new GameObject("GoodInfo_Control");
            // The info page's GameObject stays inactive until its children and fields are set, so
            // its Awake sees them all.
            info.SetActive(false);
            var page = info.AddComponent<GoodInfoPageControl>();
            page.PageObj = new GameObject("GoodInfo_Page");
            page.Button_Sold = new GameObject("Button_Sold").AddComponent<Button>();
            var shown = new GameObject("Consumable").AddComponent<GoodConsumableItem>();
            shown.uiConsumableItem = new GoodConsumableItem.UIGoodConsumableItem();
            shown.transform.SetParent(info.transform);
            var soldObj = new GameObject("GoodSold_Control");
            soldObj.transform.SetParent(info.transform);
            var sold = soldObj.AddComponent<GoodSoldPageControl>();
            sold.PageObj = new GameObject("GoodSold_Page");
            sold.uiGoodSold = new GoodSoldPageControl.UIGoodSold { Text_Name = NewText("Text_Name"), Text_MaxNumber = NewText("Text_MaxNumber"), Text_SoldNumber = NewText("Text_SoldNumber"), Text_SoldTotalMoney = NewText("Text_SoldTotalMoney") };
            var input = new GameObject("InputNumber").AddComponent<InputField>();
            // The input field shows its number through the sale page's count text.
            input.textComponent = sold.uiGoodSold.Text_SoldNumber;
            sold.uiGoodSold.Text_SoldNumber.transform.SetParent(input.transform);
            // A stored good opens the info page by this name.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "GoodInfoPage", BasicPageCon = page });
            info.SetActive(true);
            var stored = new GameObject("Good").AddComponent<GoodConsumableItem>();
            stored.uiConsumableItem = new GoodConsumableItem.UIGoodConsumableItem();
            // The stored item is built from the storage row for 9103.
            stored.UpdateData(PlayerConsumeBll.GetPlayerConsumeModel(9103));

            // Clicking the stored flashbang opens the info page and fills the sale page with its
            // name and the 4 held.
            stored.OnClick_Consumable();
            Assert.True(page.PageObj.activeSelf);
            Assert.Equal("Flashbang", sold.uiGoodSold.Text_Name.text);
            Assert.Equal("4", sold.uiGoodSold.Text_MaxNumber.text);
            page.OnClick_GoToSoldPage();
            Assert.True(sold.PageObj.activeSelf);
            sold.OnClick_ChangeSoldNumber(1);
            sold.OnClick_ChangeSoldNumber(1);
            // The count starts at 1, and two +1 clicks make 3. At 15 gold each the total is 3 × 15
            // = 45.
            Assert.Equal("3", sold.uiGoodSold.Text_SoldNumber.text);
            Assert.Equal("45", sold.uiGoodSold.Text_SoldTotalMoney.text);

            sold.OnClick_SoldGoodConfirm();
            // No reply is processed here: the 45 gold and the drop from 4 to 1 flashbang are made
            // at confirmation.
            Assert.Equal(45, PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney));
            Assert.Equal(1, Consumables(9103));
            ExtensionCall sent = Assert.Single(StandInServer.Received, c => c.Command == "saleMateirals");
            // The sale request sends the consumable id as a long, the material type, and the
            // count.
            Assert.Equal(9103L, sent.Params.GetLong("id"));
            Assert.Equal((int)MaterialsTypeEnum.Consumption, sent.Params.GetInt("type"));
            Assert.Equal(3, sent.Params.GetInt("num"));
            Assert.Equal("成功售出", tools.Current_Tips);
            // Both pages close a short time after the sale.
            Engine.RunSeconds(0.3f);
            Assert.False(sold.PageObj.activeSelf);
            Assert.False(page.PageObj.activeSelf);
        }

        /// <summary>
        /// A random gift box opened with a key uses up one box and one key, then shows and stores
        /// the drawn goods. With no key left, the second box is refused without a request.
        /// </summary>
        [Fact]
        public void ARandomGiftOpenedWithItsKeyPutsTheDrawnGoodsInTheStorageAndAGiftWithoutAKeyIsRefused()
        {
            EngineRun.NewScene();
            CommonToolPageManager tools = Tips();
            NewSmartFoxNetConnection connection = EngineRun.ConnectToServer();
            StandInServer.OnExtension("pgrg", call =>
            {
                ISFSObject drawn = new SFSObject();
                drawn.PutInt("mtId", (int)MaterialsTypeEnum.Consumption);
                drawn.PutInt("mId", 9103);
                drawn.PutInt("num", 2);
                // Level, option level, part level and days are all 0 for a plain consumable.
                foreach (string key in new[] { "lv", "olv", "plv", "days" })
                {
                    drawn.PutInt(key, 0);
                }
                ISFSObject items = new SFSObject();
                items.PutSFSArray("arr", new SFSArray());
                items.GetSFSArray("arr").AddSFSObject(drawn);
                ISFSObject reply = new SFSObject();
                reply.PutBool("success", true);
                reply.PutSFSObject("items", items);
                call.Reply("pgrg", reply);
            });
            // the storage holds two gift boxes and one key
            PlayerWeaponFragmentBll.InitData(new SFSArray());
            PlayerWeaponComponentMatBll.InitData(new SFSArray());
            PlayerDefendComponentMatBll.InitData(new SFSArray());
            PlayerMechaMatBll.InitData(new SFSArray());
            PlayerConsumeBll.AddPlayerConsume(9104, 2);
            PlayerConsumeBll.AddPlayerConsume(9105, 1);
            var storage = new GameObject("StorageMaterial").AddComponent<StoragePageMaterialControl>();
            // The storage's patch list gets a bare template, as UpdateData fills it too.
            storage.UICreate_Mode3_Patch = Create(new GameObject("Patch"));
            var storedTemplate = new GameObject("Good").AddComponent<GoodConsumableItem>();
            storedTemplate.uiConsumableItem = new GoodConsumableItem.UIGoodConsumableItem();
            storage.UICreate_Mode4_Consumable = Create(storedTemplate.gameObject);
            // Builds one stored item per storage consumable, which gives the gift box its own
            // item.
            storage.UpdateData();
            var page = new GameObject("RandomGift_Control").AddComponent<RandomGiftPageControl>();
            page.PageObj = new GameObject("RandomGift_Page");
            page.storageConsumeControl = storage;
            page.beforeObject = new GameObject("Before");
            page.afterObject = new GameObject("After");
            page.text_Description = NewText("Description");
            page.uiCreate = Create(GoodsItem().gameObject);
            // The gift box opens the random gift page by this name.
            tools.AllPageList.Add(new CommonToolPageManager.CommonPageItem { Name = "RandomGiftBagPage", BasicPageCon = page });
            GoodConsumableItem gift = storage.GoodConsumableItemList.Find(g => g.playerConsume.ConsumeId == 9104);

            gift.OnClick_Consumable();
            Assert.True(page.PageObj.activeSelf);
            // The description is the box's tip from RandomGiftBoxConfig.
            Assert.Equal("flashbangs or grenades", page.text_Description.text);
            // SendMessage calls OnClick_Sure by name, as the page's sure button does.
            page.SendMessage("OnClick_Sure"); // its button's
            ExtensionCall sent = Assert.Single(StandInServer.Received, c => c.Command == "pgrg");
            // Gift 1, one box opened at a time.
            Assert.Equal(1, sent.Params.GetInt("giftId"));
            Assert.Equal(1, sent.Params.GetInt("number"));
            connection.ProcessEvents();
            Assert.Equal("领取成功", tools.Current_Tips);
            // 2 flashbangs drawn. Boxes go from 2 to 1 and keys from 1 to 0, because the box's
            // cost '5-9105-1' takes one key.
            Assert.Equal(2, Consumables(9103));
            Assert.Equal(1, Consumables(9104));
            Assert.Equal(0, Consumables(9105));
            // The page switches to its after view, listing the drawn goods.
            Assert.True(page.afterObject.activeSelf);
            RedeemKeyItem shown = page.uiCreate.Parent_List.GetComponentInChildren<RedeemKeyItem>();
            Assert.Equal("Flashbang", shown.Name.text);
            Assert.Equal("2", shown.Number.text);

            // the other box: no key left
            gift = storage.GoodConsumableItemList.Find(g => g.gameObject.activeSelf && g.playerConsume.ConsumeId == 9104);
            gift.OnClick_Consumable();
            // Reopened, the page is back on its before view.
            Assert.True(page.beforeObject.activeSelf);
            page.SendMessage("OnClick_Sure");
            // With no key left, the tip for localization code 55002 shows and the page closes.
            Assert.Equal(LocalizationBll.Instance.GetContentByCode(55002), tools.Current_Tips);
            Assert.False(page.PageObj.activeSelf);
            Assert.Single(StandInServer.Received, c => c.Command == "pgrg");
            // Still one pgrg request and one box: the refusal took nothing.
            Assert.Equal(1, Consumables(9104));
        }
    }
}
