// The PVP balance props of a player's on-hand weapons: the props of the highest balance level band not above the player's level
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class PvpBalanceBll : Singleton<PvpBalanceBll>
    {
        /// <summary>
        /// Sorted ascending by userLevel by the query in Initialize; GetBalanceProp depends on this
        /// order to take the highest band.
        /// </summary>
        private List<Parameters> balanceList = new List<Parameters>();

        protected override void Initialize()
        {
            balanceList = PvpDataDal.GetData("select * from pvpbalance order by userLevel");
        }

        public Dictionary<WeaponOnHandTypeEnum, Parameters> GetCurrentPlayerBalancePropDic()
        {
            int userLevel = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
            Dictionary<WeaponOnHandTypeEnum, Parameters> dic = new Dictionary<WeaponOnHandTypeEnum, Parameters>();
            // Only the Primary and Secondary keys are filled here, whatever the player holds.
            dic.Add(WeaponOnHandTypeEnum.Primary, GetBalanceProp(userLevel, WeaponOnHandTypeEnum.Primary));
            dic.Add(WeaponOnHandTypeEnum.Secondary, GetBalanceProp(userLevel, WeaponOnHandTypeEnum.Secondary));
            return dic;
        }

        public Dictionary<WeaponOnHandTypeEnum, Parameters> GetOtherPlayerBalancePropDic(Parameters playerInfo, List<Parameters> weaponInfoList)
        {
            int userLevel = playerInfo.GetInt("userLevel");
            Dictionary<WeaponOnHandTypeEnum, Parameters> dic = new Dictionary<WeaponOnHandTypeEnum, Parameters>();
            foreach (Parameters weapon in weaponInfoList)
            {
                WeaponOnHandTypeEnum onHandType = (WeaponOnHandTypeEnum)weapon.GetInt("onHandType");
                // Skips None and any on-hand type already added, so two weapons of one type give
                // one entry and Add never meets a duplicate key.
                if (onHandType != WeaponOnHandTypeEnum.None && !dic.ContainsKey(onHandType))
                {
                    dic.Add(onHandType, GetBalanceProp(userLevel, onHandType));
                }
            }
            return dic;
        }

        private Parameters GetBalanceProp(int userLevel, WeaponOnHandTypeEnum onHandType)
        {
            // FindAll keeps the list's order, so the rows stay ascending by userLevel.
            List<Parameters> rows = balanceList.FindAll(p => p.GetInt("onHandType") == (int)onHandType && p.GetInt("userLevel") <= userLevel);
            Parameters prop = new Parameters();
            if (rows.Count == 0)
            {
                // A level below every band of this type gives an empty Parameters, not null.
                return prop;
            }
            // Example: Primary bands at levels 1, 10 and 20 with userLevel 15 leave rows at 1 and
            // 10, so bandLevel is 10 and only the props of level 10 are returned.
            int bandLevel = rows[rows.Count - 1].GetInt("userLevel");
            foreach (Parameters p in rows.FindAll(r => r.GetInt("userLevel") == bandLevel))
            {
                prop.PutDouble(p.GetUtfString("propKey"), p.GetDouble("propVal"));
            }
            return prop;
        }
    }
}
