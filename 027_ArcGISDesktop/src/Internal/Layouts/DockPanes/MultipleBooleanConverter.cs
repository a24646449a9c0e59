/*
 * Combines several bound boolean values into one result for a WPF multi-binding, using the
 * operator passed as the converter parameter. The constructor is private, so callers use Instance,
 * which creates one shared converter on first access and reuses it afterwards. Conversion back is
 * not supported.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
    /// <summary>
    /// Converter that returns a compound true / false value
    /// </summary>
    internal class MultipleBooleanConverter : IMultiValueConverter
    {
        private static MultipleBooleanConverter _instance;
        private MultipleBooleanConverter()
        {
        }

        public static MultipleBooleanConverter Instance
        {
            get
            {
                return _instance ?? (_instance = new MultipleBooleanConverter());
            }
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Null or empty input, or any value that is not a boolean, gives false instead of
            // throwing.
            if ((values == null) || (values.Length < 1))
                return false;

            //Check if all values are booleans
            if (Array.Exists(values, x => !(x is Boolean)))
                return false;

            // AND is used when the parameter is missing or is of any other type.
            BooleanOperator bOp = BooleanOperator.AND;
            //Check if parameter is set
            if ((parameter != null) && parameter.GetType() == typeof(BooleanOperator))
                bOp = (BooleanOperator)parameter;

            switch(bOp)
            {
                case BooleanOperator.AND:
                    return (!Array.Exists(values, x => !(Boolean)x));
                case BooleanOperator.OR:
                    return Array.Exists(values, x => (Boolean)x);
                // InvertedOR is true only when every value is false; for example {false, false}
                // gives true and {false, true} gives false.
                case BooleanOperator.InvertedOR:
                    return !values.Any(x => (Boolean)x);
                // InvertedAND is true when at least one value is false.
                case BooleanOperator.InvertedAND:
                    return !values.All(x => (Boolean)x);
                default:
                    return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
