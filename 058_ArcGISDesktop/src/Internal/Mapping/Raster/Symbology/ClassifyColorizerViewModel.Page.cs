using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The symbology pane's classify page of a raster layer: the class breaks of its classify colorizer, over a histogram.
  /// </summary>
  public partial class ClassifyColorizerViewModel
  {
    public ClassifyColorizerViewModel(BasicRasterLayer layer)
      : base(layer)
    {
    }

    public int NumberOfClasses { get; set; }

    public HistogramProperties HistogramProperties { get; } = new HistogramProperties();

    /// <summary>The breaks' symbology picker column shows; a reclassify context without one hides it.</summary>
    public bool CanShowSymbologyPickerProps { get; set; } = true;

    /// <summary>The breaks' colors can be picked; a reclassify context without colors hides their column.</summary>
    public bool CanPickColors { get; set; } = true;

    #region IDataErrorInfo
    /// <summary>The page's inputs carry no errors of their own.</summary>
    public string Error => string.Empty;

    public string this[string columnName] => string.Empty;
    #endregion
  }
}
