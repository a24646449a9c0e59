using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The expander groups of a symbol's property pages: each group registers (with how it is expanded
  /// or collapsed) and reports its state under the id it was given.
  /// </summary>
  public class GroupExpanderHelper
  {
    private readonly List<bool> _isExpanded = new List<bool>();

    public int RegisterGroup(Action<bool> setExpanded)
    {
      _isExpanded.Add(false);
      return _isExpanded.Count - 1;
    }

    public void ExpandGroup(int groupId, bool isExpanded)
    {
      if (groupId >= 0 && groupId < _isExpanded.Count)
        _isExpanded[groupId] = isExpanded;
    }
  }
}
