using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Sorts layer paths and map names as a person reads them: by the current culture, case ignored.
  /// </summary>
  internal sealed class StringSorter : IComparer<string>
  {
    public int Compare(string x, string y) => string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
  }
}
