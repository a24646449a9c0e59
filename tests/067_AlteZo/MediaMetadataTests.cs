using System;
using AlteZo;
using Xunit;

namespace Tests.AlteZo
{
  public class MediaMetadataTests
  {
    [Fact]
    public void Metadata_items_read_back_the_values_they_were_made_with()
    {
      Assert.Equal(-1, MediaMetadataDecode.extractInt(new DecodedMetadataItem_s(MetadataItemIDs.METADATA_ITEMID_PLATFORM_HEADING_ANGLE, -1)));
      Assert.Equal(1.5, MediaMetadataDecode.extractDouble(new DecodedMetadataItem_s(MetadataItemIDs.METADATA_ITEMID_PLATFORM_HEADING_ANGLE, 1.5)));
      var text = new DecodedMetadataItem_s(MetadataItemIDs.METADATA_ITEMID_PLATFORM_HEADING_ANGLE, "é");
      Assert.Equal(2, text.raw_len);
      Assert.Equal("é", MediaMetadataDecode.extractString(text));
    }

    [Fact]
    public void An_item_of_another_type_or_a_key_of_another_length_is_refused()
    {
      var number = new DecodedMetadataItem_s(MetadataItemIDs.METADATA_ITEMID_PLATFORM_HEADING_ANGLE, 1.5);
      Assert.Throws<ArgumentException>(() => MediaMetadataDecode.extractInt(number));
      Assert.Throws<MediaException>(() => MediaMetadataEncode.encodeKLV(new byte[15], new[] { number }));
    }
  }
}
