// Reads the small config tables of SimpleDataConfigBll as Parameters rows
namespace MelvaLio.Dal
{
    public class SimpleDataConfigDal : GameBaseDal
    {
        /// <summary>
        /// Empty constructor; the class adds no other members.
        /// </summary>
        public SimpleDataConfigDal()
        {
        }
    }
}
