using System;
using System.Globalization;
using System.Windows.Data;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents a converter between color component values (0 to 255) and percentages (0.0 to 100.0).
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [ValueConversion(typeof(int), typeof(double))]
    public class ColorComponentToPercentConverter : IValueConverter
    {
        /// <summary>
        /// Converts a color component value (0 to 255) to a percent (0.0 to 100.0, where 255 = 100.0).
        /// </summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetType">The type of value to convert to.</param>
        /// <param name="parameter"> A converter parameter to use.</param>
        /// <param name="culture">The culture to consider.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Only a boxed Int32 is accepted; a byte or double component throws here rather than
            // being converted.
            if (!(value is Int32))
                throw new ArgumentException("value must be of type Int32.", "value");
            // Example: 128 gives 50.196, which rounds to 50. Midpoints round away from zero, and
            // the clamp keeps inputs such as 300 or -5 within 0 to 100.
            return Math.Round(Math.Max(0, Math.Min(100, ((int)value / 255.0) * 100)), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Converts a percent (0.0 to 100.0) to a color component value (0 to 255, where 255 = 100.0).
        /// </summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetType">The type of value to convert to.</param>
        /// <param name="parameter"> A converter parameter to use.</param>
        /// <param name="culture">The culture to consider.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (!(value is Double))
                throw new ArgumentException("value must be of type Double.", "value");
            // Example: 50.0 gives 127.5, which rounds to 128. Only 101 percent steps exist, so
            // some components change on a round trip: 1 becomes 0 percent and comes back as 0.
            return Math.Max(0, Math.Min(255, (int)Math.Round(((double)value * 255.0) / 100.0, MidpointRounding.AwayFromZero)));
        }
    }
}
