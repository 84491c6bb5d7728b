/*
 * Empty data-access class over GameBaseDal; it adds no queries or state.
 */
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 技术数值属性配置
    /// </summary>
    public class TechDataConfigDal : GameBaseDal
    {
        public TechDataConfigDal()
        {
        }
    }
}
