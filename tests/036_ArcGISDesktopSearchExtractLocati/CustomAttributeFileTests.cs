using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ArcGIS.Desktop.Search.ExtractLocations;
using Xunit;

namespace Tests.ArcGISDesktopSearchExtractLocations
{
  public class CustomAttributeFileTests
  {
    // A custom attributes file holds a header and one row a keyword capture; the rows of one GIS
    // name make one attribute, and a GIS name that the list already holds is numbered.
    [Fact]
    public void ReadingACustomAttributesFileGroupsTheKeywordsOfEachAttribute()
    {
      string csv =
        "Attribute,GIS name,Length,Target,Before,After,Retention,Keyword,Include,Case,Control,Number,Stop,Include stop,Case stop\r\n" +
        "Operation,OPNAME,50,entire_document,60,60,keep_first,Operation,false,false,number_words,2,,false,false\r\n" +
        "Operation,opname,50,entire_document,60,60,keep_first,Op,true,true,stop_string,0,END,false,false\r\n" +
        "Unit,UNIT,20,near_locations,10,30,keep_all,Unit,false,false,keyword_itself,1,,false,false\r\n";
      var list = new List<CustomAttribute>
      {
        new CustomAttribute("Existing", "UNIT", 10, SearchTargetEnum.entire_document, 60, 60, ExtractionRetentionEnum.keep_first, new KeywordCapture[0]),
      };

      int result = CustomAttribute.SetCustomAttributeCollFromStream(new MemoryStream(Encoding.UTF8.GetBytes(csv)), 1024, false, list);

      Assert.Equal(0, result);
      Assert.Equal(new[] { "UNIT", "OPNAME", "UNIT_1" }, list.Select(attribute => attribute.GisAttributeName));
      var operation = list[1];
      Assert.Equal(new[] { "Operation", "Op" }, operation.KeywordCaptureColl.Select(capture => capture.Keyword));
      Assert.Equal(KeywordCaptureControlEnum.stop_string, operation.KeywordCaptureColl[1].KeywordCaptureControl);
      Assert.Equal("END", operation.KeywordCaptureColl[1].StopString);
      Assert.Equal(new[] { "Unit" }, list[2].KeywordCaptureColl.Select(capture => capture.Keyword));
    }

    // A file whose last row ends in a quoted field with no line break after it still gives that
    // row's attribute.
    [Fact]
    public void ALastQuotedRowWithoutALineBreakIsRead()
    {
      string csv =
        "Attribute,GIS name,Length,Target,Before,After,Retention,Keyword,Include,Case,Control,Number,Stop,Include stop,Case stop\r\n" +
        "\"Unit\",\"UNIT\",\"20\",\"near_locations\",\"10\",\"30\",\"keep_all\",\"Unit\",\"false\",\"false\",\"keyword_itself\",\"1\",\"\",\"false\",\"false\"";
      var list = new List<CustomAttribute>();

      int result = CustomAttribute.SetCustomAttributeCollFromStream(new MemoryStream(Encoding.UTF8.GetBytes(csv)), 1024, false, list);

      Assert.Equal(0, result);
      Assert.Equal(new[] { "UNIT" }, list.Select(attribute => attribute.GisAttributeName));
    }

    // Empty length and distance fields take the defaults: a length of 254 and 60 before and after.
    [Fact]
    public void EmptyLengthAndDistancesTakeTheirDefaults()
    {
      string csv =
        "Attribute,GIS name,Length,Target,Before,After,Retention,Keyword,Include,Case,Control,Number,Stop,Include stop,Case stop\r\n" +
        "Unit,UNIT,,near_locations,,,keep_all,Unit,false,false,keyword_itself,1,,false,false\r\n";
      var list = new List<CustomAttribute>();

      CustomAttribute.SetCustomAttributeCollFromStream(new MemoryStream(Encoding.UTF8.GetBytes(csv)), 1024, false, list);

      Assert.Equal(254, list[0].GisAttributeLength);
      Assert.Equal(60, list[0].SearchTargetBeforeProximity);
      Assert.Equal(60, list[0].SearchTargetAfterProximity);
    }
  }
}
