// Stands for Yunva IM's native bridge YunVaImInterface: parsers that a test fills in place of the native library, and the queue of events the messages raise.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace YunvaIM
{
    /// <summary>
    /// Parsers here live in a managed dictionary filled through the parser_set calls, whereas Yunva
    /// IM's YunVaImInterface calls these parser functions in its native library.
    /// </summary>
    public static class YunVaImInterface
    {
        public static readonly Queue<InvokeEventClass> eventQueue = new Queue<InvokeEventClass>();

        private static readonly Dictionary<uint, Dictionary<int, List<object>>> parsers = new Dictionary<uint, Dictionary<int, List<object>>>();

        public static uint parser_new()
        {
            uint parser = (uint)parsers.Count + 1;
            parsers[parser] = new Dictionary<int, List<object>>();
            return parser;
        }

        private static void Set(uint parser, int cmdId, object value)
        {
            List<object> values;
            if (!parsers[parser].TryGetValue(cmdId, out values))
            {
                values = new List<object>();
                parsers[parser][cmdId] = values;
            }
            values.Add(value);
        }

        private static object Get(uint parser, int cmdId, int index)
        {
            List<object> values;
            return parsers[parser].TryGetValue(cmdId, out values) && index < values.Count ? values[index] : null;
        }

        public static void parser_set_integer(uint parser, int cmdId, int value) { Set(parser, cmdId, value); }
        public static void parser_set_string(uint parser, int cmdId, string value) { Set(parser, cmdId, value); }
        public static void parser_set_object(uint parser, int cmdId, uint child) { Set(parser, cmdId, child); }

        public static int parser_get_integer(uint parser, int cmdId, int index)
        {
            object value = Get(parser, cmdId, index);
            return value == null ? 0 : (int)value;
        }

        public static uint parser_get_object(uint parser, int cmdId, int index)
        {
            object value = Get(parser, cmdId, index);
            return value == null ? 0u : (uint)value;
        }

        public static IntPtr parser_get_string(uint parser, int cmdId, int index)
        {
            return Marshal.StringToCoTaskMemUTF8((string)Get(parser, cmdId, index));
        }

        public static string IntPtrToString(IntPtr ptr, bool isFree)
        {
            string value = Marshal.PtrToStringUTF8(ptr);
            if (isFree)
            {
                Marshal.FreeCoTaskMem(ptr);
            }
            return value;
        }
    }
}
