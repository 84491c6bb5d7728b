using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Dal;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Game.Rule;
using MelvaLio.Model;
using Xunit;

namespace Game.Tests
{
    // The Blls that read their table once are loaded with their rows before any test runs (other areas' tests use them too).
    static class OnceLoadedData
    {
        /// <summary>
        /// These rows go in from TestData.SetUp before any Bll reads its table. Code 1001 has a
        /// zh_cn and an en row, and LocalizedTextIsFoundByItsCode expects the zh_cn text "ok", so
        /// the en row checks which language is picked.
        /// </summary>
        internal static void Rows()
        {
            GameBaseDal.GetSqliteDatabase().ExecuteScript("insert into localization(id,language,content) values (1001,'zh_cn','ok'),(1001,'en','no'),(28010,'zh_cn','兑换码长度不对');"
                + "insert into nicknamesensitive(word) values ('bad');");
        }

        internal static void Load()
        {
            // The code 0 and the empty string are there only to make each Bll read its table now;
            // the results are dropped.
            LocalizationBll.Instance.GetContentByCode(0);
            NickNameSensitiveBll.Instance.ReturnNewChatText(string.Empty);
        }
    }

    public class DataTests
    {
        // Every row of these tests goes in before any test runs, and the Blls that read their table once and that these
        // tests check are loaded at once: other areas' tests read some of them too, and they change the database path.
        internal static void Rows()
        {
            // The mecha formula test and the enemy attack test in IngameTests take their expected
            // numbers from these constants. Changing any value here changes those numbers.
            Insert("insert into fightcalcbase(propKey,propVal) values ('" + RuleConst.MAX_OPEN_LV + "',10),('" + RuleConst.DEF_D1 + "',10),('" + RuleConst.DEF_D2 + "',0),('"
                + RuleConst.DEF_D3 + "',1),('" + RuleConst.DEF_D4 + "',0),('" + RuleConst.EXCUSE_DAMAGE_RATE + "',0.8),('" + RuleConst.CLIP_SIZE_L1 + "',1),('"
                + RuleConst.MIN_RATE_CLIP + "',0),('" + RuleConst.MAX_RATE_CLIP + "',0.5),('" + RuleConst.SUNDER_ARMOR_P1 + "',1),('" + RuleConst.MAX_SUNDER_ARMOR_RATE + "',0.3);");
            // GetWeaponLevelProp(1, 3) reads the level 3, star 1 rows, so its arguments are (star,
            // level). The level 4 row makes sure the lookup keys on the level.
            Insert("insert into mfweaponlevelprop(level,starLevel,propkey,propVal) values (3,1,'atk',12.5),(3,1,'hp',40),(4,1,'atk',14);");
            // Only the type 2 rows are summed, per colour level: 5 + 7 = 12 for colour level 1 and
            // 1 for colour level 2. The type 1 row's 9 must not show up in either sum.
            Insert("insert into mfweaponcomponentupgradecost(type,starLevel,level,matColorLevel,number) values (2,1,2,1,5),(2,1,3,1,7),(2,1,3,2,1),(1,1,3,1,9);");
            // The grade B row shares level 5, so the lookup has to key on both level and grade.
            Insert("insert into employeelevelprop(level,grade,propKey,propVal) values (5,'A','hp',300),(5,'A','atk',42.5),(5,'B','hp',200);");
            // These are read as the PVP and PVC rules. GVE has no row, and the expected result for
            // it is null.
            Insert("insert into GameRuleConfig(GameModel,Rule,Reward) values (1,'kill them all','gold x2'),(3,'hold the line','crystal');");
            // calcBaseVal is each property's weight in CalculateMechaFirePower: ATK 100*2 = 200,
            // Acc 10*0.5 = 5, fireRate 1.2*1, clip 30*0.1 = 3, CRT 0.5*3 = 1.5, pierce 4*1. The 0
            // weight gives the last term 0.
            Insert("insert into gameproptype(propKey,propName,targetObject,calcBaseVal) values ('atk','a',1,2),('hit','h',1,0.5),('speed','s',1,1),('clip','c',1,0.1),('crit','cr',1,3),('per','p',1,1),('res','r',1,0);");
            // Weapon 7002's row checks that the lookup keys on the weapon id. Colour levels 3 and
            // 4 are read as BULE and PURPLE; there is no ORANGE row.
            Insert("insert into newmfweaponcolorlevelprop(weaponid,colorlv,propkey,propVal) values (7001,3,'atk',15),(7001,3,'crit',2),(7001,4,'atk',22),(7002,3,'atk',99);");
        }

