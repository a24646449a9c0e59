using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Determines how to visualize destinations on time diagrams
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum EventTicksVisualization
  {
    #region Values
    /// <summary>
    /// Destinations are not shown on time diagrams
    /// </summary>
    [LocalizedCaption(Token = "Lsp_EventTicksVisualization_None")] None,
    /// <summary>
    /// Only show start markers
    /// </summary>
    [LocalizedCaption(Token = "Lsp_EventTicksVisualization_StartOnly")] StartOnly,
    /// <summary>
    /// Show start and end marker
    /// </summary>
    [LocalizedCaption(Token = "Lsp_EventTicksVisualization_StartAndEnd")] StartAndEnd
    #endregion
  }
}
