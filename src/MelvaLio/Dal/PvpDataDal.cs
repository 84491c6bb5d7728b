// Reads the PVP config tables (grades, military ranks, balance props) as Parameters rows
namespace MelvaLio.Dal
{
    /// <summary>
    /// Declares no members of its own beyond an empty constructor.
    /// </summary>
    public class PvpDataDal : GameBaseDal
    {
        public PvpDataDal()
        {
        }
    }
}
