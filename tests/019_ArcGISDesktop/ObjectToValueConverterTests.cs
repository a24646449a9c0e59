using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  public class ObjectToValueConverterTests
  {
    // A tool's arguments become the value text the tool reads: the selection combination methods
    // by the keywords of the selection tools, lists joined with ';'.
    [Fact]
    public void ArgumentsBecomeToolValueText()
    {
      object[] args = { SelectionCombinationMethod.Subtract, SelectionCombinationMethod.And, SelectionCombinationMethod.Add, "roads", 3 };
      Assert.Equal("REMOVE_FROM_SELECTION;SUBSET_SELECTION;ADD_TO_SELECTION;roads;3", ObjectToValueConverter.ToString(args, out object oref));
      Assert.Null(oref);
      Assert.Equal("NEW_SELECTION", ObjectToValueConverter.ToString(SelectionCombinationMethod.New, out _));
    }

    // "#" stands for an unset value.
    [Fact]
    public void UnsetValueGivesNull()
    {
      Assert.Null(ObjectToValueConverter.ToString("#", out _));
      Assert.Null(ObjectToValueConverter.ToString(null, out _));
    }
  }
}
