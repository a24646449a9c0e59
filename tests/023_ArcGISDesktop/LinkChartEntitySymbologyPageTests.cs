using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class LinkChartEntitySymbologyPageTests
  {
    // The properties pane's symbology page shows the selected entity set's node symbology, ready to write changes back.
    [Fact]
    public void Initialize_ShowsTheEntitySetsNodeSymbology()
    {
      var linkChart = new LinkChart { URI = "CIMPATH=linkchart/a.json" };
      var entity = new LinkChartEntity(linkChart, new CIMLinkChartEntity
      {
        ID = "people",
        Name = "People",
        DrawingInfo = new CIMLinkChartNodeDrawingInfo
        {
          NodeSymbology = LinkChartSymbolizationSource.SingleSymbology,
          ShowNodeFrames = true,
          OverrideSymbol = new CIMSymbolReference { Symbol = new CIMPointSymbol() }
        }
      });
      var page = new LinkChartPropertiesEditEntitySourceMapSymbologyViewModel();

      page.Initialize(entity, linkChart.URI, isStandaloneTable: true);

      Assert.Equal("people", page.Uri);
      Assert.Equal("People", page.Name);
      Assert.Equal(LinkChartNodeSymbologyType.SingleSymbology, page.SelectedNodeSymbologyType);
      Assert.True(page.DisplayNodeFrame);
      Assert.True(page.IsStandaloneTable);
      Assert.False(string.IsNullOrWhiteSpace(page.SymbolReferenceXml));
      Assert.True(page.IsValid());
    }
  }
}
