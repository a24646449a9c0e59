// Stand-in for the Java class library's java.io, java.nio and java.text packages, as far as the
// Java-converted parts call them; the streams hand on to .NET's System.IO.
using System;
using System.Globalization;
using System.IO;

namespace java.io
{
    public class IOException : global::java.lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, global::System.Exception cause) : base(message, cause) { }
        public IOException(global::System.Exception cause) : base(cause) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    public class EOFException : IOException
    {
        public EOFException() { }
        public EOFException(string message) : base(message) { }
    }

    public class UTFDataFormatException : IOException
    {
        public UTFDataFormatException() { }
        public UTFDataFormatException(string message) : base(message) { }
    }

    public interface Closeable { void close(); }
    public interface Flushable { void flush(); }
    public interface Serializable { }

    public abstract class InputStream : global::java.lang.Object, Closeable
    {
        public abstract int read();
        public virtual int read(byte[] b) => read(b, 0, b.Length);
        public virtual int read(byte[] b, int off, int len)
        {
            int i = 0;
            for (; i < len; i++)
            {
                int c = read();
                if (c < 0) break;
                b[off + i] = (byte)c;
            }
            return i == 0 && len > 0 ? -1 : i;
        }
        public virtual int available() => 0;
        public virtual void close() { }
    }

    /// <summary>An InputStream over a .NET stream.</summary>
    public class StreamInputStream : InputStream
    {
        protected readonly Stream stream;
        public StreamInputStream(Stream stream) { this.stream = stream; }
        public override int read() => stream.ReadByte();
        public override int read(byte[] b, int off, int len)
        {
            if (len == 0) return 0;
            int n = stream.Read(b, off, len);
            return n == 0 ? -1 : n;
        }
        public override void close() => stream.Dispose();
    }

    public class FileInputStream : StreamInputStream
    {
        public FileInputStream(File file) : base(Open(file.getPath())) { }
        public FileInputStream(string name) : base(Open(name)) { }
        /// <summary>
        /// Only System.IO.IOException becomes FileNotFoundException here, so denied access escapes
        /// as UnauthorizedAccessException, while Java throws FileNotFoundException for any failure
        /// to open.
        /// </summary>
        private static Stream Open(string path)
        {
            try { return global::System.IO.File.OpenRead(path); }
            catch (global::System.IO.IOException e) { throw new FileNotFoundException(path + " (" + e.Message + ")"); }
        }
    }

    public class ByteArrayInputStream : StreamInputStream
    {
        public ByteArrayInputStream(byte[] buf) : base(new MemoryStream(buf, false)) { }
        public ByteArrayInputStream(byte[] buf, int offset, int length) : base(new MemoryStream(buf, offset, length, false)) { }
        public override int available() => (int)(stream.Length - stream.Position);
    }

    public abstract class OutputStream : global::java.lang.Object, Closeable, Flushable
    {
        public abstract void write(int b);
        public virtual void write(byte[] b) => write(b, 0, b.Length);
        public virtual void write(byte[] b, int off, int len)
        {
            for (int i = 0; i < len; i++) write(b[off + i]);
        }
        public virtual void flush() { }
        public virtual void close() { }
    }

    /// <summary>An OutputStream over a .NET stream.</summary>
    public class StreamOutputStream : OutputStream
    {
        protected readonly Stream stream;
        public StreamOutputStream(Stream stream) { this.stream = stream; }
        public override void write(int b) => stream.WriteByte((byte)b);
        public override void write(byte[] b, int off, int len) => stream.Write(b, off, len);
        public override void flush() => stream.Flush();
        public override void close() => stream.Dispose();
    }

    public class FileOutputStream : StreamOutputStream
    {
        public FileOutputStream(File file) : base(Create(file.getPath())) { }
        public FileOutputStream(string name) : base(Create(name)) { }
        private static Stream Create(string path)
        {
            try { return global::System.IO.File.Create(path); }
            catch (global::System.IO.IOException e) { throw new FileNotFoundException(path + " (" + e.Message + ")"); }
        }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        private readonly MemoryStream stream = new MemoryStream();
        public ByteArrayOutputStream() { }
        public ByteArrayOutputStream(int size) { }
        public override void write(int b) => stream.WriteByte((byte)b);
        public override void write(byte[] b, int off, int len) => stream.Write(b, off, len);
        public byte[] toByteArray() => stream.ToArray();
        public int size() => (int)stream.Length;
        public void reset() => stream.SetLength(0);
        public override string toString() => global::System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }

    public class FilterOutputStream : OutputStream
    {
        protected OutputStream @out;
        public FilterOutputStream(OutputStream @out) { this.@out = @out; }
        public override void write(int b) => @out.write(b);
        public override void flush() => @out.flush();
        public override void close() { flush(); @out.close(); }
    }

    public class BufferedOutputStream : FilterOutputStream
    {
        public BufferedOutputStream(OutputStream @out) : base(@out) { }
        /// <summary>
        /// Nothing is buffered and size is ignored, so each write goes straight through, whereas
        /// Java's class buffers bytes (8192 by default) and rejects a size below one.
        /// </summary>
        public BufferedOutputStream(OutputStream @out, int size) : base(@out) { }
        public override void write(byte[] b, int off, int len) => @out.write(b, off, len);
    }

    public class DataOutputStream : FilterOutputStream
    {
        public DataOutputStream(OutputStream @out) : base(@out) { }
        public void writeInt(int v) { write((v >> 24) & 255); write((v >> 16) & 255); write((v >> 8) & 255); write(v & 255); }
        public void writeFloat(float v) => writeInt(global::java.lang.Float.floatToIntBits(v));
    }

    /// <summary>Text output in UTF-8 with '\n' line ends, over an OutputStream, a file or a .NET stream.</summary>
    public class PrintStream : FilterOutputStream
    {
        public PrintStream(OutputStream @out) : base(@out) { }
        public PrintStream(Stream stream) : base(new StreamOutputStream(stream)) { }
        public PrintStream(File file) : base(new FileOutputStream(file)) { }
        public PrintStream(string fileName) : base(new FileOutputStream(fileName)) { }
        /// <summary>
        /// Text is always UTF-8 and println ends lines with '\n', whereas Java uses the default
        /// charset and line.separator, and Java's PrintStream swallows I/O errors into checkError
        /// instead of throwing.
        /// </summary>
        public void print(string s) { byte[] b = global::System.Text.Encoding.UTF8.GetBytes(s ?? "null"); @out.write(b, 0, b.Length); }
        public void print(object o) => print(global::java.lang.String.valueOf(o));
        public void print(char c) => print(c.ToString());
        public void print(int i) => print(global::java.lang.String.valueOf(i));
        public void print(float f) => print(global::java.lang.String.valueOf(f));
        public void print(double d) => print(global::java.lang.String.valueOf(d));
        public void println() => print("\n");
        public void println(string s) { print(s); println(); }
        public void println(object o) { print(o); println(); }
        public void println(int i) { print(i); println(); }
        public void println(float f) { print(f); println(); }
        public void println(double d) { print(d); println(); }
        public PrintStream printf(string format, params object[] args) { print(global::java.lang.String.format(format, args)); return this; }
    }

    /// <summary>
    /// Java's PrintWriter is a Writer and no kind of PrintStream or OutputStream, while here it
    /// simply inherits PrintStream.
    /// </summary>
    public class PrintWriter : PrintStream
    {
        public PrintWriter(OutputStream @out) : base(@out) { }
        public PrintWriter(File file) : base(file) { }
        public PrintWriter(string fileName) : base(fileName) { }
    }

    public class File : global::java.lang.Object
    {
        private readonly string path;
        public File(string path) { this.path = path; }
        /// <summary>
        /// Path.Combine returns child alone when it is rooted, so new File("a", "/b") gives "/b"
        /// here but "a/b" in Java.
        /// </summary>
        public File(string parent, string child) { path = parent == null ? child : Path.Combine(parent, child); }
        public File(File parent, string child) { path = parent == null ? child : Path.Combine(parent.path, child); }
        public string getPath() => path;
        public string getName() => Path.GetFileName(path);
        public string getAbsolutePath() => Path.GetFullPath(path);
        /// <summary>
        /// For a bare name such as "x.txt", Path.GetDirectoryName gives an empty string, where
        /// Java's getParent gives null.
        /// </summary>
        public string getParent() => Path.GetDirectoryName(path);
        public File getParentFile() { string p = getParent(); return string.IsNullOrEmpty(p) ? null : new File(p); }
        public bool exists() => global::System.IO.File.Exists(path) || Directory.Exists(path);
        public bool isFile() => global::System.IO.File.Exists(path);
        public bool isDirectory() => Directory.Exists(path);
        public long length() => isFile() ? new FileInfo(path).Length : 0L;
        /// <summary>
        /// This always returns true and throws on failure, whereas Java returns false when nothing
        /// was made, including when the directory already exists.
        /// </summary>
        public bool mkdirs() { Directory.CreateDirectory(path); return true; }
        public bool delete()
        {
            if (global::System.IO.File.Exists(path)) { global::System.IO.File.Delete(path); return true; }
            // Directory.Delete throws on a non-empty directory, where Java's delete returns false.
            if (Directory.Exists(path)) { Directory.Delete(path); return true; }
            return false;
        }
        public override string toString() => path;
        public override bool equals(object obj) => obj is File f && f.path == path;
        public override int hashCode() => path.GetHashCode();
    }
    /// <summary>Random access to a file, as far as reading it whole.</summary>
    public class RandomAccessFile : global::java.lang.Object, Closeable
    {
        private readonly FileStream stream;
        public RandomAccessFile(File file, string mode)
        {
            stream = new FileStream(file.getPath(), mode.Contains('w') ? FileMode.OpenOrCreate : FileMode.Open, mode.Contains('w') ? FileAccess.ReadWrite : FileAccess.Read);
        }
        public long length() => stream.Length;
        public void readFully(byte[] b)
        {
            int off = 0;
            while (off < b.Length)
            {
                int n = stream.Read(b, off, b.Length - off);
                if (n <= 0) throw new EOFException();
                off += n;
            }
        }
        public void close() => stream.Dispose();
    }
}

