using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  /// <summary>
  /// The time steps of a layer (or of the map's stops when the layer path and name are empty): a
  /// regular interval, or the layer's unique times sorted in slider order. With a multiplier other
  /// than 1 the slider also takes the steps of the interval that follow each unique time.
  /// </summary>
  internal class LayerStepInfo
  {
    public string layerURI;
    public string layerName;
    public double stepInterval;
    public TimeUnit stepIntervalUnit;
    public double[] uniqueValues;
    public int uniqueValuesStepMultiplier = 1;
    public bool isSimulationLayer;
  }
}
