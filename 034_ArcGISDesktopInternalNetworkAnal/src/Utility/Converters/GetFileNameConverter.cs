/*
 * Returns the part of a bound string after its last backslash. For example, "C:\data\roads.gdb"
 * gives "roads.gdb". Null or empty input comes back unchanged, and a non-string value comes back
 * as null. Converting back is refused.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  /// <summary>
  /// Converts a fully qualified file path into its file name.
  /// </summary>
  internal sealed class GetFileNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string fqfn = value as string;
      if (!String.IsNullOrEmpty(fqfn))
      {
        try
        {
          // A path with no backslash yields the whole string, and a trailing backslash yields an
          // empty string.
          var fname = (string.IsNullOrEmpty(fqfn)) ? fqfn : fqfn.Split('\\').Last();
          return fname;
        }
        catch
        {
          return fqfn;
        }
      }
      return fqfn;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
