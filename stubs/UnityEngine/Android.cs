// Stands in for the Unity engine (UnityEngine.dll, Unity 4): the Android bridge (AndroidJavaObject, AndroidJavaClass,
// AndroidJNI). There is no Java VM here: every call returns its type's default and never throws, except that a call
// returning a Java object returns an inert bridge object of the class it was called on (as getInstance() would), so
// that a chain of calls reaches the bridge. Each call made on the bridge is kept in AndroidJavaObject.Calls
// (class, method, arguments), so a caller's work can be seen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>A call that reached the bridge; Method is "&lt;init&gt;" for a constructor.</summary>
        public sealed class Record
        {
            public string ClassName;
            public string Method;
            public object[] Args;

            public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Array.ConvertAll(Args, a => a == null ? "null" : a.ToString())) + ")"; }
        }

        /// <summary>Every call made on the bridge, oldest first (PlayerLoop.Reset empties it).</summary>
        public static readonly List<Record> Calls = new List<Record>();

        readonly string mClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
            Note("<init>", args);
        }

        internal AndroidJavaObject(string pClassName, bool pIsClass) { mClassName = pClassName; }

        void Note(string pMethod, object[] pArgs)
        {
            Calls.Add(new Record { ClassName = mClassName, Method = pMethod, Args = pArgs ?? new object[0] });
        }

        public void Call(string methodName, params object[] args) { Note(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { Note(methodName, args); return Result<T>(); }

        public void CallStatic(string methodName, params object[] args) { Note(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { Note(methodName, args); return Result<T>(); }

        public T GetStatic<T>(string fieldName) { Note(fieldName, null); return Result<T>(); }

        T Result<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(mClassName, true);
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public class AndroidJNI
    {
        /// <summary>There is no Java VM to attach to: JNI's "ok", 0.</summary>
        public static int AttachCurrentThread() { return 0; }
    }
}
