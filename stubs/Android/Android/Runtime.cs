// Stand-in for Mono.Android's Android.Runtime and Java.Interop (JNI glue, attributes).
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { public bool AllMembers; public bool Conditional; }
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static event Action IdValuesUpdating;
        // Xamarin's build updates the library resource ids here; the stand-in ids are final already.
        public static void UpdateIdValues() => IdValuesUpdating?.Invoke();
    }

    public static class Extensions
    {
        /// <summary>
        /// Only a C# as cast, so a mismatched .NET type gives null; Xamarin's JavaCast checks the
        /// cast on the Java side and wraps the object in the requested type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class => instance as TResult;
    }

    public class JavaList<T> : System.Collections.Generic.List<T>, IJavaObject
    {
        public JavaList() { }
        public JavaList(System.Collections.Generic.IEnumerable<T> items) : base(items) { }
        /// <summary>
        /// A fixed non-zero Handle, not a JNI reference as in Mono.Android.
        /// </summary>
        public IntPtr Handle => new IntPtr(1);
        public void Dispose() { }
    }
    public class JavaDictionary<K, V> : System.Collections.Generic.Dictionary<K, V>, IJavaObject
    {
        public IntPtr Handle => new IntPtr(1);
        public void Dispose() { }
    }
}

namespace Java.Interop
{
    using Android.Runtime;

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
        public string SuperArgumentsString { get; set; }
        public Type[] Throws { get; set; }
    }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ExportFieldAttribute : Attribute { public ExportFieldAttribute(string name) { Name = name; } public string Name { get; } }

    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class => instance as TResult;
    }
}
