// Stand-in for Mono.Android's Java.IO binding (java.io.*), backed by System.IO.
using System;
using System.IO;

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { public IOException() { } public IOException(string message) : base(message) { } }
    public class FileNotFoundException : IOException { public FileNotFoundException() { } public FileNotFoundException(string message) : base(message) { } }

    public interface ISerializable : Android.Runtime.IJavaObject { }
    public interface ICloseable : Android.Runtime.IJavaObject { void Close(); }

    public class File : Java.Lang.Object, ISerializable
    {
        readonly string path;
        public File(string pathname) { path = pathname; }
        public File(string parent, string child) { path = System.IO.Path.Combine(parent ?? "", child); }
        public File(File parent, string child) { path = System.IO.Path.Combine(parent?.AbsolutePath ?? "", child); }
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string Path => path;
        public string Name => System.IO.Path.GetFileName(path);
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public File ParentFile => new File(Parent);
        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);
        public bool IsDirectory => Directory.Exists(path);
        public bool IsFile => System.IO.File.Exists(path);
        public long Length() => IsFile ? new FileInfo(path).Length : 0;
        /// <summary>
        /// Always returns true, even when the directory already existed; java.io.File.mkdirs
        /// returns false in that case.
        /// </summary>
        public bool Mkdirs() { Directory.CreateDirectory(path); return true; }
        /// <summary>
        /// A non-empty directory makes Directory.Delete throw IOException here, where
        /// java.io.File.delete returns false.
        /// </summary>
        public bool Delete() { if (IsFile) { System.IO.File.Delete(path); return true; } if (IsDirectory) { Directory.Delete(path); return true; } return false; }
        public File[] ListFiles() => IsDirectory ? Array.ConvertAll(Directory.GetFileSystemEntries(path), p => new File(p)) : null;
        public override string ToString() => path;
    }

    public abstract class InputStream : Java.Lang.Object, ICloseable
    {
        public abstract int Read();
        public virtual void Close() { }
    }
    public class StreamInputStream : InputStream
    {
        public Stream BaseStream { get; }
        public StreamInputStream(Stream stream) { BaseStream = stream; }
        public override int Read() => BaseStream.ReadByte();
        public override void Close() => BaseStream.Dispose();
    }
    public abstract class Reader : Java.Lang.Object, ICloseable
    {
        public abstract int Read();
        public virtual void Close() { }
    }
    public class InputStreamReader : Reader
    {
        readonly TextReader reader;
        public InputStreamReader(InputStream stream) { reader = new StreamReader(stream is StreamInputStream s ? s.BaseStream : new ReadAllStream(stream)); }
        public InputStreamReader(Stream stream) { reader = new StreamReader(stream); }
        public override int Read() => reader.Read();
        public override void Close() => reader.Dispose();
        internal TextReader TextReader => reader;
        sealed class ReadAllStream : Stream
        {
            readonly InputStream input;
            public ReadAllStream(InputStream input) { this.input = input; }
            public override int Read(byte[] buffer, int offset, int count)
            {
                int n = 0;
                for (; n < count; n++) { int b = input.Read(); if (b < 0) break; buffer[offset + n] = (byte)b; }
                return n;
            }
            public override bool CanRead => true; public override bool CanSeek => false; public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
    public class BufferedReader : Reader
    {
        readonly TextReader reader;
        /// <summary>
        /// Any reader that is not an InputStreamReader becomes an empty reader in this stub, so
        /// ReadLine gives null at once; java.io.BufferedReader reads through the reader it wraps.
        /// </summary>
        public BufferedReader(Reader reader) { this.reader = reader is InputStreamReader r ? r.TextReader : new StringReader(""); }
        public override int Read() => reader.Read();
        public string ReadLine() => reader.ReadLine();
        public override void Close() => reader.Dispose();
    }
}
