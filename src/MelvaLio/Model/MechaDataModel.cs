/*
 * Holds the read-only data models for mechas: base stats, cannon and skill definitions, skill,
 * cannon and level upgrade rows, and star effects. Most models are filled once in a constructor,
 * from either a SmartFoxServer ISFSObject or a System.Data DataRow. Their setters are private, so
 * values cannot change after construction. DataRow constructors copy a column only when its cell
 * is non-null and its text is non-empty, so absent values stay 0 or null. The cannon and level
 * upgrade models also split their cost strings on ';' into CommonItemModel lists.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using MelvaLio.Base.Utils;
using System.Data;


namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲数据类型装换后的机甲数据model
    /// </summary>
    public class MechaDataConvertModel
    {
        public MechaDataConvertModel(PlayerMechaModel model)
        {
            
        }

        /// <summary>
        /// 最大能量值
        /// </summary>
        public int maxEnergy { get; private set; }
        /// <summary>
        /// 每秒回复值
        /// </summary>
        public int secRecover { get; private set; }
        /// <summary>
        /// 击杀回能值
        /// </summary>
        public int killRecover { get; private set; }
        /// <summary>
        /// 每秒伤害
        /// </summary>
        public int secDMG { get; private set; }
        /// <summary>
        /// 血量伤害
        /// </summary>
        public int hpDMG { get; private set; }
        /// <summary>
        /// 攻击力
        /// </summary>
        public int DMG { get; private set; }
        /// <summary>
        /// 暴击率
        /// </summary>
        public int CRT { get; private set; }
        /// <summary>
        /// 射击速度
        /// </summary>
        public int fireRate { get; private set; }
        /// <summary>
        /// 穿透
        /// </summary>
        public int pierce { get; private set; }
        /// <summary>
        /// 弹夹
        /// </summary>
        public int clip { get; private set; }
        /// <summary>
        /// 装填时间
        /// </summary>
        public int reload { get; private set; }
        /// <summary>
        /// 精准度
        /// </summary>
        public int Acc { get; private set; }
    }
    
    /// <summary>
    /// 火炮数据类型装换后的火炮数据模型
    /// </summary>
    public class CannonDataConvertModel
    {
        public CannonDataConvertModel()
        {

        }
    }

    /// <summary>
    /// 机甲固定数据模型
    /// </summary>
    public class MechaBaseDataModel
    {
        /// <summary>
        /// Reads each value by key from a server object. Keys match the property names except
        /// "Clip", which fills clip. mechaId and maxEnergy are read as ints, mechaName as a string,
        /// and the rest as doubles.
        /// </summary>
        public MechaBaseDataModel(ISFSObject sfsObj)
        {
            // A null object returns here and leaves every property at 0 or null.
            if (sfsObj == null) return;
            mechaId        = sfsObj.GetInt("mechaId");
            mechaName      = sfsObj.GetUtfString("mechaName");
            maxEnergy      = sfsObj.GetInt("maxEnergy");
            secRecover     = sfsObj.GetDouble("secRecover");
            killRecover    = sfsObj.GetDouble("killRecover");
            secDMG         = sfsObj.GetDouble("secDMG");
            hpDMG          = sfsObj.GetDouble("hpDMG");
            DMG            = sfsObj.GetDouble("DMG");
            CRT            = sfsObj.GetDouble("CRT");
            fireRate       = sfsObj.GetDouble("fireRate");
            pierce         = sfsObj.GetDouble("pierce");
            clip           = sfsObj.GetDouble("Clip");
            Acc            = sfsObj.GetDouble("Acc");

            pHP            = sfsObj.GetDouble("pHP");
            pDEF           = sfsObj.GetDouble("pDEF");
            pCRT           = sfsObj.GetDouble("pCRT");
            pReload        = sfsObj.GetDouble("pReload");
            pItemCD        = sfsObj.GetDouble("pItemCD");
            pMove          = sfsObj.GetDouble("pMove");
            pDR            = sfsObj.GetDouble("pDR");
            pSkill         = sfsObj.GetDouble("pSkill");
        }

        /// <summary>
        /// Reads the same values from a table row. A DBNull cell converts to an empty string, so it
        /// is skipped like an empty one and the property keeps 0 or null. A column missing from the
        /// table makes the row indexer throw. Text that int.Parse or double.Parse cannot read
        /// throws FormatException, so one bad cell aborts the whole row.
        /// </summary>
        public MechaBaseDataModel(DataRow row)
        {
            if (row["mechaId"] != null && row["mechaId"].ToString() != string.Empty)
            {
                // int.Parse rejects decimals, so "3.0" in an int column throws, while the double
                // columns accept it.
                mechaId = int.Parse(row["mechaId"].ToString());
            }
            if (row["mechaName"] != null && row["mechaName"].ToString() != string.Empty)
            {
                mechaName = row["mechaName"].ToString();
            }
            if (row["maxEnergy"] != null && row["maxEnergy"].ToString() != string.Empty)
            {
                maxEnergy = int.Parse(row["maxEnergy"].ToString());
            }
            if (row["secRecover"] != null && row["secRecover"].ToString() != string.Empty)
            {
                // double.Parse uses the current culture, so whether "1.5" parses as one and a half
                // depends on that culture's decimal separator.
                secRecover = double.Parse(row["secRecover"].ToString());
            }
            if (row["killRecover"] != null && row["killRecover"].ToString() != string.Empty)
            {
                killRecover = double.Parse(row["killRecover"].ToString());
            }
            if (row["secDMG"] != null && row["secDMG"].ToString() != string.Empty)
            {
                secDMG = double.Parse(row["secDMG"].ToString());
            }
            if (row["hpDMG"] != null && row["hpDMG"].ToString() != string.Empty)
            {
                hpDMG = double.Parse(row["hpDMG"].ToString());
            }
            if (row["DMG"] != null && row["DMG"].ToString() != string.Empty)
            {
                DMG = double.Parse(row["DMG"].ToString());
            }
            if (row["CRT"] != null && row["CRT"].ToString() != string.Empty)
            {
                CRT = double.Parse(row["CRT"].ToString());
            }
            if (row["fireRate"] != null && row["fireRate"].ToString() != string.Empty)
            {
                fireRate = double.Parse(row["fireRate"].ToString());
            }
            if (row["pierce"] != null && row["pierce"].ToString() != string.Empty)
            {
                pierce = double.Parse(row["pierce"].ToString());
            }
            // The column is "Clip" with a capital C, the same as the server key.
            if (row["Clip"] != null && row["Clip"].ToString() != string.Empty)
            {
                clip = double.Parse(row["Clip"].ToString());
            }
            if (row["Acc"] != null && row["Acc"].ToString() != string.Empty)
            {
                Acc = double.Parse(row["Acc"].ToString());
            }
            if (row["pHP"] != null && row["pHP"].ToString() != string.Empty)
            {
                pHP = double.Parse(row["pHP"].ToString());
            }
            if (row["pDEF"] != null && row["pDEF"].ToString() != string.Empty)
            {
                pDEF = double.Parse(row["pDEF"].ToString());
            }
            if (row["pCRT"] != null && row["pCRT"].ToString() != string.Empty)
            {
                pCRT = double.Parse(row["pCRT"].ToString());
            }
            if (row["pReload"] != null && row["pReload"].ToString() != string.Empty)
            {
                pReload = double.Parse(row["pReload"].ToString());
            }
            if (row["pItemCD"] != null && row["pItemCD"].ToString() != string.Empty)
            {
                pItemCD = double.Parse(row["pItemCD"].ToString());
            }
            if (row["pMove"] != null && row["pMove"].ToString() != string.Empty)
            {
                pMove = double.Parse(row["pMove"].ToString());
            }
            if (row["pDR"] != null && row["pDR"].ToString() != string.Empty)
            {
                pDR = double.Parse(row["pDR"].ToString());
            }
            if (row["pSkill"] != null && row["pSkill"].ToString() != string.Empty)
            {
                pSkill = double.Parse(row["pSkill"].ToString());
            }
        }
        /// <summary>
        /// Leaves every property at its default: 0, or null for mechaName.
        /// </summary>
        public MechaBaseDataModel()
        {
            
        }
        /// <summary>
        /// Setters are private, so only the constructors above can assign these values.
        /// </summary>
        public int mechaId { get; private set; }
        public string mechaName { get; private set; }
        public int maxEnergy { get; private set; }
        public double secRecover { get; private set; }
        public double killRecover { get; private set; }
        public double secDMG { get; private set; }
        public double hpDMG { get; private set; }
        public double DMG { get; private set; }
        public double CRT { get; private set; }
        public double fireRate { get; private set; }
        public double pierce { get; private set; }
        public double clip { get; private set; }
        public double reload { get; private set; }
        public double Acc { get; private set; }

        public double pHP { get; private set; }
        public double pDEF { get; private set; }
        public double pCRT { get; private set; }
        /// <summary>
        /// 人物cd冷却
        /// </summary>
        public double pReload { get; private set; }
        /// <summary>
        /// 人物道具cd冷却
        /// </summary>
        public double pItemCD { get; private set; }
        public double pMove { get; private set; }
        public double pDR { get; private set; }
        public double pSkill { get; private set; }
        
    }

    /// <summary>
    /// 机甲火炮固定数据模型
    /// </summary>
    public class MechaCannonBaseDataModel
    {
        /// <summary>
        /// Reads id, name and icon from a row; blank cells leave cannonId at 0 and the strings
        /// null.
        /// </summary>
        public MechaCannonBaseDataModel(DataRow row)
        {
            if (row["cannonId"] != null && row["cannonId"].ToString() != string.Empty)
            {
                cannonId = int.Parse(row["cannonId"].ToString());
            }
            if (row["cannonName"] != null && row["cannonName"].ToString() != string.Empty)
            {
                cannonName = row["cannonName"].ToString();
            }
            if (row["cannonIcon"] != null && row["cannonIcon"].ToString() != string.Empty)
            {
                cannonIcon = row["cannonIcon"].ToString();
            }
        }
        /// <summary>
        /// Leaves cannonId at 0 and both strings null.
        /// </summary>
        public MechaCannonBaseDataModel()
        {
            
        }
        public int cannonId { get; private set; }
        public string cannonName { get; private set; }
        public string cannonIcon { get; private set; }
    }

    /// <summary>
    /// 机甲技能固定数据模型
    /// </summary>
    public class MechaSkillBaseDataModel
    {
        public MechaSkillBaseDataModel()
        {
            
        }
        /// <summary>
        /// The "description" column fills skillDescription; skillId, skillType and deepType are int
        /// columns and throw on decimal text.
        /// </summary>
        public MechaSkillBaseDataModel(DataRow row)
        {
            if (row["skillId"] != null && row["skillId"].ToString() != string.Empty)
            {
                skillId = int.Parse(row["skillId"].ToString());
            }
            if (row["skillType"] != null && row["skillType"].ToString() != string.Empty)
            {
                skillType =int.Parse( row["skillType"].ToString());
            }
            if (row["deepType"] != null && row["deepType"].ToString() != string.Empty)
            {
                deepType = int.Parse(row["deepType"].ToString());
            }
            if (row["skillIcon"] != null && row["skillIcon"].ToString() != string.Empty)
            {
                skillIcon = row["skillIcon"].ToString();
            }
            if (row["skillName"] != null && row["skillName"].ToString() != string.Empty)
            {
                skillName = row["skillName"].ToString();
            }
            if (row["description"] != null && row["description"].ToString() != string.Empty)
            {
                skillDescription = row["description"].ToString();
            }
        }
        public int skillType { get; private set; }
        public int skillId { get; private set; }
        public string skillName { get; private set; }
        public int deepType { get; private set; }
        public string skillIcon { get; private set; }
        public string skillDescription { get; private set; }
    }

    /// <summary>
    /// 机甲技能升级数据模型
    /// </summary>
    public class MechaSkillUpGradeModel
    {
        public MechaSkillUpGradeModel()
        {
            
        }
        /// <summary>
        /// One row per skill level. The "skillChance" column fills skillTriggerChance, and
        /// otherProp is kept as raw text.
        /// </summary>
        public MechaSkillUpGradeModel(DataRow row)
        {
            if (row["skillId"] != null && row["skillId"].ToString() != string.Empty)
            {
                skillId = int.Parse(row["skillId"].ToString());
            }
            if (row["skillType"] != null && row["skillType"].ToString() != string.Empty)
            {
                skillType = int.Parse(row["skillType"].ToString());
            }
            if (row["deepType"] != null && row["deepType"].ToString() != string.Empty)
            {
                deepType = int.Parse(row["deepType"].ToString());
            }
            if (row["sourceLevel"] != null && row["sourceLevel"].ToString() != string.Empty)
            {
                // sourceLevel and skillLevel are int columns, so text such as "2.0" throws.
                sourceLevel = int.Parse(row["sourceLevel"].ToString());
            }
            if (row["skillLevel"] != null && row["skillLevel"].ToString() != string.Empty)
            {
                skillLevel = int.Parse(row["skillLevel"].ToString());
            }
            if (row["skillArea"] != null && row["skillArea"].ToString() != string.Empty)
            {
                skillArea = double.Parse(row["skillArea"].ToString());
            }
            if (row["lifeTime"] != null && row["lifeTime"].ToString() != string.Empty)
            {
                lifeTime = double.Parse(row["lifeTime"].ToString());
            }
            if (row["coldTime"] != null && row["coldTime"].ToString() != string.Empty)
            {
                coldTime = double.Parse(row["coldTime"].ToString());
            }
            if (row["skillEffect"] != null && row["skillEffect"].ToString() != string.Empty)
            {
                skillEffect = double.Parse(row["skillEffect"].ToString());
            }
            if (row["skillChance"] != null && row["skillChance"].ToString() != string.Empty)
            {
                skillTriggerChance = double.Parse(row["skillChance"].ToString());
            }
            if (row["otherProp"] != null && row["otherProp"].ToString() != string.Empty)
            {
                otherProp = row["otherProp"].ToString();
            }
        }
        public int skillType { get; private set; }
        public int skillId { get; private set; }
        public int deepType { get; private set; }
        public int sourceLevel { get; private set; }
        public int skillLevel { get; private set; }
        /// <summary>
        /// These doubles come from double columns and keep 0 when their cells are blank.
        /// </summary>
        public double skillArea { get; private set; }
        public double skillEffect { get; private set; }
        public double skillTriggerChance { get; private set; }
        public double lifeTime { get; private set; }
        public double coldTime { get; private set; }
        /// <summary>
        /// Stored as the cell's text; nothing in this model parses it.
        /// </summary>
        public string otherProp { get; private set; }
    }

    /// <summary>
    /// 火炮升级固定数据
    /// </summary>
    public class MechaCannonUpGradeModel
    {
        /// <summary>
        /// Leaves every value at its default, including null cost lists.
        /// </summary>
        public MechaCannonUpGradeModel()
        {
            
        }
        /// <summary>
        /// Server form, where the "type" key fills upGradeType. No cost strings are read here, so
        /// costReList and costItemList stay null for objects built this way.
        /// </summary>
        public MechaCannonUpGradeModel(ISFSObject sfsObj)
        {
            if (sfsObj == null) return;

            Lv              = sfsObj.GetInt("Lv");
            starLevel       = sfsObj.GetInt("starLevel");
            upGradeType     = sfsObj.GetInt("type");
            Exp             = sfsObj.GetInt("Exp");
            DMG             = sfsObj.GetDouble("DMG");
            reload          = sfsObj.GetDouble("reload");
            area            = sfsObj.GetDouble("area");
            burst           = sfsObj.GetDouble("burst");
        }
        
        /// <summary>
        /// Table form, where the "costMat" column is stored as costItem. After the stat columns,
        /// both cost strings are split into lists.
        /// </summary>
        public MechaCannonUpGradeModel(DataRow row)
        {
            if (row["Lv"] != null && row["Lv"].ToString() != string.Empty)
            {
                Lv = int.Parse(row["Lv"].ToString());
            }
            if (row["costRe"] != null && row["costRe"].ToString() != string.Empty)
            {
                costRe = row["costRe"].ToString();
            }
            if (row["costMat"] != null && row["costMat"].ToString() != string.Empty)
            {
                costItem = row["costMat"].ToString();
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                starLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                upGradeType = int.Parse(row["type"].ToString());
            }
            if (row["Exp"] != null && row["Exp"].ToString() != string.Empty)
            {
                Exp = int.Parse(row["Exp"].ToString());
            }
            if (row["DMG"] != null && row["DMG"].ToString() != string.Empty)
            {
                DMG = double.Parse(row["DMG"].ToString());
            }
            if (row["reload"] != null && row["reload"].ToString() != string.Empty)
            {
                reload = double.Parse(row["reload"].ToString());
            }
            if (row["area"] != null && row["area"].ToString() != string.Empty)
            {
                area = double.Parse(row["area"].ToString());
            }
            if (row["burst"] != null && row["burst"].ToString() != string.Empty)
            {
                burst = double.Parse(row["burst"].ToString());
            }
            // Both lists are created before parsing, so a row with no cost gives empty lists
            // rather than null.
            costItemList = new List<CommonItemModel>();
            costReList = new List<CommonItemModel>();
            if (costItem != null)
            {
                // RemoveEmptyEntries drops blank pieces, so ";;" between two entries yields just
                // those two pieces.
                string[] costStrList = costItem.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < costStrList.Length; i++)
                {
                    // A piece shorter than 16 characters ends the loop, so it and every piece
                    // after it are skipped. For example, pieces of 20, 10 and 20 characters add
                    // only the first.
                    if (costStrList[i].Length < 16)
                    {
                        break;
                    }
                    costItemList.Add(new CommonItemModel(costStrList[i]));
                }
            }
            // Resource costs follow the same split and length rule.
            if (costRe != null)
            {
                string[] costStrList = costRe.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < costStrList.Length; i++)
                {
                    if (costStrList[i].Length < 16)
                    {
                        break;
                    }
                    costReList.Add(new CommonItemModel(costStrList[i]));
                }
            }
        }

        /// <summary>
        /// Raw cost text used only while parsing; it is private, so other code sees just the lists.
        /// </summary>
        private string costRe { get; set; }
        private string costItem { get; set; }

        public int Lv { get; private set; }
        public int starLevel { get; private set; }
        public int upGradeType { get; private set; }
        public int Exp { get; private set; }
        public double DMG { get; private set; }

        public double reload { get; private set; }

        public double area { get; private set; }

        public double burst { get; private set; }
        /// <summary>
        /// Null after the ISFSObject or empty constructor; a list, possibly empty, after the
        /// DataRow constructor.
        /// </summary>
        public List<CommonItemModel> costReList { get; private set; }

        public List<CommonItemModel> costItemList { get; private set; }
    }
    /// <summary>
    /// 机甲升级固定数据模型
    /// </summary>
    public class MechaLevelUpGradeModel
    {
        /// <summary>
        /// Leaves every value at its default, including null cost lists.
        /// </summary>
        public MechaLevelUpGradeModel()
        {
            
        }
        /// <summary>
        /// Server form: reads the level, both cost strings and the stat gains, then builds both
        /// lists through BuildCostList. DMG, clip, pHP and pDEF are read as ints and widened to
        /// double. A null object returns early and leaves the lists null.
        /// </summary>
        public MechaLevelUpGradeModel(ISFSObject sfsObj)
        {
            if (sfsObj == null) return;
            Lv              = sfsObj.GetInt("Lv");
            costRe          = sfsObj.GetUtfString("costRe");
            costItem        = sfsObj.GetUtfString("costItem");
            DMG             = sfsObj.GetInt("DMG");
            clip            = sfsObj.GetInt("clip");
            pHP             = sfsObj.GetInt("pHP");
            pDEF            = sfsObj.GetInt("pDEF");
            costItemList    = BuildCostList(costItem);
            costReList      = BuildCostList(costRe);
        }

        /// <summary>
        /// Splits cost text on ';' into items, and null text gives an empty list. Empty pieces are
        /// kept here, and an empty piece is shorter than 16 characters, so it stops the loop. A
        /// trailing ';' therefore changes nothing, but with two long entries joined by ";;" only
        /// the first is added.
        /// </summary>
        private static List<CommonItemModel> BuildCostList(string cost)
        {
            List<CommonItemModel> list = new List<CommonItemModel>();
            if (cost != null)
            {
                string[] costStrList = cost.Split(new char[] { ';' });
                for (int i = 0; i < costStrList.Length; i++)
                {
                    if (costStrList[i].Length < 16)
                    {
                        break;
                    }
                    list.Add(new CommonItemModel(costStrList[i]));
                }
            }
            return list;
        }

        /// <summary>
        /// Table form of the same data. costRe and costItem stay null when their cells are blank,
        /// and BuildCostList turns null into an empty list.
        /// </summary>
        public MechaLevelUpGradeModel(DataRow row)
        {
            if (row["Lv"] != null && row["Lv"].ToString() != string.Empty)
            {
                Lv = int.Parse(row["Lv"].ToString());
            }
            if (row["costRe"] != null && row["costRe"].ToString() != string.Empty)
            {
                costRe = row["costRe"].ToString();
            }
            if (row["costItem"] != null && row["costItem"].ToString() != string.Empty)
            {
                costItem = row["costItem"].ToString();
            }
            if (row["DMG"] != null && row["DMG"].ToString() != string.Empty)
            {
                DMG = double.Parse(row["DMG"].ToString());
            }
            if (row["clip"] != null && row["clip"].ToString() != string.Empty)
            {
                clip = double.Parse(row["clip"].ToString());
            }
            if (row["pHP"] != null && row["pHP"].ToString() != string.Empty)
            {
                pHP = double.Parse(row["pHP"].ToString());
            }
            if (row["pDEF"] != null && row["pDEF"].ToString() != string.Empty)
            {
                pDEF = double.Parse(row["pDEF"].ToString());
            }
            costItemList    = BuildCostList(costItem);
            costReList      = BuildCostList(costRe);
        }
        public int Lv { get; private set; }
        /// <summary>
        /// The raw cost strings are public here, unlike in MechaCannonUpGradeModel.
        /// </summary>
        public string costRe { get; private set; }
        public string costItem { get; private set; }
        public double DMG { get; private set; }
        public double clip { get; private set; }
        public double pHP { get; private set; }
        public double pDEF { get; private set; }

        /// <summary>
        /// Never null after either data constructor with a non-null source, since BuildCostList
        /// always returns a list; null after the empty constructor.
        /// </summary>
        public List<CommonItemModel> costReList { get; private set; }

        public List<CommonItemModel> costItemList { get; private set; }
    }
    /// <summary>
    /// 机甲星级效果数据模型
    /// </summary>
    public class MechaStarEffectModel
    {
        public MechaStarEffectModel()
        {
            
        }
        /// <summary>
        /// Server form reads four values. unLockMechaId is read only by the DataRow constructor, so
        /// it is 0 here.
        /// </summary>
        public MechaStarEffectModel(ISFSObject sfsObj)
        {
            if (sfsObj == null) return;
            starLevel       = sfsObj.GetInt("starLevel");
            color           = sfsObj.GetInt("color");
            levelLimit      = sfsObj.GetInt("levelLimit");
            skillLimit      = sfsObj.GetInt("skillLimit");
        }
        /// <summary>
        /// Table form, with the same blank-cell rule as the other models; all five columns are
        /// ints.
        /// </summary>
        public MechaStarEffectModel(DataRow row)
        {
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                starLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["color"] != null && row["color"].ToString() != string.Empty)
            {
                color = int.Parse(row["color"].ToString());
            }
            if (row["levelLimit"] != null && row["levelLimit"].ToString() != string.Empty)
            {
                levelLimit = int.Parse(row["levelLimit"].ToString());
            }
            if (row["skillLimit"] != null && row["skillLimit"].ToString() != string.Empty)
            {
                skillLimit = int.Parse(row["skillLimit"].ToString());
            }
            if (row["unLockMechaId"] != null && row["unLockMechaId"].ToString() != string.Empty)
            {
                unLockMechaId = int.Parse(row["unLockMechaId"].ToString());
            }
        }
        public int starLevel { get; private set; }
        public int color { get; private set; }
        public int levelLimit { get; private set; }
        public int skillLimit { get; private set; }
        /// <summary>
        /// Stays 0 when its column is blank or when the model is built from an ISFSObject.
        /// </summary>
        public int unLockMechaId { get; private set; }
    }
}
