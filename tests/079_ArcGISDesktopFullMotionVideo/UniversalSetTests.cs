/*
 * Feeds KlvParser.ParseUniversalDataSetItem byte arrays built by UniversalSet. It checks that the
 * parser picks the VMTI decoder from the key, and that it throws KlvParsingException when fewer
 * bytes follow than the length says.
 */
using System.Linq;
using System.Text;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using Xunit;
using static ArcGIS.Desktop.FullMotionVideo.Klv.Klv0903Parser;

namespace Tests.FullMotionVideo
{
  public class UniversalSetTests
  {
    // A VMTI set as a loaded video receives it raw: the 0903 universal key, a BER length, the local set.
    private static byte[] UniversalSet(byte[] value, int? length = null) =>
      KlvParserDictionary.Klv0903ParserKey.Concat(new[] { (byte)(length ?? value.Length) }).Concat(value).ToArray();

    [Fact]
    public void A_raw_VMTI_set_is_decoded_by_the_parser_of_its_key()
    {
      // A local-set item of tag 3 and length 3, followed by the three name bytes, which the test
      // expects back as SystemName.
      byte[] value = new byte[] { 0x03, 0x03 }.Concat(Encoding.UTF8.GetBytes("EO1")).ToArray();

      KlvParser.ParseUniversalDataSetItem(UniversalSet(value), out KlvUniversalDataSetItem item);

      Assert.Equal(KlvParserDictionary.Klv0903ParserKey, item.Key);
      Assert.Equal("EO1", Assert.IsType<Klv0903VMTIStruct>(item.DecodedValue).SystemName);
    }

    [Fact]
    public void A_set_shorter_than_its_length_is_a_parsing_error()
    {
      // The length says 5, but only one value byte follows.
      Assert.Throws<KlvParsingException>(() => KlvParser.ParseUniversalDataSetItem(UniversalSet(new byte[] { 0x03 }, 5), out _));
    }
  }
}
