using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.FullMotionVideo.Klv
{
  /// <summary>A KLV parse that runs past its data.</summary>
  public class KlvParsingException : Exception
  {
    public KlvParsingException(string message) : base(message) { }
  }

  /// <summary>One key/length/value item; DecodedValue holds what a data set made of Value.</summary>
  public class KlvDataItem
  {
    public byte[] Key;
    public int Tag;
    public string Name;
    public byte[] Value;
    public object DecodedValue;

    public virtual string ToXml() => $"<{Name}>{DecodedValue ?? BitConverter.ToString(Value ?? new byte[0])}</{Name}>";

    public override string ToString() => $"{Name}={DecodedValue}\n";
  }

  /// <summary>An item of a local set: its tag within the set whose key it carries.</summary>
  public class KlvLocalDataSetItem : KlvDataItem
  {
    public KlvLocalDataSetItem(byte[] key, ushort tag, byte[] value)
    {
      Key = key;
      Tag = tag;
      Value = value;
    }
  }

  /// <summary>An item under a 16-byte universal key.</summary>
  public class KlvUniversalDataSetItem : KlvDataItem
  {
  }

  /// <summary>The items one parse named and decoded.</summary>
  public class KlvDataSet
  {
    public byte[] Key;
    public string Name;
    public readonly List<KlvDataItem> Items = new List<KlvDataItem>();

    public virtual void AddItem(KlvDataItem item) => Items.Add(item);

    public virtual string ToXml() => $"<{Name}>{string.Concat(Items.Select(i => i.ToXml()))}</{Name}>";
  }

  public class KlvLocalDataSet : KlvDataSet
  {
    public KlvLocalDataSet(byte[] key)
    {
      Key = key;
    }
  }

  /// <summary>Location pack of MISB ST 0903: latitude, longitude, height, their deviations and correlations.</summary>
  public class KlvLocationStruct
  {
    public double[] GeoCoordinates;
    public double[] StandardDeviations;
    public double[] CorrelationCoefficients;
  }

  /// <summary>Parses a local set carried in an item into the data set its subclass makes.</summary>
  public abstract class KlvLocalDataSetParser
  {
    public byte[] Key { get; }

    protected KlvLocalDataSetParser(byte[] key)
    {
      Key = key;
    }

    public abstract KlvDataSet CreateDataSet();

    public abstract bool CanParse(KlvDataItem item);

    /// <summary>Reads the item's value as tag/length/value items into a new data set, left in item.DecodedValue.</summary>
    public void Parse(KlvDataItem item)
    {
      if (!CanParse(item))
        return;
      KlvDataSet dataSet = CreateDataSet();
      int index = 0;
      while (index < item.Value.Length)
      {
        KlvParseLocalSetitem(item.Value, ref index, out KlvLocalDataSetItem l);
        dataSet.AddItem(l);
      }
      item.DecodedValue = dataSet;
    }

    /// <summary>Reads one item (BER-OID tag, BER length, value) of the local set at index and moves index past it.</summary>
    public static void KlvParseLocalSetitem(byte[] data, ref int index, out KlvLocalDataSetItem item)
    {
      long tag = 0;
      int length = 0;
      KlvParser.KlvParseBerOid(data, ref index, ref tag);
      KlvParser.KlvParseBERLength(data, ref index, ref length);
      if (index + length > data.Length)
        throw new KlvParsingException($"Item {tag} needs {length} bytes at {index} of {data.Length}.");
      item = new KlvLocalDataSetItem(null, (ushort)tag, data.Skip(index).Take(length).ToArray());
      index += length;
    }
  }

  public static class KlvParserDictionary
  {
    /// <summary>MISB ST 0903 VMTI local set.</summary>
    public static readonly byte[] Klv0903ParserKey = { 0x06, 0x0E, 0x2B, 0x34, 0x02, 0x0B, 0x01, 0x01, 0x0E, 0x01, 0x03, 0x03, 0x06, 0x00, 0x00, 0x00 };
    /// <summary>MISB ST 0601 UAS datalink local set.</summary>
    public static readonly byte[] Klv0601ParserKey = { 0x06, 0x0E, 0x2B, 0x34, 0x02, 0x0B, 0x01, 0x01, 0x0E, 0x01, 0x03, 0x01, 0x01, 0x00, 0x00, 0x00 };
    /// <summary>The target and tracker packs are nested in the VMTI set and carry its key.</summary>
    public static readonly byte[] KlvVtargetParserKey = Klv0903ParserKey;
    public static readonly byte[] KlvVtrackerParserKey = Klv0903ParserKey;

    private static readonly List<KlvLocalDataSetParser> _parsers = new List<KlvLocalDataSetParser> { new Klv0903Parser(Klv0903ParserKey) };

    /// <summary>The parser registered for the key, or null.</summary>
    public static KlvLocalDataSetParser GetParser(byte[] key) => _parsers.FirstOrDefault(p => p.Key.SequenceEqual(key));
  }

  public static partial class KlvParser
  {
    public static readonly DateTime UnixTime1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>BER length: one byte below 0x80, else 0x80 + the count of big-endian length bytes that follow.</summary>
    public static void KlvParseBERLength(byte[] data, ref int index, ref int length)
    {
      if (index >= data.Length)
        throw new KlvParsingException($"No length at {index}.");
      byte first = data[index++];
      if (first < 0x80)
      {
        length = first;
        return;
      }
      int count = first & 0x7F;
      if (index + count > data.Length)
        throw new KlvParsingException($"Length of {count} bytes runs past the data at {index}.");
      length = 0;
      for (int i = 0; i < count; i++)
        length = (length << 8) | data[index++];
    }

    /// <summary>BER-OID: seven bits a byte, high bit set on every byte but the last.</summary>
    public static void KlvParseBerOid(byte[] data, ref int index, ref long value)
    {
      value = 0;
      byte b;
      do
      {
        if (index >= data.Length)
          throw new KlvParsingException($"BER-OID runs past the data at {index}.");
        b = data[index++];
        value = (value << 7) | (long)(b & 0x7F);
      } while ((b & 0x80) != 0);
    }

    public static ulong KlvConvertBytesToUInt64(byte[] data) => data.Aggregate(0UL, (v, b) => (v << 8) | b);

    public static uint KlvConvertBytesToUInt(byte[] data) => (uint)KlvConvertBytesToUInt64(data);

    public static ushort KlvConvertBytesToUInt16(byte[] data) => (ushort)KlvConvertBytesToUInt64(data);

    /// <summary>MISB ST 1201 IMAPB: the unsigned big-endian integer of length bytes mapped onto [min, max].</summary>
    public static double KlvDecodeFloatIMAPB(byte[] data, double min, double max, int length)
    {
      int bPow = (int)Math.Ceiling(Math.Log(max - min, 2));
      int dPow = 8 * length - 1;
      double sF = Math.Pow(2, dPow - bPow);
      double sR = Math.Pow(2, bPow - dPow);
      double zOffset = (min < 0 && max > 0) ? sF * min - Math.Floor(sF * min) : 0.0;
      return sR * (KlvConvertBytesToUInt64(data.Take(length).ToArray()) - zOffset) + min;
    }
  }
}
