using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal partial class ChartGalleryViewModel
  {
    /// <summary>
    /// A chart of a map member added to the active layout (a chart's "add to layout"): a chart frame over the middle half
    /// of the page, tied to the map frame that shows the member's map.
    /// </summary>
    internal static Task CreateChartAsync(MapMember mapMember, string chartName) => QueuedTask.Run(() =>
    {
      var layout = LayoutsModule.ActiveLayoutView?.Layout;
      var page = layout?.GetPage();
      if (page == null || mapMember == null)
        return;
      var extent = EnvelopeBuilderEx.CreateEnvelope(page.Width / 4, page.Height / 4, page.Width * 3 / 4, page.Height * 3 / 4);
      var info = new ChartFrameInfo(MapFrame.FindMapFrame(layout, mapMember.Map)?.Name, mapMember.URI, chartName);
      ElementFactoryInternal.CreateElement(layout, ServiceContracts.LayoutElementType.Chart, null, PolygonBuilderEx.CreatePolygon(extent).ToXml(), info);
    });
  }
}
