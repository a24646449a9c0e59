using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The semantic object detection panel (SemanticObjectDetectionView): the text to search the image for and the
  /// thresholds the options dialog edits (SemanticObjectDetectionOptionsViewModel's defaults).
  /// </summary>
  internal class SemanticObjectDetectionViewModel : PropertyChangedBase
  {
    public SemanticObjectDetectionViewModel()
    {
      Settings = new ObservableDynamicObject();
      Settings.SearchText = string.Empty;
      Settings.BoxThreshold = 0.2;
      Settings.TextThreshold = 0.2;
      Settings.RemoveAnomalies = false;
    }

    public dynamic Settings { get; }

    /// <summary>
    /// Loads the engine's object detection model (once) and hands the search text to the detection through
    /// SemanticObjectDetectionEvent; nothing is searched for an empty text or without the model. auto: one of an
    /// automatic run over the collection's images.
    /// </summary>
    public async Task InvokeSemanticObjectDetection(bool auto)
    {
      string searchText = Settings.SearchText;
      if (string.IsNullOrWhiteSpace(searchText))
        return;
      await DataSourcesRasterModule.LoadObjectDetectionModelAsync();
      if (!DataSourcesRasterModule.IsObjectDetectionModelLoaded)
        return;
      SemanticObjectDetectionEvent.Publish(new SemanticObjectDetectionEventArgs("SearchText", new { SearchText = searchText, Auto = auto,
        BoxThreshold = (double)Settings.BoxThreshold, TextThreshold = (double)Settings.TextThreshold, RemoveAnomalies = (bool)Settings.RemoveAnomalies }));
    }
  }
}
