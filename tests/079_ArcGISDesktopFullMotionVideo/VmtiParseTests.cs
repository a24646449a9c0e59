/*
 * Checks how the VMTI (0903) parser decodes a pack that a 0601 local data set carries as tag 74.
 * Each test builds the pack by hand as tag, one-byte length and value, runs it through Parse, and
 * then reads either the decoded struct or the exception.
 */
using System.Text;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using Xunit;
using static ArcGIS.Desktop.FullMotionVideo.Klv.Klv0903Parser;

namespace Tests.FullMotionVideo
{
  public class VmtiParseTests
  {
    // The VMTI pack as a video's 0601 metadata carries it under tag 74, parsed the way a loaded video does.
    private static KlvLocalDataSetItem Parse(byte[] pack)
    {
      var item = new KlvLocalDataSetItem(KlvParserDictionary.Klv0601ParserKey, 74, pack);
      // The 0903 parser looked up from the dictionary fills DecodedValue on the item itself, so
      // the caller gets back the same item it built.
      KlvParserDictionary.GetParser(KlvParserDictionary.Klv0903ParserKey).Parse(item);
      return item;
    }

    [Fact]
    public void A_video_s_VMTI_pack_gives_its_system_name_and_targets_with_their_pixel_and_location()
    {
      byte[] target =
      {
        0x07,                                      // target id 7 (BER-OID)
        0x01, 0x02, 0x01, 0x2C,                    // centre pixel 300
        0x11, 0x0A, 0x43, 0x80, 0x00, 0x00,        // location: latitude 45
        0x38, 0x40, 0x00, 0x00, 0x03, 0xE8,        //           longitude 45, height 100
      };
      var pack = new System.Collections.Generic.List<byte> { 0x03, 0x03 };
      pack.AddRange(Encoding.UTF8.GetBytes("EO1"));
      // The series value opens with its own length byte for the one target, so the outer length is
      // one more: 17 target bytes give 0x65, 18, 17.
      pack.AddRange(new byte[] { 0x65, (byte)(target.Length + 1), (byte)target.Length });
      pack.AddRange(target);

      var vmti = Assert.IsType<Klv0903VMTIStruct>(Parse(pack.ToArray()).DecodedValue);

      Assert.Equal("EO1", vmti.SystemName);
      var t = Assert.Single(vmti.VTargets);
      Assert.Equal(7u, t.ID);
      Assert.Equal(300ul, t.CenterPixel);
      // Y is checked against latitude, X against longitude and Z against height, each to six
      // decimal places.
      Assert.Equal(45, t.Location.Value.Y, 6);
      Assert.Equal(45, t.Location.Value.X, 6);
      Assert.Equal(100, t.Location.Value.Z, 6);
    }

    [Fact]
    public void A_target_with_a_chip_series_still_writes_its_whole_XML()
    {
      byte[] target =
      {
        0x07,                                      // target id 7 (BER-OID)
        0x01, 0x02, 0x01, 0x2C,                    // centre pixel 300
        0x6A, 0x01, 0x00,                          // chip series (tag 106)
      };
      // Here 8 target bytes give 0x65, 9, 8, and no system name comes before the series.
      var pack = new System.Collections.Generic.List<byte> { 0x65, (byte)(target.Length + 1), (byte)target.Length };
      pack.AddRange(target);

      var vmti = Assert.IsType<Klv0903VMTIStruct>(Parse(pack.ToArray()).DecodedValue);

      var xml = System.Xml.Linq.XElement.Parse(vmti.ToXml());
      // The centre pixel must still reach the XML under the target series and target elements even
      // though a chip series follows it in the target.
      Assert.Equal("300", xml.Element("Klv0903VTargetSeries").Element("Klv0903VTarget").Element("TARGET_CENTER_PIXEL").Value);
    }

    [Fact]
    public void An_item_longer_than_the_pack_is_a_parsing_error()
    {
      // Tag 3 states five value bytes, but only one byte follows it in the pack.
      Assert.Throws<KlvParsingException>(() => Parse(new byte[] { 0x03, 0x05, 0x45 }));
    }
  }
}
