namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl
{
  /// <summary>
  /// What a call into the report player returns to the code awaiting it.
  /// </summary>
  internal class FunctionOutput<T>
  {
  }
}
