using System;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>The conversions of field values that the attribute models read: null and DBNull read as no value.</summary>
  internal static partial class GenericExtensionMethods
  {
    internal static bool IsNullOrDbNull(this object value)
    {
      return value == null || value == DBNull.Value;
    }

    /// <summary>Null, DBNull or a value that does not parse reads as NaN.</summary>
    internal static double ToDouble(this object value)
    {
      return value.ToNullableDouble() ?? double.NaN;
    }

    /// <summary>Null, DBNull or a value that does not parse reads as null.</summary>
    internal static double? ToNullableDouble(this object value)
    {
      if (value.IsNullOrDbNull())
        return null;
      if (value is double || value is float)
        return Convert.ToDouble(value);
      return double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.CurrentCulture, out double result) ? result : null;
    }

    /// <summary>Null, DBNull or a value that does not parse reads as DateTime.MinValue.</summary>
    internal static DateTime ToDateTime(this object value)
    {
      return value.ToNullableDateTime() ?? DateTime.MinValue;
    }

    /// <summary>Null, DBNull or a value that does not parse reads as null.</summary>
    internal static DateTime? ToNullableDateTime(this object value)
    {
      if (value.IsNullOrDbNull())
        return null;
      if (value is DateTime dateTime)
        return dateTime;
      return DateTime.TryParse(value.ToString(), out DateTime result) ? result : null;
    }

    /// <summary>Null and DBNull read as null, anything else as its text.</summary>
    internal static string ToNullableString(this object value)
    {
      return value.IsNullOrDbNull() ? null : value.ToString();
    }
  }
}
