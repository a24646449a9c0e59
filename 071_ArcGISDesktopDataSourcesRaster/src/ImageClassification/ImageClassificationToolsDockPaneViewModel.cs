namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>The image classification tools dock pane (esri_datasourcesraster_imageClassificationTools).</summary>
  internal class ImageClassificationToolsDockPaneViewModel : ImageClassificationDockPaneBase
  {
  }
}
