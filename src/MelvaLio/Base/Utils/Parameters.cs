using System.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace MelvaLio.Base.Utils
{
    /// <summary>
    /// 方便将Dictionary<key,value>看成类似弱语言的配置方式
    /// </summary>
    public class Parameters
    {
        //===========================================================================
        // VARIABLES
        //===========================================================================
        private Dictionary<string, DataWrapper> dataHolder = new Dictionary<string, DataWrapper>();

        //===========================================================================
        //  Gen Functions
        //===========================================================================

        /// <summary>
        /// Makes a copy of another Parameters
        /// </summary>
        /// <param name="source">The Parameters to copy</param>
        public Parameters(Parameters source)
        {
            // Each key gets its own new wrapper, so later Put or RemoveElement on either object
            // leaves the other's entries as they were.
            foreach (string key in source.GetKeys())
            {
                dataHolder[key] = new DataWrapper(source.GetData(key));
            }
        }

        public Parameters(DataRow row)
        {
            // One entry per column, keyed by the column name.
            foreach(DataColumn col in row.Table.Columns)
            {
                dataHolder[col.ColumnName] = new DataWrapper(row[col]);
            }
        }

        public Parameters(ISFSObject sfsObj)
        {
            // Copies every key of the SmartFox object, each through its SFSDataWrapper.
            string[] keys = sfsObj.GetKeys();

            foreach (string key in keys)
            {
                SFSDataWrapper wrappedObject = sfsObj.GetData(key);
                dataHolder[key]= new DataWrapper(wrappedObject);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Parameters()
        {

        }

        /// <summary>
        /// Determines whether this Parameters contains a specific key.
        /// <returns>true if the key is found in the Parameters</returns>
        /// </summary>
        /// <param name="key">Name of the parameter</param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            return dataHolder.ContainsKey(key);
        }

        /// <summary>
        /// One-line dump: entries like "(int) hp: 10" joined by TOKEN_DIVIDER and wrapped in the
        /// indent tokens.
        /// </summary>
        private string Dump()
        {
            StringBuilder hexBuf = new StringBuilder();

            hexBuf = hexBuf.Append(Convert.ToString(Sfs2X.Protocol.Serialization.DefaultObjectDumpFormatter.TOKEN_INDENT_OPEN));
            foreach (KeyValuePair<string, DataWrapper> item in dataHolder)
            {
                DataWrapper wrappedObject = item.Value;
                string key = item.Key;

                int type = wrappedObject.Type;
                // A type code with no DataType name prints as its number.
                hexBuf.Append("(" + ((DataType)type).ToString().ToLower() + ")");
                hexBuf.Append(" " + key + ": ");

                // Codes 19 to 152 (0x99 is 153) get their value in brackets.
                if (type > 18 && type < 0x99)
                {
                    hexBuf.Append("[" + wrappedObject.Data + "]");
                }
                else
                {
                    hexBuf.Append(wrappedObject.Data);
                }
                hexBuf.Append(Sfs2X.Protocol.Serialization.DefaultObjectDumpFormatter.TOKEN_DIVIDER);
            }
            String out_ = hexBuf.ToString();
            // Cuts one character, the divider after the last entry; with no entries there is no
            // divider, so nothing is cut.
            if (Size() > 0)
            {
                out_ = out_.Substring(0, out_.Length - 1);
            }
            return out_ + Sfs2X.Protocol.Serialization.DefaultObjectDumpFormatter.TOKEN_INDENT_CLOSE;
        }

        /// <summary>
        /// A missing key gives null, so the typed Get*Array methods then return null as well; the
        /// cast to a concrete array type needs exactly that array type to be stored.
        /// </summary>
        private ICollection GetArray(String key)
        {
            return GetValue<ICollection>(key);
        }


        /// <summary>
        /// Return specific Booblean value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>bool value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public bool GetBool(String key)
        {
            return GetValue<bool>(key);
        }

        /// <summary>
        /// Return specific Boolean array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of bool</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public bool[] GetBoolArray(string key)
        {
            return (bool[])GetArray(key);
        }

        /// <summary>
        /// Return specific Byte value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>Byte value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public byte GetByte(String key)
        {
            return GetValue<Byte>(key);
        }

        public object GetClass(string key)
        {
            DataWrapper obj;
            // Unlike GetData, a missing key or a null wrapper gives null instead of throwing.
            if (dataHolder.TryGetValue(key, out obj) && obj != null)
                return obj.Data;

            return null;
        }


        /// <summary>
        /// Return specific Wrapper
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>DataWrapper value</returns>
        public DataWrapper GetData(String key)
        {
            // Throws KeyNotFoundException for a missing key, where the typed getters return a
            // default.
            return dataHolder[key];
        }

        /// <summary>
        /// Return specific Double value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>double value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public double GetDouble(String key)
        {
            // A value stored by PutDouble(string) with a "%" comes back already divided by 100;
            // dividing again would shrink it twice.
            return GetValue<double>(key);
        }

        /// <summary>
        /// Return specific Double array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of double</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public double[] GetDoubleArray(string key)
        {
            return (double[])GetArray(key);
        }

        /// <summary>
        /// Get a debug representation of the Parameters content
        /// </summary>
        /// <returns>debug string</returns>
        public string GetDump()
        {
            // Pretty-printed unless GetDump(false) is asked for.
            return GetDump(true);
        }

        /// <summary>
        /// Provides a debug representation of the object
        /// </summary>
        public string GetDump(bool format)
        {

            if (format) return Sfs2X.Protocol.Serialization.DefaultObjectDumpFormatter.PrettyPrintDump(Dump());
            else return Dump();
        }

        /// <summary>
        /// Return specific float value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>float value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public float GetFloat(string key)
        {
            return GetValue<float>(key);
        }

        /// <summary>
        /// Return specific float array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of float</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public float[] GetFloatArray(string key)
        {
            return (float[])GetArray(key);
        }

        /// <summary>
        /// Return specific int value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>int value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public int GetInt(string key)
        {
            return GetValue<int>(key);
        }

        /// <summary>
        /// Return specific int array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of int</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public int[] GetIntArray(string key)
        {
            return (int[])GetArray(key);
        }

        /// <summary>
        /// Return all the keys in the object
        /// </summary>
        /// <returns>array of string with all keys</returns>
        public string[] GetKeys()
        {
            // Returns a copy, so callers can Put or RemoveElement while walking these keys.
            string[] keys = new string[dataHolder.Keys.Count];
            dataHolder.Keys.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// Return specific Long value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>long value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public long GetLong(string key)
        {
            return GetValue<long>(key);
        }

        /// <summary>
        /// Return specific long array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of long</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public long[] GetLongArray(string key)
        {
            return (long[])GetArray(key);
        }

        /// <summary>
        /// Return specific Short value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>short value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public short GetShort(string key)
        {
            return GetValue<Int16>(key);
        }

        /// <summary>
        /// Return specific short array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of short</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public short[] GetShortArray(string key)
        {
            return (short[])GetArray(key);
        }

        /// <summary>
        /// Return specific string value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>string value</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public string GetUtfString(string key)
        {
            return GetValue<string>(key);
        }

        /// <summary>
        /// Return specific string array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>array of string</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public string[] GetUtfStringArray(string key)
        {
            return (string[])GetArray(key);
        }

        /// <summary>
        /// Return specific Parameters
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>Parameters</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        public Parameters GetParameters(String key)
        {
            return GetValue<Parameters>(key);
        }

        /// <summary>
        /// Return specific collection of Parameters
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>collection of Parameters</returns>
        /// <exception cref="InvalidCastException">Thrown when the type of the requested value is not compatible</exception>
        /// 
        public ICollection GetParametersArray(string key)
        {
            // Same cast as GetArray; the elements are whatever PutArray stored, not necessarily
            // Parameters.
            return GetValue<ICollection>(key);
        }


        /// <summary>
        /// Return specific value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns>object the value</returns>
        public T GetValue<T>(string key)
        {
            // A missing key gives default(T): 0, false or null. That can't be told from a stored 0
            // or false; use ContainsKey or IsNull when it matters.
            if (!dataHolder.ContainsKey(key))
            {
                return default(T);
            }
            // A plain unbox or cast. A stored int read as long or double throws
            // InvalidCastException, and a stored null read as a value type throws
            // NullReferenceException.
            return (T)dataHolder[key].Data;
        }

        /// <summary>
        /// Determines whether the element specified by Key is missing or is null.
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <returns></returns>
        public bool IsNull(String key)
        {
            // Checked with ContainsKey first, so GetData here never meets a missing key.
            return !ContainsKey(key) ? true : GetData(key).Data == null;
        }

        /// <summary>
        /// Adds or replaces a Wrapper in the Parameters
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val"></param>
        public void Put(string key, DataWrapper val)
        {
            // Stores this very wrapper; any later change made through it shows here.
            this.dataHolder[key] = val;
        }

        public void Put(string key, SFSDataWrapper val)
        {
            this.dataHolder[key] = new DataWrapper(val);
        }

        /// <summary>
        /// Add Boolean value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">bool value</param>
        public void PutBool(string key, bool val)
        {

            // Like every Put here, this replaces an entry already under the key. A null key throws
            // ArgumentNullException from the dictionary.
            this.dataHolder[key] = new DataWrapper(DataType.BOOL, val);
        }

        /// <summary>
        /// Add Boolean array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of bool</param>
        public void PutBoolArray(string key, bool[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.BOOL_ARRAY, val);
        }

        /// <summary>
        /// Add Byte value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">Byte value</param>
        public void PutByte(string key, byte val)
        {
            dataHolder[key] = new DataWrapper(DataType.BYTE, val);
        }

        public void PutClass(string key, System.Object val)
        {
            // Read back with GetClass, which gives the object without any cast.
            this.dataHolder[key] = new DataWrapper(DataType.CLASS, val);
        }

        /// <summary>
        /// Add Double value 如果字符串带有 % ，则该值直接当作百分比使用，你必须确保计算公式中不出现2次转化
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="strVal">double value as string</param>
        public void PutDouble(string key, string strVal)
        {
            double val = 0;
            try
            {
                // Only the last character is cut, so the "%" must end the text: "15%" stores 0.15.
                if (strVal.Contains("%"))
                {
                    strVal = strVal.Substring(0, strVal.Length - 1);
                    val = double.Parse(strVal)/100.0;
                }
                else
                {
                    // Parsing follows the current culture's number format.
                    val = double.Parse(strVal);
                }
            }
            catch (Exception e)
            {
                // Null, empty or unparsable text stores 0 instead of failing, so a bad value can't
                // be told from a real 0.
                val = 0;
            }
            dataHolder[key] = new DataWrapper(DataType.DOUBLE, val);
        }

        /// <summary>
        /// Add Double value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">double value</param>
        public void PutDouble(string key, double val)
        {
            dataHolder[key] = new DataWrapper(DataType.DOUBLE, val);
        }

        /// <summary>
        /// Add Double array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of double</param>
        public void PutDoubleArray(string key, double[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.DOUBLE_ARRAY, val);
        }

        /// <summary>
        /// Add Float value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">float value</param>
        public void PutFloat(string key, float val)
        {
            dataHolder[key] = new DataWrapper(DataType.FLOAT, val);
        }

        /// <summary>
        /// Add float array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of float</param>
        public void PutFloatArray(string key, float[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.FLOAT_ARRAY, val);
        }

        /// <summary>
        /// Add Int value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">int value</param>
        public void PutInt(string key, int val)
        {
            dataHolder[key] = new DataWrapper(DataType.INT, val);
        }

        public void PutInt(string key, string val)
        {
            int v = 0 ;
            try
            {
                // Same fallback: null, empty, "1.5" or text beyond the int range all store 0.
                v = int.Parse(val);
            }
            catch (Exception e)
            {
                v = 0;
            }
            dataHolder[key] = new DataWrapper(DataType.INT, v);
        }

        /// <summary>
        /// Add Int array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of int</param>
        public void PutIntArray(string key, int[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.INT_ARRAY, val);
        }

        /// <summary>
        /// Add Long value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">long value</param>
        public void PutLong(string key, long val)
        {
            dataHolder[key] = new DataWrapper(DataType.LONG, val);
        }

        /// <summary>
        /// Add long array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of long</param>
        public void PutLongArray(string key, long[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.LONG_ARRAY, val);
        }

        /// <summary>
        /// Add a null value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        public void PutNull(string key)
        {
            // IsNull reports true for this key afterwards, and the typed getters give their
            // default or throw on unboxing.
            dataHolder[key] = new DataWrapper(DataType.NULL, null);
        }

        /// <summary>
        /// Add Short value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">short value</param>
        public void PutShort(string key, short val)
        {
            dataHolder[key] = new DataWrapper(DataType.SHORT, val);
        }

        /// <summary>
        /// Add short array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of short</param>
        public void PutShortArray(string key, short[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.SHORT_ARRAY, val);
        }

        /// <summary>
        /// Add string value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">string value</param>
        public void PutUtfString(string key, string val)
        {
            dataHolder[key] = new DataWrapper(DataType.UTF_STRING, val);
        }

        /// <summary>
        /// Add string array
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">array of string</param>
        public void PutUtfStringArray(string key, string[] val)
        {
            dataHolder[key] = new DataWrapper(DataType.UTF_STRING_ARRAY, val);
        }

        /// <summary>
        /// Add Parameters value
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">Parameters</param>
        public void PutParameters(String key, Parameters val)
        {
            // Stored by reference; GetParameters returns this same object, so changes to it show
            // through both.
            dataHolder[key] = new DataWrapper(DataType.VELTEVIA_OBJECT, val);
        }

        /// <summary>
        /// Add collection
        /// </summary>
        /// <param name="key">Parameter's name</param>
        /// <param name="val">ICollection</param>
        public void PutArray(String key, ICollection val)
        {
            // Read back with GetParametersArray. The typed array getters only work when a matching
            // array, such as int[], was stored.
            dataHolder[key] = new DataWrapper(DataType.VELTEVIA_ARRAY, val);
        }

        /// <summary>
        /// Remove a wrapped object specified by its key
        /// </summary>
        /// <param name="key">Parameter's name</param>
        public void RemoveElement(string key)
        {
            // Removing a key that is not there does nothing.
            dataHolder.Remove(key);

        }

        /// <summary>
        /// Return size of all parameters
        /// </summary>
        /// <returns>param count</returns>
        public int Size()
        {
            return dataHolder.Count;
        }

        public void Clear()
        {
            dataHolder.Clear();
        }

        /// <summary>
        /// Read-only; a missing key gives null, the same as a stored null.
        /// </summary>
        public object this[string key]
        {
            get
            {
                if (dataHolder.ContainsKey(key))
                {
                    return dataHolder[key].Data;
                }

                return null;
            }
        }

        /// <summary>
        /// Adds to an int entry, starting from 0 when the key is missing: Add("hp", 5) twice on an
        /// empty set gives 10. The entry is rewritten as INT.
        /// </summary>
        public void Add(string key, int incrment)
        {
            int v = 0;
            if (dataHolder.ContainsKey(key))
            {
                // A stored long or other non-int value throws InvalidCastException here, and a
                // stored null throws NullReferenceException.
                v = (int)dataHolder[key].Data;
            }

            // In the default unchecked context, a sum past int.MaxValue wraps round to negative.
            dataHolder[key] = new DataWrapper(DataType.INT, v+incrment);
        }
    }
}
