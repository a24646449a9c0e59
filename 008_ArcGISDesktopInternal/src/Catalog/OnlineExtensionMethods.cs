/*
 * Builds a URL query string by joining the dictionary's pairs as key=value with "&", skipping any
 * pair whose value is null, empty or whitespace.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog
{
  #region Extension Methods

  internal static class OnlineExtensionMethods
  {
    public static string GetQueryString(this Dictionary<string, string> parameters)
    {
      return string.Join("&", parameters.Where(pair => !string.IsNullOrWhiteSpace(pair.Value)).Select(pair => string.Format("{0}={1}", pair.Key, pair.Value)));
    } 
  }

  #endregion
}
