using System.IO;
using com.esri.util;
using Xunit;

namespace Tests.ComEsri
{
    public class IOUtilitiesTests
    {
        /// <summary>A seekable stream that hands out at most three bytes per read, as network and file streams may.</summary>
        private sealed class TrickleStream : MemoryStream
        {
            internal TrickleStream(byte[] data) : base(data) { }

            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, System.Math.Min(count, 3));

            public override int Read(System.Span<byte> buffer) => base.Read(buffer.Slice(0, System.Math.Min(buffer.Length, 3)));
        }

        [Fact]
        public void AStreamThatReadsInSmallPiecesIsReadWhole()
        {
            byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Assert.Equal(data, IOUtilities.readFully(new TrickleStream(data)));
        }
    }
}
