using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Provides a default value converter that will convert <see langword="null" /> values to a default for specified <see cref="Type" /> values.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [ValueConversion(typeof(object), typeof(object))]
    public class DefaultValueConverter : IValueConverter
    {
        #region Methods

        #region Convert
        /// <summary>
        /// Converts a <see langword="null" /> value to a default value if provided an expected non-nullable value type.
        /// </summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetType">The type of value to convert to.</param>
        /// <param name="parameter"> A converter parameter to use.</param>
        /// <param name="culture">The culture to consider.</param>
        /// <returns>The converted value.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Only a null bound to a value-type target is replaced. Nullable targets are value
            // types too, but they match none of the checks below, so they still receive null.
            if ((value == null) && (targetType != null) && targetType.IsValueType) {
                if (targetType == typeof(double))
                    return default(double);
                if (targetType == typeof(int))
                    return default(int);
                if (targetType == typeof(bool))
                    return default(bool);
                if (targetType == typeof(byte))
                    return default(byte);
                if (targetType == typeof(sbyte))
                    return default(sbyte);
                if (targetType == typeof(short))
                    return default(short);
                if (targetType == typeof(ushort))
                    return default(ushort);
                if (targetType == typeof(uint))
                    return default(uint);
                if (targetType == typeof(long))
                    return default(long);
                if (targetType == typeof(ulong))
                    return default(ulong);
                if (targetType == typeof(float))
                    return default(float);
                if (targetType == typeof(decimal))
                    return default(decimal);
                if (targetType == typeof(char))
                    return default(char);
                // DateTime and Color are the two types not given their zero value. DateTime gets
                // the current time, read on each call, and Color gets red rather than transparent
                // black.
                if (targetType == typeof(DateTime))
                    return DateTime.Now;
                // Default for WPF specific value types
                if (targetType == typeof(Color))
                    return Colors.Red;
                if (targetType == typeof(CornerRadius))
                    return default(CornerRadius);
                if (targetType == typeof(Int32Rect))
                    return default(Int32Rect);
                if (targetType == typeof(Point))
                    return default(Point);
                if (targetType == typeof(Rect))
                    return default(Rect);
                if (targetType == typeof(Size))
                    return default(Size);
                if (targetType == typeof(Thickness))
                    return default(Thickness);
                if (targetType == typeof(TimeSpan))
                    return default(TimeSpan);
                if (targetType == typeof(Vector))
                    return default(Vector);
            }
            // Non-null values, reference-type targets and unlisted value types such as enums or
            // Guid all pass through unchanged, including a null.
            return value;
        }
        #endregion

        #region ConvertBack
        /// <summary>
        /// Returns the value unchanged.
        /// </summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetType">The type of value to convert to.</param>
        /// <param name="parameter"> A converter parameter to use.</param>
        /// <param name="culture">The culture to consider.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // No reverse mapping is done. A substituted default that is still shown in the target
            // goes back to the source as that value, not as null.
            return value;
        }
        #endregion

        #endregion
    }
}
