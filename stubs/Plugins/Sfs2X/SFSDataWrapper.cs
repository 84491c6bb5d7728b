// Stands for SmartFoxServer 2X's Sfs2X.Entities.Data.SFSDataWrapper: one typed value of an SFSObject or SFSArray.
namespace Sfs2X.Entities.Data
{
    public class SFSDataWrapper
    {
        // Type codes, in the order the game's DataWrapper maps them to its own DataType.
        public const int NULL = 0, BOOL = 1, BYTE = 2, SHORT = 3, INT = 4, LONG = 5, FLOAT = 6, DOUBLE = 7, UTF_STRING = 8,
            BOOL_ARRAY = 9, SHORT_ARRAY = 10, INT_ARRAY = 11, LONG_ARRAY = 12, FLOAT_ARRAY = 13, DOUBLE_ARRAY = 14,
            UTF_STRING_ARRAY = 15, SFS_ARRAY = 16, SFS_OBJECT = 17, CLASS = 18;

        private readonly int type;
        private readonly object data;

        public SFSDataWrapper(int type, object data)
        {
            this.type = type;
            this.data = data;
        }

        public int Type
        {
            get { return type; }
        }

        public object Data
        {
            get { return data; }
        }
    }
}
