using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.NationalImagery
{
  /// <summary>
  /// The national imagery module (esri_nationalimagery_NationalImageryModule), as the framework loads it from Config.daml.
  /// </summary>
  internal class NationalImageryModule : Module
  {
    private static NationalImageryModule _this;

    internal static NationalImageryModule Current =>
      _this ?? (_this = (NationalImageryModule)FrameworkApplication.FindModule("esri_nationalimagery_NationalImageryModule"));

    /// <summary>The mapping module's internal members (its active contents, ...).</summary>
    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal =>
      FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;

    /// <summary>
    /// Opens a new image viewer pane. The item, map frame and image index are what the viewer shows; the
    /// viewer (a stand-in) shows none of them, and null, null, -1 open an empty viewer.
    /// </summary>
    internal static Task<ImageViewerPaneViewModel> CreateImageViewerAsync(Item item, string mapFrameName, int imageIndex)
    {
      var pane = FrameworkApplication.Panes.Create(Constants.ImageViewerPaneID) as ImageViewerPaneViewModel;
      return Task.FromResult(pane);
    }
  }
}
