/*
 * Pairs a payload object with an integer type tag, so callers can switch on the tag before casting
 * Data. The tag comes from an enum, an int, another wrapper, a table lookup on an Sfs2X wrapper's
 * type index, or the runtime TypeCode of the payload. Fields are set only in constructors.
 */
using System;

namespace MelvaLio.Base.Utils
{
    public class DataWrapper
    {
        private Object data;
        private int type;

        public DataWrapper(DataType tp, Object data)
        {
            this.type = (int) tp;
            this.data = data;
        }

        public DataWrapper(DataWrapper source)
        {
            this.type = source.Type;
            this.data = source.Data;
        }
       
        public DataWrapper(Sfs2X.Entities.Data.SFSDataWrapper sfsDataWarpper)
        {
            // Translates the Sfs2X type index by its position in this array; an index outside 0 to
            // 18 throws IndexOutOfRangeException.
            int[] TypeMap = new int[] {0, 3, 6, 7, 9, 11, 13, 14, 18, 144, 145, 146, 147, 148, 149, 150, 151, 152, 153 };

            this.type = TypeMap[sfsDataWarpper.Type];
            this.data = sfsDataWarpper.Data;
        }

        public DataWrapper(Object data)
        {
            // Uses the System.TypeCode value as the tag, so an int payload gives 9 (Int32) and a
            // string gives 18; a null payload throws at GetType.
            TypeCode tpCode = System.Type.GetTypeCode(data.GetType());
            this.type = (int)tpCode;
            this.data = data;
        }


       
        
       
        public DataWrapper(int type, Object data)
        {
            this.type = type;
            this.data = data;
        }

        public Object Data
        {
            get
            {
                return this.data;
            }
        }

        public int Type
        {
            get
            {
                return this.type;
            }
        }
    }
}
