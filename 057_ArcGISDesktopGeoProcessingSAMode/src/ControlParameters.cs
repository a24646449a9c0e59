namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The suitability modeler's control panel ("Control"): the model's settings, among them the path of its model file.</summary>
  internal partial class ControlParameters : SuitabilityBase
  {
    /// <summary>The model file (.sam) the open model is kept in.</summary>
    public string ModelPath { get; set; }
  }
}
