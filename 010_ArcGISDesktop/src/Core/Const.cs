namespace ArcGIS.Desktop.Core
{
  /// <summary>Characters the core's views look for in typed or pasted text.</summary>
  internal static class Const
  {
    internal const string DoubleQuotationMark = "\"";
  }
}
