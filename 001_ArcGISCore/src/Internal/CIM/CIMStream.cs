/*
 * Adapts a COM IStream to a .NET Stream: each Stream call becomes the matching IStream call, and
 * the counts and positions IStream returns through pointers go through unmanaged memory that is
 * allocated and freed within that one call. Made without an IStream, the CIMStream wraps the
 * nested MemoryIStream over a MemoryStream. The position lives only in the wrapped IStream, so
 * Read, Write, Seek and Position all move and report the same cursor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The stream the binary CIM form is read from and written to: a Stream over a COM IStream, so
  /// the native side (geometry and field loaders, CIM payloads) reads and writes the same bytes
  /// at the same position. Made empty, it holds its bytes in memory behind its own IStream.
  /// </summary>
  public class CIMStream : Stream
  {
    /// <summary>
    /// These are the origin codes that IStream.Seek takes. STATFLAG_NONAME tells Stat to leave out
    /// the name, so there is no returned string to free.
    /// </summary>
    private const int STREAM_SEEK_SET = 0;
    private const int STREAM_SEEK_CUR = 1;
    private const int STREAM_SEEK_END = 2;
    private const int STATFLAG_NONAME = 1;

    private readonly IStream _stream;

    public CIMStream() : this(new MemoryIStream())
    {
    }

    public CIMStream(IStream stream)
    {
      // Null is rejected here, so no later member checks _stream.
      _stream = stream ?? throw new ArgumentNullException(nameof(stream));
    }

    /// <summary>The COM stream under this one.</summary>
    public IStream NativeStream => _stream;

    public override bool CanRead => true;
    public override bool CanSeek => true;
    public override bool CanWrite => true;

    public override long Length
    {
      get
      {
        // The size is asked of the IStream on every call and is never cached.
        _stream.Stat(out STATSTG stat, STATFLAG_NONAME);
        return stat.cbSize;
      }
    }

    public override long Position
    {
      // Seeking by zero from the current position reports the position without moving it.
      get => Seek(0, SeekOrigin.Current);
      set => Seek(value, SeekOrigin.Begin);
    }

    public override void Flush()
    {
      _stream.Commit(0);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      // IStream.Read fills its array from index 0. For a non-zero offset it reads into a temporary
      // array of count bytes, then copies only the n bytes read. For example, offset 4, count 8
      // and 5 bytes read fill buffer[4] through buffer[8].
      byte[] target = offset == 0 ? buffer : new byte[count];
      IntPtr read = Marshal.AllocHGlobal(sizeof(int));
      try
      {
        _stream.Read(target, count, read);
        int n = Marshal.ReadInt32(read);
        if (offset != 0)
          Array.Copy(target, 0, buffer, offset, n);
        return n;
      }
      finally
      {
        // The finally block frees the count slot even when the native read throws.
        Marshal.FreeHGlobal(read);
      }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      byte[] source = buffer;
      // Likewise, IStream.Write takes bytes from index 0, so a non-zero offset writes a copy of
      // just the slice.
      if (offset != 0)
      {
        source = new byte[count];
        Array.Copy(buffer, offset, source, 0, count);
      }
      _stream.Write(source, count, IntPtr.Zero);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      // Any origin other than Begin or Current maps to the end.
      int how = origin == SeekOrigin.Begin ? STREAM_SEEK_SET : origin == SeekOrigin.Current ? STREAM_SEEK_CUR : STREAM_SEEK_END;
      IntPtr position = Marshal.AllocHGlobal(sizeof(long));
      try
      {
        _stream.Seek(offset, how, position);
        return Marshal.ReadInt64(position);
      }
      finally
      {
        Marshal.FreeHGlobal(position);
      }
    }

    public override void SetLength(long value)
    {
      _stream.SetSize(value);
    }

    /// <summary>
    /// A COM stream over bytes held in memory, for a CIMStream made without a native stream.
    /// </summary>
    private sealed class MemoryIStream : IStream
    {
      private readonly MemoryStream _memory;

      internal MemoryIStream() : this(new MemoryStream())
      {
      }

      private MemoryIStream(MemoryStream memory)
      {
        _memory = memory;
      }

      public void Read(byte[] pv, int cb, IntPtr pcbRead)
      {
        // At the end of the bytes fewer than cb come back. The count is written only when the
        // caller passed a pointer.
        int n = _memory.Read(pv, 0, cb);
        if (pcbRead != IntPtr.Zero)
          Marshal.WriteInt32(pcbRead, n);
      }

      public void Write(byte[] pv, int cb, IntPtr pcbWritten)
      {
        _memory.Write(pv, 0, cb);
        if (pcbWritten != IntPtr.Zero)
          Marshal.WriteInt32(pcbWritten, cb);
      }

      public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
      {
        long position = _memory.Seek(dlibMove, dwOrigin == STREAM_SEEK_SET ? SeekOrigin.Begin : dwOrigin == STREAM_SEEK_CUR ? SeekOrigin.Current : SeekOrigin.End);
        if (plibNewPosition != IntPtr.Zero)
          Marshal.WriteInt64(plibNewPosition, position);
      }

      public void SetSize(long libNewSize) => _memory.SetLength(libNewSize);

      /// <summary>
      /// Copies up to cb bytes from the current position, and cb is cast to int for the read.
      /// </summary>
      public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
      {
        byte[] bytes = new byte[cb];
        int n = _memory.Read(bytes, 0, (int)cb);
        pstm.Write(bytes, n, IntPtr.Zero);
        if (pcbRead != IntPtr.Zero)
          Marshal.WriteInt64(pcbRead, n);
        if (pcbWritten != IntPtr.Zero)
          Marshal.WriteInt64(pcbWritten, n);
      }

      /// <summary>
      /// With the bytes held only in memory, there is nothing to commit, revert or lock.
      /// </summary>
      public void Commit(int grfCommitFlags)
      {
      }

      public void Revert()
      {
      }

      public void LockRegion(long libOffset, long cb, int dwLockType)
      {
      }

      public void UnlockRegion(long libOffset, long cb, int dwLockType)
      {
      }

      public void Stat(out STATSTG pstatstg, int grfStatFlag)
      {
        pstatstg = new STATSTG { type = 2, cbSize = _memory.Length };
      }

      public void Clone(out IStream ppstm)
      {
        // The clone gets its own copy of the bytes at the same position, so later writes to either
        // stream leave the other unchanged.
        var copy = new MemoryIStream(new MemoryStream(_memory.ToArray()));
        copy._memory.Position = _memory.Position;
        ppstm = copy;
      }
    }
  }
}
