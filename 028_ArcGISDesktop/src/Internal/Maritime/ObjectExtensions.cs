using System;

namespace ArcGIS.Desktop.Internal.Maritime
{
  internal static class ObjectExtensions
  {
    /// <summary>DBNull for null or an empty string; any other value as it is.</summary>
    public static object DBNullIfNullOrEmpty(this object value) =>
      value == null || value is string text && text.Length == 0 ? DBNull.Value : value;
  }
}
