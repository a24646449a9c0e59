namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>The image classification review dock pane (esri_datasourcesraster_imageClassificationReview).</summary>
  internal class ReviewDockPaneViewModel : ImageClassificationDockPaneBase
  {
  }
}
