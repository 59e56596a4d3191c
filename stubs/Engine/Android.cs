// Stand-in for Unity's Java bridge. AndroidJavaClass("com.unity3d.player.UnityPlayer")
// .GetStatic("currentActivity") is the phone: Call and Call<T> go to the Device stand-in.
using System;
using Stubs;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// No Java field is read, unlike Unity: a new object named class.field comes back, and any
        /// other FieldType throws on the cast.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object o = new AndroidJavaObject(className + "." + fieldName);
            return (FieldType)o;
        }
        public void Call(string methodName, params object[] args) { Device.Call(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object r = Device.Call(methodName, args);
            return r == null ? default(ReturnType) : (ReturnType)r;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
