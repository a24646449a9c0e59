using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Represents a field and its corresponding time information.
  /// </summary>
  internal class FieldTimeInfo
  {
    /// <summary>
    /// Gets or sets the name of the field.
    /// </summary>
    public string FieldName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the format of the field for display purposes.
    /// </summary>
    public string FieldFormat { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the time extent of the field.
    /// </summary>
    public TimeExtent TimeExtent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to perform a full search.
    /// </summary>
    public bool FullSearch { get; set; }
    /// <summary>
    /// Gets or sets the array of unique time values.
    /// </summary>
    public double[] UniqueTimes { get; set; }
  }
}