        internal static void Load()
        {
            WeaponLevelPropBll.Instance.GetWeaponLevelProp(0, 0);
            // GetHashCode only touches Instance, so the Bll is made, and reads its table, now.
            WeaponComponentUpgradeCostBll.Instance.GetHashCode();
            EmployeeLevelPropBll.Instance.GetEmployeeLevelPropModel(0, string.Empty);
            GameRuleBll.Instance.GetRuleByGameModel(0);
            GamePropTypeBll.Instance.GetGameCalcPropVal();
            NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(0, 0);
            FightCalculateFormulaBaseBll.Instance.GetFightCalculateFormulaBaseDic();
        }

        static void Insert(string sql)
        {
            GameBaseDal.GetSqliteDatabase().ExecuteScript(sql);
        }

        [Fact]
        public void WeaponLevelPropertiesComeFromTheTable()
        {
            Dictionary<string, double> props = WeaponLevelPropBll.Instance.GetWeaponLevelProp(1, 3);
            Assert.Equal(12.5, props["atk"]);
            Assert.Equal(40d, props["hp"]);
            // A star level with no rows gives null, not an empty dictionary.
            Assert.Null(WeaponLevelPropBll.Instance.GetWeaponLevelProp(1, 9));
        }

        [Fact]
        public void LocalizedTextIsFoundByItsCode()
        {
            Assert.Equal("ok", LocalizationBll.Instance.GetContentByCode(1001));
            // A code with no row gives the code back as its text.
            Assert.Equal("1002", LocalizationBll.Instance.GetContentByCode(1002));
        }

        [Fact]
        public void SensitiveWordsAreMaskedAndRefusedInNames()
        {
            Assert.Equal("a *** day", NickNameSensitiveBll.Instance.ReturnNewChatText("a bad day"));
            // The name is refused because it contains "bad", not only when it equals it.
            Assert.False(NickNameSensitiveBll.Instance.CheckLegionNameIsRight("badguys"));
            Assert.True(NickNameSensitiveBll.Instance.CheckLegionNameIsRight("goodguys"));
        }
        [Fact]
        public void ModelReadsItsRowAndLeavesBlankCellsUnset()
        {
            var table = new DataTable();
            foreach (var c in new[] { "level", "grade", "propKey", "propVal" }) table.Columns.Add(c);
            // Every column is a string column, so the model parses "12" itself. It trims " B " to
            // "B", and the empty propVal stays 0.
            var model = new EmployeeLevelPropModel(table.Rows.Add("12", " B ", "atk", ""));
            Assert.Equal(12, model.Level);
            Assert.Equal("B", model.Grade);
            Assert.Equal("atk", model.PropKey);
            Assert.Equal(0d, model.PropVal);
        }

        [Fact]
        public void PlayerWeaponIdGivesBackItsOrderIndex()
        {
            long id = MaterialsIdConvertUtils.BuildNewPlayerWeaponId(1001, 7, 42);
            // With 1001, 7 and 42 the id is 100100742, and the index 42 is read back from it.
            Assert.Equal(100100742L, id);
            Assert.Equal(42, MaterialsIdConvertUtils.GetPlayerWeaponIndexNum(id, 1001, 7));
            // A first id of 0 gives 0.
            Assert.Equal(0L, MaterialsIdConvertUtils.BuildNewPlayerWeaponId(0, 7, 42));
        }
        [Fact]
        public void ComponentUpgradeCostAddsTheMaterialsOfEachLevel()
        {
            Dictionary<int, int> cost = WeaponComponentUpgradeCostBll.Instance.GetUpgradeComponetNeeAllMaterialsMap(WeaponComponentTypeEnum.GUNBODY, 1, 3, WeaponTypeEnum.Rifle, 1);
            Assert.Equal(2, cost.Count);
            Assert.Equal(12, cost[121]);
            Assert.Equal(1, cost[122]);
        }

