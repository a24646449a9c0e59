/*
 * Turns a bound row into a bool that enables a cell. The row stays enabled when its Id is at least
 * the index passed as the binding parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Geoprocessing.Controls
{
    internal class CellEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    var myDataObject = value as HotSpotRow;
                    if (myDataObject == null)
                    {
                      return false;
                    }
                    int cellIndex = 0;
                    // A missing or non-numeric parameter leaves cellIndex at 0. A non-string
                    // parameter makes the cast throw, and the catch turns that into true. Example:
                    // parameter "3" with Id 2 gives false.
                    int.TryParse((string)parameter, out cellIndex);
                    if (myDataObject.Id >= cellIndex)
                        return true;
                    else
                        return false;
                }
                catch
                { /* eat it */ }
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
