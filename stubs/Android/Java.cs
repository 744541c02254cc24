// Stand-in for Mono.Android's Java.Lang, Java.IO and Java.Nio types and Android.Runtime: plain .NET
// classes over System.IO; Java.Lang.Object is the base of every "Java" object (views, fragments, ...).
using System;
using System.IO;
using Android.Runtime;

namespace Java.Lang
{
    public class Object
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }
    }

    public interface ICharSequence
    {
    }

    /// <summary>Text handed out as a Java char sequence (spanned HTML, menu titles).</summary>
    internal sealed class CharSequence : Object, Android.Text.ISpanned
    {
        private readonly string _text;

        public CharSequence(string text)
        {
            _text = text ?? string.Empty;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>Java's read: fills the buffer and returns the count, or -1 at the end.</summary>
    public abstract class InputStream : Java.Lang.Object
    {
        public abstract int Read(byte[] buffer);
    }

    public class BufferedInputStream : InputStream
    {
        private readonly Stream _stream;

        public BufferedInputStream(Stream stream)
        {
            _stream = stream;
        }

        public override int Read(byte[] buffer)
        {
            var count = _stream.Read(buffer, 0, buffer.Length);
            return count == 0 && buffer.Length > 0 ? -1 : count;
        }
    }

    /// <summary>Java's IOException: what the Java readers below throw when a file can't be read.</summary>
    public class IOException : Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileReader : Java.Lang.Object
    {
        public FileReader(string fileName)
        {
            try
            {
                Reader = new StreamReader(fileName);
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
        }

        internal StreamReader Reader { get; }
    }

    public class BufferedReader : Java.Lang.Object
    {
        private readonly StreamReader _reader;

        public BufferedReader(FileReader reader, int size)
        {
            _reader = reader.Reader;
        }

        public string ReadLine()
        {
            return _reader.ReadLine();
        }

        public void Close()
        {
            _reader.Dispose();
        }
    }
}

namespace Java.Nio
{
    /// <summary>A byte buffer with a position: Put (by Bitmap.CopyPixelsToBuffer) and Get advance it.</summary>
    public class ByteBuffer : Java.Lang.Object
    {
        private readonly byte[] _bytes;
        private int _position;

        private ByteBuffer(int capacity)
        {
            _bytes = new byte[capacity];
        }

        public static ByteBuffer AllocateDirect(int capacity)
        {
            return new ByteBuffer(capacity);
        }

        public ByteBuffer Get(byte[] destination)
        {
            if (destination.Length > _bytes.Length - _position)
            {
                throw new InvalidOperationException("BufferUnderflowException");
            }
            Array.Copy(_bytes, _position, destination, 0, destination.Length);
            _position += destination.Length;
            return this;
        }

        public ByteBuffer Rewind()
        {
            _position = 0;
            return this;
        }

        internal void Put(byte[] source)
        {
            if (source.Length > _bytes.Length - _position)
            {
                throw new InvalidOperationException("BufferOverflowException");
            }
            Array.Copy(source, 0, _bytes, _position, source.Length);
            _position += source.Length;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
    }

    /// <summary>The designer file calls this from every resource class; ids need no fixing here.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
