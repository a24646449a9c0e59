using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  // A style item made in code hands on the CIM object it holds, read from the XML it was made
  // with; a layout element applying the style serializes that object again.
  public class StyleItemTests
  {
    [Fact]
    public void ACodeMadeStyleItemReadsItsObjectFromItsXml()
    {
      var arrow = new CIMMarkerNorthArrow { Name = "North Arrow 1" };
      StyleItem item = new StyleItemInternal(StyleItemType.NorthArrow, XmlUtil.SerializeCartoXObject(arrow));

      var read = Assert.IsType<CIMMarkerNorthArrow>(item.GetObject());
      Assert.Equal("North Arrow 1", read.Name);
      Assert.Equal(StyleItemType.NorthArrow, item.ItemType);
    }
  }
}
