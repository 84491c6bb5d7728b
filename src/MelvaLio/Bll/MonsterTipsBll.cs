/*
 * Holds the monster appearance tips read from the monstertips table through GameBaseDal;
 * Initialize replaces the list with the query's rows.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 怪物出场提示(按关卡等级和怪物编号)
    /// </summary>
    public class MonsterTipsBll : Singleton<MonsterTipsBll>
    {
        public List<Parameters> MonsterTips = new List<Parameters>();

        protected override void Initialize()
        {
            MonsterTips = GameBaseDal.GetData("select level,isBoss,ic,tips from monstertips;");
        }
    }
}
