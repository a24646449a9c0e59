using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The training samples manager panel: the IDs of the engine's samples on the current image and the semantic
  /// object detection that adds samples from a text search.
  /// </summary>
  internal class SamplesManagerViewModel : PropertyChangedBase
  {
    public SemanticObjectDetectionViewModel SemanticObjectDetectionVM { get; } = new SemanticObjectDetectionViewModel();

    public ObservableCollection<int> SampleIDs { get; } = new ObservableCollection<int>();
  }
}
