namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The suitability modeler's control panel ("Control"): the model's settings, among them the path of its model file.</summary>
  internal partial class ControlParameters : SuitabilityBase
  {
    /// <summary>The model file (.sam) the open model is kept in.</summary>
    public string ModelPath { get; set; }

    public string ModelName { get; set; }

    /// <summary>What the model combines: 0 criteria, otherwise submodels; and the choice before the last change.</summary>
    public int SuitabilityModelInputIndex { get; set; }
    public int PreviousModelInput { get; set; }

    /// <summary>How weights are read: 0 as they are, otherwise as percentages.</summary>
    public int WeightByIndex { get; set; }
    public bool EnableScales { get; set; }

    /// <summary>The suitability map's output raster and its raster view (a web run names its item after the view).</summary>
    public string OutSuitabilityRaster { get; set; }
    public string OutSuitabilityRasterView { get; set; }

    /// <summary>The restricted areas: whether they apply, their map's and applied map's connections and the dataset's path.</summary>
    public bool UseRestrictedAreas { get; set; }
    public string RestrictedMapConnect { get; set; }
    public string RestrictedAppliedMapConnect { get; set; }
    public string RestrictedDatasetPath { get; set; }
  }
}
