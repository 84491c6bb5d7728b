// Stands for SmartFoxServer 2X's Sfs2X.Entities.Data.SFSObject: a keyed container of typed values.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Keeps values only in memory, with no NewInstance, ToBinary, NewFromBinaryData, ToJson or
    /// GetDump, and fewer value types (no short or bool array) than Sfs2X's SFSObject.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> dataHolder = new Dictionary<string, SFSDataWrapper>();

        private void Put(string key, int type, object val)
        {
            dataHolder[key] = new SFSDataWrapper(type, val);
        }

        private T Get<T>(string key)
        {
            SFSDataWrapper wrapper;
            return dataHolder.TryGetValue(key, out wrapper) ? (T)wrapper.Data : (T)(object)null;
        }

        public bool ContainsKey(string key) { return dataHolder.ContainsKey(key); }
        public void RemoveElement(string key) { dataHolder.Remove(key); }
        public string[] GetKeys() { return dataHolder.Keys.ToArray(); }
        public int Size() { return dataHolder.Count; }

        public SFSDataWrapper GetData(string key)
        {
            SFSDataWrapper wrapper;
            return dataHolder.TryGetValue(key, out wrapper) ? wrapper : null;
        }

        public bool GetBool(string key) { return Get<bool>(key); }
        public byte GetByte(string key) { return Get<byte>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public long[] GetLongArray(string key) { return Get<long[]>(key); }
        public float[] GetFloatArray(string key) { return Get<float[]>(key); }
        public double[] GetDoubleArray(string key) { return Get<double[]>(key); }
        public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
        public object GetClass(string key) { return Get<object>(key); }

        public void PutBool(string key, bool val) { Put(key, SFSDataWrapper.BOOL, val); }
        public void PutByte(string key, byte val) { Put(key, SFSDataWrapper.BYTE, val); }
        public void PutInt(string key, int val) { Put(key, SFSDataWrapper.INT, val); }
        public void PutLong(string key, long val) { Put(key, SFSDataWrapper.LONG, val); }
        public void PutFloat(string key, float val) { Put(key, SFSDataWrapper.FLOAT, val); }
        public void PutDouble(string key, double val) { Put(key, SFSDataWrapper.DOUBLE, val); }
        public void PutUtfString(string key, string val) { Put(key, SFSDataWrapper.UTF_STRING, val); }
        public void PutIntArray(string key, int[] val) { Put(key, SFSDataWrapper.INT_ARRAY, val); }
        public void PutLongArray(string key, long[] val) { Put(key, SFSDataWrapper.LONG_ARRAY, val); }
        public void PutFloatArray(string key, float[] val) { Put(key, SFSDataWrapper.FLOAT_ARRAY, val); }
        public void PutDoubleArray(string key, double[] val) { Put(key, SFSDataWrapper.DOUBLE_ARRAY, val); }
        public void PutUtfStringArray(string key, string[] val) { Put(key, SFSDataWrapper.UTF_STRING_ARRAY, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataWrapper.SFS_ARRAY, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, SFSDataWrapper.SFS_OBJECT, val); }
        public void PutClass(string key, object val) { Put(key, SFSDataWrapper.CLASS, val); }
    }
}
