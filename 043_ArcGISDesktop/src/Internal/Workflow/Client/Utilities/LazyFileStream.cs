using System;
using System.IO;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// A file stream that opens its file only when first read, written or measured, so a stream handed on
    /// (an attachment's upload, a step's log) holds no file until it is used.
    /// </summary>
    internal class LazyFileStream : Stream
    {
        private readonly string path;
        private readonly FileMode mode;
        private FileStream stream;

        public LazyFileStream(string path, FileMode mode = FileMode.Open)
        {
            this.path = path;
            this.mode = mode;
        }

        private FileStream Inner => stream ??= new FileStream(path, mode, mode == FileMode.Open ? FileAccess.Read : FileAccess.ReadWrite);

        public override bool CanRead => stream?.CanRead ?? true;
        public override bool CanSeek => stream?.CanSeek ?? true;
        public override bool CanWrite => stream?.CanWrite ?? mode != FileMode.Open;
        public override long Length => Inner.Length;
        public override long Position { get => Inner.Position; set => Inner.Position = value; }
        public override void Flush() => stream?.Flush();
        public override int Read(byte[] buffer, int offset, int count) => Inner.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => Inner.Seek(offset, origin);
        public override void SetLength(long value) => Inner.SetLength(value);
        public override void Write(byte[] buffer, int offset, int count) => Inner.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                stream?.Dispose();
                stream = null;
            }
            base.Dispose(disposing);
        }
    }
}