namespace java.net
{
    /// <summary>A URL; file URLs and plain paths are opened from disk, others over HTTP.</summary>
    public class URL : global::java.lang.Object
    {
        private readonly string spec;
        /// <summary>
        /// Any string is taken here, whereas Java's constructor throws MalformedURLException for a
        /// spec with no protocol, such as a plain path.
        /// </summary>
        public URL(string spec) { this.spec = spec; }
        public global::java.io.InputStream openStream()
        {
            if (global::System.Uri.TryCreate(spec, global::System.UriKind.Absolute, out global::System.Uri uri) && !uri.IsFile)
            {
                var client = new global::System.Net.Http.HttpClient();
                return new global::java.io.StreamInputStream(client.GetStreamAsync(uri).GetAwaiter().GetResult());
            }
            string path = uri != null && uri.IsFile ? uri.LocalPath : spec;
            return new global::java.io.StreamInputStream(global::System.IO.File.OpenRead(path));
        }
        public override string toString() => spec;
    }
}



namespace java.nio
{
    public sealed class ByteOrder : global::java.lang.Object
    {
        public static readonly ByteOrder BIG_ENDIAN = new ByteOrder("BIG_ENDIAN");
        public static readonly ByteOrder LITTLE_ENDIAN = new ByteOrder("LITTLE_ENDIAN");
        private readonly string name;
        private ByteOrder(string name) { this.name = name; }
        public static ByteOrder nativeOrder() => BitConverter.IsLittleEndian ? LITTLE_ENDIAN : BIG_ENDIAN;
        public override string toString() => name;
    }

