namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// The layer selected in the contents that flag missing features commits to: its source dataset
  /// and subtype, its URI and the labels shown for it.
  /// </summary>
  internal class TOCSelecteItem
  {
    public string SourceDatasetName { get; set; }

    public string SourceSubtypeDescription { get; set; }

    public string LayerURI { get; set; }

    public string SourceLayerLabel { get; set; }

    public string SubtypeLabel { get; set; }
  }
}
