using System.Linq;

namespace ArcGIS.Desktop.FullMotionVideo.Klv
{
  public static partial class KlvParser
  {
    /// <summary>
    /// Reads a universal set (16-byte key, BER length, value) from the start of data; the parser
    /// registered for its key, if any, leaves the decoded data set in the item's DecodedValue.
    /// </summary>
    public static void ParseUniversalDataSetItem(byte[] data, out KlvUniversalDataSetItem item)
    {
      const int keyLength = 16;
      if (data == null || data.Length < keyLength)
        throw new KlvParsingException($"A universal key needs {keyLength} bytes, {data?.Length ?? 0} given.");

      int index = keyLength;
      int length = 0;
      KlvParseBERLength(data, ref index, ref length);
      if (index + length > data.Length)
        throw new KlvParsingException($"The universal set needs {length} bytes at {index} of {data.Length}.");

      item = new KlvUniversalDataSetItem { Key = data.Take(keyLength).ToArray(), Value = data.Skip(index).Take(length).ToArray() };
      KlvParserDictionary.GetParser(item.Key)?.Parse(item);
    }

    /// <summary>A VMTI set with no targets, shown when the video's VMTI stops coming.</summary>
    public static Klv0903Parser.Klv0903VMTIStruct EmptyVMTIStruct => new Klv0903Parser.Klv0903VMTIStruct();
  }
}
