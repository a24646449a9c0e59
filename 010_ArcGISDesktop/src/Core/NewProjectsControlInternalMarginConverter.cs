/*
 * Scales the left and right margins of a Thickness parsed from the string parameter by the bound
 * double value and passes Top and Bottom through unchanged; the result's Right always takes the
 * parameter's Left.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// This class is used to calculate the margin between the template type rectangles
    /// </summary>
    internal class NewProjectsControlInternalMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ThicknessConverter tc = new ThicknessConverter();

            Thickness initialThickness = (Thickness)tc.ConvertFromInvariantString(parameter as string);

            double resultLeftRight = initialThickness.Left;

            // A value that is not a double, such as DependencyProperty.UnsetValue, leaves the
            // margin unscaled, except that Right is replaced by Left.
            if (!(value is double))
            {
                return new Thickness(resultLeftRight, initialThickness.Top,
                                     resultLeftRight, initialThickness.Bottom);
            }

            // Offset from 776: above it the margin grows linearly; below it the margin shrinks
            // three times as fast and reaches zero at about 517.3. With Left 20, a value of 1000
            // gives 20 + 20*224/776 ≈ 25.8, and 700 gives -228, tripled to -684, so ≈ 2.4.
            double above_2700 = ((double)value - 776.0);

            if (above_2700 < 0)
            {
                above_2700 = System.Math.Max(above_2700 * 3, -776);
            }

            resultLeftRight = System.Math.Max(0, resultLeftRight + (resultLeftRight * above_2700) / 776);

            return new Thickness(resultLeftRight, initialThickness.Top, resultLeftRight, initialThickness.Bottom);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
