namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>The style of a trace message box, which picks its icon.</summary>
  internal enum EnumTraceMessageBoxStyle
  {
    Information,
    Warning,
    Error,
  }
}
