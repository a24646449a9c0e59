using System;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    /// <summary>
    /// The string round trip of enum values that the wizard data classes keep in their value store:
    /// an enum is stored by its name and read back from it.
    /// </summary>
    internal static class EnumXtension
    {
        /// <summary>
        /// The member's name (the number, for a value no member names).
        /// </summary>
        internal static string ConvertToString<T>(this T value) where T : struct, Enum
        {
            return value.ToString();
        }

        /// <summary>
        /// The member that <paramref name="value"/> names; <paramref name="defaultValue"/> when it is
        /// null, empty or names none.
        /// </summary>
        internal static T ConvertToEnum<T>(this string value, T defaultValue) where T : struct, Enum
        {
            return Enum.TryParse(value, out T result) ? result : defaultValue;
        }
    }
}
