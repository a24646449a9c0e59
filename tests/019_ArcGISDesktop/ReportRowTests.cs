using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // A model report row brought into view (find/replace's current row) has every row holding it expanded.
  public class ReportRowTests
  {
    private sealed class Data { }

    [Fact]
    public void MakingARowVisible_ExpandsTheRowsHoldingIt()
    {
      var root = new RowItemBase<Data, object>();
      var process = new RowItemBase<Data, object>();
      var parameter = new RowItemBase<Data, object>();
      var sibling = new RowItemBase<Data, object>();
      root.AddChild(process);
      root.AddChild(sibling);
      process.AddChild(parameter);

      parameter.MakeVisible = true;

      Assert.True(process.isExpanded);
      Assert.True(root.isExpanded);
      Assert.False(parameter.isExpanded);
      Assert.False(sibling.isExpanded);
    }
  }
}
