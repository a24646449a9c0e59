/*
 * Checks the field name and display text that MetadataAttribute gives for a time stamp and for a
 * NaN slant range.
 */
using System;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using AvDLL;
using Xunit;

namespace Tests.FullMotionVideo
{
  public class MetadataAttributeTests
  {
    [Fact]
    public void A_time_stamp_reads_under_its_field_name_in_the_MISB_format()
    {
      // The 678 milliseconds should appear as .678, followed by Z, in the expected text.
      var attribute = new MetadataAttribute { Identifier = MetaDataUID.UID_UNIX_TIME_STAMP, Value = new DateTime(2020, 1, 2, 3, 4, 5, 678) };

      Assert.Equal("PrecisionTimeStamp", attribute.EsriFieldName);
      Assert.Equal("2020-01-02 03:04:05.678Z", attribute.FormatValue);
    }

    [Fact]
    public void An_out_of_range_value_reads_as_empty_text()
    {
      var attribute = new MetadataAttribute { Identifier = MetaDataUID.UID_SLANT_RANGE, Value = double.NaN };

      Assert.Equal("SlantRange", attribute.EsriFieldName);
      Assert.Equal(string.Empty, attribute.FormatValue);
    }
  }
}
