using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Enum-to-number conversion that rethrows failures with the underlying and target types in the
  /// message.
  /// </summary>
  internal static class EnumExtensions
  {
    /// <summary>
    /// Returns the int value for the given enum or throws InvalidCastException
    /// for non Int32 based elements
    /// </summary>
    public static int GetEnumAsInt<E>(this E enumValue) where E : Enum
    {
      return GetEnumAsNumericValue<int, E>(enumValue);
    }

    public static N GetEnumAsNumericValue<N, E>(this E enumValue) where N : struct where E : Enum
    {
      try
      {
        // Convert.ChangeType checks range, so e.g. a long-based value beyond int range raises
        // OverflowException instead of wrapping.
        return (N)Convert.ChangeType(enumValue, typeof(N));
      }
      catch (OverflowException)
      {
        throw new OverflowException($"{Enum.GetUnderlyingType(typeof(E))} to {typeof(N)} conversion overflow.");
      }
      catch (InvalidCastException)
      {
        throw new InvalidCastException($"{Enum.GetUnderlyingType(typeof(E))} to {typeof(N)} invalid cast.");
      }
    }
  }
}