    public class BufferUnderflowException : global::java.lang.RuntimeException { }
    public class BufferOverflowException : global::java.lang.RuntimeException { }

    public abstract class Buffer : global::java.lang.Object
    {
        protected int pos, lim, cap, mrk = -1;
        public int capacity() => cap;
        public int position() => pos;
        public Buffer position(int newPosition)
        {
            if (newPosition > lim || newPosition < 0) throw new global::java.lang.IllegalArgumentException();
            pos = newPosition;
            return this;
        }
        public int limit() => lim;
        public Buffer limit(int newLimit)
        {
            if (newLimit > cap || newLimit < 0) throw new global::java.lang.IllegalArgumentException();
            lim = newLimit;
            if (pos > lim) pos = lim;
            return this;
        }
        public int remaining() => lim - pos;
        public bool hasRemaining() => pos < lim;
        public Buffer flip() { lim = pos; pos = 0; mrk = -1; return this; }
        public Buffer rewind() { pos = 0; mrk = -1; return this; }
        public Buffer clear() { pos = 0; lim = cap; mrk = -1; return this; }
        public Buffer mark() { mrk = pos; return this; }
        /// <summary>
        /// With no mark set, this moves position to -1, whereas Java throws InvalidMarkException.
        /// </summary>
        public Buffer reset() { pos = mrk; return this; }
    }

