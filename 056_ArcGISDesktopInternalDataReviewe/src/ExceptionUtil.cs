using System;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  /// <summary>
  /// Argument checks of the reviewer's public classes.
  /// </summary>
  internal static class ExceptionUtil
  {
    /// <summary>
    /// A null value throws ArgumentNullException; an empty or whitespace-only one ArgumentException.
    /// </summary>
    internal static void ThrowIfWhiteSpace(string value, string paramName)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(value, paramName);
    }
  }
}
