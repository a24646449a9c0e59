using System;
using System.Globalization;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Base of the classes that cache the field indexes of an analysis layer's feature class, and the
  /// reads of one row's values at those indexes. An index below zero (a field the class does not
  /// have) and a null value read as the type's default (null for the nullable types).
  /// </summary>
  internal abstract class NAFeatureFields
  {
    internal static T GetValue<T>(Row row, int index)
    {
      if (row == null || index < 0)
        return default;
      object value = row[index];
      if (value == null || value is DBNull)
        return default;
      if (value is T typed)
        return typed;
      Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
      if (value is DateTime dateTime)
      {
        if (type == typeof(DateTimeOffset))
          return (T)(object)new DateTimeOffset(dateTime);
        if (type == typeof(TimeOnly))
          return (T)(object)TimeOnly.FromDateTime(dateTime);
      }
      return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    internal static T GetNullableValue<T>(Row row, int index) where T : class => GetValue<T>(row, index);

    internal static double? GetNullableDoubleValue(Row row, int index) => GetValue<double?>(row, index);

    /// <summary>
    /// A date field's value as a file time (read back with DateTime.FromFileTime), null where the
    /// row has no date.
    /// </summary>
    internal static long? GetDateAsLong(Row row, int index) => GetValue<DateTime?>(row, index)?.ToFileTime();
  }

  internal static class NAFeatureFieldsExtensions
  {
    /// <summary>
    /// Widens an id read as a nullable int to the nullable long that the features hold.
    /// </summary>
    internal static long? LongIfNotNull(this int? value) => value.HasValue ? (long?)value.Value : null;
  }
}
