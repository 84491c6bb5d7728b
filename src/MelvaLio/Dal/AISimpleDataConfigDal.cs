/*
 * Empty data-access class over GameBaseDal; it adds no queries or state.
 */
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// ai简易数据配置
    /// </summary>
    public class AISimpleDataConfigDal : GameBaseDal
    {
        public AISimpleDataConfigDal()
        {

        }
    }
}