    /// <summary>Java's byte buffer over a byte array, big-endian until order() says otherwise.</summary>
    public class ByteBuffer : Buffer
    {
        private readonly byte[] hb;
        private readonly int offset;
        private bool little;
        private ByteBuffer(byte[] hb, int offset, int length) { this.hb = hb; this.offset = offset; cap = lim = length; }
        public static ByteBuffer allocate(int capacity) => new ByteBuffer(new byte[capacity], 0, capacity);
        public static ByteBuffer allocateDirect(int capacity) => allocate(capacity);
        public static ByteBuffer wrap(byte[] array) => new ByteBuffer(array, 0, array.Length);
        public static ByteBuffer wrap(byte[] array, int off, int length) { var b = new ByteBuffer(array, 0, array.Length); b.pos = off; b.lim = off + length; return b; }
        public ByteOrder order() => little ? ByteOrder.LITTLE_ENDIAN : ByteOrder.BIG_ENDIAN;
        public ByteBuffer order(ByteOrder bo) { little = bo == ByteOrder.LITTLE_ENDIAN; return this; }
        public bool hasArray() => true;
        public byte[] array() => hb;
        public int arrayOffset() => offset;
        /// <summary>
        /// The byte order is carried over here, whereas in Java both slice and duplicate give a
        /// BIG_ENDIAN buffer.
        /// </summary>
        public ByteBuffer slice() { var b = new ByteBuffer(hb, offset + pos, remaining()); b.little = little; return b; }
        public ByteBuffer duplicate() { var b = new ByteBuffer(hb, offset, cap) { pos = pos, lim = lim }; b.little = little; return b; }

        private int Next(int n)
        {
            if (lim - pos < n) throw new BufferUnderflowException();
            int p = pos;
            pos += n;
            return offset + p;
        }
        private int NextPut(int n)
        {
            if (lim - pos < n) throw new BufferOverflowException();
            int p = pos;
            pos += n;
            return offset + p;
        }
        private int Check(int index, int n)
        {
            if (index < 0 || index + n > lim) throw new global::java.lang.IndexOutOfBoundsException();
            return offset + index;
        }
        private long Read(int at, int n)
        {
            long v = 0;
            for (int i = 0; i < n; i++) v |= (long)hb[at + (little ? i : n - 1 - i)] << (8 * i);
            return v;
        }
        private void Write(int at, int n, long v)
        {
            for (int i = 0; i < n; i++) hb[at + (little ? i : n - 1 - i)] = (byte)(v >> (8 * i));
        }

