namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// The checks that the element panels' data error validation makes of the values typed in.
  /// </summary>
  internal static class DataErrorUtil
  {
    /// <summary>A value is blank when it is null, empty or only white space.</summary>
    internal static bool IsBlank(string value) => string.IsNullOrWhiteSpace(value);
  }
}
