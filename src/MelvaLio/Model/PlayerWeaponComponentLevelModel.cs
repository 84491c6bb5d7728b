/*
 * Holds one assembled component of a player weapon: the weapon and player it belongs to, its
 * component type and level, and a property dictionary. The ISFSObject constructor copies only the
 * keys that are present and starts with an empty property dictionary, while the parameterless
 * constructor leaves that dictionary null. Neither constructor sets WeaponComponentBaseInfo.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace MelvaLio.Model
{
    /// <summary>
    /// 角色武器组装等级Model
    /// </summary>
    public class PlayerWeaponComponentLevelModel 
    {
        public PlayerWeaponComponentLevelModel() { }
        public PlayerWeaponComponentLevelModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("playerWeaponId"))
            {
                PlayerWeaponId = sfsObj.GetLong("playerWeaponId");
            }
            if (sfsObj.ContainsKey("playerId"))
            {
                PlayerId = sfsObj.GetInt("playerId");
            }
            if (sfsObj.ContainsKey("type"))
            {
                WeaponComponentType = (WeaponComponentTypeEnum)sfsObj.GetInt("type");
            }
            if (sfsObj.ContainsKey("level"))
            {
                Level = sfsObj.GetInt("level");
            }
            // Starts empty; PlayerWeaponModel merges this dictionary for each attached component
            // when it builds weapon properties.
            WeaponComponentLevelPropDic = new Dictionary<string, double>();
        }
        /// <summary>
        /// 武器Id
        /// </summary>
        public long PlayerWeaponId { get; set; }
        /// <summary>
        /// 玩家Id
        /// </summary>
        public int PlayerId { get; set; }
        /// <summary>
        /// 武器组装部件类型
        /// </summary>
        public WeaponComponentTypeEnum WeaponComponentType { get; set; }
        /// <summary>
        /// 组装基础信息 
        /// </summary>
        public WeaponComponentBaseInfoModel WeaponComponentBaseInfo { get; set; }
        /// <summary>
        /// 当前等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 受成长型影响属性
        /// </summary>
        public Dictionary<string, double> WeaponComponentLevelPropDic { get; set; }



    }
}
