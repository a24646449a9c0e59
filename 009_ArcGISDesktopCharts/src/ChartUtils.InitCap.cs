using System.Globalization;

// Written for this repo from its callers (the first commit lacks it): a label's first letter in capitals, the rest
// in small letters, as the profile pages write an aggregation into an axis title.
namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>"MEAN" gives "Mean"; null or empty stays as it is.</summary>
    internal static string InitCap(string text)
    {
      if (string.IsNullOrEmpty(text))
        return text;
      return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1).ToLower(CultureInfo.CurrentCulture);
    }
  }
}
