// Stands for SmartFoxServer 2X's Sfs2X.Entities.Data.SFSArray: an ordered list of typed values.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Only long and SFSObject elements can be added here, while Sfs2X's SFSArray has an Add method
    /// for each of its data types.
    /// </summary>
    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> dataHolder = new List<SFSDataWrapper>();

        private void Add(int type, object val)
        {
            dataHolder.Add(new SFSDataWrapper(type, val));
        }

        private T Get<T>(int index)
        {
            return (T)dataHolder[index].Data;
        }

        public int Size() { return dataHolder.Count; }
        public int Count { get { return dataHolder.Count; } }
        public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index); }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (SFSDataWrapper item in dataHolder)
            {
                yield return item.Data;
            }
        }

        public void AddLong(long val) { Add(SFSDataWrapper.LONG, val); }
        public void AddSFSObject(ISFSObject val) { Add(SFSDataWrapper.SFS_OBJECT, val); }
    }
}
