using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Comparers
{
  /// <summary>
  /// Orders times of projects, earlier first.
  /// </summary>
  internal sealed class DateTimeComparer : IComparer<DateTime>
  {
    public int Compare(DateTime x, DateTime y) => DateTime.Compare(x, y);
  }
}
