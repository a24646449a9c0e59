/*
 * Returns a new list of the entity's key field names without blank entries, then appends any extra
 * strings unfiltered; a null or empty extra list adds nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static class ExtensionsForLinkChartEntity
  {
    internal static List<string> GetValidKeyFieldNames(this LinkChartEntity entity, List<string> moreStrings = null)
    {
      List<string> fieldNames = [.. entity.KeyFieldNames.Where((p) => { return !string.IsNullOrWhiteSpace(p); })];

      if (moreStrings is not null && moreStrings.Any())
        fieldNames.AddRange(moreStrings);

      return fieldNames;
    }
  }
}
