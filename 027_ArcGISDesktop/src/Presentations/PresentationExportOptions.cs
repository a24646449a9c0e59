using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// The Export page options for Presentation layouts
  /// </summary>
  public class PresentationExportOptions
  {
    /// <summary>
    /// Gets or sets the Page Range Option
    /// </summary>
    public ExportPageOptions PageRangeOption { get; set; }

    /// <summary>
    /// Gets or sets the Custom Page Range
    /// </summary>
    public string CustomPages { get; set; } = string.Empty;
  }
}
