// Stands in for Unity's bridge to the Android Java side (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper, jvalue).
// The device answers only what the game asks of it: UnityPlayer.currentActivity, its getFilesDir() (a folder of its own
// under persistentDataPath) and that File's getPath()/getAbsolutePath(); any other call throws, as a missing Java method does.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct jvalue { }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        private string filePath;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        private Exception Missing(string member) => new Exception("java.lang.NoSuchMethodError: " + className + "." + member);

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "getFilesDir")
            {
                string dir = Path.Combine(Application.persistentDataPath, "files");
                Directory.CreateDirectory(dir);
                return (T)(object)new AndroidJavaObject("java.io.File") { filePath = dir };
            }
            if (className == "java.io.File" && (methodName == "getPath" || methodName == "getAbsolutePath")) return (T)(object)filePath;
            throw Missing(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args) => throw Missing(methodName);

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw Missing(fieldName);
        }

        public IntPtr GetRawObject() => AndroidJNI.Handle(this);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Raw JNI calls, handed on to the objects above; handles are indexes into a table.</summary>
    public static class AndroidJNI
    {
        private static readonly List<object> handles = new List<object>();

        internal static IntPtr Handle(object target)
        {
            handles.Add(target);
            return (IntPtr)handles.Count;
        }

        internal static object Target(IntPtr handle) => handles[(int)handle - 1];

        public static IntPtr FindClass(string name) => Handle(name.Replace('/', '.'));

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => ((AndroidJavaObject)Target(obj)).Call<AndroidJavaObject>((string)Target(methodID)).GetRawObject();

        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => ((AndroidJavaObject)Target(obj)).Call<string>((string)Target(methodID));
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) => AndroidJNI.Handle(methodName);
    }
}
