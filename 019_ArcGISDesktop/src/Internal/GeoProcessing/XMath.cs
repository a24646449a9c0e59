/*
 * Provides WPF binding converters for arithmetic and comparisons. math combines two bound values
 * with an operation named by the converter parameter, the math_const subclasses combine one bound
 * value with a numeric parameter, and ChainConverter runs a value through a list of converters in
 * order. Every ConvertBack throws NotImplementedException except ChainConverter's multi-value one,
 * which returns null.
 */
using System.Windows;
using System.Windows.Data;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    [ValueConversion(typeof(object), typeof(double))]
    sealed public class math : IMultiValueConverter
    {
        /// <summary>
        /// Only the first two values are read, and they are parsed with the binding culture.
        /// Comparisons return bool and arithmetic returns double. Any failure returns the int 0,
        /// such as fewer than two values, a value that cannot become a number or an unknown
        /// parameter. For example, 7 and 2 with "minus" give 5.0, and "div" by 0 gives infinity
        /// instead of an error.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double a = System.Convert.ToDouble(value[0], culture.NumberFormat);
                double b = System.Convert.ToDouble(value[1], culture.NumberFormat);
                switch (parameter as string)
                {
                    case "eq": return a == b;
                    case "plus": return a + b;
                    case "minus": return a - b;
                    case "less": return a < b;
                    case "less_eq": return a <= b;
                    case "more": return a > b;
                    case "more_eq": return a >= b;
                    case "div": return a / b;
                    case "mul": return a * b;

                    // Throwing here only reaches the catch, so an unknown operation name also
                    // yields 0.
                    default: throw new NotImplementedException();
                }
            }
            catch
            {
                return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public abstract class math_const : IValueConverter
    {
        protected abstract object calc(double a, double b);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value uses the binding culture, while the parameter is always parsed with
            // the invariant culture, so a XAML constant such as 0.5 reads the same in every
            // locale. With plus_const, value 5 and parameter 10 give 15.0. There is no catch, so a
            // non-numeric value or parameter throws.
            double a = (value is double) ? (double)value : System.Convert.ToDouble(value, culture.NumberFormat);
            double b = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture.NumberFormat);
            return calc(a, b);
        }

        public object ConvertBack(object value, Type targetType,object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(object), typeof(double))]
    sealed public class plus_const : math_const
    {
        protected override object calc(double a, double b)
        {
            return a + b;
        }
    }

    [ValueConversion(typeof(object), typeof(double))]
    sealed public class mul_const : math_const
    {
        protected override object calc(double a, double b)
        {
            return a * b;
        }
    }

    [ValueConversion(typeof(object), typeof(double))]
    sealed public class eq_const : math_const
    {
        protected override object calc(double a, double b)
        {
            return a == b;
        }
    }

    [ValueConversion(typeof(object), typeof(double))]
    sealed public class more_const : math_const
    {
        protected override object calc(double a, double b)
        {
            return a > b;
        }
    }

    [System.Windows.Markup.ContentProperty("Converters")]
    sealed public class ChainConverter : IValueConverter, IMultiValueConverter
    {
        private readonly Collection<object> _converters = new Collection<object>();

        public Collection<object> Converters
        {
            get
            {
                return _converters;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each converter receives the output of the one before it, and every step gets the
            // same targetType and parameter. A converter that is only multi-value runs only while
            // the current value is an object[]; otherwise it is skipped and the value passes on
            // unchanged.
            for (int i = 0; i < _converters.Count; i++)
            {
                IValueConverter converter =
                     _converters[i] as IValueConverter;
                if (converter != null)         
                    value =
                        converter.Convert(value, targetType, parameter, culture);
                else
                {
                    IMultiValueConverter mvcon =
                      _converters[i] as IMultiValueConverter;

                    if (mvcon != null)
                    {
                        object[] values = value as object[];
                        if (values != null)
                        {
                            value = mvcon.Convert(
                              values, targetType, parameter, culture);
                        }
                    }
                }
            }
            return value;
        }

        public object ConvertBack(object value,Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object current = values;
            // The multi-value form is preferred while the current value is an object[], and once a
            // step returns a single value, later converters that are only multi-value are skipped.
            // The parameter is shared, so chaining math with "plus" before plus_const makes
            // plus_const parse "plus" as a number and throw.
            for (int i = 0; i < _converters.Count; i++)
            {
                IMultiValueConverter mvcon = _converters[i]
                  as IMultiValueConverter;
                if (mvcon != null)
                {
                    object[] multi = current as object[];
                    if (multi != null)
                    {
                        current = mvcon.Convert(
                          multi, targetType, parameter, culture);
                        continue;
                    }
                }
                IValueConverter converter = _converters[i]
                  as IValueConverter;
                if (converter != null)
                    current = converter.Convert(
                      current, targetType, parameter, culture);
            }
            return current;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
