using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.Converters
{
    internal class DisplayFormatConverter : System.Windows.Data.IValueConverter
    {
        // This will be populated in the markup on the XAML. ex:
        // <local:DisplayFormatConverter x:Key="degreeDoubleFormatConverter" StringFormat="n3"/>  
        public string StringFormat { set; get; }

        // Convert double to a string with property formatting:
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Casting has already been done at the user-input point (ConvertBack()).

            //Test if the target type is a string
            //IValueConverter requires us to test if 'value' is the correct type  
            if ((value is double) && targetType == typeof(string))
            {
                // StringFormat must be a composite format such as "{0:n3}"; a bare specifier like
                // "n3" would be returned as literal text.
                return string.Format(culture, this.StringFormat, value);
            }

            // Target is not a string, or not our datatype.
            return value;
        }

        // Convert string to double or int:
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // converts any string to a double -- the validation would need to be
            // enforced using the 'ValidationRules' tag...
            if ((value is string) && (targetType == typeof(double)))
            {
                // Only double and int targets are parsed; NumberStyles.Any accepts currency
                // symbols, thousands separators and exponents in the given culture.
                double dblVal = 0;
                if (double.TryParse(value as string,
                    NumberStyles.Any,
                    culture, out dblVal))
                {
                    return dblVal;
                }
            }

            if ((value is string) && (targetType == typeof(int)))
            {
                int intVal = 0;
                if (int.TryParse(value as string,
                    NumberStyles.Any,
                    culture, out intVal))
                {
                    return intVal;
                }
            }

            // userValue is not a valid double (does not meet our validation rules)
            // Do NOT change it...
            //
            return value;
        }
    }
}
