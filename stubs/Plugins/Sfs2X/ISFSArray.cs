// Stands for SmartFoxServer 2X's Sfs2X.Entities.Data.ISFSArray: the indexed, typed container the game sends and receives.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray : System.Collections.IEnumerable
    {
        int Size();
        int Count { get; }
        ISFSObject GetSFSObject(int index);

        void AddLong(long val);
        void AddSFSObject(ISFSObject val);
    }
}