        public byte get() => hb[Next(1)];
        public byte get(int index) => hb[Check(index, 1)];
        public ByteBuffer get(byte[] dst) => get(dst, 0, dst.Length);
        public ByteBuffer get(byte[] dst, int off, int len) { Array.Copy(hb, Next(len), dst, off, len); return this; }
        public short getShort() => (short)Read(Next(2), 2);
        public short getShort(int index) => (short)Read(Check(index, 2), 2);
        public int getInt() => (int)Read(Next(4), 4);
        public int getInt(int index) => (int)Read(Check(index, 4), 4);
        public long getLong() => Read(Next(8), 8);
        public float getFloat() => BitConverter.Int32BitsToSingle(getInt());
        public float getFloat(int index) => BitConverter.Int32BitsToSingle(getInt(index));
        public double getDouble() => BitConverter.Int64BitsToDouble(getLong());
        public double getDouble(int index) => BitConverter.Int64BitsToDouble(Read(Check(index, 8), 8));

        public ByteBuffer put(byte b) { hb[NextPut(1)] = b; return this; }
        public ByteBuffer put(sbyte b) => put((byte)b);
        public ByteBuffer put(int index, byte b) { hb[Check(index, 1)] = b; return this; }
        public ByteBuffer put(byte[] src) => put(src, 0, src.Length);
        public ByteBuffer put(byte[] src, int off, int len) { Array.Copy(src, off, hb, NextPut(len), len); return this; }
        public ByteBuffer put(ByteBuffer src)
        {
            int n = src.remaining();
            Array.Copy(src.hb, src.Next(n), hb, NextPut(n), n);
            return this;
        }
        public ByteBuffer putShort(short v) { Write(NextPut(2), 2, v); return this; }
        public ByteBuffer putInt(int v) { Write(NextPut(4), 4, v); return this; }
        public ByteBuffer putInt(int index, int v) { Write(Check(index, 4), 4, v); return this; }
        public ByteBuffer putLong(long v) { Write(NextPut(8), 8, v); return this; }
        public ByteBuffer putFloat(float v) => putInt(BitConverter.SingleToInt32Bits(v));
        public ByteBuffer putDouble(double v) => putLong(BitConverter.DoubleToInt64Bits(v));
    }
}

namespace java.nio.charset
{
    public sealed class Charset : global::java.lang.Object
    {
        internal readonly global::System.Text.Encoding Encoding;
        private Charset(global::System.Text.Encoding encoding) { Encoding = encoding; }
        /// <summary>
        /// An unknown name throws .NET's ArgumentException here, not Java's
        /// UnsupportedCharsetException.
        /// </summary>
        public static Charset forName(string name) => new Charset(global::System.Text.Encoding.GetEncoding(name));
        /// <summary>
        /// This upper-cases WebName, so windows-1252 reads WINDOWS-1252, unlike Java's canonical
        /// name.
        /// </summary>
        public string name() => Encoding.WebName.ToUpperInvariant();
        public override string toString() => name();
    }
}

namespace java.text
{
    /// <summary>Java's DecimalFormat for plain patterns of '0', '#', '.' and ','.</summary>
    public class DecimalFormat : global::java.lang.Object
    {
        private readonly string pattern;
        public DecimalFormat(string pattern) { this.pattern = pattern; }
        /// <summary>
        /// Formatting runs as a .NET custom format, which rounds midpoints away from zero (2.5 with
        /// "0" gives "3", where Java's half-even gives "2") and uses invariant symbols where Java
        /// uses the default locale.
        /// </summary>
        public string format(double d) => d.ToString(pattern, CultureInfo.InvariantCulture);
        public string format(long l) => l.ToString(pattern, CultureInfo.InvariantCulture);
    }
}