        [Fact]
        public void EmployeeLevelPropertiesAreFoundByLevelAndGrade()
        {
            Dictionary<string, double> props = EmployeeLevelPropBll.Instance.GetEmployeeLevelPropModel(5, "A");
            Assert.Equal(300d, props["hp"]);
            Assert.Equal(42.5, props["atk"]);
            Assert.Null(EmployeeLevelPropBll.Instance.GetEmployeeLevelPropModel(6, "A"));
        }

        [Fact]
        public void GameRulesAndRewardsAreReadPerMode()
        {
            Assert.Equal("kill them all", GameRuleBll.Instance.GetRuleByGameModel((int)GameModel.PVP));
            Assert.Equal("crystal", GameRuleBll.Instance.GetRewardByGameModel((int)GameModel.PVC));
            Assert.Null(GameRuleBll.Instance.GetRuleByGameModel((int)GameModel.GVE));
        }
            [Fact]
        public void MechaPropertiesGoThroughTheFightFormulasAndTheirCaps()
        {
            // level 10 with D2=0, D3=1, D4=0: every formula divides by 100
            var weapon = new Dictionary<string, double> { { "bulletbasenum", 2 }, { "shootperiod", 0.5 }, { "correction", 0.5 }, { "atkloop", 1 } };

            // armour 10 takes half of atk 100; one shot cycle (0.5+0.5) over 2 bullets
            Assert.Equal(25, MechaRuleManager.GetMechaPropPercent(100, "atk", weapon), 6);
            // clip 20 gives 20/100 of the 0..0.5 range; clip 200 is capped at 0.5
            Assert.Equal(2.2, MechaRuleManager.GetMechaPropPercent(20, "clip", weapon), 6);
            Assert.Equal(3, MechaRuleManager.GetMechaPropPercent(200, "clip", weapon), 6);
            // pierce 100 would break half the armour but is capped at 30 %
            Assert.Equal(30, MechaRuleManager.GetMechaPropPercent(100, "per", weapon), 6);
            // A property key with no formula gives 0.
            Assert.Equal(0, MechaRuleManager.GetMechaPropPercent(100, "unknown", weapon));
        }

        [Fact]
        public void MechaFirePowerWeighsEachPropertyByItsBase()
        {
            var mecha = new MechaFinalDataModel { ATK = 100, Acc = 10, fireRate = 1.2, clip = 30, CRT = 0.5, pierce = 4, reload = 9 };
            // 200 + 5 + 1.2 + 3 + 1.5 + 4 + 0 = 214.7, rounded
            Assert.Equal(215, MechaRuleManager.CalculateMechaFirePower(mecha));
            // A negative result comes back as 0.
            Assert.Equal(0, MechaRuleManager.CalculateMechaFirePower(new MechaFinalDataModel { ATK = -5 }));
        }

        [Fact]
        public void WeaponStarPropertiesFollowItsQuality()
        {
            // what PlayerWeaponModel.WeaponStarProp reads for the weapon's quality
            Dictionary<string, double> blue = NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(7001, (int)QualityEnum.BULE);
            Assert.Equal(15d, blue["atk"]);
            Assert.Equal(2d, blue["crit"]);
            Assert.Equal(22d, NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(7001, (int)QualityEnum.PURPLE)["atk"]);
            Assert.Null(NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(7001, (int)QualityEnum.ORANGE));
        }
    }
}
