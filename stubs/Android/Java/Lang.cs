// Stand-in for Mono.Android's Java.Lang binding (java.lang.*).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        static long nextHandle;
        IntPtr handle;
        /// <summary>
        /// Handles here come from a shared counter, not from JNI; Mono.Android's Java.Lang.Object
        /// creates a Java peer and holds its JNI reference.
        /// </summary>
        public Object() { handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)); }
        /// <summary>
        /// The transfer argument is ignored, and a zero handle is swapped for a counter value.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { this.handle = handle == IntPtr.Zero ? new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)) : handle; }
        public IntPtr Handle => handle;
        public Class Class => Class.FromType(GetType());
        /// <summary>
        /// This is a plain C# as-cast, so a mismatch gives null here, whereas Mono.Android's
        /// JavaCast checks the Java type and throws InvalidCastException.
        /// </summary>
        public TResult JavaCast<TResult>() where TResult : class => this as TResult;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Empty here; in Mono.Android this releases the JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator int(Object value) => ((Number)value).IntValue();
        public static explicit operator long(Object value) => ((Number)value).LongValue();
        public static explicit operator double(Object value) => ((Number)value).DoubleValue();
        public static explicit operator float(Object value) => (float)((Number)value).DoubleValue();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static implicit operator Object(double value) => new Double(value);
        /// <summary>
        /// A float is boxed as Double here, where Mono.Android makes a Java.Lang.Float.
        /// </summary>
        public static implicit operator Object(float value) => new Double(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
    }

    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public static class ICharSequenceExtensions
    {
        public static string SubSequence(this ICharSequence s, int start, int end) => s?.ToString().Substring(start, end - start);
        public static ICharSequence[] ToCharSequence(this string[] values) => Array.ConvertAll(values, v => (ICharSequence)new String(v));
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public char CharAt(int index) => value[index];
        public int Length() => value.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => value.GetEnumerator();
        /// <summary>
        /// Only s, d, f and x conversions become .NET placeholders, with flags, width and precision
        /// dropped and each argument passed as its ToString: "%.2f" with 1.234 gives "1.234", not
        /// Java's "1.23", and "%x" with 255 gives "255". "%%" and "%n" stay as written, and a brace
        /// in the format makes string.Format throw, where Java prints it.
        /// </summary>
        public static string Format(string format, params Object[] args) => string.Format(JavaFormat(format), Array.ConvertAll(args ?? new Object[0], a => (object)a?.ToString()));
        static string JavaFormat(string f)
        {
            int i = 0;
            return System.Text.RegularExpressions.Regex.Replace(f, "%(\\d+\\$)?[-#+ 0,(]*\\d*(\\.\\d+)?[sdfx]", m => "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1 : i++) + "}");
        }
    }

    public abstract class Number : Object, IConvertible
    {
        public abstract int IntValue();
        public virtual long LongValue() => IntValue();
        public virtual double DoubleValue() => IntValue();
        // Mono.Android's Integer/Long/Double are IConvertible (Convert.ToInt32(view.GetTag(...)))
        TypeCode IConvertible.GetTypeCode() => TypeCode.Object;
        bool IConvertible.ToBoolean(IFormatProvider p) => LongValue() != 0;
        byte IConvertible.ToByte(IFormatProvider p) => (byte)LongValue();
        char IConvertible.ToChar(IFormatProvider p) => (char)LongValue();
        DateTime IConvertible.ToDateTime(IFormatProvider p) => throw new InvalidCastException();
        decimal IConvertible.ToDecimal(IFormatProvider p) => (decimal)DoubleValue();
        double IConvertible.ToDouble(IFormatProvider p) => DoubleValue();
        short IConvertible.ToInt16(IFormatProvider p) => (short)LongValue();
        int IConvertible.ToInt32(IFormatProvider p) => IntValue();
        long IConvertible.ToInt64(IFormatProvider p) => LongValue();
        sbyte IConvertible.ToSByte(IFormatProvider p) => (sbyte)LongValue();
        float IConvertible.ToSingle(IFormatProvider p) => (float)DoubleValue();
        string IConvertible.ToString(IFormatProvider p) => ToString();
        object IConvertible.ToType(Type t, IFormatProvider p) => Convert.ChangeType(DoubleValue(), t, p);
        ushort IConvertible.ToUInt16(IFormatProvider p) => (ushort)LongValue();
        uint IConvertible.ToUInt32(IFormatProvider p) => (uint)LongValue();
        ulong IConvertible.ToUInt64(IFormatProvider p) => (ulong)LongValue();
    }
    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override int IntValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }
    public sealed class Long : Number
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override long LongValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Long l && l.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }
    public sealed class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override long LongValue() => (long)value;
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Double d && d.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
    }
    /// <summary>
    /// There is no Equals override, so two Floats compare by reference here, unlike Java's value
    /// equality; LongValue goes through the int from IntValue.
    /// </summary>
    public sealed class Float : Number
    {
        public Float(float value) { Value = value; }
        public float Value { get; }
        public override int IntValue() => (int)Value;
        public override double DoubleValue() => Value;
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static explicit operator float(Float f) => f.Value;
    }
    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true), False = new Boolean(false);
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean b && b.value == value;
        public override int GetHashCode() => value ? 1 : 0;
    }

    public sealed class Class : Object
    {
        public Type Type { get; }
        Class(Type type) { Type = type; }
        public static Class FromType(Type type) => new Class(type);
        /// <summary>
        /// These are .NET names, so a Java.Lang.String gives "Java.Lang.String" here rather than
        /// Java's "java.lang.String".
        /// </summary>
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
        public string CanonicalName => Type.FullName;
        public Java.Lang.Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var m = Type.GetMethod(name, System.Array.ConvertAll(parameterTypes ?? new Class[0], c => c.Type));
            return m != null ? new Java.Lang.Reflect.Method(m) : throw new NoSuchMethodException(name);
        }
        public override string ToString() => "class " + Name;
        public override bool Equals(object obj) => obj is Class c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
    }

    public interface IRunnable : IJavaObject { void Run(); }
    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action handler) { action = handler; }
        public virtual void Run() => action?.Invoke();
    }
    public class Thread : Object
    {
        readonly Action action;
        public Thread(Action runnable) { action = runnable; }
        public Thread(IRunnable runnable) { action = runnable.Run; }
        /// <summary>
        /// The action runs on a .NET background thread rather than a Java thread.
        /// </summary>
        public virtual void Start() { new System.Threading.Thread(() => action?.Invoke()) { IsBackground = true }.Start(); }
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }

    public class Throwable : System.Exception, IJavaObject
    {
        /// <summary>
        /// Every Throwable reports the same fixed handle, and the handle constructor ignores both
        /// of its arguments.
        /// </summary>
        readonly IntPtr handle = new IntPtr(1);
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, Throwable cause) : base(message, cause) { }
        public Throwable(IntPtr handle, JniHandleOwnership transfer) { }
        public IntPtr Handle => handle;
        public virtual string LocalizedMessage => Message;
        public Throwable Cause => InnerException as Throwable;
        /// <summary>
        /// Writes to the .NET standard error stream rather than Java's System.err.
        /// </summary>
        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
        public void Dispose() { }
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e?.Message);
    }
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, Throwable cause) : base(message, cause) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
    public class Error : Throwable { public Error() { } public Error(string message) : base(message) { } }
    public class OutOfMemoryError : Error { public OutOfMemoryError() { } public OutOfMemoryError(string message) : base(message) { } }
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, Throwable cause) : base(message, cause) { }
        public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
        public IllegalStateException(string message, Throwable cause) : base(message, cause) { }
    }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException() { } public IllegalArgumentException(string message) : base(message) { } }
    public class NullPointerException : RuntimeException { public NullPointerException() { } public NullPointerException(string message) : base(message) { } }
    public class ClassCastException : RuntimeException { public ClassCastException() { } public ClassCastException(string message) : base(message) { } }
    public class SecurityException : RuntimeException { public SecurityException() { } public SecurityException(string message) : base(message) { } }
    public class UnsupportedOperationException : RuntimeException { public UnsupportedOperationException() { } public UnsupportedOperationException(string message) : base(message) { } }
    public class IndexOutOfBoundsException : RuntimeException { public IndexOutOfBoundsException() { } public IndexOutOfBoundsException(string message) : base(message) { } }
    public class InterruptedException : Exception { public InterruptedException() { } public InterruptedException(string message) : base(message) { } }
    public class NoSuchMethodException : Exception { public NoSuchMethodException() { } public NoSuchMethodException(string message) : base(message) { } }
    public class ClassNotFoundException : Exception { public ClassNotFoundException() { } public ClassNotFoundException(string message) : base(message) { } }

    public class Runtime : Object
    {
        static readonly Runtime instance = new Runtime();
        public static Runtime GetRuntime() => instance;
        /// <summary>
        /// These figures come from the .NET garbage collector, not the Java heap.
        /// </summary>
        public long FreeMemory() => Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
        public long TotalMemory() => Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        public void Gc() => GC.Collect();
        // no programs run on the stand-in device
        public Process Exec(string command) => throw new Java.IO.IOException("Cannot run program \"" + command + "\"");
        public Process Exec(string[] progArray) => Exec(string.Join(" ", progArray));
    }
    public abstract class Process : Object
    {
        public abstract Java.IO.InputStream InputStream { get; }
        public abstract int WaitFor();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
        /// <summary>
        /// Always null here; Java returns properties such as "line.separator".
        /// </summary>
        public static string GetProperty(string key) => null;
        public static string LineSeparator() => "\n";
    }
    public static class Math
    {
        public static int Abs(int a) => System.Math.Abs(a);
        public static long Abs(long a) => System.Math.Abs(a);
        public static float Abs(float a) => System.Math.Abs(a);
        public static double Abs(double a) => System.Math.Abs(a);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static long Max(long a, long b) => System.Math.Max(a, b);
        public static long Min(long a, long b) => System.Math.Min(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static double Max(double a, double b) => System.Math.Max(a, b);
        public static double Min(double a, double b) => System.Math.Min(a, b);
    }
}
