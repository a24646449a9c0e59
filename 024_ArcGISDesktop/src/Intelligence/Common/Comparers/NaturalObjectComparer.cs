using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Comparers
{
  /// <summary>
  /// Orders field values (such as the category values of timeline lanes): values of one comparable type by
  /// their own order, anything else by its text with digit runs taken as numbers ("Lane 2" before "Lane 10").
  /// Null sorts first.
  /// </summary>
  internal sealed class NaturalObjectComparer : IComparer<object>
  {
    private readonly NaturalSortComparer<string> _textComparer = new NaturalSortComparer<string>();

    public int Compare(object x, object y)
    {
      if (ReferenceEquals(x, y)) return 0;
      if (x == null) return -1;
      if (y == null) return 1;
      if (x.GetType() == y.GetType() && x is IComparable comparable && x is not string)
        return comparable.CompareTo(y);
      return _textComparer.Compare(x.ToString(), y.ToString());
    }
  }
}
