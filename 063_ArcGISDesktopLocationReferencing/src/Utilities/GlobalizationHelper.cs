using System.Globalization;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static class GlobalizationHelper
  {
    /// <summary>The decimal separator of the current culture, as measures are typed in it.</summary>
    internal static string GetNumberDecimalSeparator() => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
  }
}
