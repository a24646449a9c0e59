using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Orders strings as the file explorer does: digit runs compare by value ("img2" before "img10").
  /// </summary>
  internal class NaturalStringComparer : IComparer<string>
  {
    public int Compare(string x, string y) => SafeNativeMethods.StrCmpLogicalW(x, y);
  }
}
