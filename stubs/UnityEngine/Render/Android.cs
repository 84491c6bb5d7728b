// Stand-in of UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper): no Java here, every call answers empty.
using System;

#pragma warning disable CS8981

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        /// <summary>
        /// With no Java object behind it, this stub always gives IntPtr.Zero, where Unity gives the
        /// JNI reference of the wrapped Java object.
        /// </summary>
        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public IntPtr GetRawClass()
        {
            return IntPtr.Zero;
        }

        // a static Java object field (the current activity) gives an empty object; other fields their default
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            }
            return default(FieldType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return IntPtr.Zero;
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
        {
            return IntPtr.Zero;
        }

        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            return new jvalue[args.Length];
        }
    }

    public struct jvalue
    {
    }
}
