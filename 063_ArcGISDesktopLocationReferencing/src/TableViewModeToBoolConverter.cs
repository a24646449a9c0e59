using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
    [ValueConversion(typeof(TableViewMode), typeof(bool), ParameterType = typeof(bool))]
    internal class TableViewModeToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The parameter picks which mode maps to true: with true, selected records gives true;
        /// otherwise all records gives true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            TableViewMode input = (TableViewMode)value;
            bool retType = this.GetBoolValue(parameter);

            return retType ? input == TableViewMode.eSelectedRecords : input == TableViewMode.eAllRecords;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            bool nullableValue = (bool)value;
            bool isTable = this.GetBoolValue(parameter);

            // Inverse of Convert: with parameter true, true gives selected records and false all
            // records; with false or no parameter the mapping is reversed.
            return isTable ? nullableValue ? TableViewMode.eSelectedRecords : TableViewMode.eAllRecords : nullableValue ? TableViewMode.eAllRecords : TableViewMode.eSelectedRecords;
        }
        #endregion

        /// <summary>
        /// a bool to set the type of the return value. 
        /// A null value could Also be set in the converters instance
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>
        /// true if parameter is a bool with the value true
        /// or a string containing 'true' (case insensitive)
        /// </returns>
        private bool GetBoolValue(object parameter)
        {
            // Null, other types and strings that do not parse as bool all give false.
            if (parameter != null)
            {
                if (parameter is bool)
                    return (bool)parameter;

                if (parameter is string b)
                {
                    if (bool.TryParse(b, out var value))
                        return value;
                }
            }
            return false;
        }
    }
}
