// Стенд-ин пакета Android.Runtime из Mono.Android (Xamarin.Android): атрибуты привязок и JNI.
// Java VM здесь нет: члены JNI вызываются только из Java и бросают NotSupportedException.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IntDefAttribute : Attribute
    {
        public string Type { get; set; }
        public string[] Fields { get; set; }
    }

    /// <summary>
    /// Указывает класс ресурсов приложения (Resource.designer.cs), по которому ресурсы ищутся по имени.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public struct JValue
    {
        public JValue(int value)
        {
            // Every JValue constructor throws in this stub, whereas in Mono.Android JValue only
            // holds the value in a struct and can be built without a Java VM.
            throw JNIEnv.NoJava();
        }

        public JValue(float value)
        {
            throw JNIEnv.NoJava();
        }

        public JValue(bool value)
        {
            throw JNIEnv.NoJava();
        }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg)
        {
            throw JNIEnv.NoJava();
        }
    }

    public static class JNIEnv
    {
        internal static NotSupportedException NoJava()
        {
            return new NotSupportedException("Java VM здесь нет: члены JNI вызываются только из Java.");
        }

        public static IntPtr FindClass(string classname) => throw NoJava();
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => throw NoJava();
        public static string GetClassNameFromInstance(IntPtr jobject) => throw NoJava();
        public static IntPtr GetObjectClass(IntPtr jobject) => throw NoJava();
        public static IntPtr NewGlobalRef(IntPtr jobject) => throw NoJava();
        public static void DeleteGlobalRef(IntPtr jobject) => throw NoJava();
        public static void DeleteLocalRef(IntPtr jobject) => throw NoJava();
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => throw NoJava();
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => throw NoJava();
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => throw NoJava();
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => throw NoJava();
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJava();
        public static IntPtr ToLocalJniHandle(IJavaObject value) => throw NoJava();
    }
}
