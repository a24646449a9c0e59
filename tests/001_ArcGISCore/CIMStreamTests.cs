/*
 * Checks that a CIMStream acts as one seekable byte stream, shared by the managed BinaryWriter and
 * BinaryReader and by its NativeStream view, so every reader starts at the current Position. It
 * also checks that a knowledge graph data connection survives WriteCIMStream followed by
 * ReadCIMStream.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using Xunit;

namespace Tests.ArcGISCore
{
  // The binary CIM form is written to and read from a CIMStream; the native side reads the same
  // bytes through its COM stream, from the same position.
  public class CIMStreamTests
  {
    [Fact]
    public void ValuesWrittenToTheStreamReadBackInOrder()
    {
      using var stream = new CIMStream();
      // leaveOpen is true so that disposing the writer leaves the stream open for the reader. Both
      // sides must use UnicodeEncoding, because a string is stored as a byte-count prefix followed
      // by its bytes: "layer" takes 1 + 10 bytes.
      using (var writer = new BinaryWriter(stream, new UnicodeEncoding(), true))
      {
        writer.Write(42);
        writer.Write("layer");
        writer.Write(2.5);
      }

      // Without rewinding, the reader would start at the end and throw EndOfStreamException.
      stream.Position = 0;
      using var reader = new BinaryReader(stream, new UnicodeEncoding(), true);
      Assert.Equal(42, reader.ReadInt32());
      Assert.Equal("layer", reader.ReadString());
      Assert.Equal(2.5, reader.ReadDouble());
      // 4 + 11 + 8 = 23 bytes, so ending at Length shows that nothing beyond the three values was
      // written.
      Assert.Equal(stream.Length, stream.Position);
    }

    [Fact]
    public void NativeStreamContinuesWhereTheManagedReaderStopped()
    {
      using var stream = new CIMStream();
      stream.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
      stream.Position = 2;

      var bytes = new byte[3];
      // Receives, as an unmanaged int, the number of bytes the native read delivered.
      System.IntPtr read = Marshal.AllocHGlobal(sizeof(int));
      try
      {
        stream.NativeStream.Read(bytes, 3, read);
        Assert.Equal(3, Marshal.ReadInt32(read));
      }
      finally
      {
        Marshal.FreeHGlobal(read);
      }
      Assert.Equal(new byte[] { 3, 4, 5 }, bytes);
      // The native read moves the same Position the managed side uses, from 2 to 5.
      Assert.Equal(5, stream.Position);
    }

    [Fact]
    public void ReadIntoAnOffsetFillsOnlyThatPart()
    {
      using var stream = new CIMStream();
      stream.Write(new byte[] { 9, 8 }, 0, 2);
      stream.Position = 0;

      var buffer = new byte[4];
      int n = stream.Read(buffer, 2, 2);

      Assert.Equal(2, n);
      // Only indexes 2 and 3 are written; the first two keep their default zero.
      Assert.Equal(new byte[] { 0, 0, 9, 8 }, buffer);
    }

    // The dataset type crosses the binary form in the engine's numbers and comes back as the same
    // member.
    [Theory]
    [InlineData(esriDatasetType.esriDTFeatureClass)]
    [InlineData(esriDatasetType.esriDTTable)]
    public void DataConnectionKeepsItsDatasetTypeThroughTheBinaryForm(esriDatasetType datasetType)
    {
      using var stream = new MemoryStream();
      using (var writer = new BinaryWriter(stream, new UnicodeEncoding(), true))
        new CIMKnowledgeGraphDataConnection { Dataset = "Person", DatasetType = datasetType }.WriteCIMStream(writer);

      stream.Position = 0;
      using var reader = new BinaryReader(stream, new UnicodeEncoding(), true);
      var read = reader.ReadCIMStream<CIMKnowledgeGraphDataConnection>();
      Assert.Equal(datasetType, read.DatasetType);
      Assert.Equal("Person", read.Dataset);
    }
  }
}
