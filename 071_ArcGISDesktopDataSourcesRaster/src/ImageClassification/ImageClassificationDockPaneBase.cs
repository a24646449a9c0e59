using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The image classification dock panes (the tools, the wizard, the review): raster dock panes whose view,
  /// ImageClassificationDockPaneView, hands the hosted view model the keys its text boxes would otherwise lose.
  /// </summary>
  internal abstract class ImageClassificationDockPaneBase : RasterDockPaneBase
  {
  }
}
