using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>The georeferencing link table's rows: edits of a cell go to the current session.</summary>
  internal partial class LinkTableViewModel
  {
    /// <summary>Set when the table selects a row itself, so that one selection is not written back to the session.</summary>
    private bool _ignoreSelChange;

    /// <summary>
    /// A row's coordinate pair as numbers: a number as the user's culture writes it, else as the
    /// invariant culture does; what is neither is NaN.
    /// </summary>
    private static Task<Point> CoordsToDoubleAsync(object x, object y) =>
      Task.FromResult(new Point(ToDouble(x), ToDouble(y)));

    private static double ToDouble(object value)
    {
      if (value is double d)
        return d;
      var text = Convert.ToString(value, CultureInfo.CurrentCulture)?.Trim();
      if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var result) ||
          double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        return result;
      return double.NaN;
    }
  }
}
