// Stands for SmartFoxServer 2X's Sfs2X.Entities.Data.ISFSObject: the keyed, typed container the game sends and receives.
namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Declares only part of Sfs2X's ISFSObject, which also has members such as IsNull, GetShort,
    /// GetDump and ToJson.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        void RemoveElement(string key);
        string[] GetKeys();
        int Size();
        SFSDataWrapper GetData(string key);

        bool GetBool(string key);
        byte GetByte(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        int[] GetIntArray(string key);
        long[] GetLongArray(string key);
        float[] GetFloatArray(string key);
        double[] GetDoubleArray(string key);
        string[] GetUtfStringArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        object GetClass(string key);

        void PutBool(string key, bool val);
        void PutByte(string key, byte val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutDouble(string key, double val);
        void PutUtfString(string key, string val);
        void PutIntArray(string key, int[] val);
        void PutLongArray(string key, long[] val);
        void PutFloatArray(string key, float[] val);
        void PutDoubleArray(string key, double[] val);
        void PutUtfStringArray(string key, string[] val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);
        void PutClass(string key, object val);
    }
}
